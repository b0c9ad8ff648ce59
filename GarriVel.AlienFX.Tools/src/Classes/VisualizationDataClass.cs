using System.Collections.Generic;
using GarriVel.AlienFX.Communication;
using GarriVel.MasterIOBoard.Communication;

namespace GarriVel.AlienFX.Tools.Classes
{
    /// <summary>
    /// A light show as the device gets it: its packets with the reset, tempo, duration and transition.
    /// </summary>
    public class VisualizationDataClass : VisualizationDataEx
    {
        public ResetModifiers TransitionType { get; set; }
        public List<byte[]> Commands { get; set; }
        public int Tempo { get; set; }
        public double ShortActionDuration { get; set; }
        public bool OverridePowerStatus { get; set; }
        public LightingTransitionAnimation LightingTransition { get; set; }
    }
}
