// Stand-in for the object picker contracts of the frame application (Siemens.Automation.FrameApplication and
// its ObjectPicker namespace): the browsing context of the picker's tree, the context a part hands the picker
// (what it offers, how its tree and list show it, which types may be picked) and the property editor that
// hosts the picker with the current value preselected.
using System;
using System.Drawing.Design;
using System.Windows.Forms;
using Siemens.Automation.Basics.Browsing;

namespace Siemens.Automation.FrameApplication
{
    /// <summary>The navigator and the scopes a generic browser tree browses with.</summary>
    public class BrowsingContext
    {
        public BrowsingContext(string navigatorName, string[] scopes)
        {
            NavigatorName = navigatorName;
            Scopes = scopes;
        }

        public string NavigatorName { get; private set; }

        public string[] Scopes { get; private set; }
    }
}

namespace Siemens.Automation.FrameApplication.ObjectPicker
{
    /// <summary>Which levels of the picker's tree are shown.</summary>
    [Flags]
    public enum ObjectPickerTreeOption
    {
        None = 0,
        RootLevel = 1,
        ChildLevel = 2
    }

    /// <summary>What an object picker offers and how; a part derives its own context.</summary>
    public abstract class ObjectPickerContext
    {
        /// <summary>The objects the picker's tree starts from.</summary>
        public abstract IBrowsableCollection RootObjectCollection { get; }

        public abstract BrowsingContext TreeBrowsingContext { get; }

        public abstract ObjectPickerTreeOption TreeOptions { get; }

        /// <summary>The filter of the picker's list; none unless one is set.</summary>
        public virtual IBrowsingFilter ListFilter { get; set; }

        public abstract string[] GetGenericBrowserListViewScopes();

        /// <summary>The full names of the types that may be picked.</summary>
        public abstract string[] ConstrainTypes();
    }

    /// <summary>The property editor that hosts the object picker.</summary>
    public class ObjectPickerUITypeEditor : UITypeEditor
    {
        /// <summary>The control the editor hosts: the picker, with the value (if any) preselected.</summary>
        protected virtual Control HostedControl(object value)
        {
            return new Control { Tag = value };
        }
    }
}
