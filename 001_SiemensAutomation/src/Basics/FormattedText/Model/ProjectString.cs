/*
 * Extends the formatted paragraph with field elements: it reads the "field" tag during XML
 * reading, lets callers insert, append and list fields, and keeps field ids unique. Each insertion
 * through InsertNonCharacterItem, including the one made by the base ReadXml, ends in the
 * overridden SetNonCharacterElement. When that method places a field whose proposed id already
 * exists in the string, it gives the field a fresh numeric id.
 */
using System.Collections.Generic;
using System.Diagnostics.Contracts;
using System.Globalization;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.FormattedText.Model
{
    [PublicUse]
    public sealed class ProjectString : FormattedString
    {
         /// <summary>
         /// Starting point for the id scan: when no numeric ids are present the next id becomes
         /// "1", and negative numeric ids never lower it.
         /// </summary>
         private const int s_MinValueForIdMinusOne = 0;

       public ProjectString() : base(string.Empty) { }

        public ProjectString(string plainText) : base(plainText) { }

        /// <summary>
        /// The base ReadXml calls this for each non-style tag; only "field" is handled here, and
        /// every other tag falls through to the base mapping.
        /// </summary>
        protected internal override IFormattedElement CreateItemByTag(string tagName)
        {
            if (tagName == "field")
            {
                return new FieldElement();
            }
            return base.CreateItemByTag(tagName);
        }

        [ContractVerification(false)]
        public IEnumerable<int> GetFieldIndices()
        {
            foreach (int index in GetNonCharElementIndices())
            {
                if (this[index] is FieldElement)
                {
                    yield return index;
                }
            }
        }

        [ContractVerification(false)]
        public IEnumerable<FieldElement> GetFields()
        {
            foreach (int index in GetFieldIndices())
            {
                yield return (FieldElement)this[index];
            }
        }

        public void Insert(int startIndex, FieldElement fieldElement)
        {
            InsertNonCharacterItem(startIndex, fieldElement);
        }

        public void Append(FieldElement fieldElement)
        {
            Insert(Count, fieldElement);
        }

        protected override void SetNonCharacterElement(int index, IFormattedElement value)
        {
            if (IsNewField(index, value))
            {
                var field = (FieldElement)value;
                field.Id = GetUniqueFieldId(field.Id);
                base.SetNonCharacterElement(index, field);
            }
            else base.SetNonCharacterElement(index, value);
        }

        /// <summary>
        /// A field counts as new unless the position already holds a field. InsertNonCharacterItem
        /// first inserts a placeholder character, so fields inserted that way are new, while
        /// replacing one field with another keeps the incoming id unchanged.
        /// </summary>
        private bool IsNewField(int index, IFormattedElement value)
        {
            var isValueField = value is FieldElement;
            var isElementField = this[index] is FieldElement;

            var isAlreadyAField = isValueField && isElementField;
            return isValueField && !isAlreadyAField;
        }

        private bool ContainsFieldWithId(string fieldId)
        {
            foreach (var field in GetFields())
            {
                if (string.Equals(field.Id, fieldId, System.StringComparison.InvariantCulture))
                {
                    return true;
                }
            }

            return false;
        }

        private string GetUniqueFieldId(string proposedId)
        {
            if (!ContainsFieldWithId(proposedId))
            {
                return proposedId;
            }

            return GetNextFieldId();
        }

        /// <summary>
        /// Takes the largest id that parses as an integer and adds one; ids "2", "x" and "5" give
        /// "6".
        /// </summary>
        private string GetNextFieldId()
        {
            int max = s_MinValueForIdMinusOne;

            foreach (var field in GetFields())
            {
                int UiD;

                if (int.TryParse(field.Id, out UiD))
                {
                    max = System.Math.Max(UiD, max);
                }
            }

            return (max + 1).ToString(CultureInfo.InvariantCulture);
        }
    }
}
