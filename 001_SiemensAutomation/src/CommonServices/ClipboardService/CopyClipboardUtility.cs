using System;
using System.Collections.Generic;

namespace Siemens.Automation.CommonServices.ClipboardService
{
        /// <summary>
        /// Clipboard utility for copy operation.
        /// </summary>
        /// <remarks>@VulcanPublicType</remarks>
        internal class CopyClipboardUtility : ClipboardUtilityBase
        {
        /// <summary>
        /// Constructor accepts the clipboard service instance.
        /// </summary>
        /// <param name="clipboardService">The clipboard service instance.</param>
        /// <exception cref="ArgumentNullException"><paramref name="clipboardService"/> is null.</exception>
        internal CopyClipboardUtility(IClipboardService clipboardService)
            : base(clipboardService, Operation.Copy)
        {
        }

        /// <summary>
        /// Constructor accepts the clipboard service instance and
        /// <see cref="IFormatterCache"/> as parameters.
        /// </summary>
        /// <param name="clipboardService">The clipboard service instance.</param>
        /// <param name="formatterCache">An instance of <see cref="IFormatterCache"/></param>
        /// <exception cref="ArgumentNullException"><paramref name="clipboardService"/> is null.</exception>
        internal CopyClipboardUtility(IClipboardService clipboardService, IFormatterCache formatterCache)
            : base(clipboardService, formatterCache)
        {
        }

        /// <summary>
        /// Constructor accepts an instance of <see cref="IFormatterCache"/>,
        /// </summary>
        /// <param name="formatterCache">An instance of <see cref="IFormatterCache"/></param>
        /// <param name="isSourceSite">
        /// Whether this instsance is the source site utility or target site utility.
        /// </param>
        /// <param name="preferredSourceOperation">The prefered source operation of the clipboard item.</param>
        internal CopyClipboardUtility(IFormatterCache formatterCache, bool isSourceSite,
            string preferredSourceOperation)
            : base(formatterCache, isSourceSite, preferredSourceOperation)
        {
        }

        /// <summary>
        /// Add one instance of source object into the clipboard utility.
        /// </summary>
        /// <param name="sourceObject">The object to be added. This object should implement the <see cref="IClipboardSource"/>.</param>
        /// <returns>Returns true if successful, false if failed.</returns>
        protected override bool AddClipboardSource(object sourceObject)
        {
            // The source is reached through IServiceProvider, not by a cast. An object that
            // implements IClipboardSource directly but is no service provider therefore returns
            // false.
            IClipboardSource source = GetService<IClipboardSource>(sourceObject);
            if (source != null && source.CanCopy)
            {
                ProvideCopyData(source);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Add one instance of source object into the clipboard utility.
        /// </summary>
        /// <param name="sourceObject">The object to be added. This object should implement the <see cref="IClipboardSource"/>.</param>
        /// <returns>Returns true if successful, false if failed.</returns>
        protected override bool AddClipboardSource(IClipboardSource sourceObject)
        {
            // There is no null check here because the interface wrapper has already rejected null.
            // When CanCopy is false the method returns false and leaves the cache untouched.
            if (sourceObject.CanCopy)
            {
                ProvideCopyData(sourceObject); return true;
            }
            return false;
        }

        /// <summary>
        /// Add some instances of source object into the clipboard utility.
        /// </summary>
        /// <param name="sourceObjects">The objects to be added. This object should implement the <see cref="IClipboardSource"/>.</param>
        protected override void AddClipboardSource(IList<object> sourceObjects)
        {
            // Null entries, non-providers and sources that cannot copy are skipped. The caller is
            // not told which entries were added.
            foreach (object sourceObject in sourceObjects)
            {
                IClipboardSource source = GetService<IClipboardSource>(sourceObject);
                if (source != null && source.CanCopy)
                { ProvideCopyData(source); }
            }
        }

        /// <summary>
        /// Add some instances of source object into the clipboard utility.
        /// </summary>
        /// <param name="sourceObjects">The objects to be added. This object should implement the <see cref="IClipboardSource"/>.</param>
        protected override void AddClipboardSource(IList<IClipboardSource> sourceObjects)
        {
            // Null entries and sources that cannot copy are skipped without error.
            foreach (IClipboardSource source in sourceObjects)
            {
                if (source != null && source.CanCopy)
                { ProvideCopyData(source); }
            }
        }
        }
}
