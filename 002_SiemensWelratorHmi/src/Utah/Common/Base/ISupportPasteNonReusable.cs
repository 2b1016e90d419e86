/*
 * Pastes the objects behind the handles as children under the named property and returns a list.
 */
using System.Collections.Generic;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
	public interface ISupportPasteNonReusable
	{
		System.Collections.IList PasteNonReusableAsChild(HmiObjectHandle[] handles, string propertyName);
	}
}
