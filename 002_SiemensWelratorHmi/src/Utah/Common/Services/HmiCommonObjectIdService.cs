using System;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.CommonServices;

// for Common Object ID Infrastructure
using Siemens.Automation.CommonServices.CommonObjectIdService;
using Siemens.Automation.CommonServices.CommonObjectIdService.Provider;
using Siemens.Automation.ObjectFrame;

// for accessing HMI objects
using Siemens.Welrator.Hmi.Utah.Common.Base;

namespace Siemens.Welrator.Hmi.Utah.Common.Services
{
    /// <summary>
    /// This services implements the ICommonObjecIdResolver interface of the Common Object Id Service.
    /// </summary>
    public sealed class HmiCommonObjectIdService : IDlc, ICommonObjectIdResolver
    {
        #region private fields          

        private bool m_DetachCalled;
        private IWorkingContext m_WorkingContext;

        #endregion

        #region private construction/destruction

        private HmiCommonObjectIdService()
        {
        }

        private void CheckForDetach(string sourceMethod)
        {
            if (m_DetachCalled)
            {
                // Once Detach has run, every guarded member throws instead of working on a stale
                // working context.
                throw new ObjectDisposedException("Class HmiCommonObjectIdService", sourceMethod + ": Detach already called");
            }
        }

        #endregion

        #region IDlc Members

        bool IDlc.Attach(IWorkingContext workingContext)
        {
            CheckForDetach("Attach");

            if (workingContext == null)
            {
                throw new ArgumentNullException("workingContext");
            }

            m_WorkingContext = workingContext;
            return true;
        }

        void IDlc.PostAttach()
        {
            CheckForDetach("PostAttach");
        }

        void IDlc.PreDetach()
        {
        }

        PreDetachResults IDlc.CanUnload
        {
            get { return PreDetachResults.CanClose; }
        }

        void IDlc.Detach()
        {
            // Only sets the flag and leaves m_WorkingContext in place. Callers are stopped by
            // CheckForDetach, not by clearing the field.
            m_DetachCalled = true;
        }

        string IDlc.ClassName
        {
            get 
            {
                return this.GetType().FullName;
            }
        }

        IDlc IDlc.Clone(IWorkingContext workingContext)
        {
            CheckForDetach("Clone");

            if (workingContext == null)
            {
                throw new ArgumentNullException("workingContext");
            }

            // Argument checks still run, but no clone is ever produced.
            return null;
        }

        IWorkingContext IDlc.WorkingContext
        {
            get 
            {
                CheckForDetach("get WorkingContext");
                return m_WorkingContext;
            }
        }

        #endregion

        #region ICommonObjecIdResolver Members

        /// <summary>
        /// Resolves the given Common Object Id.
        /// </summary>
        /// <param name="format">Format of the current Common Object Id</param>
        /// <param name="reader">an ICommonObjectIdReader interface for reading the specific Common Object Id parameters.</param>
        /// <param name="parent">A parent object, representing the UCN context.</param>
        /// <returns>The resolved object.</returns>
        object ICommonObjectIdResolver.Resolve(CommonObjectIdFormat format, ICommonObjectIdReader reader, object parent)
        {
            object resolvedObject = null;
            IHmiObject parentHmiObject = null;
            object businessLogicParent = null;
            short hmiBLMOTypeId = -1;

            CheckForDetach("Resolve");

            if (reader == null) throw new ArgumentNullException("reader");
            if (parent == null) throw new ArgumentNullException("parent");

            if (parent is ICoreObject)
            {
                ICoreObject core_object = (ICoreObject)parent;
                // A core object is mapped to its HMI base object, which then serves as both the
                // HMI parent and the business-logic parent.
                businessLogicParent = parentHmiObject = HmiObjectConstants.GetHmiBaseObjectFromCoreObject(core_object);
            }
            else if (parent is IBusinessLogicManagedObject)
            {
                IBusinessLogicManagedObject hmiBlmo = (IBusinessLogicManagedObject)parent;
                // For a managed object, the HMI parent and the business-logic parent can differ.
                // The object itself stays the business-logic parent.
                parentHmiObject = hmiBlmo.HmiParent;
                businessLogicParent = hmiBlmo;
            }

            // Any other parent type leaves both values null and ends up here.
            if ((businessLogicParent == null) || (parentHmiObject == null))
            {
                throw new NotSupportedException(
                    string.Format("An Hmi BLMO cannot be resolved via CommonObjectId due to missing parent information, parent object: {0}",
                    parent.ToString()));
            }

            #region Read the Common Object Id parameters
            // The following parameters are all mandatory:
            hmiBLMOTypeId = reader.ReadInt16();
            // Read order must match the writer: an Int16 type id, a flag byte, then an Int32 index
            // only if Index is set, then a string only if String is set. Getting this order wrong
            // misreads everything that follows.
            ParameterFlags flags = (ParameterFlags)reader.ReadByte();

            // Read the optional parameters, depending on the flags
            int index = -1;
            string name = null;
            bool extendedState = false;
            bool dynamicsBLMO = false;
            bool transparentTextProxy = false;

            if ((flags & ParameterFlags.Index) != 0)
            {
                index = reader.ReadInt32();
            }

            if ((flags & ParameterFlags.String) != 0)
            {
                name = reader.ReadString();
            }

            if ((flags & ParameterFlags.ExtendedState) != 0)
            {
                extendedState = true;
            }

            if ((flags & ParameterFlags.DynamicsBLMO) != 0)
            {
                dynamicsBLMO = true;
            }

            if ((flags & ParameterFlags.TransparentTextProxy) != 0)
            {
                transparentTextProxy = true;
            }

            #endregion

            #region Resolve

            // Call a method on the manager or dynamic service to resolve the object

            if (transparentTextProxy)
            {
                // Consider this special case:
                // An HmiText or HmiMultiLineText BLMO in a script that is accessed via a synchroproxy
                // This case cannot be handled by the "standard approach" below (CreateBLMO...)
                // We can detect the case by the caller id flag TransparentTextProxy.
                // In this case the text object named in the string member is requested from the hmi parent:
                // - via the related objects of its core object, if the flag TTPUseGetRelatedObjects is set,
                // - via its related text objects otherwise.

                if ((flags & ParameterFlags.TTPUseGetRelatedObjects) != 0)
                {
                    // Takes element 0 without checking for an empty result. A missing related
                    // object surfaces as an index exception, not as the NotSupportedException
                    // below.
                    resolvedObject = ((IBrowsable)parentHmiObject.CoreObject).GetRelatedObjects(new string[] { name }, null, null, null,
                        BrowsableCollectionBehavior.Snapshot)[0];
                }
                else
                {
                    // The cast assumes the parent is a concrete HmiObject. Any other IHmiObject
                    // throws InvalidCastException here.
                    resolvedObject = ((HmiObject)parentHmiObject).GetRelatedTextObject(name, BrowsableCollectionBehavior.Snapshot)[0];
                }

            }
            else if (dynamicsBLMO)
            {
                // it is a script BLMO!
                resolvedObject = parentHmiObject.Context.DynamicService.CreateBLMO(hmiBLMOTypeId, parentHmiObject, businessLogicParent,
                    index, name, extendedState, format, reader);
            }
            else
            {
                // Any other HmiObject BLMO is doesn't need the "transparent text mode" and can be resolved
                // via the Manager's functions
                IHmiObjects manager = parentHmiObject.Manager;
                // Without a manager, the result stays null and is reported by the exception below.
                if (manager != null)
                {
                    resolvedObject = manager.CreateBLMO(hmiBLMOTypeId, parentHmiObject, businessLogicParent,
                        index, name, extendedState, format, reader);
                }
            }
            #endregion

            // evaluate the result...
            if (resolvedObject == null)
            {
                // Something went wrong
                string str1 = "<unknown>";
                string str2 = "<unknown>";


                // These lookups assume the parent exposes HmiType and SubType. A null there would
                // replace the intended message with a NullReferenceException.
                str1 = parentHmiObject.HmiType.FullName;

                str2 = parentHmiObject.SubType.Name;


                throw new NotSupportedException(
                        string.Format(
                        "An Hmi BLMO cannot be resolved via CommonObjectId.\nAssociatedHmiParent = {0}, SubType = {1}, BLMOTypeId = {2}",
                        str1, str2, hmiBLMOTypeId));

            }

            return resolvedObject;
        }

        #endregion
    }
}
