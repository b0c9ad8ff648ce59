/*
 * Builds the services and commands the domain layer uses. The static service and command builders
 * forward to a replaceable instance, so another ObjectFactoryPlug can be plugged in, and
 * unplugging it restores the default. NewSetProperty, NewSetFlaggedProperty and NewTouchPadAPI
 * bypass the plug. Every service built here gets the same TouchPadAPIClass, which is created on
 * first request and kept in a static field.
 */
using SYNCTRLLib;
using System.Collections.Generic;

namespace GarriVel.TouchPad.Domain.Classes
{
    public class ObjectFactory : ObjectFactoryPlug
    {
        /// <summary>
        /// Shared API connection. Creating it initialises and activates the device library, so it
        /// is created once and reused.
        /// </summary>
        private static TouchPadAPI touchPadAPI;

        /// <summary>
        /// Private, so only this class creates the default instance; other implementations come in
        /// through Plug.
        /// </summary>
        private ObjectFactory() {}

        public static void Plug(ObjectFactoryPlug newInstance)
        {
            instance = newInstance;
        }        
        
        /// <summary>
        /// Only the plug that is currently installed can remove itself. A call with any other
        /// instance is ignored, so it cannot undo a later Plug.
        /// </summary>
        public static void UnPlug(ObjectFactoryPlug newInstance)
        {
            if (newInstance != instance)
                return;
            instance = new ObjectFactory();
        }
        
        public static EquatableCommand NewSetProperty(TouchPadAPI api, SynDeviceProperty property, int value)
        {
            return new SetProperty(api, property, value);
        }

        public static EquatableCommand NewSetProperty(TouchPadAPI api, AdditionalProperty property, int value)
        {
            return new SetProperty(api, property, value);
        }
        
        /// <summary>
        /// The flagged variant reads the property's current value while the command is being built,
        /// so the command holds the merged result of that moment.
        /// </summary>
        public static EquatableCommand NewSetFlaggedProperty(TouchPadAPI api, SynDeviceProperty property, Dictionary<int, bool> flags)
        {
            return new SetFlaggedProperty(api, property, flags);
        }

        public static EquatableCommand NewSetFlaggedProperty(TouchPadAPI api, AdditionalProperty property, Dictionary<int, bool> flags)
        {
            return new SetFlaggedProperty(api, property, flags);
        }
        
        public static TappingService NewTappingService() { return instance.newTappingService(); }
        
        public TappingService newTappingService()
        {
            return new TappingServiceClass { API = NewTouchPadAPI() };
        }
        
        public static NavigationService NewNavigationService() { return instance.newNavigationService(); }
        
        public NavigationService newNavigationService()
        {
            return new NavigationServiceClass();
        }
        
        public static TouchPadAPI NewTouchPadAPI()
        {
            // Returns the cached API, or creates and stores it on the first call.
            return touchPadAPI ?? (InitTouchPadAPI());
        }

        private static TouchPadAPI InitTouchPadAPI()
        {
            return touchPadAPI = new TouchPadAPIClass();
        }
        
        public static SensitivityService NewSensitivityService() { return instance.newSensitivityService(); }
        
        public SensitivityService newSensitivityService()
        {
            return new SensitivityServiceClass { API = NewTouchPadAPI() };
        }

        public static VirtualScrollingService NewVirtualScrollingService() { return instance.newVirtualScrollingService(); }
        
        public VirtualScrollingService newVirtualScrollingService()
        {
            return new VirtualScrollingServiceClass { API = NewTouchPadAPI() };
        }

        public static RestoreDefaultCommand NewRestoreDefaultCommand() { return instance.newRestoreDefaultCommand(); }
        
        public RestoreDefaultCommand newRestoreDefaultCommand()
        {
            // Each service is obtained through the static builders, so a plugged factory also
            // supplies the services that the restore command uses.
            return new RestoreDefaultCommand { TappingModel = NewTappingService(), SensitivityModel = NewSensitivityService(), VirtualScrollingModel = NewVirtualScrollingService() };
        }

        public static PersistentDataService NewPersistentDataService() { return instance.newPersistentDataService(); }
        
        public PersistentDataService newPersistentDataService()
        {
            return new PersistentDataServiceClass { API = NewTouchPadAPI() };
        }        
        
        public static PersistentStateCommand NewPersistentStateCommand() { return instance.newPersistentStateCommand(); }
        
        public PersistentStateCommand newPersistentStateCommand()
        {
            return new PersistentStateCommand { PersistentDataModel = NewPersistentDataService() };
        }
        
        /// <summary>
        /// Static field initialisers run before any static method is used, so instance is set from
        /// the start; it is null only if null is passed to Plug.
        /// </summary>
        private static ObjectFactoryPlug instance = new ObjectFactory();
    }
}
