using Siemens.Automation.UI.Controls;
using System;
using System.Collections.Generic;
using System.Resources;
using System.Windows.Forms;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// provides some functionality for showing online help
    /// </summary>
    public interface IHmiHelpManager
    {
        ///<summary>Finds the help identifier from command and property identifier</summary>
        long FindHelpID(string cmdId);
        /// <summary>
        /// for the specified object, the displayed text is fetched from the resource manager
        /// </summary>
        /// <param name="obj">the object</param>
        /// <param name="memberName">the member name in the resource manager. if it is not a string,
        /// we expect it to be an HmiMultiLanguageString and we call into its ResultingRepresentation</param>
        /// <returns>the resulting text</returns>
        String FindText(object obj, string memberName);

        /// <summary>
        /// find text from resource dll
        /// </summary>
        /// <param name="resourceManager">system resource manager</param>
        /// <param name="memberName">the member name in the resource manager</param>
        /// <returns>text to display in the tool tip</returns>
        String FindText(ResourceManager resourceManager, string memberName);

        /// <summary>
        /// Gets the topic text of the given map identifier from the help file
        /// </summary>
        /// <param name="mapId">the map identifier of the topic</param>
        /// <param name="helpFile">the help file</param>
        /// <returns>the topic text</returns>
        String GetTopicTextFromMapId(long mapId, string helpFile);

        /// <summary>
        /// if true, tooltips will be shown for decorators in a data grid
        /// </summary>
        bool ToolTipsEnabled { get; set; }

        /// <summary>
        /// if true, extended tooltips will be shown for decorators i a data grid
        /// </summary>
        bool ToolTipsExEnabled { get; set; }

        /// <summary>
        /// Information about registered controls for help support
        /// </summary>
        Dictionary<object, Object> RegisteredControls { get; }

        #region * Implementation of the Events of IHmiHelpManager *

        /// <summary>
        /// All objects of the Hmi toll can register their own interface to supply tooltip info
        /// The required information used in handling this event would be supplied by these interfaces objects
        /// </summary>
        event EventHandler<ToolTipInfoEventArgs> HmiTipInfoRequest;

        /// <summary>
        /// After reading the toolti info from the resp interface, do addition if any is needed,
        /// like reading the correct extended help relatedt to an hmi object from the external help paths
        /// </summary>
        event EventHandler<HmiTipAdditionEventArgs> HmiTipAdditionRequest;

        #endregion

        #region * Implementation of the public Method of IHmiHelpManager *

        /// <summary>
        /// Showing the desired extended tool tip info
        /// </summary>
        void ShowToolTip(object sender);

        /// <summary>
        /// Hide the visible extended tool tip
        /// </summary>
        void HideToolTip();


        /// <summary>
        /// External Help Manager must call this to initialize the help manager framework from outside
        /// It is also reqired to register the Property Grid & Table Grid as main event generators
        /// </summary>
        void Initialize();

        /// <summary>
        /// For extended layers of tool tip, this method should be supported by all control objects
        /// of the hmi tool, rendering the tooltips  visible
        /// </summary>
        void ShowInfoTip(Control sender, Int32? posX, Int32? posY, Boolean manualHide);

        /// <summary>
        /// Restore the original state of the control object by hiding the currently visible
        /// extended tool tip
        /// </summary>
        void HideInfoTip();

        #endregion
    }
}
