using System;

namespace GarriVel.MasterIOBoard.Communication.Core
{
    /// <summary>
    /// This fan element represents everything about a fan, including RPM and percentage to display values appropriately
    /// </summary>
    public class FanElement : System.MarshalByRefObject, ThermalElement
    {
        // These three variables need to be read and written together
		readonly double value;
        /// <summary>
        /// Percentage is stored apart from the RPM; nothing here derives one from the other.
        /// </summary>
        readonly int percentage;
		/// <summary>
		/// All three fields are readonly and set together, so a remoted reader never sees a mix of
		/// two readings.
		/// </summary>
		readonly bool valid;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="rpm">The RPM of the fan</param>
        /// <param name="Percentage">The percentage of the fan</param>
        /// <param name="Valid">validity, false if fan was disabled</param>
        public FanElement(double rpm, int Percentage, bool Valid)
        {
			value = rpm;
			percentage = Percentage;
			valid = Valid;
        }

        /// <summary>
        /// Reads the value
        /// </summary>
        /// <returns>the RPM of the fan</returns>
        public double GetValue()
        {
            return value;
        }

        /// <summary>
        /// Returns the validity (false if its disabled)
        /// </summary>
		public bool IsValid
		{
			// When false, the RPM and percentage should not be shown as live values.
			get { return valid; }
		}

        /// <summary>
        /// Retrives the percentage
        /// </summary>
        /// <returns>the fan percentage</returns>
        public int GetPercentage()
        {
            return percentage;
        }
    }
}
