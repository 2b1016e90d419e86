using System.Collections.Generic;

using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.FormattedText.Model
{
    /// <summary>
    /// Use UnorderedList if you want that your items of the list are bullited.
    /// </summary>
    [PublicUse]
    public class UnorderedList : FormattedList
    {
        /// <summary>
        /// Written and read as "ul", the bulleted list.
        /// </summary>
        public UnorderedList()
        {
        }

        public UnorderedList(IEnumerable<ListItem> items) : base(items)
        {            
        }

        /// <summary>
        /// Tag used for both writing and reading the list.
        /// </summary>
        internal override string ListTagName
        {
            get
            {
                return "ul";
            }
        }

        public override ItemType ItemType
        {
            get
            {
                return ItemType.UnorderedList;
            }
        }
    }
}
