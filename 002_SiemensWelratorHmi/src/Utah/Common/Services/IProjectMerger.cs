/*
 * Pastes copied data into a target. It reads the data object, takes the root object infos from it
 * for a target device, and checks whether source and target differ in project or device. It also
 * tests whether objects can be pasted into a target or one of its properties, then pastes them and
 * returns the pasted objects.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using Siemens.Welrator.Hmi.Utah.Common.Base;

namespace Siemens.Welrator.Hmi.Utah.Common.Services
{
    /// <summary>
    /// Pastes copied HMI objects into a target.
    /// </summary>
    public interface IProjectMerger
    {
        IDataObject DataObject { get; set; }

        bool AddCoreObjectsToRootObjectInfos { get; set; }

        bool HasHmiObjects { get; }

        bool IsMoveFromLibrary { get; }

        /// <summary>
        /// Both arguments are optional, so it can be called with none.
        /// </summary>
        IList GetRootObjectInfosDeviceSpecific(HmiObjectHandle targetHandle = null, Type hmiType = null);

        IList GetRootObjectInfosDeviceSpecific(HmiObjectHandle targetHandle, List<Type> hmiTypes);

        bool IsDifferentTargetProject(HmiObjectHandle sourceHandle, IHmiObject target);

        bool IsDifferentDevice(HmiObjectHandle sourceHandle, IHmiObject targetDevice);

        CanPasteResults CanPasteObjects(object targetObjectOrHandle, string propertyName, IList rootObjectInfos);

        CanPasteResults CanPasteObjects(Type hmiType, object targetObjectOrHandle, PropertyDescriptor pd, IList rootObjectInfos);

        IList PasteObjects(HmiObjectHandle targetHandle, IList rootObjectInfos, bool forceCopy, CopyModes copyMode);

        IList PasteObjects(HmiObjectHandle targetHandle, IList rootObjectInfos);

        IList PasteObjects(HmiObjectHandle targetHandle, object referencingObject, string propertyName, IList rootObjectInfos, CanPasteResults canPaste, bool forceCopy);
    }
}
