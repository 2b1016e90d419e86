// Stand-in for the host object model's multi-culture objects (Siemens.Automation.ObjectFrame): an object
// that holds one value per culture (e.g. a font list its font item per language). The values are kept in
// the object's open attribute set ICoreMultiCultureObjectInternalData, one attribute per culture name.
using System;
using System.Globalization;

namespace Siemens.Automation.ObjectFrame
{
    /// <summary>An object with one value per culture.</summary>
    public interface ICoreMultiCultureObject
    {
        object this[CultureInfo culture] { get; set; }
    }

    /// <summary>The attribute set that holds the values of a multi-culture object by culture name.</summary>
    public interface ICoreMultiCultureObjectInternalData : IAttributeSet
    {
    }

    public partial class CoreObject : ICoreMultiCultureObject
    {
        object ICoreMultiCultureObject.this[CultureInfo culture]
        {
            get { return CultureValues.GetAttribute(culture.Name); }
            set { CultureValues.SetAttribute(culture.Name, value); }
        }

        private IGenericAttributeSet CultureValues
        {
            get
            {
                var values = GetAttributeSet(typeof(ICoreMultiCultureObjectInternalData), false) as IGenericAttributeSet;
                if (values == null) { throw new NotSupportedException("Type " + GetObjectType().FullName + " holds no values per culture."); }
                return values;
            }
        }
    }
}
