namespace Siemens.Automation.Basics.FormattedText.Model
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using Siemens.Automation.ComponentContracts;

    /// <summary>
    /// The Tip Info class contains the text and images for a cascading tooltip.
    /// </summary>
    [PublicUse]
    public sealed class TipInfo
    {
        /// <summary>
        /// Initializes a new instance of the class.
        /// FormattedString object with the tooltip text
        /// </summary>
        internal TipInfo(CascadingToolTip text) : this(text, new Dictionary<string, Stream>())
        {
        }

        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        internal TipInfo(CascadingToolTip text, IDictionary<string, Stream> imageStreams)
        {
            if (text == null)
            {
                throw new ArgumentNullException("text");
            }

            if (imageStreams == null)
            {
                throw new ArgumentNullException("imageStreams");
            }

            // Every image in a string item must have a stream keyed by its source text, so a
            // missing image fails at construction rather than when the tooltip is shown.
            foreach (IFormattedItem item in text)
            {
                // check for image
                if (item.ItemType == ItemType.String)
                {
                    foreach (IFormattedElement element in (FormattedString)item)
                    {
                        if (element.ElementType == ElementType.Image)
                        {
                            ImageElement image = (ImageElement)element;

                            // The key is compared by Source.ToString(), so the dictionary keys
                            // must use exactly that form.
                            if (false == imageStreams.ContainsKey(image.Source.ToString()))
                            {
                                throw new ArgumentException("Provided Imagestream input does not contain a Stream for the image Key '" + image.Source.ToString() + "'.", "imageStreams");
                            }
                        }
                    }
                }
            }

            this.Text = text;
            // The dictionary is kept by reference, so later changes to it by the caller show
            // through ImageStreams without being checked again.
            this.ImageStreams = imageStreams;
        }

        /// <summary>
        /// Gets FormattedString object with the tooltip text
        /// </summary>
        public CascadingToolTip Text { get; private set; }

        /// <summary>
        /// Gets the list containing the image streams used in the string
        /// </summary>
        public IDictionary<string, Stream> ImageStreams { get; private set; }
    }
}
