// Stand-in for Siemens.Automation.Features.UnknownFeatureException of the host's feature toggles:
// a feature dependency names no feature.
using System;

namespace Siemens.Automation.Features
{
    [Serializable]
    public class UnknownFeatureException : Exception
    {
        public UnknownFeatureException(string message) : base(message) { }
    }
}
