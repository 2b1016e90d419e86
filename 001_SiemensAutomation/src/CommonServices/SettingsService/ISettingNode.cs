using System.Collections.Generic;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices.SettingsService
{
    /// <summary>
    /// ISettingNode provides meta information about a setting node including all
    /// contained settings and child setting nodes.
    /// </summary>
    [PublicUse]
    public interface ISettingNode
    {
        /// <summary>
        /// The name of the setting node.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// The ID of the setting node. It equals the ID of the component type.
        /// </summary>
        string Id { get; }

        /// <summary>
        /// The list of contained child setting nodes.
        /// </summary>
        ICollection<ISettingNode> ChildSettingNodes { get; }

        /// <summary>
        /// The list of contained setting infos.
        /// </summary>
        ICollection<ISettingInfo> Settings { get; }
    }
}
