// Stand-in for Siemens.Automation.Features.FeatureSet of the host's feature toggles: the current set holds
// the features named in the environment variable SIEMENS_FEATURES (separated by ';').
using System;
using System.Collections.Generic;

namespace Siemens.Automation.Features
{
    public sealed class FeatureSet
    {
        private static readonly Lazy<FeatureSet> s_Current = new Lazy<FeatureSet>(
            () => new FeatureSet(Environment.GetEnvironmentVariable("SIEMENS_FEATURES") ?? string.Empty));

        private readonly HashSet<string> m_Enabled;

        private FeatureSet(string features)
        {
            m_Enabled = new HashSet<string>(features.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries), StringComparer.OrdinalIgnoreCase);
        }

        public static FeatureSet Current => s_Current.Value;

        public bool IsEnabled(string featureName)
        {
            if (string.IsNullOrWhiteSpace(featureName))
            {
                throw new UnknownFeatureException("A feature has no name.");
            }
            return m_Enabled.Contains(featureName.Trim());
        }
    }
}
