using System;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
	/// <summary> Return the type (attribute value) for CommanItems. </summary>
	/// <remarks> Interface ca not be extended by annotaion. </remarks>	
	public interface IMultiChooserTypeProvider
	{
		 /// <summary>
		 /// The type is both readable and writable, so the caller can switch it at run time.
		 /// </summary>
		 Type CurrentType { get;set;}
	}
}
