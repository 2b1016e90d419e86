using Siemens.Automation.Basics.Browsing;
using System;
using System.ComponentModel;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    ///  This interface is responsible for the IApplicableType and is implemented by HmiObjects in the Common.Object
    /// </summary>
    public interface IApplicableTypeExtensionProvider
    {
        /// <summary>
        /// Returns the IApplicableType for the property being edited, using the descriptor context
        /// the property grid passes in.
        /// </summary>
        IApplicableType Get(ITypeDescriptorContext typeDescriptorContext);
        /// <summary>
        /// Given a browsable return the real root object where this browsable belongs to. For tags and script tags roots must be ignored and must be ignored.
        /// </summary>
        IBrowsable GetRootObject(IBrowsable browsable);
    }
}
