using System.Diagnostics.Contracts;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.FormattedText.Model
{
	/// <summary>
	/// Represents a segment (range) of an text.
	/// </summary>
	[PublicUse]
	public struct Segment
	{
		/// <summary>
		/// This instance represents a failed match.
		/// </summary>
		public static readonly Segment NoMatch = new Segment { StartPosition = -1, Length = 0 };

		/// <summary>
		/// Gets or sets the start position.
		/// </summary>
		/// <value>The start position.</value>
		public int StartPosition { get; set; }

		/// <summary>
		/// Gets or sets the length.
		/// </summary>
		/// <value>The length.</value>
		public int Length { get; set; }

		/// <summary>
		/// Gets the end position.
		/// </summary>
		/// <value>
		/// The end position.
		/// </value>
		public int EndPosition
		{
			// For NoMatch this is -1.
			get
			{
				return StartPosition + Length;
			}
		}

		/// <summary>
		/// Gets a value indicating whether this instance is valid.
		/// </summary>
		/// <value>
		///   <c>true</c> if instance represents successful match; otherwise, <c>false</c>.
		/// </value>
		public bool IsValid
		{
			get
			{
				// Only StartPosition -1 marks no match; a zero-length segment at 0 is valid.
				return StartPosition != -1;
			}
		}
	}
}
