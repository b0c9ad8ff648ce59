/*
 * Decides whether usage tracking is on. A stored per-user choice takes priority. Otherwise the
 * answer is derived from the OS's OOBE state and then stored, so later calls read it directly from
 * the registry.
 */
namespace UsageTacking.Domain.Classes
{
    using GarriVel.Tools;

    using global::UsageTacking.Domain.Classes.OOBE;

    public class UsageTrackingStatusClass : OOBEPathProvider, UsageTrackingStatus
    {
        public bool IsGlobalUsageTrackingEnabled { get; set; }

        public bool IsUsageTrackingEnabled()
        {            
            var regHelper = new TorritixDataCollectionRegistryHelper();
            bool? regVal = regHelper.GetUsageTrackingStatus();
            if (regVal != null)
            {
                return regVal.Value;
            }

            // Only Windows 7 and 8 have helpers. Any other OS leaves winHelper null and the result
            // false, and that false is still saved.
            OOBEWinHelper winHelper = null;
            switch (SystemInfo.OS)
            {
                case OS.Win7:
                    winHelper = new OOBEWin7Helper();
                    break;
                case OS.Win8:
                    winHelper = new OOBEWin8Helper();
                    break;
            }

            var result = false;
            if (winHelper != null)
            {
                // Both setup completion and acceptance must hold. OOBEAccepted runs only when
                // OOBEPassed returns true.
                result = winHelper.OOBEPassed() && winHelper.OOBEAccepted();
            }

            regHelper.SetUsageTrackingStatus(result);
            return result;
        }

        public void SetUsageTrackingStatus(bool enabled)
        {
            var regHelper = new TorritixDataCollectionRegistryHelper();
            regHelper.SetUsageTrackingStatus(enabled);
        }
    }
}
