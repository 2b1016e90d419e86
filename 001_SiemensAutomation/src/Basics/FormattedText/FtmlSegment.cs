namespace Siemens.Automation.Basics.FormattedText
{
    using Siemens.Automation.ComponentContracts;

    /// <summary>
    /// A segment for selecting a part of a document by xpaht.
    /// </summary>
    [PublicUse]
    public struct FtmlSegment
    {
        /// <summary>
        /// An invalid segment where <see cref="Start"/> and <see cref="End"/> are both set to <see cref="FtmlPosition.Invalid"/>.
        /// </summary>
        public static readonly FtmlSegment Invalid = new FtmlSegment(FtmlPosition.Invalid, FtmlPosition.Invalid);

        /// <summary>
        /// Initializes a new instance of the <see cref="FtmlSegment" /> struct.
        /// </summary>
        /// <param name="start">The start position.</param>
        /// <param name="end">The end position.</param>
        public FtmlSegment(FtmlPosition start, FtmlPosition end)
        {
            // Assigning a default struct first sets the backing fields before the property setters
            // run.
            this = new FtmlSegment();
            this.Start = start;
            this.End = end;
        }

        /// <summary>
        /// Gets or sets the start.
        /// </summary>
        public FtmlPosition Start { get; set; }

        /// <summary>
        /// Gets or sets the end.
        /// </summary>
        public FtmlPosition End { get; set; }
    }
}
