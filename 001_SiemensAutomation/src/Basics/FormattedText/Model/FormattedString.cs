using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.Contracts;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Text;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using JetBrains.Annotations;
using Siemens.Automation.ComponentContracts;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.Basics.Xml;

namespace Siemens.Automation.Basics.FormattedText.Model
{
    /// <summary>
    /// Represents the formatted string item.
    /// </summary>
    [DebuggerDisplay("{XmlSerializableExtensions.WriteXml(this)}")]
    [PublicUse]
    public class FormattedString : IEnumerable<IFormattedElement>, IFormattedItem, IXmlSerializable
    {
        #region --- fields ---

        /// <summary>
        /// The text buffer, m_Styles and m_Elements are parallel: index i in each describes the
        /// same position, so every edit must change all three by the same count at the same index.
        /// </summary>
        [NotNull]
        private StringBuilder m_TextStringBuilder;

        /// <summary>
        /// One style per position of the text buffer; for an element position this is the style
        /// reported by the indexer.
        /// </summary>
        [NotNull]
        private List<ElementStyles> m_Styles;
        
        /// <summary>
        /// Null at a position means a plain character whose value lives only in the text buffer;
        /// non-null holds an image, anchor, field or surrogate pair occupying exactly one buffer
        /// position.
        /// </summary>
        [NotNull]
        private List<IFormattedElement> m_Elements;

        #endregion



        #region --- public constructors --- 
        /// <summary>
        /// Gets the plain text.
        /// </summary>
        /// <returns> The plain text. </returns>
        public string GetPlainText()
        {
            return m_TextStringBuilder.ToString();
        }

        public FormattedString()
        {
            m_TextStringBuilder = new StringBuilder(string.Empty);
            m_Styles = new List<ElementStyles>();
            m_Elements = new List<IFormattedElement>();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FormattedString"/> class.
        /// </summary>
        /// <param name="plainText"> The plain text. </param>
        public FormattedString(string plainText)
        {
            if (plainText == null)
            {
                throw new ArgumentNullException("plainText");
            }

            // Characters not allowed in XML become '?' so the string can always be written by
            // WriteXml; the length is unchanged, which keeps any parallel styles aligned.
            plainText = XmlCharTool.ReplaceIvalidChars(plainText, '?');

            Initialize(plainText);
        }
        #endregion

        #region --- internal constructors --- 
        /// <summary>
        /// Initializes a new instance of the <see cref="FormattedString"/> class.
        /// </summary>
        /// <param name="plainText"> The plain text. </param>
        /// <param name="styles"> The styles. </param>
        internal FormattedString(string plainText, IEnumerable<ElementStyles> styles)
        {
            if (plainText == null)
            {
                throw new ArgumentNullException("plainText");
            }

            if (styles == null)
            {
                throw new ArgumentNullException("styles");
            }

            plainText = XmlCharTool.ReplaceIvalidChars(plainText, '?');

            // The styles sequence must yield one value per char of plainText; the fast path copies
            // it as is, so a shorter or longer sequence breaks the parallel-list invariant.
            Initialize(plainText, styles);
        }
        #endregion

        #region --- private constructors --- 
        /// <summary>
        /// Initializes a new instance of the <see cref="FormattedString"/> class.
        /// </summary>
        /// <param name="plainText"> The plain text. </param>
        /// <param name="styles"> The styles. </param>
        /// <param name="elements"> The elements. </param>
        private FormattedString(string plainText, IEnumerable<ElementStyles> styles, IEnumerable<IFormattedElement> elements)
        {
            // Only Substring uses this; the three sequences are expected to have equal length
            // already and are not checked.
            m_TextStringBuilder = new StringBuilder(plainText);
            m_Styles = new List<ElementStyles>(styles);
            m_Elements = new List<IFormattedElement>(elements);
        }
        #endregion

        #region --- private methods ---

        private void Initialize(string plainText, IEnumerable<ElementStyles> styles = null)
        {
            // A surrogate pair is two chars in the input but is stored as one position holding a
            // SurrogatePairElement, so Count can be smaller than plainText.Length.
            if (DoesStringContainSurrogateCharacters(plainText))
            {
                // This is the tricky part. If the string contains surrogates, we must create a SurrogatePairElement for high and low surrogates
                // so the rest of the classe gets the proper appearance of the text.
                using (IEnumerator<ElementStyles> stylesEnumerator = styles == null ? null : styles.GetEnumerator())
                {
                    InitializeWithSurrogateCharacters(plainText, stylesEnumerator);
                }
                return;
            }

            // If the string does not contain surrogate characters we can use the string builder quite straightly. This is bit faster.
            m_TextStringBuilder = new StringBuilder(plainText);
            // Without styles every position gets the default ElementStyles value, and every
            // element slot starts null, meaning plain characters.
            m_Styles = styles == null ? new List<ElementStyles>(new ElementStyles[plainText.Length]) : new List<ElementStyles>(styles);
            m_Elements = new List<IFormattedElement>(new IFormattedElement[plainText.Length]);
        }

        private static bool DoesStringContainSurrogateCharacters(string plainText)
        {
            foreach (char character in plainText)
            {
                if (char.GetUnicodeCategory(character) == UnicodeCategory.Surrogate)
                {
                    return true;
                }
            }

            return false;
        }

        private void InitializeWithSurrogateCharacters(string plainText, IEnumerator<ElementStyles> stylesEnumerator)
        {
            m_TextStringBuilder = new StringBuilder();
            m_Styles = new List<ElementStyles>();
            m_Elements = new List<IFormattedElement>();

            // Placeholder used only if a low surrogate appears without a preceding high surrogate.
            char highSurrogateCharacter = '?';
            ElementStyles highSurrogateElementStyles = ElementStyles.None;

            foreach (char character in plainText)
            {
                // MoveNext ist required to keep collections in sync
                if (stylesEnumerator != null)
                {
                    // The styles enumerator advances once per input char, even for a high
                    // surrogate that produces no output, so style i keeps matching char i of the
                    // input.
                    stylesEnumerator.MoveNext();
                }

                // If the high surrogate is found, store it together with the following elemet styles.
                if (char.IsHighSurrogate(character))
                {
                    highSurrogateCharacter = character;
                    // The pair takes the style of its high surrogate; the style read with the low
                    // surrogate is dropped.
                    highSurrogateElementStyles = stylesEnumerator != null ? stylesEnumerator.Current : ElementStyles.None;
                    continue;
                }

                // If the low surrogate is found add it together with expected high surrogate (found previously), as a style element.
                if (char.IsLowSurrogate(character))
                {
                    SurrogatePairElement surrogateElement = new SurrogatePairElement(highSurrogateCharacter, character, highSurrogateElementStyles);
                    m_TextStringBuilder.Append(surrogateElement.Character);
                    m_Styles.Add(surrogateElement.Styles);
                    m_Elements.Add(surrogateElement);
                    continue;
                }

                // If the character is neither a high nor a low surrogate we can just as usual.
                m_TextStringBuilder.Append(character);
                // A lone high surrogate followed by a normal char is never emitted; it is
                // overwritten when the next high surrogate arrives, or lost at the end of input.
                m_Styles.Add(stylesEnumerator != null ? stylesEnumerator.Current : ElementStyles.None);
                m_Elements.Add(null);
            }
        }
        #endregion

        #region IList<IFormattedElement> Members
        /// <summary>
        /// Gets or sets the <see cref="IFormattedElement"/> at the specified index.
        /// </summary>
        public IFormattedElement this[int i]
        {
            get
            {
                if (m_Elements[i] != null)
                {
                    var element = m_Elements[i];
                    // The stored element is given the current style from m_Styles before it is
                    // returned, since restyling writes m_Styles; for struct elements this changes
                    // only the returned copy.
                    element.Styles = m_Styles[i];
                    return element;
                }
                // Plain characters are built on demand, so writes to the returned CharacterElement
                // do not reach this string; use the setter instead.
                return new CharacterElement(m_TextStringBuilder[i], m_Styles[i]);
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }

                if (value.ElementType == ElementType.Character)
                {
                    // Character writes touch only the buffer and style; a non-null element slot at
                    // this index is left in place and still wins in the getter.
                    SetCharacterElement(i, value);
                    return;
                }

                SetNonCharacterElement(i, value);
            }
        }

        private void SetCharacterElement(int index, IFormattedElement value)
        {
            m_TextStringBuilder[index] = value.Character;
            m_Styles[index] = value.Styles;
        }

        /// <summary>
        /// Sets the <see cref="IFormattedElement"/> at the specified index.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="value">The value.</param>
        protected virtual void SetNonCharacterElement(int index, IFormattedElement value)
        {
            // A null value clears the slot and leaves the buffer char and style as they were.
            m_Elements[index] = value;

            if (value == null)
            {
                return;
            }

            // The break element is intended to be set together with newline character.
            // The break element itself holds the newline char, but we want to keep this character within 
            // the consistent text buffer, so better we remove reference to it. Same concerns styles.
            if (value.ElementType == ElementType.Break)
            {
                // A break is kept as a plain '\n' in the buffer with a null slot, so GetChunks and
                // the getter treat it as ordinary text.
                m_Elements[index] = null;
            }

            m_TextStringBuilder[index] = value.Character;
            m_Styles[index] = value.Styles;
        }
        #endregion

        /// <summary>
        /// Inserts the non character item.
        /// </summary>
        /// <param name="startIndex">The start index.</param>
        /// <param name="element">The element.</param>
        protected void InsertNonCharacterItem(int startIndex, IFormattedElement element)
        {
            if (element == null)
            {
                throw new ArgumentNullException("element");
            }

            // Insert(string) first reserves one position with the element's char and the preceding
            // style; the element then overwrites that slot, char and style.
            Insert(startIndex, element.Character.ToString(CultureInfo.InvariantCulture));
            SetNonCharacterElement(startIndex, element);
        }

        #region IEnumerable<IFormattedItem> Members
        /// <summary>
        /// Returns an enumerator that iterates through the collection.
        /// </summary>
        /// <returns>
        /// A <see cref="T:System.Collections.Generic.IEnumerator`1"></see> that can be used to iterate 
        /// through the collection.
        /// </returns>
        public IEnumerator<IFormattedElement> GetEnumerator()
        {
            // Count is re-read each step, so changing the string while enumerating changes how
            // many items are yielded.
            for (int i = 0; i < Count; i++)
            {
                yield return this[i];
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
        #endregion

        /// <summary>
        /// Gets the chunks of text with the same styles.
        /// </summary>
        /// <returns> Chunks of text </returns>
        public IEnumerable<Chunk> GetChunks()
        {
            // Chunks are runs of plain characters with the same style; each non-null element is
            // yielded as a chunk of its own.
            int startIndex = 0;

            ElementStyles currentStyles = ElementStyles.None;

            for (int i = 0; i < Count; i++)
            {
                if (m_Elements[i] != null)
                {
                    if (startIndex != i)
                    {
                        // Any pending run of plain text is emitted before the element so chunks
                        // stay in text order.
                        yield return CreateCurrentChunk(i, startIndex, currentStyles);

                        startIndex = i;
                    }

                    var element = m_Elements[i];
                
                    if (element.ElementType == ElementType.SurrogatePair)
                    {
                        yield return new Chunk((SurrogatePairElement)element, i);
                    }
                    else
                    {
                        yield return new Chunk(element, i);
                    }

                    // startIndex moves past the element; the text run resumes at i + 1.
                    // currentStyles is kept, so text after the element continues the previous
                    // style run.
                    startIndex++;
                    continue;
                }

                if (currentStyles != m_Styles[i])
                {
                    if (startIndex != i)
                    {
                        yield return CreateCurrentChunk(i, startIndex, currentStyles);

                        startIndex = i;
                    }

                    // The first style change from None at index 0 emits nothing because startIndex
                    // still equals i.
                    currentStyles = m_Styles[i];
                }
            }

            if (startIndex != Count)
            {
                // Emits the trailing run, if any; an empty string yields no chunks.
                yield return CreateCurrentChunk(Count, startIndex, currentStyles);
            }
        }

        private Chunk CreateCurrentChunk(int currentIndex, int startIndex, ElementStyles currentStyles)
        {
            var lenght = currentIndex - startIndex;
            // Example: startIndex 2, currentIndex 5 gives the 3 chars at positions 2..4.
            return new Chunk(GetPlainText().Substring(startIndex, lenght), currentStyles, startIndex);
        }

        internal IEnumerable<int> GetNonCharElementIndices()
        {
            for (int i = 0; i < m_Elements.Count; i++)
            {
                if (m_Elements[i] != null)
                {
                    yield return i;
                }
            }
        }

        #region IList<FormatedElement> Members

        /// <summary>
        /// Clears this instance by removing all its items.
        /// </summary>
        public void Clear()
        {
            // A new builder is made instead of clearing in place; the lists are cleared so all
            // three stay at length zero.
            m_TextStringBuilder = new StringBuilder();

            m_Styles.Clear();
            m_Elements.Clear();
        }

        /// <summary>
        /// Gets the number of items contained.
        /// </summary>
        /// <returns>
        /// The number of items contained in this instance.
        /// </returns>
        public int Count
        {
            get
            {
                return m_TextStringBuilder.Length;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is read only.
        /// </summary>
        /// <returns>
        /// True if the instance is read only; otherwise, false.
        /// </returns>
        public bool IsReadOnly
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Removes a range of items from this instance.
        /// </summary>
        /// <param name="startIndex">The start index.</param>
        /// <param name="count">The count.</param>
        public void Remove(int startIndex, int count)
        {
            // Range checks come from StringBuilder.Remove; it throws before the lists change, so
            // an invalid range leaves the string consistent.
            m_TextStringBuilder.Remove(startIndex, count);

            m_Styles.RemoveRange(startIndex, count);
            m_Elements.RemoveRange(startIndex, count);
        }

        /// <summary>
        /// Moves the substring.
        /// </summary>
        /// <param name="oldPosition">The old position.</param>
        /// <param name="elementCount">The element count.</param>
        /// <param name="newPosition">The new position.</param>
        public void Move(int oldPosition, int elementCount, int newPosition)
        {
            // A target inside the moved range is ignored. Example: old 2, count 3, new 4 does
            // nothing; new 5 (right after the range) proceeds.
            if ((newPosition > oldPosition) && (newPosition < oldPosition + elementCount))
            {
                return;
            }

            FormattedString formatedText = Substring(oldPosition, elementCount);
            Remove(oldPosition, elementCount);

            if (oldPosition < newPosition)
            {
                // The removal shifted later positions left by elementCount. Example: old 2, count
                // 3, new 8 becomes 5 in the shortened text.
                newPosition -= elementCount;
            }

            Insert(newPosition, formatedText);
        }

        /// <summary>
        /// Retrieves a substring from this instance. The substring starts at a specified character position 
        /// and has a specified length.
        /// </summary>
        /// <param name="startIndex">The start index.</param>
        /// <param name="length">The length.</param>
        /// <returns></returns>
        public FormattedString Substring(int startIndex, int length)
        {
            // The element slots are copied by reference, so class-typed elements are shared
            // between the two strings.
            return new FormattedString(GetPlainText().Substring(startIndex, length), m_Styles.GetRange(startIndex, length), m_Elements.GetRange(startIndex, length));
        }

        /// <summary>
        /// Inserts an item to this collection at the specified index.
        /// </summary>
        /// <param name="startIndex">Thecharacter position.</param>
        /// <param name="value">The formated element.</param>
        public virtual void Insert(int startIndex, FormattedString value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            // The buffer and styles are copied first so that SetNonCharacterElement below can
            // write at indices that already exist.
            m_TextStringBuilder.Insert(startIndex, value.m_TextStringBuilder);
            
            m_Styles.InsertRange(startIndex, value.m_Styles);
            // Slots start empty and are filled one by one through the virtual setter, so overrides
            // such as field id renumbering run for each inserted element.
            m_Elements.InsertRange(startIndex, new IFormattedElement[value.m_Elements.Count]);

            for (int i = 0; i < value.m_Elements.Count; i++)
            {
                SetNonCharacterElement(startIndex + i, value.m_Elements[i]);
            }
        }

        /// <summary>
        /// Inserts the string item.
        /// </summary>
        /// <param name="startIndex">The character position.</param>
        /// <param name="value">The value.</param>
        /// <exception cref="System.ArgumentNullException">  </exception>
        public void Insert(int startIndex, string value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            // Inserted text takes the style of the char before it, or of the first char when
            // inserting at 0. Example: "ab" with 'b' bold, inserting at 2 gives bold text.
            ElementStyles style = GetPrecedingStyle(startIndex);
            var styles = new ElementStyles[value.Length];
            for (int i = 0; i < value.Length; i++)
            {
                styles[i] = style;
            }

            Insert(startIndex, new FormattedString(value, styles));
        }

        /// <summary>
        /// Gets the preceding style.
        /// </summary>
        /// <param name="position">The start index.</param>
        /// <returns></returns>
        private ElementStyles GetPrecedingStyle(int position)
        {
            if (Count == 0)
            {
                return ElementStyles.None;
            }

            if (position == 0)
            {
                return m_Styles[0];
            }

            return m_Styles[position - 1];
        }

        /// <summary>
        /// Sets the styles override.
        /// </summary>
        /// <param name="startIndex">The start index.</param>
        /// <param name="count">The count.</param>
        /// <param name="styles">The styles.</param>
        public void SetStyle(int startIndex, int count, ElementStyles styles)
        {
            // Only startIndex and count are checked here; a range past the end fails on the list
            // index instead, after earlier positions were already changed.
            CheckBounds(startIndex, count);
            
            // This`d be faster, but we must take care of selection properly.
            if (count == 0)
            {
                return;
            }

            for (int i = startIndex; i < startIndex + count; i++)
            {
                m_Styles[i] = styles;

                // Notify the surrogate pair. It may use styles itself, even tough it`s an element.
                if ((m_Elements[i] != null) && (m_Elements[i].ElementType == ElementType.SurrogatePair))
                {
                    // Surrogate pair elements carry their own style copy, which must follow
                    // m_Styles or the getter and the element would disagree.
                    m_Elements[i].Styles = m_Styles[i];
                }
            }
        }

        /// <summary>
        /// Applies the style.
        /// </summary>
        /// <param name="startIndex">The start index.</param>
        /// <param name="count">The count.</param>
        /// <param name="styles">The styles.</param>
        public void ApplyStyle(int startIndex, int count, ElementStyles styles)
        {
            CheckBounds(startIndex, count);

            // This`d be faster, but we must take care of selection properly.
            if (count == 0)
            {
                return;
            }

            for (int i = startIndex; i < startIndex + count; i++)
            {
                // Bits are added to each position's existing style; other bits are kept.
                m_Styles[i] |= styles;

                // Notify the surrogate pair. It may use styles itself, even tough it`s an element.
                if ((m_Elements[i] != null) && (m_Elements[i].ElementType == ElementType.SurrogatePair))
                {
                    m_Elements[i].Styles = m_Styles[i];
                }
            }
        }

        /// <summary>
        /// Removes the style.
        /// </summary>
        /// <param name="startIndex">The start index.</param>
        /// <param name="count">The count.</param>
        /// <param name="styles">The styles.</param>
        public void RemoveStyle(int startIndex, int count, ElementStyles styles)
        {
            CheckBounds(startIndex, count);
            
            // This`d be faster, but we must take care of selection properly.
            if (count == 0)
            {
                return;
            }

            for (int i = startIndex; i < startIndex + count; i++)
            {
                // Only the given bits are cleared; other style bits stay.
                m_Styles[i] &= ~styles;

                // Notify the surrogate pair. It may use styles itself, even tough it`s an element.
                if ((m_Elements[i] != null) && (m_Elements[i].ElementType == ElementType.SurrogatePair))
                {
                    m_Elements[i].Styles = m_Styles[i];
                }
            }
        }

        /// <summary>
        /// Checks the bounds of given range.
        /// </summary>
        /// <param name="startIndex">The start index.</param>
        /// <param name="count">The count.</param>
        [ContractVerification(false)]
        private void CheckBounds(int startIndex, int count)
        {
            if (startIndex < 0)
            {
                throw new ArgumentOutOfRangeException("startIndex", startIndex, "Must be greater than 0.");
            }

            // startIndex equal to Count is allowed so an empty range at the end passes.
            if (startIndex > Count)
            {
                throw new ArgumentOutOfRangeException("startIndex", startIndex, string.Format("Is greater than actual length {0}.", Count));
            }

            if (count < 0)
            {
                throw new ArgumentOutOfRangeException("count", count, "Must be greater than 0.");
            }
        }

        /// <summary>
        /// Inserts the specified start index
        /// index.
        /// </summary>
        /// <param name="startIndex">The dt index.</param>
        /// <param name="imageElement">The text to insert.</param>
        /// <exception cref="T:System.ArgumentNullException">
        /// imageElement is null.
        /// </exception>
        public void Insert(int startIndex, ImageElement imageElement)
        {
            InsertNonCharacterItem(startIndex, imageElement);
        }

        /// <summary>
        /// Inserts the specified start index
        /// index.
        /// </summary>
        /// <param name="startIndex">The dt index.</param>
        /// <param name="anchorElement">The text to insert.</param>
        /// <exception cref="T:System.ArgumentNullException">
        /// imageElement is null.
        /// </exception>
        public void Insert(int startIndex, AnchorElement anchorElement)
        {
            InsertNonCharacterItem(startIndex, anchorElement);
        }

        #endregion

        #region --- virtual methods --- 
        /// <summary>
        /// Appends the specified text.
        /// </summary>
        /// <param name="value">The text.</param>
        /// <exception cref="ArgumentNullException">
        /// value is null.
        /// </exception>
        public virtual void Append(FormattedString value)
        {
            // Inserting at Count appends; styles and elements come from value, not from the last
            // char of this string.
            Insert(Count, value);
        }

        /// <summary>
        /// Appends the specified text.
        /// </summary>
        /// <param name="value">The text.</param>
        /// <exception cref="ArgumentNullException">
        /// value is null.
        /// </exception>
        public void Append(string value)
        {
            // The appended text inherits the style of the current last character.
            Insert(Count, value);
        }

        /// <summary>
        /// Appends the image element.
        /// </summary>
        /// <param name="imageElement">The element.</param>
        public void Append(ImageElement imageElement)
        {
            Insert(Count, imageElement);
        }

        /// <summary>
        /// Appends the image element.
        /// </summary>
        /// <param name="anchorElement">The element.</param>
        public void Append(AnchorElement anchorElement)
        {
            Insert(Count, anchorElement);
        }
        #endregion

        #region IFormattedItem Members

        /// <summary>
        /// Gets the type of the item. Always <see cref="ItemType.Paragraph"/>.
        /// </summary>
        public ItemType ItemType
        {
            get
            {
                return ItemType.Paragraph;
            }
        }
        #endregion

        /// <summary>
        /// Finds segment of matching text.
        /// </summary>
        /// <param name="value">The search item.</param>
        /// <param name="startPosition">The start position.</param>
        /// <param name="useWildcards">true to use wild cards, false otherwise.</param>
        /// <param name="comparisonType">Comparison type.</param>
        /// <param name="wholeWordsOnly">If this parameter is true then the value will be treaten as whole word (sentence).</param>
        /// <returns>
        /// The matching segment.
        /// </returns>
        /// <exception cref="System.ArgumentNullException"> <paramref name="value"/> is null. </exception>
        /// <exception cref="System.ArgumentOutOfRangeException"> Value of <paramref name="comparisonType"/> is not valid. </exception>
        public Segment Find(string value, int startPosition, bool useWildcards, StringComparison comparisonType, bool wholeWordsOnly = false)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            // An empty search value matches at 0 with length 0, whatever startPosition is.
            if (value.Length == 0)
            {
                return new Segment
                {
                    StartPosition = 0,
                    Length = 0
                };
            }

            // Whole-word search always goes through the regex path, even without wildcards,
            // because it needs word boundary anchors.
            if (useWildcards || wholeWordsOnly)
            {
                return FindUsingWildcard(value, startPosition, comparisonType, wholeWordsOnly);
            }

            return FindPlain(value, startPosition, comparisonType);
        }

        private Segment FindPlain(string value, int startPosition, StringComparison comparisonType)
        {
            int startIndex = GetPlainText().IndexOf(value, startPosition, comparisonType);

            if (startIndex < 0)
            {
                // IndexOf throws if startPosition is past the text length.
                return Segment.NoMatch;
            }

            return new Segment
            {
                StartPosition = startIndex,
                Length = value.Length
            };
        }

        /// <summary>
        /// Finds.
        /// </summary>
        /// <param name="pattern">The pattern.</param>
        /// <param name="startPosition">The start position.</param>
        /// <param name="comparisonType">Type of the comparison.</param>
        /// <param name="wholeWordsOnly">If this parameter is true then the value will be treaten as whole word (sentence).</param>
        /// <returns> A segment of matching text. </returns>
        private Segment FindUsingWildcard(string pattern, int startPosition, StringComparison comparisonType, bool wholeWordsOnly)
        {
            System.Text.RegularExpressions.Regex regex = RegexBuilder.WildcardToRegex(pattern, comparisonType, wholeWordsOnly);

            // Regex.Match throws if startPosition is past the text length.
            System.Text.RegularExpressions.Match match = regex.Match(GetPlainText(), startPosition);

            if (!match.Success)
            {
                return Segment.NoMatch;
            }

            return new Segment
            {
                StartPosition = match.Index,
                Length = match.Length
            };
        }

        /// <summary>
        /// Replaces the text at startPosition and count with the specified value.
        /// </summary>
        /// <param name="startPosition">The search start position.</param>
        /// <param name="count">The length of text to replace.</param>
        /// <param name="newValue">The new value.</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="newValue"/> is null.</exception>
        public void Replace(int startPosition, int count, string newValue)
        {
            if (newValue == null)
            {
                throw new ArgumentNullException("newValue");
            }

            if (count == 0)
            {
                return;
            }

            // We wnat to preserve an original styles.
            ElementStyles originalStyles = Substring(startPosition, count)[0].Styles;

            // No matter what, lets remove the part of the text.
            Remove(startPosition, count);
            
            // Insert the new one. It will inherit original styles ...
            Insert(startPosition, newValue);
                
            // But we have to override it anyway with original one...
            SetStyle(startPosition, newValue.Length, originalStyles);
        }

        /// <summary>
        /// Replaces the text at startPosition and count with the specified value.
        /// </summary>
        /// <param name = "startPosition">The search start position.</param>
        /// <param name = "count">The length of text to replace.</param>
        /// <param name = "newValue">The new value.</param>
        /// <exception cref = "System.ArgumentNullException"><paramref name="newValue"/> is null.</exception>
        public void Replace(int startPosition, int count, FormattedString newValue)
        {
            if (count == 0)
            {
                return;
            }

            // No matter what, lets remove the part of the text.
            Remove(startPosition, count);

            // Insert the new one. It will inherit original styles ...
            Insert(startPosition, newValue);
            
            // Don`t override styles because either nobody needs them or they was copied with the text.
        }

        /// <summary>
        /// Replaces the first occurence of the text.
        /// </summary>
        /// <param name="oldValue">The old value.</param>
        /// <param name="startPosition">The search start position.</param>
        /// <param name="newValue">The new value.</param>
        /// <param name="useWildcards">true to use wild cards, false otherwise.</param>
        /// <param name="comparisonType">Comparison type.</param>
        /// <param name="wholeWordsOnly">If this parameter is true then the value will be treaten as whole word (sentence).</param>
        /// <returns>The matching segment that was replaced.</returns>
        /// <exception cref="System.ArgumentNullException">
        /// <paramref name="oldValue" /> is null or 
        /// <paramref name="newValue" /> is null.
        /// </exception>
        /// <exception cref="System.ArgumentOutOfRangeException">comparisonType has an invalid value.</exception>
        /// <exception cref="System.ArgumentException">The <paramref name="oldValue"/> parameter is an empty string.</exception>
        public Segment Replace(string oldValue, int startPosition, string newValue, bool useWildcards, StringComparison comparisonType, bool wholeWordsOnly = false)
        {
            if (oldValue == null)
            {
                throw new ArgumentNullException("oldValue");
            }
            
            if (newValue == null)
            {
                throw new ArgumentNullException("newValue");
            }

            if (oldValue.Length == 0)
            {
                throw new ArgumentException("The search string can not be empty.", "oldValue");
            }

            Segment segment = Find(oldValue, startPosition, useWildcards, comparisonType, wholeWordsOnly);

            if (segment.IsValid)
            {
                Replace(segment.StartPosition, segment.Length, newValue);
            }

            // Length is set to the inserted text length even when nothing matched, so callers must
            // check IsValid and not Length.
            segment.Length = newValue.Length;
            return segment;
        }

        /// <summary>
        /// Replaces all occurences of the text.
        /// </summary>
        /// <param name="oldValue">The old value.</param>
        /// <param name="useWildcards">true to use wild cards, false otherwise.</param>
        /// <param name="newValue">The new value.</param>
        /// <param name="comparisonType">Comparison type.</param>
        /// <param name="wholeWordsOnly">If this parameter is true then the value will be treaten as whole word (sentence).</param>
        /// <exception cref="System.ArgumentNullException">
        /// Value of <paramref name="oldValue" /> is null or 
        /// 
        /// value of <paramref name="newValue" /> is null.
        /// </exception>
        /// <exception cref="System.ArgumentOutOfRangeException">comparisonType has an invalid value.</exception>
        /// <exception cref="System.ArgumentException">The <paramref name="oldValue"/> parameter is an empty string.</exception>
        public void ReplaceAll(string oldValue, string newValue, bool useWildcards, StringComparison comparisonType, bool wholeWordsOnly = false)
        {
            if (oldValue == null)
            {
                throw new ArgumentNullException("oldValue");
            }

            if (newValue == null)
            {
                throw new ArgumentNullException("newValue");
            }

            if (oldValue.Length == 0)
            {
                throw new ArgumentException("The search string can not be empty.", "oldValue");
            }

            int startPosition = 0;
            // Searching resumes after the inserted text, so a newValue containing oldValue is not
            // replaced again and the loop ends.
            while (startPosition < Count)
            {
                Segment segment = Find(oldValue, startPosition, useWildcards, comparisonType, wholeWordsOnly);
                if (!segment.IsValid)
                {
                    return;
                }

                Replace(segment.StartPosition, segment.Length, newValue);
                // If a wildcard match has length 0 and newValue is empty, nothing changes, so
                // startPosition moves one past the match to keep the loop going forward.
                startPosition = segment.StartPosition + newValue.Length;
                if (segment.Length == 0 && newValue.Length == 0)
                {
                    startPosition++;
                }
            }
        }

        #region IXmlSerializable Members
        /// <summary>
        /// This method is reserved and should not be used.
        /// When implementing the <see cref="IXmlSerializable"/> interface, you should return null (Nothing in Visual Basic) from this method, and instead, if specifying a custom schema is required, apply <see cref="XmlSchemaProviderAttribute"/> to the class.
        /// </summary>
        /// <returns>
        /// An <see cref="XmlSchema"/> that describes the XML representation of the object that is produced by the <see cref="M:System.Xml.Serialization.IXmlSerializable.WriteXml(System.Xml.XmlWriter)"/> method and consumed by the <see cref="M:System.Xml.Serialization.IXmlSerializable.ReadXml(System.Xml.XmlReader)"/> method.
        /// </returns>
        XmlSchema IXmlSerializable.GetSchema()
        {
            return null;
        }

        /// <summary>
        /// Generates an object from its XML representation.
        /// </summary>
        /// <param name="reader">The <see cref="XmlReader"/> stream from which the object is deserialized.</param>
        /// <exception cref="ArgumentNullException">reader is null.</exception>
        void IXmlSerializable.ReadXml(XmlReader reader)
        {
            if (reader == null)
            {
                throw new ArgumentNullException("reader");
            }

            reader.MoveToContent();

            // An empty <p/> is consumed and leaves the string unchanged; content is appended, not
            // replacing existing text.
            if (reader.IsEmptyElement)
            {
                reader.ReadStartElement("p");
                return;
            }

            reader.ReadStartElement("p");

            ElementStyles currentStyles = ElementStyles.None;
            while (reader.Name != "p")
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Text:
                    case XmlNodeType.Whitespace:
                        // Have a look at:
                        // http://www.w3.org/TR/2008/REC-xml-20081126/#sec-cdata-sect
                        // to understand how special characters are escaped.
                        string text = reader.ReadString(); // ReadString does not read text all the time if a new line is in the middle.
                        int startPosition = Count;
                        Insert(startPosition, text);
                        // Length is measured from Count because ReadXml text goes through Insert
                        // without surrogate folding in this path only if none occur; measuring
                        // keeps the range right either way.
                        int length = Count - startPosition;
                        SetStyle(startPosition, length, currentStyles);
                        break;
                    case XmlNodeType.Element:
                        {
                            ElementStyles elementStyle;
                            if (TryGetStyleByTag(reader.Name, out elementStyle))
                            {
                                if (!reader.IsEmptyElement)
                                {
                                    // An empty style tag like <b/> adds no style, since it has no
                                    // end tag to remove it again.
                                    currentStyles |= elementStyle;
                                }

                                reader.Read();
                                break;
                            }

                            // Call virtual method to create non character element.
                            IFormattedElement element = CreateItemByTag(reader.Name);
                            // The element is given the open styles before it reads its own
                            // content; struct elements such as anchors ignore this.
                            element.Styles = currentStyles;
                            element.ReadXml(reader);
                            InsertNonCharacterItem(Count, element);
                            break;
                        }
                    case XmlNodeType.EndElement:
                        {
                            ElementStyles style = GetStyleByTag(reader.Name);

                            // XOR toggles the style off, assuming the end tag matches an earlier
                            // start tag; an unmatched end tag would switch the style on.
                            currentStyles ^= style;
                            reader.Read();
                            break;
                        }
                    default:
                        reader.Read();
                        break;
                }
            }

            reader.ReadEndElement();
        }

        /// <summary>
        /// Texts the element by tag name.
        /// </summary>
        /// <param name="tagName">Name of the tag.</param>
        /// <returns></returns>
        protected internal virtual IFormattedElement CreateItemByTag(string tagName)
        {
            // Unknown tags throw, so the whole read fails on any element this class or a subclass
            // does not know.
            switch (tagName)
            {
                case "img":
                    return new ImageElement();
                case "a":
                    return new AnchorElement();
                case "br":
                    return new BreakElement();
                default:
                    throw new InconsistentFtmlException(string.Format("Tag [{0}] is not supported item.", tagName));
            }
        }

        /// <summary>
        /// Tries to get the legth by tag.
        /// </summary>
        /// <param name="tagName">Name of the tag.</param>
        /// <param name="style">The style.</param>
        /// <returns></returns>
        private static bool TryGetStyleByTag(string tagName, out ElementStyles style)
        {
            style = ElementStyles.None;

            switch (tagName)
            {
                case "blink":
                    style = ElementStyles.Blink;
                    break;
                case "b":
                    style = ElementStyles.Bold;
                    break;
                case "i":
                    style = ElementStyles.Italic;
                    break;
                case "sub":
                    style = ElementStyles.Subscript;
                    break;
                case "sup":
                    style = ElementStyles.Superscript;
                    break;
                case "u":
                    style = ElementStyles.Underlined;
                    break;
            }

            // A tag counts as a style only if it maps to a non-None style.
            return style != ElementStyles.None;
        }

        /// <summary>
        /// Gets the length by tag.
        /// </summary>
        /// <param name="tagName">Name of the tag.</param>
        /// <returns></returns>
        private static ElementStyles GetStyleByTag(string tagName)
        {
            ElementStyles style;

            if (TryGetStyleByTag(tagName, out style))
            {
                return style;
            }

            throw new InconsistentFtmlException(string.Format("Tag [{0}] is not a style tag.", tagName));
        }

        /// <summary>
        /// Converts an object into its XML representation.
        /// </summary>
        /// <param name="writer">The <see cref="XmlWriter"/> stream to which the object is serialized.</param>
        /// <exception cref="ArgumentNullException">writer is null.</exception>
        void IXmlSerializable.WriteXml(XmlWriter writer)
        {
            if (writer == null)
            {
                throw new ArgumentNullException("writer");
            }

            // The stack holds the style tags currently open in the output, innermost on top.
            var stack = new Stack<ElementStyle>();

            writer.WriteStartElement("p");

            foreach (IFormattedElement element in this)
            {
                // Roll till the style stack to the bottom of the common styles.
                while ((stack.ToValue() != element.Styles) && (stack.Count != 0))
                {
                    writer.WriteEndElement();
                    stack.Pop();
                }

                // Produce the opening tags of next not common styles
                foreach (ElementStyle elementStyle in element.Styles.Except(stack))
                {
                    string tag = GetTagByStyle(elementStyle);
                    writer.WriteStartElement(tag);
                    stack.Push(elementStyle);
                }

                // Write the element content.
                element.WriteXml(writer);
            }

            // Just flush all items from the stack.
            while (stack.Count != 0)
            {
                writer.WriteEndElement();
                stack.Pop();
            }

            // Closes the <p> element; all style tags were closed just before.
            writer.WriteEndElement();
        }

        /// <summary>
        /// Gets the tag by element style.
        /// </summary>
        /// <param name="elementStyle">The element style.</param>
        /// <returns></returns>
        /// <exception cref="System.InvalidOperationException">Unknown style found.</exception>
        private static string GetTagByStyle(ElementStyle elementStyle)
        {
            switch (elementStyle)
            {
                case ElementStyle.Bold:
                    return "b";
                case ElementStyle.Italic:
                    return "i";
                case ElementStyle.Underlined:
                    return "u";
                case ElementStyle.Blink:
                    return "blink";
                case ElementStyle.Subscript:
                    return "sub";
                case ElementStyle.Superscript:
                    return "sup";
                default:
                    throw new InvalidOperationException(string.Format("Unknown style {0} found.", elementStyle));
            }
        }

        #endregion
    }
}
