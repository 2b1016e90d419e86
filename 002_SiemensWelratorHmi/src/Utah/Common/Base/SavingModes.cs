/*
 * Save phases None, PrepareSave, Save and SaveCompleted, numbered zero to three.
 */
namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
	public enum SavingModes
	{
		None,
		PrepareSave,
		Save,
		SaveCompleted
	}
}
