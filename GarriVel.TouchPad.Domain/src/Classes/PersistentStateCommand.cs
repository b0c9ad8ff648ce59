/*
 * Command that makes the current settings persistent when executed. Its data service must be set
 * first, or execute throws a NullReferenceException.
 */
namespace GarriVel.TouchPad.Domain.Classes
{
    public class PersistentStateCommand : Command
    {
        private PersistentDataService persistentDataModel;

        public void execute() { persistentDataModel.MakePersistent(); }

        public PersistentDataService PersistentDataModel { set { persistentDataModel = value; } }
    }
}
