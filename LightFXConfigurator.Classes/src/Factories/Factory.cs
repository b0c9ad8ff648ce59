/*
 * Creates the registration, unregistration and configuration-reading services behind their
 * interfaces, and each call returns a new instance with its own state.
 */
using LightFXConfigurator.Classes.Registration;
using LightFXConfigurator.Classes.Data;

namespace LightFXConfigurator.Classes.Factories
{
    public static class Factory
    {
        public static IAppFXRegister CreateNewAppFXRegister()
        {
            return new AppFXRegister();
        }
        public static IAppFXUnregister CreateNewAppFXUnregister()
        {
            return new AppFXUnregister();
        }
        public static IAppFXConfigurationReader CreateNewAppFXConfigurationReader()
        {
            return new AppFXConfigurationReader();
        }
    }
}
