using System;
using System.Collections.Generic;

namespace Siemens.Automation.CommonServices.ClipboardService
{
    /// <summary>
    /// Clipboard utility for copy and cut operation.
    /// </summary>
    /// <remarks>This clipboard utility does not add any clipboard source.</remarks>
    /// <remarks>@VulcanPublicType</remarks>
    internal class DefaultClipboardUtility : ClipboardUtilityBase
    {
        /// <summary>
        /// Constructor accepts the clipboard service instance and
        /// <see cref="IFormatterCache"/> as parameters.
        /// </summary>
        /// <param name="clipboardService">The clipboard service instance.</param>
        /// <param name="formatterCache">An instance of <see cref="IFormatterCache"/></param>
        /// <exception cref="ArgumentNullException"><paramref name="clipboardService"/> is null.</exception>
        internal DefaultClipboardUtility(IClipboardService clipboardService, IFormatterCache formatterCache)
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
        internal DefaultClipboardUtility(IFormatterCache formatterCache, bool isSourceSite, string preferredSourceOperation)
            : base(formatterCache, isSourceSite, preferredSourceOperation)
        {
        }

        /// <summary>
        /// Add one instance of source object into the clipboard utility.
        /// </summary>
        /// <param name="sourceObject">The object to be added. This object should implement the <see cref="IClipboardSource"/>.</param>
        /// <returns>Returns true if successful, false if failed.</returns>
        protected override bool AddClipboardSource(object sourceObject)
        { return false; }

        /// <summary>
        /// Add one instance of source object into the clipboard utility.
        /// </summary>
        /// <param name="sourceObject">The object to be added. This object should implement the <see cref="IClipboardSource"/>.</param>
        /// <returns>Returns true if successful, false if failed.</returns>
        protected override bool AddClipboardSource(IClipboardSource sourceObject)
        { return false; }

        /// <summary>
        /// Add some instances of source object into the clipboard utility.
        /// </summary>
        /// <param name="sourceObjects">The objects to be added. This object should implement the <see cref="IClipboardSource"/>.</param>
        protected override void AddClipboardSource(IList<object> sourceObjects)
        { }

        /// <summary>
        /// Add some instances of source object into the clipboard utility.
        /// </summary>
        /// <param name="sourceObjects">The objects to be added. This object should implement the <see cref="IClipboardSource"/>.</param>
        protected override void AddClipboardSource(IList<IClipboardSource> sourceObjects)
        { }

    }
}
