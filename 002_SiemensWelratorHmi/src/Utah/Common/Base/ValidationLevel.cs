namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
	/// <summary>
	/// Validation leves for input and output strings
	/// </summary>
	public enum ValidationLevel
	{
		/// <summary>
		/// This placeholder is 0, so FirstLevel is 1 and the default is neither level.
		/// </summary>
		__FxCop,
        /// <summary>
		/// First validation is needed because the EditProperty the property view maintains
		/// the text box must contain a valid string all the time
		/// </summary>
		FirstLevel,

		/// <summary>
		/// Second validation on the EditProperty contains the typed in string
		/// For example: if the string is too long the propertyview allows this but on
		/// second validation level the string is tested against the object own constraints
		/// -> it validates negative.
		/// Second validation is never needed in the property view
		/// </summary>
		SecondLevel
	}
}
