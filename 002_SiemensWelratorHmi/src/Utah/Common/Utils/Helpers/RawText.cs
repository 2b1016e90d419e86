/*
 * Wraps a string that ToString returns unchanged; the parameterless constructor starts it empty.
 */
using System;

namespace Siemens.Welrator.Hmi.Utah.Common.Utils.Helpers
{
	public class RawText
	{
		private string m_text;

		public RawText(string text)
		{
			m_text = text;
		}

		public RawText() : this(String.Empty)
		{
		}

		public override string ToString()
		{
			return m_text;
		}
	}
}
