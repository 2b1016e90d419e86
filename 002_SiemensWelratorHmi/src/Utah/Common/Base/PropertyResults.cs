/*
 * Outcome codes for property access calls such as IPropertyAccess.SetProperty.
 */
namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
	public enum PropertyResults
	{
		// fxcop hack
        ___FxCop,
        /// <summary>
        /// This is value 1, because the first member takes zero, so default(PropertyResults) is not
        /// success.
        /// </summary>
        Successfull,
        PropertyNotExist,
        PropertyTypeDifferent,
		PropertyLocked,
        ReadOnly,
        MoreThanOneAttributeOfTheSameType,
        SummeryError,
        ReferenceCloningError,
        ExceptionError,
        Successful_DefaultValue,
        NotSupported
    }
}
