/*
 * Builds and hands out the AlienFX tool services. The discovery service and the device repository
 * are created on first access and then kept in static fields. Every communication service built
 * here wraps that one shared repository. The other methods build manufacturer-specific settings
 * services, visualization data, a process that starts CommandCenter.exe, and tray icon operations
 * chosen by UI mode.
 */
using System.Collections.Generic;
using System.Diagnostics;
using GarriVel.AlienFX.Communication;
using GarriVel.MasterIOBoard.Communication;

using GarriVel.AlienFX.DeviceDiscovery;
using GarriVel.CommandCenter.Tools;
using GarriVel.CommandCenter.Tools.Classes;

namespace GarriVel.AlienFX.Tools.Classes
{
    public class ObjectFactory
    {
		private static AlienFXDeviceDiscovery discoveryService;

		public static AlienFXDeviceDiscovery DiscoveryService
		{
			// Created on the first get, and the same instance is returned after that.
			get { return discoveryService ?? (discoveryService = DeviceDiscovery.ObjectFactory.NewAlienFXDeviceDiscovery()); }
		}

		private static AlienFXDeviceRepository alienFXDeviceRepository;

		public static AlienFXDeviceRepository AlienFXDeviceRepository
		{
			get { return alienFXDeviceRepository ?? (alienFXDeviceRepository = NewAlienFXDeviceRepository()); }
		}

		public static FirmwareVersionFormatter NewFirmwareVersionFormatter()
	    {
			return new FirmwareVersionFormatterClass();
	    }
		
	    public static AlienFXDeviceRepository NewAlienFXDeviceRepository()
		{
			// DiscoveryService is set in the initializer, so it is already assigned when
			// RegisterForDevicesChangedEvent runs. Each call builds a new repository, separate
			// from the cached AlienFXDeviceRepository property.
			AlienFXDeviceRepositoryClass instance = new AlienFXDeviceRepositoryClass
			{
				DiscoveryService = ObjectFactory.DiscoveryService
			};
			instance.RegisterForDevicesChangedEvent();
			return instance;
		}

	    public static CommunicationService NewCommunicationService()
	    {
		    // Passes the cached repository, so every communication service shares one device list.
		    return CommunicationServiceClassFactory.New(AlienFXDeviceRepository);
	    }

	    public static CommunicationServiceFirmwareExtended NewCommunicationServiceFirmwareExtended()
	    {
		    // Makes the same factory call as NewCommunicationService, only typed as the
		    // firmware-extended interface.
		    return CommunicationServiceClassFactory.New(AlienFXDeviceRepository);
	    }

	    public static Process NewAlienFXProcess()
	    {
		    // With UseShellExecute false the executable is started directly, and it is given the
		    // /L "AlienFX" argument.
		    return new Process
		    {
			    StartInfo =
			    {
				    UseShellExecute = false,
				    FileName = ApplicationSettings.StartupPath + "\\CommandCenter.exe",
				    Arguments = "/L \"AlienFX\""
			    }
		    };
	    }

		public static ApplicationSettingsService NewApplicationSettingsService(Manufacturer manufacturer)
		{
			// Any manufacturer other than the two listed falls through to the null settings
			// service.
			switch (manufacturer)
			{
				case Manufacturer.Cyberel: return new CyberelApplicationSettingsService();
				case Manufacturer.Torritix: return new TorritixApplicationSettingsService();
			}

			return new NullApplicationSettingsService();
		}

		public static VisualizationData NewVisualizationData(ResetModifiers resetModifiers, int tempo, double shortActionDuration, bool overridePowerState, List<byte[]> packets)
		{
			// Uses LightingTransitionAnimation.NONE as the transition and passes the other
			// arguments through unchanged.
			return NewVisualizationData(LightingTransitionAnimation.NONE, resetModifiers, tempo, shortActionDuration, overridePowerState, packets);
		}

		public static VisualizationData NewVisualizationData(LightingTransitionAnimation lightingTransitionAnimation, ResetModifiers resetModifiers, int tempo, double shortActionDuration, bool overridePowerState, List<byte[]> packets)
		{
			return new VisualizationDataClass
			{
				LightingTransition = lightingTransitionAnimation,
				TransitionType = resetModifiers,
				Tempo = tempo,
				ShortActionDuration = shortActionDuration,
				OverridePowerStatus = overridePowerState,
				Commands = packets
			};
		}

		public static TrayIconOperations NewTrayIconOperations(TrayIcon icon)
		{
			TrayIconOperations instance;
			// Any mode that is not full mode gets the lite operations.
			if (UIModeServiceProvider.IsFullMode == false)
				instance = new LiteTrayIconOperations();
			else
				instance = new FullTrayIconOperations();
			instance.Icon = icon;
			return instance;
		}
    }
}
