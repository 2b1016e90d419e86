namespace Siemens.Welrator.Hmi.Utah.Common.Utils.Globalization
{
    /// <summary>
    /// Represents the method that will handle the <see cref="ProjectFontManager.FontSettingsChanged"/> event of a <see cref="ProjectFontManager"/>.
    /// </summary>
    public delegate void FontSettingsChangedEventHandler(object sender, FontSettingsChangedEventArgs e);
}
