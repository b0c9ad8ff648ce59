/*
 * One LED entry that XmlSerializer reads from a model's IndependentLeds.xml resource, one element
 * per public field.
 */
using System;

namespace GarriVel.AlienFX.ModelResources.Domain
{
    [Serializable]
    public class IndependentLed
    {
        public int LedID;

        public IndepedentLedType Type;

        public string LedName;

        public string MaskName;

        public string BlackColorValue;

    }
}
