/*
 * A DLC that serves only IObjectClassifier and wraps each core object in a
 * LibraryTypeClassification. That classification always refuses pending changes, giving the
 * edit-in-server-project rationale.
 */
using System;
using Siemens.Automation.Basics;
using Siemens.Automation.Multiuser.Classification;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.Hmi.Utah.Common.Base.Utilities.PE;

namespace Siemens.Welrator.Hmi.Utah.Common.Base.Multiuser
{
    internal class LibraryTypeClassifierDlc : DlcBase, IObjectClassifier
    {
        public override object DoGetService(Type serviceType)
        {
            if (serviceType == typeof(IObjectClassifier))
            {
                return this;
            }
            return null;
        }

        /// <summary>
        /// The class holds no state, so a clone is a new instance.
        /// </summary>
        public override IDlc DoCreateClone() => new LibraryTypeClassifierDlc();

        public IObjectClassification Classify(ICoreObject coreObject, ICorePersistence persistence)
        {
            return new LibraryTypeClassification(coreObject);
        }
    }
}
