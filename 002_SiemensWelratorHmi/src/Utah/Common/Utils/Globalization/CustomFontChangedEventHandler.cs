namespace Siemens.Welrator.Hmi.Utah.Common.Utils.Globalization
{
    /// <summary>
    /// Represents the method that will handle the <see cref="ProjectFontManager.CustomFontChanged"/> event of a <see cref="ProjectFontManager"/>.
    /// </summary>
    public delegate void CustomFontChangedEventHandler(object sender, CustomFontChangedEventArgs e);
}
