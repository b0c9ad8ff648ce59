/*
 * The outcome of an edit: no changes, accepted or canceled, numbered 0 to 2.
 */
namespace GarriVel.AlienFX.Tools
{
    public enum ChangesStatus
    {
        NoChanges,
        Accepted,
        Canceled
    }
}
