/*
 * Holds LEDs as name, ID and description records, plus a list type that finds them by name and
 * deep-copies them. The name indexer compares lowercased names, returns the first match and gives
 * null when none matches. Clone builds a new list of member-wise copies, so changing the copy's
 * entries leaves the original's entries alone.
 */
using System;
using System.Linq;
using System.Windows;
using System.Collections.Generic;

namespace GarriVel.AlienFX.Tools
{
    public class Led
    {
        public int LedID { get; private set; }
        public string Name { get; private set; }
        public string Description { get; private set; }

        public Led(string name, int ledID, string description)
        {
            Name = name;
            LedID = ledID;
            Description = description;
        }

        public Led Clone()
        {
            return (Led)MemberwiseClone();
        }
    }

    public class Leds: List<Led>
    {
        public Led this[string name]
        {
            get
            {
                foreach (Led led in this)
                {
                    if (led.Name.ToLower() == name.ToLower()){
                        return led;
                    }
                }

                return null;
            }
        }

        public Leds Clone()
        {
            var result = new Leds();

            this.ToList().ForEach((Led led) => addLed(led, result));

            return result;
        }

        private void addLed(Led led, Leds result)
        {
            result.Add(led.Clone());
        }
    }
}
