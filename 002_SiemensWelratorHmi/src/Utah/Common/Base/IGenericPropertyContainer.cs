/*
 * Declares a property-changed callback with the standard sender and EventArgs shape.
 */
using System;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    public interface IGenericPropertyContainer
    {
        void OnPropertyChanged(Object sender, EventArgs args);
    }
}
