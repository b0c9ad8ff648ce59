/*
 * Windows 7 OOBE check. Setup always counts as passed, and acceptance is read as a boolean
 * registry value under a support-software key in HKLM.
 */
namespace UsageTacking.Domain.Classes.OOBE
{
    using System;

    using GarriVel.Tools.Classes;

    using Microsoft.Win32;

    public class OOBEWin7Helper : OOBEWinHelper
    {
        private const string SupportSoftwarePath = @"TORRITIX\SupportSoftware";

        private const string ServiceTag = "ServiceTag";

        public override bool OOBEPassed()
        {
            return true;
        }

        public override bool OOBEAccepted()
        {
            try
            {
                var registryService = new RegistryServiceClass(false, Registry.LocalMachine, RootPath, SupportSoftwarePath);
                object regVal = registryService.GetRegistryValue(ServiceTag);
                // A missing value, or one that Convert.ToBoolean cannot convert, gives false.
                return regVal != null && Convert.ToBoolean(regVal);
            }
            catch
            {
            }

            return false;
        }
    }
}
