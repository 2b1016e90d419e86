namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
	/// <summary>
	/// Undefined (0) is the default value.
	/// </summary>
	public enum ParentNotifyModes
	{
		Undefined = 0,			// default = disabled
		Disabled,				// use Gremlin Object
		NotifyLoadedParents,	// nearest loaded parent(s)
		LoadAndNotifyParents,	// loads and notifies nearest parent(s)
		Default					// controlled by model
	}
}
