/*
 * Handler that answers a refresh-all query with a bool, given RecordEventArgs.
 */
using Siemens.Automation.Basics.Events;


namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
	public delegate bool QueryRefreshAllHandler(object sender, RecordEventArgs args);
}
