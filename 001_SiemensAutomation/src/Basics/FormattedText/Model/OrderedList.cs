using System.Collections.Generic;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.FormattedText.Model
{
    /// <summary>
    /// Use OrderedList if you want that your items of the list are numbered.
    /// </summary>
    [PublicUse]
    public class OrderedList : FormattedList
    {

        /// <summary>
        /// Written and read as "ol", the numbered list.
        /// </summary>
        public OrderedList()
        {
        }

        public OrderedList(IEnumerable<ListItem> items) : base(items)
        {            
        }

        /// <summary>
        /// Tag used for both writing and reading the list.
        /// </summary>
        internal override string ListTagName
        {
            get
            {
                return "ol";
            }
        }


        public override ItemType ItemType
        {
            get
            {
                return ItemType.OrderedList;
            }
        }
    }
}
