using System;
using System.ComponentModel;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    #region * Interfaces For Type Converter Services *

    /// <summary>
    /// Provides information about the width of the decimal points in Values.
    /// </summary>
    public interface IHmiDecimalDescriptionService
    {
        /// <summary>
        /// The decimalpoint information of the respective property descriptor
        /// </summary>
        DecimalPoint this[PropertyDescriptor pd] { get; }
    }
    #endregion
}
