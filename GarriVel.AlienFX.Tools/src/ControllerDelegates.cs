/*
 * Controller event signatures, most without data; EventDetection passes a VisualizationType, an
 * optional name and whether that state is now on.
 */
namespace GarriVel.AlienFX.Tools
{
    public delegate void ButtonPressedEventHandler(bool accepted);
    public delegate void EnabledStateChangeRequestedEventHandler(bool enabled);
    public delegate void EventDetection(VisualizationType eventType, string optionalName, bool stateOn);
    public delegate void LightsUpdatedEventHandler();
    public delegate void UpgradeProcessEndedEventHandler();
    public delegate void UpgradeProcessStartedEventHandler();
}
