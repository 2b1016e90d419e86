/*
 * Provides shared load settings and linked-object flag values for navigating HMI objects. The
 * class cannot be instantiated, and its three LoadParams instances are built once by the static
 * constructor and then shared by every reader.
 */
using System.CodeDom.Compiler;
using Siemens.Welrator.Hmi.Utah.Common.Base;
using Siemens.Automation.ObjectFrame;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
	public sealed class HmiObjectNavigationParams
	{
		public const GetLinkedObjectsFlags DeviceDependentLinkedObjectsFlags = (GetLinkedObjectsFlags)51;

		public const GetLinkedObjectsFlags DeviceIndependentLinkedObjectsFlags = (GetLinkedObjectsFlags)34;

		public static readonly LoadParams DefaultWithoutAttributes;

		public static readonly LoadParams DefaultWithAttributes;

		public static readonly LoadParams DefaultClusterLoad;

		/// <summary>
		/// The presets grow in scope: the first keeps LoadParams defaults, the second loads all
		/// attribute sets and relations, and the third also loads the cluster with its object
		/// types, attribute sets, relations and extended attribute sets.
		/// </summary>
		static HmiObjectNavigationParams()
		{
			DefaultWithoutAttributes = new LoadParams();
			DefaultWithAttributes = new LoadParams
			{
				LoadAllAttributeSets = true,
				LoadAllRelations = true
			};
			DefaultClusterLoad = new LoadParams
			{
				LoadAllAttributeSets = true,
				LoadAllRelations = true,
				LoadCluster = true,
				LoadAllClusterObjectTypes = true,
				LoadAllClusterAttributeSet = true,
				LoadAllClusterRelations = true,
				LoadAllExtendedLoadAttributeSets = true
			};
		}

		/// <summary>
		/// The private constructor leaves only the static members usable.
		/// </summary>
		private HmiObjectNavigationParams()
		{
		}
	}
}
