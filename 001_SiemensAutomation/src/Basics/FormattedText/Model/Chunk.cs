using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.FormattedText.Model
{
    /// <summary>
    /// Represents a chunk of a FormattedString.
    /// </summary>
    [PublicUse]
    public struct Chunk 
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Chunk"/> struct.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="styles">The styles.</param>
        /// <param name="startIndex">The start index.</param>
        public Chunk(string text, ElementStyles styles, int startIndex) : this()
        {
            // A text chunk needs real text, since IsText tells text from element chunks by Text
            // being non-null.
            if (text == null)
            {
                throw new System.ArgumentNullException("text");
            }

            Text = text;
            Styles = styles;
            StartIndex = startIndex;
            // Length counts the characters of the text, so EndIndex is StartIndex + length - 1;
            // for example "abc" at 4 ends at 6.
            Length = text.Length;
            Element = null;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Chunk"/> struct.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <param name="startIndex">The start index.</param>
        public Chunk(SurrogatePairElement element, int startIndex) : this()
        {
            // A surrogate pair counts as one element although its text is two characters long.
            Text = element.ToString();
            Styles = element.Styles;
            StartIndex = startIndex;
            // Text is set here, so IsText is true for this chunk while Element stays null.
            Length = 1;
            Element = null;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Chunk"/> struct.
        /// </summary>
        /// <param name="element">The struct we use for styles and ids.</param>
        /// <param name="startIndex">The start index.</param>
        public Chunk(IFormattedElement element, int startIndex) : this()
        {
            // A null Text marks this as an element chunk, so IsText is false.
            Text = null;
            Styles = ElementStyles.None;
            StartIndex = startIndex;
            // An element chunk covers exactly one index; EndIndex equals StartIndex.
            Length = 1;
            Element = element;
        }

        /// <summary>
        /// True if the chunk is a text-element, false otherwise.
        /// </summary>
        public bool IsText
        {
            get
            {
                return Text != null;
            }
        }

        /// <summary>
        /// The index of the first element which this chunk consists of.
        /// </summary>
        public int StartIndex
        {
            get; 
            private set;
        }

        /// <summary>
        /// The index of the last element which this chunk consists of.
        /// </summary>
        public int EndIndex
        {
            get 
            {
                // With Length 1 this equals StartIndex; an empty text chunk gives StartIndex - 1.
                return StartIndex + Length - 1;
            }
        }

        /// <summary>
        /// The number of elements this chunk consists of. 
        /// </summary>
        public int Length
        {
            get; 
            private set;
        }

        /// <summary>
        /// The text of this chunk. If the chunk is not a text-element, this property will evaluate to null.
        /// </summary>
        public string Text
        {
            get;
            private set;
        }

        /// <summary>
        /// The FormattedString styles of this chunk. If the chunk is not a text-element, this property will evaluate to ElementStyle.None.
        /// </summary>
        public ElementStyles Styles
        {
            get;
            private set;
        }

        /// <summary>
        /// If the chunk is not a text-element, this property represents the Element.
        /// </summary>
        public IFormattedElement Element
        {
            get; 
            private set;
        }
    }
}
