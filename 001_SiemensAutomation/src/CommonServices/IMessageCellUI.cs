namespace Siemens.Automation.CommonServices {
    using System;
    using System.Windows.Forms;
    using System.ComponentModel;
    
    using Siemens.Automation.ComponentContracts;
    using Siemens.Automation.Basics;
    
    /// <summary>
    /// Base contract for a custom UI part placed inside a message; it is disposable, so the owner
    /// of the message releases it.
    /// </summary>
    [Private]
    public interface IMessageCellUI : IDisposable {
        /// <summary>
        /// Carries the data the UI part renders, such as an IMessageCellUILinkLabelDataContainer
        /// for a link label.
        /// </summary>
        object DataContainer { get; }
    }


    /// <summary>
    /// UI part identified by the id of the service that created the message.
    /// </summary>
    [Private]
    public interface IMessageCellUIDlc : IMessageCellUI {
        /// <summary>
        /// This is the id of the service that created the message.
        /// </summary>
        string ServiceId { get; }
    }

    /// <summary>
    /// UI part given by assembly and type name, so the type can be loaded by name when it is
    /// displayed.
    /// </summary>
    [Private]
    public interface IMessageCellUISimple : IMessageCellUI {
        /// <summary>
        /// Class is or is derived from Control, UserControl or Component.
        /// </summary>
        string AssemblyName { get; }

        /// <summary>
        /// Names the type inside AssemblyName that is to be created.
        /// </summary>
        string TypeName { get; }
    }

    /// <summary>
    /// An interface providing the link label displayed in a message close to the text.
    /// </summary>
    [Private]
    public interface IMessageCellUILinkLabelDataContainer {
        /// <summary>
        /// The text of the label.
        /// </summary>
        MultiLanguageString MultiLanguageText { get; }

        /// <summary>
        /// The function that is called when the link is clicked.
        /// </summary>
        Action LinkClickedCallback { get; }
    }
}
