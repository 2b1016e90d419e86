/*
 * Presents one named property value to data-binding code. The value is either given up front with
 * its type, or fetched from an IPropertyAccess by name on first read; a fetched non-null value is
 * then cached with its runtime type. Subscribing to changes, setting the value and
 * SetValueWithoutCommand all throw. A static helper resolves the IBrowsable service of a payload's
 * core object.
 */
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.Hmi.Utah.Common;
using Siemens.Welrator.Hmi.Utah.Common.Base;
using System;
using System.ComponentModel;

namespace Siemens.Welrator.Hmi.Common.Base.Openness
{
  public class OpennessPropertyAdapter : IPropertyAdapter, IServiceProvider
  {
    private Type propertyType;
    private string propertyName;
    private object propertyValue;
    private IPropertyAccess propertyAccess;

    event EventHandler<PropertyAdapterUpdateEventArgs> IPropertyAdapter.PropertyChanged
    {
      add => throw new NotImplementedException("PropertyChanged is not implemented");
      remove => throw new NotImplementedException("PropertyChanged is not implemented");
    }

    /// <summary>
    /// Here propertyAccess stays null. If the value is null, a read falls back to
    /// DoGetPropertyValue, which throws without a name and otherwise returns null.
    /// </summary>
    public OpennessPropertyAdapter(Type valueType, object propertyValue)
    {
      this.propertyType = valueType;
      this.propertyValue = propertyValue;
    }

    public OpennessPropertyAdapter(Type valueType, object propertyValue, string propertyName)
      : this(valueType, propertyValue)
    {
      this.propertyName = propertyName;
    }

    /// <summary>
    /// With this constructor, propertyType stays null until the first read sets it from the fetched
    /// value's runtime type.
    /// </summary>
    public OpennessPropertyAdapter(IPropertyAccess propertyAccess, string propertyName)
    {
      ExtensionMethods.ValidateIfNotNull<IPropertyAccess>(propertyAccess, new ArgumentNullException(nameof (propertyAccess)));
      if (propertyName.IsNullOrEmpty())
        throw new ArgumentNullException(nameof (propertyName));
      this.propertyAccess = propertyAccess;
      this.propertyName = propertyName;
    }

    bool IPropertyAdapter.Browsable => true;

    bool IPropertyAdapter.Enable => true;

    string IPropertyAdapter.PropertyName => this.propertyName;

    object IPropertyAdapter.PropertyOwner => this;

    Type IPropertyAdapter.PropertyType => this.propertyType;

    object IPropertyAdapter.PropertyValue
    {
      get
      {
        OpennessPropertyAdapter propertyAdapter = this;
        // A cached non-null value is returned as is. A null value triggers a new fetch on every
        // read, because storing null again does not count as cached.
        object obj = this.propertyValue ?? this.DoGetPropertyValue();
        object obj1;
        propertyAdapter.propertyValue = obj1 = obj;
        return obj1;
      }
      set => throw new NotSupportedException("Setting value not allowed");
    }

    bool IPropertyAdapter.ReadOnly => false;

    TypeConverter IPropertyAdapter.TypeConverter => null;

    object IPropertyAdapter.TypeEditor => null;

    /// <summary>
    /// Only an exact request for IPropertyAdapter returns this adapter; IServiceProvider or any
    /// other type gets null.
    /// </summary>
    object IServiceProvider.GetService(Type serviceType) => serviceType != typeof (IPropertyAdapter) ? null : this;

    void IPropertyAdapter.SetValueWithoutCommand(object value) => throw new NotImplementedException("SetValueWithoutCommand method is not implemented");

    /// <summary>
    /// Asks the accessor for the property by name. As a side effect it records the value's runtime
    /// type, or null when the accessor or the value is null.
    /// </summary>
    public virtual object DoGetPropertyValue()
    {
      if (this.propertyName.IsNullOrEmpty())
        throw new ArgumentNullOrEmptyException("Value cannot be null 'propertyName'");
      PropertyResults result;
      object property = this.propertyAccess?.GetProperty(this.propertyName, out result);
      this.propertyType = property?.GetType();
      return property;
    }

    /// <summary>
    /// Resolves the chain payload → core object → its IServiceProvider → the IBrowsable service.
    /// Each link is passed to ValidateIfNotNull with its own HmiBLException.
    /// </summary>
    public static IBrowsable GetBrowsableObject(object payload)
    {
      ICoreObject coreObjectFromObject = HmiObjectConstants.GetCoreObjectFromObject(payload, false);
      ExtensionMethods.ValidateIfNotNull<ICoreObject>(coreObjectFromObject, new HmiBLException("coreObject is null."));
      IServiceProvider serviceProvider = coreObjectFromObject as IServiceProvider;
      ExtensionMethods.ValidateIfNotNull<IServiceProvider>(serviceProvider, new HmiBLException("serviceProvider object is null."));
      IBrowsable browsable = serviceProvider.GetService(typeof (IBrowsable)) as IBrowsable;
      ExtensionMethods.ValidateIfNotNull<IBrowsable>(browsable, new HmiBLException("browsable object is null."));
      return browsable;
    }
  }
}
