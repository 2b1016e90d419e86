/*
 * Exposes one value of type V on an owner object as a data-binding property adapter, reading it
 * through a getter delegate and writing it either through a setter delegate or through a
 * "Common.SetProperty" command run by the command processor. Change notifications come from the
 * owner's INotifyPropertyChanged service: the adapter attaches to it when its own PropertyChanged
 * event gets its first handler, detaches when the last one is removed, and raises its event when
 * any of its watched property names changes. Read-only state and validation are resolved through
 * the core persistence service and the owner's IObjectValidator service.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.CommonServices;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.Hmi.BL.Common.Validation;

namespace Siemens.Welrator.Hmi.BL.Common.DataBinding
{
    public class HmiBusinessLogicPropertyAdapter<T, V> : IPropertyAdapter, IServiceProvider where T : IServiceProvider
    {
        #region Private Fields

        private const string s_SetPropertyCommandId = "Common.SetProperty";

        private readonly T s_Owner;
        /// <summary>
        /// All names the adapter reacts to in OnPropertyChanged; the first one is the reported
        /// PropertyName and the name handed to validation.
        /// </summary>
        private readonly string[] s_PropertyNames;
        private readonly Func<T, V> s_Getter;
        private readonly Action<T, V> s_Setter;
        private readonly IWorkingContext s_WorkingContext;
        private readonly ICommandProcessor s_CommandProcessor;
        private readonly ICorePersistence s_CorePersistence;

        private TypeConverter m_typeConverter;
        private bool m_readOnly;
        /// <summary>
        /// Field initializers run before the constructor body, so this id is already set when the
        /// constructor loads the core persistence service with it.
        /// </summary>
        private string m_corePersistenceID = "Siemens.Automation.ObjectFrame.CorePersistence";

        private event EventHandler<PropertyAdapterUpdateEventArgs> m_propertyChanged;

        #endregion

        #region Events

        public event EventHandler<PropertyAdapterUpdateEventArgs> PropertyChanged
        {
            add
            {
                // Attaching to the owner happens only on the change from no handlers to one, so
                // the owner sees a single subscription however many handlers are added.
                if (m_propertyChanged == null)
                {
                    SubscribeToEvents();
                }
                m_propertyChanged += value;
            }
            remove
            {
                m_propertyChanged -= value;
                // Detaches from the owner once the last handler is gone.
                if (m_propertyChanged == null)
                {
                    UnsubscribeFromEvents();
                }
            }
        }

        #endregion

        #region Constructors

        public HmiBusinessLogicPropertyAdapter(T owner, string[] propertyNames, Func<T, V> getter, Action<T, V> setter, IWorkingContext workingContext, ICommandProcessor commandProcessor)
        {
            // Only owner, workingContext, propertyNames and getter are checked; setter and
            // commandProcessor are stored as given and used only by SetValue and SetWithCommand.
            if (owner == null)
            {
                throw new ArgumentNullException("owner");
            }
            if (workingContext == null)
            {
                throw new ArgumentNullException("workingContext");
            }
            if (propertyNames == null)
            {
                throw new ArgumentNullException("propertyNames");
            }
            if (propertyNames.Length == 0)
            {
                throw new ArgumentException("At least one property name should be provided.", "propertyNames");
            }
            if (getter == null)
            {
                throw new ArgumentNullException("getter");
            }

            this.s_Owner = owner;
            this.s_PropertyNames = propertyNames;
            this.s_Getter = getter;
            this.s_Setter = setter;
            this.s_WorkingContext = workingContext;
            this.s_CommandProcessor = commandProcessor;
            // Loaded once here; ReadOnly queries it on each read, so it follows the persistence's
            // current read-only state.
            this.s_CorePersistence = (ICorePersistence)this.s_WorkingContext.DlcManager.Load(m_corePersistenceID);
        }

        public HmiBusinessLogicPropertyAdapter(T owner, string propertyName, Func<T, V> getter, Action<T, V> setter, IWorkingContext workingContext, ICommandProcessor commandProcessor)
            : this(owner, new string[] { propertyName }, getter, setter, workingContext, commandProcessor)
        {
        }

        #endregion

        #region Public Properties

        public IWorkingContext WorkingContext
        {
            get { return s_WorkingContext; }
        }

        public bool Browsable
        {
            get { return true; }
        }

        public bool Enable
        {
            get { return true; }
        }

        public string PropertyName
        {
            get { return s_PropertyNames[0]; }
        }

        public object PropertyOwner
        {
            get { return s_Owner; }
        }

        public Type PropertyType
        {
            get { return typeof(V); }
        }

        public virtual object PropertyValue
        {
            get { return GetValue(); }
            set
            {
                // The write runs as a command rather than calling the setter directly, and
                // afterwards the adapter's own event is always raised with default arguments
                // (reason All, control state update requested).
                SetWithCommand(value);
                FirePropertyChanged(null);
            }
        }

        public bool ReadOnly
        {
            // True if either the flag set here or the core persistence is read-only; setting false
            // cannot override a read-only persistence.
            get { return m_readOnly || s_CorePersistence.IsReadOnly; }
            set { m_readOnly = value; }
        }

        public virtual TypeConverter TypeConverter
        {
            get { return m_typeConverter; }
            set { m_typeConverter = value; }
        }

        public virtual object TypeEditor
        {
            get { return null; }
        }

        #endregion

        #region Public Methods

        public virtual object GetService(Type serviceType)
        {
            // Only IPropertyValidateValue is served, and only when the owner provides an
            // IObjectValidator; every other request yields null.
            if (serviceType == typeof(IPropertyValidateValue))
            {
                var objectValidator = s_Owner.GetService(typeof(IObjectValidator)) as IObjectValidator;
                if (objectValidator != null)
                {
                    return new PropertyValidateValueBase(objectValidator, PropertyName);
                }
            }
            return null;
        }

        public virtual void SetValueWithoutCommand(object value)
        {
            // Bypasses the command processor; the cast throws if value is not a V.
            SetValue((V)value);
        }

        public void FirePropertyChanged(PropertyAdapterUpdateEventArgs args = null)
        {
            if (args == null)
            {
                args = new PropertyAdapterUpdateEventArgs();
                args.PropertyChangedReason = PropertyChangedReason.All;
                args.UpdateControlState = true;
            }
            if (m_propertyChanged != null)
            {
                m_propertyChanged(this, args);
            }
        }

        #endregion

        #region Protected Methods

        protected V GetValue()
        {
            return s_Getter(s_Owner);
        }

        protected virtual void OnPropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            foreach (var propertyName in s_PropertyNames)
            {
                // A name listed more than once in the array fires the event once per match.
                if (args.PropertyName == propertyName)
                {
                    FirePropertyChanged(null);
                }
            }
        }

        protected void SetValue(V value)
        {
            s_Setter(s_Owner, value);
        }

        protected void SetWithCommand(object value)
        {
            // The command has no target and takes the owner as its command object; its arguments
            // carry this adapter and the new value.
            var command = s_CommandProcessor.CreateCommand(s_SetPropertyCommandId);
            command.CommandTarget = null;
            command.WorkingContext = s_WorkingContext;
            command.Arguments = new PEPropertySetValueCmdArgsCollection(this, value);
            command.CommandObjects = new List<object> { s_Owner };
            s_CommandProcessor.Execute(command);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// The owner must supply an INotifyPropertyChanged service; if GetService returns null, the
        /// cast result is dereferenced and throws.
        /// </summary>
        private void SubscribeToEvents()
        {
            ((INotifyPropertyChanged)s_Owner.GetService(typeof(INotifyPropertyChanged))).PropertyChanged += OnPropertyChanged;
        }

        private void UnsubscribeFromEvents()
        {
            ((INotifyPropertyChanged)s_Owner.GetService(typeof(INotifyPropertyChanged))).PropertyChanged -= OnPropertyChanged;
        }

        #endregion
    }
}
