/*
 * Event handler signatures shared by the tools, mostly for colour, zone and device selection;
 * every colour argument is a WPF System.Windows.Media.Color.
 */
namespace GarriVel.AlienFX.Tools
{
    public delegate void ColorChangedEventHandler(System.Windows.Media.Color primaryColor, System.Windows.Media.Color secondaryColor);
    /// <summary>
    /// Handlers receive the force flag as given; its effect is decided on the receiving side.
    /// </summary>
    public delegate void DataModifiedHandler(bool force);
    public delegate void DeviceSelectedChangedEventHandler(Device device);
    public delegate void GroupClickedEventHandler(string groupID);
    /// <summary>
    /// Passes the whole list of selected zone names, where the single-zone handlers below pass one
    /// name.
    /// </summary>
    public delegate void MultipleSelectedZoneChangedEventHandler(System.Collections.Generic.List<string> zoneNames);
    public delegate void PPSColorsChangedEventHandler(System.Windows.Media.Color color1, System.Windows.Media.Color color2);
    public delegate void RefreshControllerStatusHandler(bool enabled);
    public delegate void SelectedZoneActionsChangedEventHandler(string zoneName);
    public delegate void SelectedZoneChangedEventHandler(string zoneName);
    /// <summary>
    /// Pairs a zone name with the colour that zone now has.
    /// </summary>
    public delegate void ZoneColorChangedEventHandler(string zoneName, System.Windows.Media.Color newColor);
    public delegate void ZoneNameChangedEventHandler();
}
