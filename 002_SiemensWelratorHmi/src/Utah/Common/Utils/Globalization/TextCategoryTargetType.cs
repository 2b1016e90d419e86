namespace Siemens.Welrator.Hmi.Utah.Common.Utils.Globalization
{
    /// <summary>
    /// Enumerates the valid values for the category type of a property as retrieved from the
    ///  TextProvider.
    /// </summary>
    public enum TextCategoryTargetType
    {
        /// <summary>
        /// Category type is undefined and can not be used.
        /// </summary>
        None = 0,
        /// <summary>
        /// Category type defines a text category for a device (see DeviceTextProperty attribute).
        /// </summary>
        Device,
        /// <summary>
        /// Category type defines a text categpry for the project.
        /// </summary>
        Project = 2
    }
}
