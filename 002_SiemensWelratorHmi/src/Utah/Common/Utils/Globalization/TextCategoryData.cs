namespace Siemens.Welrator.Hmi.Utah.Common.Utils.Globalization
{
	using System.Collections.Generic;
	using Siemens.Welrator.Hmi.Utah.Common.Base;
	using Siemens.Welrator.Hmi.Utah.Device;
	using Siemens.Welrator.Hmi.Utah.Globalization.FormattedText;

	/// <summary>
	/// Actual CategroyInfo object.
	/// </summary>
	internal class TextCategoryData : ITextCategoryInfo
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="TextCategoryData"/> class.
		/// </summary>
		public TextCategoryData()
		{
			// The collections are created here so that readers and Fill can add to them without
			// null checks.
			GetFieldInfos = new List<string>();
			SupportedDomainTypes = new List<DomainType>();
			GetFontStyles = new List<string>();
			DomainTypesWithParameters = new Dictionary<DomainType, IList<string>>();
		}

		/// <summary>
		/// Gets or sets the get field infos.
		/// </summary>
		public IList<string> GetFieldInfos
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the type list with Domain parameters.
		/// </summary>
		public IDictionary<DomainType, IList<string>> DomainTypesWithParameters
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the get font styles.
		/// </summary>
		public IList<string> GetFontStyles
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the supported Domain types.
		/// </summary>
		public IList<DomainType> SupportedDomainTypes
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the length of the max.
		/// </summary>
		public int MaxLength
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets a value indicating whether this instance is multi line.
		/// </summary>
		public bool IsMultiLine
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets a value indicating whether this instance is formatted.
		/// </summary>
		public bool IsFormatted
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets a value indicating whether this instance is capital letters.
		/// </summary>
		public bool IsCapitalLetters
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the HMI text character restriction.
		/// </summary>
		public HmiTextCharacterRestrictionAttribute HmiTextCharacterRestriction
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the max get field info count.
		/// </summary>
		public short MaxFieldInfoCount
		{
			// The count limit is a short, so values above 32767 cannot be stored.
			get;
			set;
		}

		/// <summary>
		/// Gets or sets a value indicating whether this instance is parent validation.
		/// </summary>
		public bool IsParentValidation
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the text category target type.
		/// </summary>
		public TextCategoryTargetType TextCategoryTargetType
		{
			get;
			set;
		}
	}
}
