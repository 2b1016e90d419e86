using System;
using System.Collections;
using Siemens.Welrator.Hmi.Utah.Common.Base;

namespace Siemens.Welrator.Hmi.Utah.Common.Services
{
    /// <summary>
    /// Extension methods for IProjectMerger interface.
    /// </summary>
    public static class ProjectMergerExtensions
    {

        /// <summary>
        /// Will merge an hmi object and it's required child hmi objects from the source project to the target.
        /// </summary>
        /// <param name="projectMerger">Project merger client object</param>
        /// <param name="context">The service context</param>
        /// <param name="targetHmiObject">The tags device hmi object in target project</param>
        /// <returns>The handle of the target tag after merge, <see cref="HmiObjectHandle.Empty"/> otherwise.</returns>
        public static HmiObjectHandle GetTargetHandleFromProjectMerger(this IProjectMerger projectMerger, IServiceProvider context, IHmiObject targetHmiObject)
        {
            if (context == null)
            {
                throw new ArgumentNullException("context");
            }
            if (targetHmiObject == null)
            {
                throw new ArgumentNullException("targetHmiObject");
            }

            HmiObjectHandle newlyCreatedHandle = HmiObjectHandle.Empty;

            // The flag is raised only around this call so later merger calls see it off again; if
            // the call throws it stays on.
            projectMerger.AddCoreObjectsToRootObjectInfos = true;
            IList rootObjectInfos = projectMerger.GetRootObjectInfosDeviceSpecific(targetHmiObject.Handle, (Type)null);
            projectMerger.AddCoreObjectsToRootObjectInfos = false;

            // Only a single root object is handled; zero or several roots give an empty handle.
            if ((rootObjectInfos != null) && (rootObjectInfos.Count == 1))
            {
                RootObjectInfo rootObjectInfo = rootObjectInfos[0] as RootObjectInfo;
                if (rootObjectInfo == null)
                {
                    return newlyCreatedHandle;
                }
                if (HmiObjectHandle.IsNullOrEmpty(rootObjectInfo.Handle))
                {
                    return newlyCreatedHandle;
                }

                // With no HMI objects in the merger the handle stays empty even when a root was
                // found.
                if (projectMerger.HasHmiObjects)
                {
                    newlyCreatedHandle = rootObjectInfo.Handle;
                    // check if the merged object is in the correct device. If not, delete it and create a new one in
                    // the correct device.
                    IHmiObject firstHmiObject = targetHmiObject.Device;
                    if (projectMerger.IsDifferentDevice(newlyCreatedHandle, firstHmiObject))
                    {
                        // Check whether we are running in a simulator environment
                        // In simulator environment the PEEventProxy PEContainerDeleted is not forwarded to the correct manager.
                        // As a result logs will be deleted in valid project DataLogStream will be in an erroneous state.
                        IManagerHost managerHost = context.GetService(typeof(IManagerHost)) as IManagerHost;

                        if (managerHost != null)
                        {
                            // The cast throws if the registered manager for this type is not an
                            // HmiObjectManager.
                            HmiObjectManager manager = ((HmiObjectManager)managerHost[newlyCreatedHandle.HmiType]);

                            // Cleared first so that a paste returning nothing yields an empty
                            // handle, not the handle in the wrong device.
                            newlyCreatedHandle = HmiObjectHandle.Empty;

                            IList pasteResult = projectMerger.PasteObjects(manager.GetDefaultParent(targetHmiObject.Handle, null).Handle, rootObjectInfos, false, CopyModes.Default);
                            if ((pasteResult != null) && (pasteResult.Count > 0))
                            {
                                newlyCreatedHandle = pasteResult[0] as HmiObjectHandle;
                            }
                        }
                    }
                }
            }
            return newlyCreatedHandle;
        }


        /// <summary>
        /// Will merge an hmi object and it's required child hmi objects from the source project to the target.
        /// </summary>
        /// <param name="projectMerger">Project merger client object</param>
        /// <param name="context">The service context</param>
        /// <param name="associatedHmiObject">The HMo object which is the reason why the tag should be merged</param>
        /// <param name="deviceHandle">Handle of the device where the tag should be merged in</param>
        /// <returns>The handle of the target tag after merge, <see cref="HmiObjectHandle.Empty"/> otherwise.</returns>
        public static HmiObjectHandle GetTargetTagHandleFromProjectMerger(this IProjectMerger projectMerger, IServiceProvider context, IHmiBusinessLogicObject associatedHmiObject, HmiObjectHandle deviceHandle)
        {
            if (context == null)
            {
                throw new ArgumentNullException("context");
            }
            if (associatedHmiObject == null)
            {
                throw new ArgumentNullException("associatedHmiObject");
            }
            if (HmiObjectHandle.IsNullOrEmpty(deviceHandle))
            {
                throw new ArgumentNullException("deviceHandle");
            }

            HmiObjectHandle newlyCreatedHandle = HmiObjectHandle.Empty;

            projectMerger.AddCoreObjectsToRootObjectInfos = true;
            IList rootObjectInfos = projectMerger.GetRootObjectInfosDeviceSpecific(deviceHandle, (Type)null);
            projectMerger.AddCoreObjectsToRootObjectInfos = false;

            if ((rootObjectInfos != null) && (rootObjectInfos.Count == 1))
            {
                RootObjectInfo rootObjectInfo = rootObjectInfos[0] as RootObjectInfo;
                if (rootObjectInfo == null)
                {
                    return newlyCreatedHandle;
                }
                if (HmiObjectHandle.IsNullOrEmpty(rootObjectInfo.Handle))
                {
                    return newlyCreatedHandle;
                }

                // Non-tag roots are not merged here and yield an empty handle.
                if (TypeResolver.IsTag(rootObjectInfo.Handle.HmiType))
                {
                    if (rootObjectInfo.Handle.CoreObject != null)
                    {
                        // Check whether we are running in a simulator environment. 
                        // In simulator environment the PEEventProxy PEContainerDeleted is not forwarded to the correct manager.
                        // As a result logs will be deleted in valid project DataLogStream will be in an erroneous state.
                        IManagerHost managerHost = context.GetService(typeof(IManagerHost)) as IManagerHost;

                        if (managerHost != null)
                        {
                            HmiObjectManager manager = ((HmiObjectManager)managerHost[TypeResolver.Tag]);

                            // Null when no HMI object is resolved, which compares unequal and so
                            // triggers the paste.
                            var handle = rootObjectInfo.Handle.GetHmiObject()?.DeviceHandle;

                            if (handle != deviceHandle)
                            {
                                IList pasteResult = projectMerger.PasteObjects(manager.GetDefaultParent(associatedHmiObject.Handle, null).Handle, rootObjectInfos, false, CopyModes.Default);

                                if ((pasteResult != null) && (pasteResult.Count > 0))
                                {
                                    newlyCreatedHandle = pasteResult[0] as HmiObjectHandle;
                                }

                                return newlyCreatedHandle;
                            }

                        }

                        // Reached when the tag is already in the requested device or no manager
                        // host is available.
                        return rootObjectInfo.Handle;
                    }

                    else
                    {
                        // A root without a core object is always pasted under the default parent
                        // of the associated object.
                        IManagerHost managerHost = context.GetService(typeof(IManagerHost)) as IManagerHost;
                        if (managerHost != null)
                        {
                            HmiObjectManager manager = ((HmiObjectManager)managerHost[TypeResolver.Tag]);

                            IList pasteResult = projectMerger.PasteObjects(manager.GetDefaultParent(associatedHmiObject.Handle, null).Handle, rootObjectInfos, false, CopyModes.Default);
                            if ((pasteResult != null) && (pasteResult.Count > 0))
                            {
                                newlyCreatedHandle = pasteResult[0] as HmiObjectHandle;
                            }
                        }
                    }
                }
            }
            return newlyCreatedHandle;
        }


        /// <summary>
        /// Will get the handle of an hmi object and it's required child hmi objects in the source project.
        /// </summary>
        /// <param name="projectMerger">Project merger client object</param>
        /// <param name="context">The service context</param>
        /// <param name="associatedHmiObject">The HMo object which is the reason why the tag should be merged</param>
        /// <param name="deviceHandle">Handle of the device where the tag should be merged in</param>
        /// <returns>The handle of the target tag after merge, <see cref="HmiObjectHandle.Empty"/> otherwise.</returns>
        public static HmiObjectHandle GetSourceHandleFromProjectMerger(this IProjectMerger projectMerger, IServiceProvider context,
            IHmiBusinessLogicObject associatedHmiObject, HmiObjectHandle deviceHandle)
        {
            if (context == null)
            {
                throw new ArgumentNullException("context");
            }
            if (associatedHmiObject == null)
            {
                throw new ArgumentNullException("associatedHmiObject");
            }
            if (HmiObjectHandle.IsNullOrEmpty(deviceHandle))
            {
                throw new ArgumentNullException("deviceHandle");
            }

            HmiObjectHandle cloneHandle = HmiObjectHandle.Empty;

            projectMerger.AddCoreObjectsToRootObjectInfos = true;
            IList rootObjectInfos = projectMerger.GetRootObjectInfosDeviceSpecific(deviceHandle, (Type)null);
            projectMerger.AddCoreObjectsToRootObjectInfos = false;

            if ((rootObjectInfos != null) && (rootObjectInfos.Count == 1))
            {
                RootObjectInfo rootObjectInfo = rootObjectInfos[0] as RootObjectInfo;
                if (rootObjectInfo == null)
                {
                    return cloneHandle;
                }
                if (HmiObjectHandle.IsNullOrEmpty(rootObjectInfo.Handle))
                {
                    return cloneHandle;
                }
                // Unlike the target variants, nothing is pasted; the root handle from the source
                // is returned as is.
                cloneHandle = rootObjectInfo.Handle;
            }
            return cloneHandle;
        }
    }
}
