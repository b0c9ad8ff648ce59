/*
 * Command that writes one integer to one device property through the API. AdditionalProperty ids
 * are cast to SynDeviceProperty, so both kinds are stored and written the same way. Two commands
 * are equal when they have the same runtime type and property, whatever their values, which lets a
 * container keep only the latest value for each property.
 */
using SYNCTRLLib;

namespace GarriVel.TouchPad.Domain.Classes
{
    public class SetProperty : EquatableCommand
    {
        protected TouchPadAPI api;

        protected readonly int value;

        private readonly SynDeviceProperty property;
        
        public TouchPadAPI API { set { api = value; } }

        private SetProperty(TouchPadAPI api, int value)
        {
            this.api = api;
            this.value = value;
        }

        public SetProperty(TouchPadAPI api, SynDeviceProperty property, int value) : this(api, value)
        {
            this.property = property;
        }
        
        public SetProperty(TouchPadAPI api, AdditionalProperty property, int value) : this(api, value)
        {
            this.property = (SynDeviceProperty) property;
        }        

        /// <summary>
        /// Reads the device on every call, so a command that was redundant can stop being redundant
        /// after the device changes.
        /// </summary>
        public bool IsRedundant { get { return value == api.GetPropertyValue(property); } }

        public bool Equals(EquatableCommand other)
        {
            // The exact type check keeps a SetProperty and a SetFlaggedProperty for the same
            // property unequal.
            if (other == null || GetType() != other.GetType())
                return false;
            return ReferenceEquals(this, other) || property == (other as SetProperty).property;
        }

        public void execute()
        {
            api.SetProperty(property, value);
        }
    }
}
