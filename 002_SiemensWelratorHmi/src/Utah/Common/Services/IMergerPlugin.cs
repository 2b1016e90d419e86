using System;
using System.Collections;

using Siemens.Welrator.Hmi.Utah.Common.Base;

namespace Siemens.Welrator.Hmi.Utah.Common.Services
{
    /// <summary>
    /// Pastes data that a <see cref="IMergerPluginSelector"/> chose it for; the project merger hands
    /// such data to the plugin instead of pasting it itself.
    /// </summary>
    public interface IMergerPlugin
    {
        /// <summary>Forgets the state of the last paste.</summary>
        void Reset();

        /// <summary>True if the data comes from another project than the target.</summary>
        bool IsDifferentTargetProject();

        /// <summary>True if the source object belongs to another device than the target device.</summary>
        bool IsDifferentDevice(HmiObjectHandle sourceHandle, IHmiObject targetDevice);

        /// <summary>The root objects (<see cref="RootObjectInfo"/>) of the data for the target's device.</summary>
        IList GetRootObjectInfosDeviceSpecific(HmiObjectHandle targetHandle, Type hmiType);

        /// <summary>True if the plugin can paste into the target (or its property, if given).</summary>
        bool CanPaste(HmiObjectHandle targetHandle, string propertyName);

        /// <summary>True if the plugin pastes into the property as a reference, not as a copy.</summary>
        bool CanPasteAsReference(HmiObjectHandle targetHandle, string propertyName);

        /// <summary>True if the plugin can paste the data as children of the target.</summary>
        bool CanPasteAsChild(HmiObjectHandle targetHandle);

        /// <summary>Pastes the root objects as the value of the target's property; returns the pasted objects.</summary>
        IList PasteAsReference(IList rootObjectInfos, HmiObjectHandle targetHandle, string propertyName, int rootObjectIndex, bool pasteInDefaultRow);

        /// <summary>Pastes the root objects as children of the target; returns the pasted objects.</summary>
        IList PasteAsChild(IList rootObjectInfos, HmiObjectHandle targetHandle);
    }
}
