/*
 * Creates a CommunicationServiceClass wired to the given device repository, with the application's
 * startup folder as the firmware file location. Callers get a configured service from a single
 * call.
 */
using GarriVel.AlienFX.Communication;
using GarriVel.CommandCenter.Tools;

namespace GarriVel.AlienFX.Tools.Classes
{
	public class CommunicationServiceClassFactory
	{
        public static CommunicationServiceClass New(AlienFXDeviceRepository repository)
        {
            CommunicationServiceClass communicationService = new CommunicationServiceClass();

            communicationService.SetDevices(repository);
            communicationService.SetFirmwareFilesPath(ApplicationSettings.StartupPath);

            return communicationService;
        }
	}
}
