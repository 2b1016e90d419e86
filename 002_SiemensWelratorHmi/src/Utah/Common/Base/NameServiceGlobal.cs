using System;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
	/// <summary>
	/// Global limits and delimiters used for naming objects.
	/// </summary>
	public class NameServiceGlobal
	{
		/// <summary>
		/// Names longer than 128 characters exceed this limit.
		/// </summary>
		public const int MaxNameLength = 128;
        public const String DefaultDelimiterStart = "_";
        public const String DefaultDelimiterEnd = "";
        public const int MaxDelimiterLength = 5;

		/// <summary>
		/// Characters in this list are not allowed in generated names.
		/// </summary>
		public static readonly char[] DeadCharacters =
		{
			'\''
        };
	}
}
