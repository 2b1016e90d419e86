namespace Siemens.Automation.Basics.DataBinding
{
    #region Using Directives

    using System.Drawing;
    using Siemens.Automation.ComponentContracts;

    #endregion

    /// <summary>
    /// Read-only theme for painting property grid values. The contract has getters only, so a
    /// consumer cannot change colors through it. Every member is a System.Drawing.Color except
    /// Default, which is a Font. Font is IDisposable, and this contract does not say who disposes
    /// it. Online cells get two colors: one for editable cells and one for read-only cells.
    /// </summary>
    [PublicImplements]
    public interface IPaintValueTheme
    {
        /// <summary>
        /// Gets the default color for property grid values.
        /// </summary>
        Color ForeColor { get; }
        /// <summary>
        /// Numeric value that represents readonly value color.
        /// </summary>
        /// <returns></returns>
        Color ReadOnly { get; }
        /// <summary>
        /// Numeric value that represents white  color.
        ///  Additionally it represents  default fore color.
        /// </summary>
        /// <returns></returns>
        Color White { get; }
        /// <summary>
        /// Numeric value that represents font color.
        /// </summary>
        /// <returns></returns>
        Color Font { get; }
        /// <summary>
        /// Numeric value that represents disabled color.
        /// </summary>
        /// <returns></returns>
        Color Disabled { get; }
        /// <summary>
        /// Numeric value that represents selection color.
        /// </summary>
        /// <returns></returns>
        Color Selection { get; }
        /// <summary>
        /// Numeric value that represents selected hover color.
        /// </summary>
        Color SelectionHov { get; }
        /// <summary>
        /// Additionally it represents default Font  color .
        /// </summary>
        /// <returns></returns>
        Color FontDefaultInput { get; }
        /// <summary>
        /// Numeric value that represents disabled font color.
        /// </summary>
        /// <returns></returns>
        Color FontDisabled { get; }

        /// <summary>
        /// Gets the color used for PropertyGrid cells that represent online channels.
        /// </summary>
        Color GridCellOnline { get; }

        /// <summary>
        /// Gets the color used for PropertyGrid cells that represent online read-only channels.
        /// </summary>
        Color GridCellOnlineReadonly { get; }

        /// <summary>
        /// Default fint used when user changes the font 
        /// and resets to normal.
        /// </summary>
        /// <returns></returns>
        Font Default { get; }
    }
}
