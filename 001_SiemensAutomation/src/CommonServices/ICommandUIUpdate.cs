namespace Siemens.Automation.CommonServices
{
    using System.Drawing;
    using ComponentContracts;

    /// <summary>
    /// The user interface state of a command that a command target fills in
    /// <see cref="ICommandTarget.UpdateCommandUI"/>: whether it is visible, enabled, checked or
    /// radio-checked, and its icon.
    /// </summary>
    [PublicImplements]
    public interface ICommandUIUpdate
    {
        /// <summary>
        /// Gets or sets the icon of the command.
        /// </summary>
        Icon Icon { get; set; }

        /// <summary>
        /// Gets or sets whether the command is shown.
        /// </summary>
        bool Visible { get; set; }

        /// <summary>
        /// Gets or sets whether the command can be executed.
        /// </summary>
        bool Enabled { get; set; }

        /// <summary>
        /// Gets or sets whether the command is shown checked.
        /// </summary>
        bool Checked { get; set; }

        /// <summary>
        /// Gets or sets whether the command is shown as the selected one of a group.
        /// </summary>
        bool RadioChecked { get; set; }
    }
}
