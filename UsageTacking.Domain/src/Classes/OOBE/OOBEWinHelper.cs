/*
 * Default OOBE helper that reports setup as neither passed nor accepted. The version-specific
 * subclasses override both checks and reuse the Software root.
 */
namespace UsageTacking.Domain.Classes.OOBE
{
    public class OOBEWinHelper : OOBEPathProvider
    {
        protected const string RootPath = "Software";

        public virtual bool OOBEPassed()
        {
            return false;
        }

        public virtual bool OOBEAccepted()
        {
            return false;
        }
    }
}
