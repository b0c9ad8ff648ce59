/*
 * Asks WMI for the Caption of the Win32_OperatingSystem class and returns the first value found.
 * The searcher and its result collection are disposed once the loop ends.
 */
namespace UsageTacking.Domain.Classes.Helpers
{
    using System.Management;

    public static class OSVersionProvider
    {
        public static string GetOSFriendlyName()
        {
            string result               = string.Empty;
            using (var searchClient     = new ManagementObjectSearcher("SELECT Caption FROM Win32_OperatingSystem"))
            using (var operatingSystems = searchClient.Get())
            {
                foreach (ManagementObject os in operatingSystems)
                {
                    // Only the first instance is read; if WMI returns none, the result stays
                    // string.Empty.
                    result = os["Caption"].ToString();
                    break;
                }
            }

            return result;
        }
    }
}
