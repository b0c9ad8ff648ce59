/*
 * Contract for making the current touchpad settings persistent.
 */
namespace GarriVel.TouchPad.Domain
{
    public interface PersistentDataService
    {
        void MakePersistent();
    }
}
