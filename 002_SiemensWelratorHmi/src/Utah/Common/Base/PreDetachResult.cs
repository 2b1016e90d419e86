namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
	/// <summary>
	/// PreDetach returns this; only CanClose allows detaching.
	/// </summary>
	public enum PreDetachResult
	{
		CanClose,					// ok to detach
		OperationPending,			// not ok to detach
		ObjectsModified				// modified and not saved objects
	}
}
