/*
 * Asks the shared touchpad API to make the current device settings persistent.
 */
namespace GarriVel.TouchPad.Domain.Classes
{
    public class PersistentDataServiceClass : BaseService, PersistentDataService
    {
        public void MakePersistent() { api.PersistentState(); }
    }
}
