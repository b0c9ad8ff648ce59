/*
 * Abstract base for property commands that defines equality and redundancy the same way as
 * SetProperty and leaves execute to subclasses. The value field starts at 0 and is never set here.
 * A subclass must assign it, and the API must be set, before IsRedundant or execute is used.
 */
using SYNCTRLLib;

namespace GarriVel.TouchPad.Domain
{
    public abstract class PropertyCommand : EquatableCommand
    {
        protected TouchPadAPI api;
        protected int value;
        protected readonly SynDeviceProperty property;

        public TouchPadAPI API { set { api = value; } }

        protected PropertyCommand(SynDeviceProperty property)
        {
            this.property = property;
        }

        protected PropertyCommand(AdditionalProperty property)
        {
            this.property = (SynDeviceProperty) property;
        }

        public abstract void execute();

        public bool IsRedundant { get { return value == api.GetPropertyValue(property); } }

        public bool Equals(EquatableCommand other)
        {
            if (other == null || GetType() != other.GetType())
                return false;
            // Equal means the same runtime type and the same property; values are ignored.
            return ReferenceEquals(this, other) || property == (other as PropertyCommand).property;
        }
    }
}
