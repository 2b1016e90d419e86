/*
 * A DLC that serves only IObjectClassifier, returning itself for that type and null for any other.
 * It classifies every core object with a SystemObjectClassification, whatever persistence is
 * passed.
 */
using System;
using Siemens.Automation.Basics;
using Siemens.Automation.Multiuser.Classification;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.Hmi.Utah.Common.Base.Utilities.PE;

namespace Siemens.Welrator.Hmi.Utah.Common.Base.Multiuser
{
    internal class HmiObjectClassifierDlc : DlcBase, IObjectClassifier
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
        /// The class holds no state, so a clone is simply a fresh instance.
        /// </summary>
        public override IDlc DoCreateClone() => new HmiObjectClassifierDlc();

        IObjectClassification IObjectClassifier.Classify(ICoreObject @object, ICorePersistence persistence)
        {
            return new SystemObjectClassification(@object);
        }
    }
}
