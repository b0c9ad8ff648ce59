/*
 * Base type that gives OOBE helpers the path of userchoices.xml in the OOBE\Info directory under
 * the Windows system folder.
 */
namespace UsageTacking.Domain.Classes.OOBE
{
    using System;

    public abstract class OOBEPathProvider
    {
        public string UserChoicesPath
        {
            get
            {
                return string.Format("{0}\\OOBE\\Info\\userchoices.xml", Environment.GetFolderPath(Environment.SpecialFolder.System));
            }
        }
    }
}
