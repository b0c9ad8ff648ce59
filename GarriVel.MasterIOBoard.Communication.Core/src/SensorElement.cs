using System;

namespace GarriVel.MasterIOBoard.Communication.Core
{
    /// <summary>
    /// This element represents everything a sensor has in its field
    /// </summary>
    public class SensorElement : System.MarshalByRefObject, ThermalElement
    {
        // These two variables need to be read and written together because they
        // are meant to be atomic together.
		readonly double value;
		/// <summary>
		/// Readonly fields set once in the constructor, so value and validity always come from the
		/// same reading.
		/// </summary>
		readonly bool valid;

        /// <summary>
        /// This is the only construct.
        /// </summary>
        /// <param name="Temp">Temperature value</param>
        /// <param name="Valid">Validity, false if invalid</param>
        public SensorElement(double Temp, bool Valid)
        {
			value = Temp;
			valid = Valid;
        }

        /// <summary>
        /// Reads the value
        /// </summary>
        /// <returns>the temperature</returns>
        public double GetValue()
        {
            return value;
        }

        /// <summary>
        /// Reads the validity (false if the sensor was disabled)
        /// </summary>
		public bool IsValid
		{
			// When false, the value from GetValue is not a usable temperature.
			get { return valid; }
		}
    }
}
