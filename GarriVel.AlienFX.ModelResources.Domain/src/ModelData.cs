/*
 * A read-only view of a model's settings. ModelDataReader fills it from the model's ModelData.xml
 * resource through the settable ModelDataClass and sets Model to the requested name.
 */
namespace GarriVel.AlienFX.ModelResources.Domain
{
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

        int MaximumBrightness { get; }

        int GoDarkShortcutKeyCode { get; }

        string GoDarkShortcutText { get; }

        bool NeedToCheckForALXModel { get; }

        bool SupportKeypad { get; }
    }
}
