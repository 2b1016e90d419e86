/*
 * Wraps a plain object as a DlcAdapter through a Castle DynamicProxy class proxy that takes the
 * object as a mixin. The proxy therefore also implements the object's interfaces and forwards
 * those calls to it.
 */
using System;
using Castle.DynamicProxy;

namespace Siemens.Automation.Basics
{
    internal class TransparentDlcAdapter : DlcAdapter
    {
        /// <summary>
        /// One shared generator lets Castle reuse its generated proxy type across calls.
        /// </summary>
        private static readonly ProxyGenerator s_Generator = new ProxyGenerator();

        protected TransparentDlcAdapter(object wrappedObject) : base(wrappedObject)
        {
        }

        public static TransparentDlcAdapter Create(object wrappedObject)
        {
            if (wrappedObject == null)
                throw new ArgumentNullException(nameof(wrappedObject));
            if (wrappedObject is IDlc)
                throw new ArgumentException("Wrapping an IDlc is not supported; use IDlc directly.", nameof(wrappedObject));

            return GetDlcProxy(wrappedObject);
        }

        private static TransparentDlcAdapter GetDlcProxy(object wrappedObject)
        {
            var dlcProxyGenerationOptions = new ProxyGenerationOptions();
            dlcProxyGenerationOptions.AddMixinInstance(wrappedObject);
            // The object is also passed as the argument to the protected constructor, so the base
            // DlcAdapter receives it.
            return (TransparentDlcAdapter)s_Generator.CreateClassProxy(typeof(TransparentDlcAdapter), dlcProxyGenerationOptions,
                                                                       new object[] {wrappedObject});
        }
    }
}
