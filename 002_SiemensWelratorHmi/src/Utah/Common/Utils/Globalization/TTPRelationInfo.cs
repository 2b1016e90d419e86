#region Using

#endregion

namespace Siemens.Welrator.Hmi.Utah.Common.Utils.Globalization
{
	/// <summary>
	/// Holds informations about inner relations in a TTP.
	/// </summary>
	public struct TTPRelationInfo
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="TTPRelationInfo"/> struct.
		/// </summary>
		/// <param name="relationName">relation name</param>
		/// <param name="useGetRelatedObjects">use GetRelatedObjects() method</param>
		public TTPRelationInfo(string relationName, bool useGetRelatedObjects) : this()
		{
			// Chaining to this() is required so the auto-property backing fields are assigned
			// before the setters run.
			RelationName = relationName;
			UseGetRelatedObjects = useGetRelatedObjects;
		}

		/// <summary>
		/// name of the relation
		/// </summary>
		public string RelationName { get; set; }

		/// <summary>
		/// use ITransparentTextProxy.GetRelatedObjects() (true) or 
		/// ITransparentTextProxy.GetRelatedObject() (false)
		/// </summary>
		public bool UseGetRelatedObjects { get; set; }
	}
}
