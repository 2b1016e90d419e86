/*
 * Stores which object caused a message, and optionally its device, so the message can later
 * navigate back to that object. The constructors record object ids. When no device is passed, they
 * try to derive one from the causing object, and they can also build a display path for the
 * location. The two service properties are looked up lazily from the stored context and cached.
 * CanGoto checks the state that Goto relies on. Goto confirms the project is open, asks the
 * goto-command service for a command (with or without the device id), and runs that command
 * through the command processor.
 */
using System;
using System.Collections.Generic;
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.Hmi.Utah.Common.Base;
using Siemens.Welrator.Hmi.Utah.Common.Services;

namespace Siemens.Welrator.Hmi.Utah.Services
{
  public class LocationNavigator : ILocationNavigator, IComparable
  {
    #region private members

    /// <summary>
    /// Stays ObjectId.Null for the text-only constructor, which makes CanGoto return false.
    /// </summary>
    private ObjectId m_CausingObjectId = ObjectId.Null;
    /// <summary>
    /// Stays ObjectId.Null when no device is given or can be derived, and Goto then uses the
    /// command overload without a device.
    /// </summary>
    private ObjectId m_DeviceObjectId = ObjectId.Null;
    private string m_LocationText;
    private ICreateGotoCommandService m_CreateGotoCommandService;

    /// <summary>
    /// Looked up once through m_Context.GetService and cached. It returns null when there is no
    /// context, and a null lookup is tried again on the next access.
    /// </summary>
    private ICreateGotoCommandService CreateGotoCommandService
    {
      get
      {
        if (m_CreateGotoCommandService == null && m_Context != null)
        {
          m_CreateGotoCommandService =
            m_Context.GetService(typeof (ICreateGotoCommandService)) as ICreateGotoCommandService;
        }

        return m_CreateGotoCommandService;
      }
    }

    private IContext m_Context;
    private IDictionary<string, object> m_AdditionalInformation;
    private string m_propertyName;

    private IViewPathService m_viewPathService;

    /// <summary>
    /// Loaded through the working context's DlcManager rather than GetService. The first non-null
    /// result is cached.
    /// </summary>
    private IViewPathService ViewPathService
    {
      get
      {
        if (m_viewPathService == null && m_Context != null)
        {
          m_viewPathService = m_Context.PeWorkingContext.DlcManager.Load("Siemens.Automation.CommonServices.ViewPathService") as IViewPathService;
        }
        return m_viewPathService;
      }
    }

    #endregion

    #region creation

    /// <summary>
    /// Display-only navigator: there is no context, the ids stay Null and the property name stays
    /// null, so LocationText works but CanGoto is false.
    /// </summary>
    public LocationNavigator(string locationText)
    {
      m_LocationText = locationText;
    }

    public LocationNavigator(IContext context, IHmiObjectHandle causingObject)
      : this(context, causingObject, (IHmiObjectHandle) null)
    {
    }
    
    public LocationNavigator(IContext context, IHmiObjectHandle causingObject, IDictionary<string, object> additionalInformation)
      : this(context, causingObject, (IHmiObjectHandle)null, additionalInformation)
    {
    }

    public LocationNavigator(IContext context, IHmiObjectHandle causingObject, IHmiObjectHandle device) : this(context, causingObject, device, (IDictionary<string, object>)null)
    {
    }

    public LocationNavigator(IContext context, IHmiObjectHandle causingObject, IHmiObjectHandle device, IDictionary<string, object> additionalInformation) : this(context, causingObject, device, additionalInformation, false)
    {
    }

    /// <summary>
    /// Passes String.Empty as the property name, so every constructor except the text-only one
    /// satisfies CanGoto's non-null property name check.
    /// </summary>
    public LocationNavigator(IContext context, IHmiObjectHandle causingObject, IHmiObjectHandle device, IDictionary<string, object> additionalInformation, bool showLocationText) : this(context, causingObject, String.Empty, device, additionalInformation, showLocationText)
    {
    }
  
    /// <summary>
    /// Create a LocationNavigator object
    /// </summary>
    /// <param name="context">IContext</param>
    /// <param name="causingObject">causingObject</param>
    /// <param name="device">device(currently may be null)</param>
    /// <param name="additionalInformation">additionalInformation</param>
    /// <param name="showLocationText">show location text</param>
    public LocationNavigator(IContext context, IHmiObjectHandle causingObject, string propertyName, IHmiObjectHandle device, IDictionary<string, object> additionalInformation, bool showLocationText)
    {
      // A null or empty handle is rejected before any field is assigned.
      if (HmiObjectHandle.IsNullOrEmpty(causingObject))
      {
        throw new ArgumentNullException("causingObject");
      }

      m_Context = context;

      m_CausingObjectId = causingObject.CoreObject.Id;
      // With no device given, the device is taken from the causing object's handle. If that lookup
      // also gives an empty handle, m_DeviceObjectId stays Null.
      if (HmiObjectHandle.IsNullOrEmpty(device))
      {
        device = HmiObjectConstants.GetDeviceHandleFromHandle(causingObject as HmiObjectHandle);
      }

      if (!HmiObjectHandle.IsNullOrEmpty(device))
      {
        m_DeviceObjectId = device.CoreObject.Id;
      }

      m_AdditionalInformation = additionalInformation;
      m_propertyName          = propertyName;

      // The path from the "ProjectNavigator" view is preferred, with the object's FullName used
      // when that path is null or empty. Without showLocationText, m_LocationText stays null and
      // LocationText returns null.
      if(showLocationText && !causingObject.IsEmpty)
      {
        string locationText = ViewPathService.GetPathString(causingObject.Browsable, "ProjectNavigator");
        m_LocationText      = !string.IsNullOrEmpty(locationText)? locationText : 
                                                                   causingObject.GetHmiObject().FullName;
      }
    }
    #endregion

    #region ILocationNavigator Members

    bool ILocationNavigator.CanGoto(IWorkingContext workingContext)
    {
      // All four conditions must hold. A null m_propertyName only comes from the text-only
      // constructor.
      return workingContext != null &&
             m_CausingObjectId != ObjectId.Null &&
              CreateGotoCommandService != null &&
              m_propertyName != null;
    }

    Siemens.Automation.Basics.MultiLanguageString ILocationNavigator.LocationText
    {
      get
      {
        // A fresh MultiLanguageString is built on each read from the single stored text.
        if (m_LocationText != null)
        {
          return new Siemens.Automation.Basics.MultiLanguageString(m_LocationText);
        }
        return null;
      }
    }

    event EventHandler ILocationNavigator.Changed
    {
      // Subscriptions are accepted and dropped, so no handler is ever called.
      add { }
      remove { }
    }

    void ILocationNavigator.Goto(IWorkingContext workingContext, IMessageCell info)
    {
      #region parameter validation

      if (workingContext == null)
      {
        throw new ArgumentNullException("workingContext");
      }

      #endregion

      ICoreContext coreContext = m_Context.PeCoreContext;

      // If the core context is missing, closed or has no root object, a CannotGotoObject feedback
      // entry is logged (when the feedback service loads) and the method returns without
      // navigating.
      if (coreContext == null ||
        !coreContext.IsOpen ||
        coreContext.EnvironmentRootObject == null)
      {
        IFeedbackService feedbackService = (IFeedbackService)workingContext.DlcManager.Load("Siemens.Automation.CommonServices.FeedbackService");
        if (feedbackService != null)
          feedbackService.DefaultContext.Log("HmiCommonFeedback", "CannotGotoObject", DisplayStrategy.Default, new MessageCellParameters((ILocationNavigator)null, (object[])null));
        return;
      }

      ICommand command = null;

      // With no device id, the command is built from the causing object alone. Otherwise the
      // device id is passed too, so the command can target that device.
      if (m_DeviceObjectId == ObjectId.Null)
      {
        command = CreateGotoCommandService.CreateGotoCommand(m_CausingObjectId, m_propertyName, (System.Collections.IDictionary)m_AdditionalInformation);
      }
      else
      {
        command = CreateGotoCommandService.CreateGotoCommand(m_CausingObjectId, m_DeviceObjectId, m_propertyName, (System.Collections.IDictionary)m_AdditionalInformation);
      }

      // When the service returns no command, nothing is executed and no feedback is logged.
      if (command != null)
      {
        ICommandProcessor commandProcessor = (ICommandProcessor)workingContext.DlcManager.Load("Siemens.Automation.CommonServices.CommandProcessor");
        commandProcessor.Execute(command);
      }
    }

    #endregion

    #region IComparable Members

    public int CompareTo(object obj)
    {
      return 0;
    }

    #endregion
  }
}
