/*
 * Read-only shape of a lighting animation: reset modifier, raw byte[] command packets, tempo,
 * short action duration and power-state override. The Ex variant adds a transition animation.
 */
using System.Collections.Generic;
using GarriVel.MasterIOBoard.Communication;


namespace GarriVel.AlienFX.Communication
{
    public interface VisualizationDataEx : VisualizationData
    {
        LightingTransitionAnimation LightingTransition { get; }
    }


    public interface VisualizationData
    {
        ResetModifiers TransitionType { get; }
        List<byte[]> Commands { get; }
        int Tempo { get; }
        double ShortActionDuration { get; }

        bool OverridePowerStatus { get; }
    }
}
