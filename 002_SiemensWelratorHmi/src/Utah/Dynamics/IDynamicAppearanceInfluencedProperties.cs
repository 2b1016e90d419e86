using System;

namespace Siemens.Welrator.Hmi.Utah.Dynamics
{
    /// <summary>
    /// A common interface to get an attribute value of dynamics from dynamics on spot.
    /// </summary>
    public interface IDynamicAppearanceInfluencedProperties
    {
        /// <summary>
        /// Gets the appearance influenced properties. 
        /// </summary>
        /// <param name="attributeType">DynamicsAppearanceInfluencedPropertyAttribute only.</param>
        /// <returns></returns>
        string[] GetAppearanceInfluencedProperties(Type attributeType);
    }
}
