/*
 * Builds a browsing filter for a show-all state; the scope argument may be omitted.
 */
using Siemens.Automation.Basics.Browsing;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
	public interface IShowAllFilter
	{
		IBrowsingFilter GetFilter(bool showAllChecked, IBrowsable filterScope = null);
	}
}
