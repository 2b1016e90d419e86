using System;
using System.Windows.Forms;
using Siemens.Automation.Basics;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices.ClipboardService
{
	/// <summary>
	/// Provides methods to support the clipboard operations.
	/// </summary>
	[PublicUse]
	public static class ClipboardUtility
	{
		#region Methods

		/// <summary>
		/// Creates an <see cref="IClipboardUtility" /> for the destination site of the specified <see cref="IWorkingContext" />.
		/// </summary>
		/// <param name="workingContext">The instance holding the dependencies to the services provided by the infrastructure.</param>
		/// <returns>The created <see cref="IClipboardUtility" />.</returns>
		/// <exception cref="System.ArgumentNullException">Thrown if <paramref name="workingContext" /> is <c>null</c>.</exception>
		public static IClipboardUtility CreateDestinationSiteUtility(IWorkingContext workingContext)
		{
			// The clipboard service is resolved first, so a null working context throws before the
			// system clipboard is read.
			IClipboardService clipboardService = GetClipboardService(workingContext);
			// The current clipboard content is read here, so the utility reflects the clipboard at
			// creation time rather than at use.
			System.Windows.Forms.IDataObject dataObject = clipboardService.GetClipboardData();
			return CreateDestinationSiteUtilityCore(clipboardService, dataObject);
		}
		/// <summary>
		/// Creates an instance of a class implementing the <see cref="IClipboardUtility" /> interface for the destination site of clipboard operations.
		/// </summary>
		/// <param name="workingContext">The object containing the services related to the working context.</param>
		/// <param name="dataObject">The data object the operation can work with.</param>
		/// <returns>The newly created clipboard utility instance.</returns>
		/// <exception cref="ArgumentNullException">
		/// Thrown if <c>null</c> is passed for <paramref name="workingContext" /> or <paramref name="dataObject" />.
		/// </exception>
		public static IClipboardUtility CreateDestinationSiteUtility(IWorkingContext workingContext, System.Windows.Forms.IDataObject dataObject)
		{
			// A null working context throws inside GetClipboardService before the data object is
			// checked.
			return CreateDestinationSiteUtility(GetClipboardService(workingContext), dataObject);
		}

		/// <summary>
		/// Creates an <see cref="IClipboardUtility" /> for the destination site of the specified <see cref="IClipboardService" /> and
		/// the provided <paramref name="dataObject" />.
		/// </summary>
		/// <param name="clipboardService">The instance providing access the services for clipboard operations.</param>
		/// <param name="dataObject">The instance holding the data transferred from one application to another.</param>
		/// <returns>The created <see cref="IClipboardUtility" />.</returns>
		/// <exception cref="ArgumentNullException">
		/// Thrown if <paramref name="clipboardService" /> or <paramref name="dataObject" /> is <c>null</c>.
		/// </exception>
		public static IClipboardUtility CreateDestinationSiteUtility(IClipboardService clipboardService, System.Windows.Forms.IDataObject dataObject)
		{
			// Only the data object is checked here; a null clipboard service is rejected in
			// CreateDestinationSiteUtilityCore.
			if (dataObject == null)
			{
				throw new ArgumentNullException("dataObject");
			}
			return CreateDestinationSiteUtilityCore(clipboardService, dataObject);
		}

		/// <summary>
		/// Creates an <see cref="IClipboardUtility" /> for the destination site of the specified <see cref="ICommand" /> instance.
		/// </summary>
		/// <param name="command">The instance to get the clipboard information from.</param>
		/// <returns>The created <see cref="IClipboardUtility" />.</returns>
		/// <exception cref="System.ArgumentNullException">Thrown if <paramref name="command" /> is <c>null</c>.</exception>
		public static IClipboardUtility CreateDestinationSiteUtility(ICommand command)
		{
			if (command == null)
			{
				throw new ArgumentNullException("command");
			}

			// Command arguments are read by fixed key names, so both "FormatterCache" and
			// "SourceOperation" must match the keys the command was created with.
			NameObjectCollection arguments = command.Arguments;
			IFormatterCache formatterCache = arguments["FormatterCache"] as IFormatterCache;
			// A missing or wrongly typed formatter cache yields null instead of an exception, so
			// callers of this overload must handle a null result.
			if (formatterCache == null)
			{
				return null;
			}

			// A missing or non-string source operation becomes null and is passed on; the
			// operation is then decided by InternalGetSourceOperation.
			string sourceOperation = arguments["SourceOperation"] as string;
			switch (ClipboardUtilityBase.InternalGetSourceOperation(sourceOperation, formatterCache))
			{
				case Operation.Copy:
					// The false argument is passed by every destination-site constructor taking a
					// formatter cache, while source-site utilities are built from the clipboard
					// service alone.
					return new CopyClipboardUtility(formatterCache, false, sourceOperation);
				case Operation.Cut:
					return new CutClipboardUtility(formatterCache, false, sourceOperation);
				// Any operation other than Copy or Cut, including an unrecognised one, gets the
				// default utility rather than an error.
				default:
					return new DefaultClipboardUtility(formatterCache, false, sourceOperation);
			}
		}

		/// <summary>
		/// Creates an <see cref="IClipboardUtility" /> for the destination site of the specified <see cref="IFormatterCache" /> instance.
		/// </summary>
		/// <param name="formatterCache">The instance to read the clipboard information from.</param>
		/// <returns>The created <see cref="IClipboardUtility" />.</returns>
		/// <exception cref="System.ArgumentNullException">Thrown if <paramref name="formatterCache" /> is <c>null</c>.</exception>
		public static IClipboardUtility CreateDestinationSiteUtility(IFormatterCache formatterCache)
		{
			if (formatterCache == null)
			{
				throw new ArgumentNullException("formatterCache");
			}
			// Unlike the command overload, no source operation string is passed, so the operation
			// is read from the formatter cache alone.
			switch (ClipboardUtilityBase.InternalGetSourceOperation(formatterCache))
			{
				case Operation.Copy:
					return new CopyClipboardUtility(formatterCache, false, null);
				case Operation.Cut:
					return new CutClipboardUtility(formatterCache, false, null);
				default:
					return new DefaultClipboardUtility(formatterCache, false, null);
			}
		}

		/// <summary>
		/// Creates an <see cref="IClipboardUtility" /> for the source site of the specified <see cref="IWorkingContext" />.
		/// </summary>
		/// <param name="workingContext">The instance holding the dependencies to the services provided by the infrastructure.</param>
		/// <param name="sourceOperation">The operation denoting what type of clipboard operation will be executed.</param>
		/// <returns>The created <see cref="IClipboardUtility" />.</returns>
		/// <exception cref="System.ArgumentNullException">Thrown if <paramref name="workingContext" /> is <c>null</c>.</exception>
		public static IClipboardUtility CreateSourceSiteUtility(IWorkingContext workingContext, Operation sourceOperation)
		{
			IClipboardService clipboardService = GetClipboardService(workingContext);
			// Only Copy and Cut are accepted on the source site; every other value throws
			// ArgumentException.
			switch (sourceOperation)
			{
				case Operation.Copy:
					return new CopyClipboardUtility(clipboardService);
				case Operation.Cut:
					return new CutClipboardUtility(clipboardService);
				default:
					// This exception is thrown only after the clipboard service is resolved, so a
					// null working context is reported first.
					throw new ArgumentException("Only Cut and Copy are valid operations", "sourceOperation");
			}
		}

		/// <summary>
		/// Creates an <see cref="IClipboardUtility" /> for the source site of the specified <see cref="IWorkingContext" />.
		/// </summary>
		/// <param name="workingContext">The instance holding the dependencies to the services provided by the infrastructure.</param>
		/// <returns>The created <see cref="IClipboardUtility" />.</returns>
		/// <exception cref="System.ArgumentNullException">Thrown if <paramref name="workingContext" /> is <c>null</c>.</exception>
		public static IClipboardUtility CreateSourceSiteUtility(IWorkingContext workingContext)
		{
			IClipboardService clipboardService = GetClipboardService(workingContext);
			// Without an explicit operation the source site always defaults to copy.
			return new CopyClipboardUtility(clipboardService);
		}

		#endregion // Methods

		#region Private methods

		/// <summary>
		/// Creates the <see cref="IClipboardUtility" /> for the destination site of the specified <see cref="IClipboardService" />
		/// instance.
		/// </summary>
		/// <param name="clipboardService">The instance providing services for clipboard operations.</param>
		/// <param name="dataObject">The instance holding data of any type.</param>
		/// <returns>The created <see cref="IClipboardUtility" />.</returns>
		/// <exception cref="System.ArgumentNullException">
		/// Thrown if <paramref name="clipboardService" /> is <c>null</c>.
		/// </exception>
		private static IClipboardUtility CreateDestinationSiteUtilityCore(IClipboardService clipboardService, System.Windows.Forms.IDataObject dataObject)
		{
			// This check covers every overload that ends here, including the one taking an
			// explicit data object.
			if (clipboardService == null)
			{
				throw new ArgumentNullException("clipboardService");
			}
			// The formatter cache wraps the given data object, and the source operation is read
			// from it to choose the utility type.
			IFormatterCache formatterCache = clipboardService.CreateFormatterCache(dataObject);
			switch (ClipboardUtilityBase.InternalGetSourceOperation(formatterCache))
			{
				case Operation.Copy:
					return new CopyClipboardUtility(clipboardService, formatterCache);
				case Operation.Cut:
					return new CutClipboardUtility(clipboardService, formatterCache);
				default:
					return new DefaultClipboardUtility(clipboardService, formatterCache);
			}
		}

		/// <summary>
		/// Gets the <see cref="IClipboardService" /> from the container.
		/// </summary>
		/// <param name="workingContext">The working context providing the one and only instance.</param>
		/// <returns>The <see cref="IClipboardService" />.</returns>
		/// <exception cref="System.ArgumentNullException">Thrown if <paramref name="workingContext" /> is <c>null</c>.</exception>
		private static IClipboardService GetClipboardService(IWorkingContext workingContext)
		{
			if (workingContext == null)
			{
				throw new ArgumentNullException("workingContext");
			}
			// The service is resolved on every call, not cached in this static class.
			return workingContext.DlcResolver.Get<IClipboardService>();
		}

		#endregion // Private methods
	}
}
