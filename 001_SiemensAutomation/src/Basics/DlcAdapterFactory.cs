/*
 * Picks the adapter kind for a wrapped object after the same null and IDlc guards that DlcAdapter
 * applies: types marked with NeedsTransparentDlcAdapterAttribute get a TransparentDlcAdapter, and
 * all others get a plain DlcAdapter.
 */
using System;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics
{
    [InternalUse]
    internal class DlcAdapterFactory
    {
        public DlcAdapter Create(object wrappedObject)
        {
            //guard
            if (wrappedObject == null)
            {
                throw new ArgumentNullException("wrappedObject");
            }
            if (wrappedObject is IDlc)
            {
                throw new ArgumentException("Wrapping an IDlc is not supported; use IDlc directly.", "wrappedObject");
            }


            if (NeedsTransparentDlcAdapter(wrappedObject))
            {
                return TransparentDlcAdapter.Create(wrappedObject);
            }

            return DlcAdapter.Create(wrappedObject);
        }

        private static bool NeedsTransparentDlcAdapter(object wrappedObject)
        {
            // This overload of Attribute.IsDefined searches inherited attributes, so a marked base
            // class counts unless the attribute's usage disables inheritance.
            return Attribute.IsDefined(wrappedObject.GetType(), typeof(NeedsTransparentDlcAdapterAttribute));
        }
    }
}
