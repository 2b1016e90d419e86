/*
 * Returns NodePoolInfo for an HMI type given as a name, a name plus subtype, a System.Type or a
 * model object.
 */
using System;

using Siemens.Automation.ObjectFrame;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
	public interface INodePoolInfoContainer
	{
		#region Methods

		NodePoolInfo GetNodePoolInfo (string hmiTypeName, string subTypeName);
		
		NodePoolInfo GetNodePoolInfo (IHmiObject modelObject);

		NodePoolInfo GetNodePoolInfo (string hmiTypeName);

		NodePoolInfo GetNodePoolInfo (Type hmiType);

		#endregion
	}
}
