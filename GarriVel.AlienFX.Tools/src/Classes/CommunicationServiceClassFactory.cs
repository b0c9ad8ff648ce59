/*
 * Builds a communication service ready for use. It is given the device repository and told to look
 * for firmware files in the application's startup folder.
 */
using GarriVel.AlienFX.Communication;


namespace GarriVel.AlienFX.Tools.Classes
{
    public class CommunicationServiceClassFactory
    {
        public static CommunicationServiceClass New(AlienFXDeviceRepository repository)
        {
            var communicationService = new CommunicationServiceClass();
            communicationService.SetDevices(repository);
            communicationService.SetFirmwareFilesPath(ApplicationSettings.StartupPath);
            return communicationService;
        }
    }
}
