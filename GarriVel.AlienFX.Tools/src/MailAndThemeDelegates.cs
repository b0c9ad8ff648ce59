/*
 * Signatures for mail and theme events; only OnThemeChangeEventHandler carries data, the active
 * theme name.
 */
namespace GarriVel.AlienFX.Tools
{
    public delegate void EmailsReadEventHandler();
    public delegate void NewMailEventHandler();
    public delegate void OnNewEmailEventHandler();
    public delegate void OnNoEmailsEventHandler();
    public delegate void OnThemeChangeEventHandler(string activeTheme);
    public delegate void ThemeModifiedChangedEventHandler();
    public delegate void ThemeNameChangedEventHandler();
}
