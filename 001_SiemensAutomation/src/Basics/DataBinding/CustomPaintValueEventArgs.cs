using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.DataBinding
{
    /// <summary>
    /// Class for custom paint value event args
    /// </summary>
    [PublicImplements(PublicImplementsKind.InternalOnly)]
    public class CustomPaintValueEventArgs : System.Drawing.Design.PaintValueEventArgs
    {
        /// <summary>
        /// Extra paint state on top of the standard value-painting data; all fields are set once in
        /// a constructor.
        /// </summary>
        bool m_Hovered;
        bool m_IsPaintingDropDown;
        bool m_DroppedDown;
        bool m_Enabled;
        /// <summary>
        /// May be null; it is stored as passed.
        /// </summary>
        IPaintValueTheme m_PaintValueTheme;
        bool m_SelectedItem;
        bool m_Selected;

        /// <summary>
        /// Returns if mouse hovers over editor.
        /// </summary>
        public bool Hovered
        {
            get
            {
                return m_Hovered;
            }
        }
        /// <summary>
        /// Gets if col editor is painting drop down value or main value.
        /// </summary>
        public bool IsPaintingDropDown
        {
            get
            {
                return m_IsPaintingDropDown;
            }
        }
        /// <summary>
        /// Gets if drop down appears.
        /// </summary>
        public bool DroppedDown
        {
            get
            {
                return m_DroppedDown;
            }
        }
        /// <summary>
        /// Gets if editor is enabled.
        /// </summary>
        public bool Enabled
        {
            get
            {
                return m_Enabled;
            }
        }
        /// <summary>
        /// Gets the paint value theme.
        /// </summary>
        public IPaintValueTheme PaintValueTheme
        {
            get
            {
                return m_PaintValueTheme;
            }
        }

        /// <summary>
        /// True if item in dropdown is selected, e.g. value in CheckedListBox.
        /// </summary>
        public bool SelectedItem
        {
            get { return m_SelectedItem; }
        }

        /// <summary>
        /// True if the item in dropdown is the current item.
        /// </summary>
        public bool Selected
        {
            get { return m_Selected; }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="context"></param>
        /// <param name="value"></param>
        /// <param name="graphics"></param>
        /// <param name="bounds"></param>
        /// <param name="hovered"></param>
        /// <param name="isPaintingDropDown"></param>
        /// <param name="droppedDown"></param>
        /// <param name="enabled"></param>
        /// <param name="paintValueTheme"></param>
        public CustomPaintValueEventArgs(ITypeDescriptorContext context, Object value, Graphics graphics, Rectangle bounds,
            bool hovered, bool isPaintingDropDown, bool droppedDown, bool enabled, IPaintValueTheme paintValueTheme)
            : base(context, value, graphics, bounds)
        {
            // This overload leaves SelectedItem and Selected false.
            this.m_Hovered = hovered;
            this.m_IsPaintingDropDown = isPaintingDropDown;
            this.m_DroppedDown = droppedDown;
            this.m_Enabled = enabled;
            this.m_PaintValueTheme = paintValueTheme;
        }

        /// <summary>
        /// CTOR
        /// </summary>
        /// <param name="context"></param>
        /// <param name="value"></param>
        /// <param name="graphics"></param>
        /// <param name="bounds"></param>
        /// <param name="hovered"></param>
        /// <param name="isPaintingDropDown"></param>
        /// <param name="droppedDown"></param>
        /// <param name="enabled"></param>
        /// <param name="selectedItem"></param>
        /// <param name="selected"></param>
        /// <param name="paintValueTheme"></param>
        public CustomPaintValueEventArgs(ITypeDescriptorContext context, Object value, Graphics graphics, Rectangle bounds,
            bool hovered, bool isPaintingDropDown, bool droppedDown, bool enabled, bool selectedItem, bool selected, IPaintValueTheme paintValueTheme)
            : base(context, value, graphics, bounds)
        {
            // Same as the shorter overload plus the two dropdown-item selection flags.
            this.m_Hovered = hovered;
            this.m_IsPaintingDropDown = isPaintingDropDown;
            this.m_DroppedDown = droppedDown;
            this.m_Enabled = enabled;
            this.m_PaintValueTheme = paintValueTheme;
            this.m_SelectedItem = selectedItem;
            this.m_Selected = selected;
        }
    }

}
