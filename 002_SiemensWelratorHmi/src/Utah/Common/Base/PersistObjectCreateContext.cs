using System.Collections;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
	//. used for passing additional column values to the database in order to supply them with a creation of a new object

	public class PersistObjectCreateContext
	{	
		/// <summary>
		/// Only the private setter writes this field, so on the shown code it stays null and
		/// callers must handle a null dictionary.
		/// </summary>
		private IDictionary additionalColumns;

		public IDictionary AdditionalColumns
		{
			get { return additionalColumns;}
			private set { additionalColumns = value;}
		}
	}
}
