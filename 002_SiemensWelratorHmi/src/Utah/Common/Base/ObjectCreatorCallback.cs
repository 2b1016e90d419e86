namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
	/// <summary>
	/// Delegate that creates the HmiObjects at the specified index.
	/// </summary>
	/// <param name="index">Index for creating the specified item.</param>
	/// <returns>The result from the creation process, <see cref="HmiObjectHandle.Invalid"/> if creation fails.</returns>
	/// <seealso cref="HmiObjectSource.ObjectCreator"/>
	/// <seealso cref="HmiObjectSource.CreateObjects(int32, int32)"/>
	/// <seealso cref="HmiObjectSource.CreateObjects(ObjectCreatorCallback, int32, int32)"/>
    public delegate HmiObjectHandle ObjectCreatorCallback(int index, object creationData);
}
