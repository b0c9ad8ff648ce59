namespace GarriVel.GalraLix.Controller.Properties
{
    using System.Resources;

    /// <summary>
    /// The strings of Resources.resx.
    /// </summary>
    internal class Resources
    {
        private static ResourceManager resourceMan;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new ResourceManager("GarriVel.GalraLix.Controller.Properties.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        internal static string ControllerName
        {
            get { return ResourceManager.GetString("ControllerName"); }
        }

        internal static string ControllerCommunicationError
        {
            get { return ResourceManager.GetString("ControllerCommunicationError"); }
        }

        internal static string DarkenedInfo
        {
            get { return ResourceManager.GetString("DarkenedInfo"); }
        }

        internal static string Dimligthsonbattery
        {
            get { return ResourceManager.GetString("Dimligthsonbattery"); }
        }

        internal static string DisableGalraLixEvents
        {
            get { return ResourceManager.GetString("DisableGalraLixEvents"); }
        }

        internal static string DisableNowInfo
        {
            get { return ResourceManager.GetString("DisableNowInfo"); }
        }

        internal static string DisabledInfo
        {
            get { return ResourceManager.GetString("DisabledInfo"); }
        }

        internal static string DisabledMode
        {
            get { return ResourceManager.GetString("DisabledMode"); }
        }

        internal static string EditorName
        {
            get { return ResourceManager.GetString("EditorName"); }
        }

        internal static string EnableAPIAccess
        {
            get { return ResourceManager.GetString("EnableAPIAccess"); }
        }

        internal static string EnableGalraLix
        {
            get { return ResourceManager.GetString("EnableGalraLix"); }
        }

        internal static string EnableGalraLixEvents
        {
            get { return ResourceManager.GetString("EnableGalraLixEvents"); }
        }

        internal static string Exit
        {
            get { return ResourceManager.GetString("Exit"); }
        }

        internal static string GoDark
        {
            get { return ResourceManager.GetString("GoDark"); }
        }

        internal static string GoDarkModeInfo
        {
            get { return ResourceManager.GetString("GoDarkModeInfo"); }
        }

        internal static string KeepDimligthsalways
        {
            get { return ResourceManager.GetString("KeepDimligthsalways"); }
        }

        internal static string KeepStatusZones
        {
            get { return ResourceManager.GetString("KeepStatusZones"); }
        }

        internal static string Shutdown
        {
            get { return ResourceManager.GetString("Shutdown"); }
        }

        internal static string StartingUpInfo
        {
            get { return ResourceManager.GetString("StartingUpInfo"); }
        }
    }
}
