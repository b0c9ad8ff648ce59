/*
 * Detects whether UAC is on by trying to flip the password-on-wake AC value of the Balanced plan
 * and checking whether the write took effect. It also starts elevated COM objects through
 * COMElevation.Start.
 */
using System;

namespace GarriVel.AlienFusion.Domain.impl
{
    public class UacAPI : IUacAPI
    {

        private bool? isUACEnabled = null;
        private IPowerProf api;


        public IPowerProf API { set { this.api = value; } }

        public bool IsUACEnabled
        {
            get
            {
                if (isUACEnabled == null)
                {
                    // Computed on the first read only; later reads return the cached answer.
                    isUACEnabled = ! canSetPasswordOnWake();
                }
                return (bool)isUACEnabled;
            }
        }

        private bool canSetPasswordOnWake()
        {
            // Writes the opposite value and reads it back. For example, current false, write true:
            // reading false again means the write had no effect, so UAC counts as enabled.
            // Otherwise the old value is written back before returning true.
            bool currentPasswordOnWake = this.passwordOnWake;
            this.passwordOnWake = !currentPasswordOnWake;
            if (this.passwordOnWake == currentPasswordOnWake)
            {
                return false;
            }
            this.passwordOnWake = currentPasswordOnWake;
            return true;
        }

        private bool passwordOnWake
        {
            get
            {
                return Convert.ToBoolean(api.PowerReadACValueIndex(Personality.Balanced.Id, Settings.Additional, Settings.PasswordOnWake));
            }
            set
            {
                api.PowerWriteACValueIndex(Personality.Balanced.Id, Settings.Additional, Settings.PasswordOnWake, Convert.ToInt32(value));
            }
        }

        public T getCom<T>(Guid CLASSID, Guid IID)
        {
            return ICSharpCode.UAC.COMElevation.Start<T>(CLASSID, IID);
        }
    }
}
