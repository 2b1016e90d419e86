/*
 * Carries the data of an object change (object, property name, old value) plus an opaque mode
 * value, and can be built fresh or by copying an existing ObjectChangedEventArgs.
 */
using System;

using Siemens.Automation.ObjectFrame.Events;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{

	/// <summary>
	/// Event data sent with common events
	/// </summary>
	public class ES2RTObjectChangedEventArgs : ObjectChangedEventArgs
	{
		private object mode;

		public ES2RTObjectChangedEventArgs(IHmiObject hmiObject, string propertyName, object oldValue, object mode)
			: base(hmiObject, propertyName, oldValue)
		{
			this.mode = mode;
		}

		public ES2RTObjectChangedEventArgs(ObjectChangedEventArgs args, object mode)
			: base(CheckArgsObject(args), args.PropertyName, args.OldValue)
		{
			this.mode = mode;
		}

		/// <summary>
		/// Called inside the base-constructor chain so that a null args throws
		/// ArgumentNullException before args.PropertyName is read.
		/// </summary>
		private static IHmiObject CheckArgsObject([ValidatedNotNull] ObjectChangedEventArgs args)
		{
			if (args == null)
			{
				throw new ArgumentNullException("args");
			}

			return args.Object;
		}

		public object Mode { get { return this.mode; } }
	}
}
