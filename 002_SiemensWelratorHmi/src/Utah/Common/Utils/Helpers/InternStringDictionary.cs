/*
 * Maps each distinct string value to the first instance passed in, so equal strings given later
 * get back that one shared instance.
 */
using System.Collections.Generic;
namespace Siemens.Welrator.Hmi.Utah.Common.Utils.Helpers
{
	public class InternStringDictionary
	{
		private Dictionary<string, string> m_Strings;

		public InternStringDictionary()
		{
			m_Strings = new Dictionary<string, string>();
		}

		public string InternString(string s)
		{
			string interned;
			// Dictionary rejects a null key, so null input throws here.
			if ( !m_Strings.TryGetValue( s, out interned ) )
			{
				m_Strings.Add( s, s );
				interned = s;
			}
			return interned;
		}

		public void Clear()
		{
			m_Strings.Clear();
			m_Strings = new Dictionary<string, string>();
		}
	}
}
