/*
 * Base for factories that hand out browser, creator, deleter, property-accessor and validator
 * objects. Each explicit interface method only reads a matching protected virtual property. A
 * derived class overrides just the properties it supports, and any other one throws
 * NotSupportedException when it is requested through the interface.
 */
using Siemens.Welrator.Hmi.Common.Base.Openness.Interfaces;
using Siemens.Welrator.Hmi.Utah.Common.Base.Utilities.PE;
using System;

namespace Siemens.Welrator.Hmi.Common.Base.Openness
{
  public abstract class HmiOpennessFactoryBase : DlcBase, IHmiOpennessFactory
  {
    protected virtual IHmiOpennessObjectBrowser ObjectBrowser => throw new NotSupportedException();

    protected virtual IHmiOpennessObjectCreator ObjectCreator => throw new NotSupportedException();

    protected virtual IHmiOpennessObjectDeleter ObjectDeleter => throw new NotSupportedException();

    protected virtual IHmiOpennessPropertyAccessor PropertyAccessor => throw new NotSupportedException();

    protected virtual IHmiOpennessObjectValidator ObjectValidator => throw new NotSupportedException();

    IHmiOpennessObjectBrowser IHmiOpennessFactory.GetObjectBrowser() => ObjectBrowser;

    IHmiOpennessObjectCreator IHmiOpennessFactory.GetObjectCreator() => ObjectCreator;

    IHmiOpennessObjectDeleter IHmiOpennessFactory.GetObjectDeleter() => ObjectDeleter;

    IHmiOpennessPropertyAccessor IHmiOpennessFactory.GetPropertyAccessor() => PropertyAccessor;

    IHmiOpennessObjectValidator IHmiOpennessFactory.GetObjectValidator() => ObjectValidator;

    /// <summary>
    /// Service lookup answers only with the factory itself. A type this instance implements, such
    /// as IHmiOpennessFactory, returns this, and any other type returns null.
    /// </summary>
    public override object DoGetService(Type serviceType)
    {
      if (serviceType.IsInstanceOfType(this))
        return this;
      return null;
    }
  }
}
