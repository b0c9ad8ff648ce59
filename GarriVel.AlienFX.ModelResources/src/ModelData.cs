/*
 * Defines the callback types for ModelCanvas click events, and the read-only set of per-model
 * settings (tempo range, brightness, go-dark shortcut and feature switches) that ModelDataReader
 * fills from XML.
 */
namespace GarriVel.AlienFX.ModelResources
{
    public delegate void PathClickedEventHandler(System.Windows.Shapes.Path path);
    public delegate void LabelClickedEventHandler(System.Windows.Controls.Label label);
    public delegate void MaskClickedEventHandler(System.Windows.FrameworkElement mask);
    public interface ModelData
    {
        string Model { get; }
        bool SupportTempo { get; }
        int MinimumTempo { get; }
        int MaximumTempo { get; }
        int DefaultTempo { get; }
        bool SupportExtendedDuration { get; }
        bool SupportPreview { get; }
        bool SupportGoDark { get; }
        int MinimumBrightness { get; }
        int GoDarkShortcutKeyCode { get; }
        string GoDarkShortcutText { get; }
        /// <summary>
        /// ModelDataReader sets Model to the name the caller requested, not a value from the XML.
        /// </summary>
        bool NeedToCheckForALXModel { get; }
    }
}
