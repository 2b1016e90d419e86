/*
 * Sets a thread's formatting culture and derives its UI culture from it: a specific culture such
 * as "de-DE" gives UI culture "de", while a neutral one such as "de" keeps itself. The name and id
 * overloads build a CultureInfo and end in the CultureInfo overload.
 */
namespace Siemens.Automation.Basics.Threading
{
	using System.Globalization;
	using System.Threading;

	internal static class ThreadCultureSettingHelper
	{

		#region helper

		internal static void SetThreadCulture(Thread thread, string cultureName)
		{
			var cultureInfo = new CultureInfo(cultureName);
            SetThreadCulture(thread, cultureInfo);
		}

		internal static void SetThreadCulture(Thread thread, int cultureId)
		{
			// A negative id leaves the thread unchanged instead of reaching the CultureInfo
			// constructor.
			if (cultureId < 0)
			{
				return;
			}
			var cultureInfo = new CultureInfo(cultureId);
            SetThreadCulture(thread, cultureInfo);
		}

		internal static void SetThreadCulture(Thread thread, CultureInfo newCulture)
		{
			thread.CurrentCulture = newCulture;
			thread.CurrentUICulture = UiThreadLocaleFromLocale(newCulture);
		}

		private static CultureInfo UiThreadLocaleFromLocale(CultureInfo originalLocale)
		{
			// a specific locale gets its neutral parent as ui locale,
			// a neutral locale is used with its own locale name
			if (!originalLocale.IsNeutralCulture)
			{
				return new CultureInfo(originalLocale.Parent.Name);
			}
			else
			{
				return new CultureInfo(originalLocale.Name);
			}
		}
		#endregion helper
	}
}
