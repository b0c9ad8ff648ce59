/*
 * Short-backed visualization types numbered 1 to 12, so the value 0 names no member.
 */
namespace GarriVel.AlienFX.Tools
{
    public enum VisualizationType : short
    {
        Default = 1,
        ACSleep = 2,
        NewEmail = 3,
        Application = 4,
        ACFullyCharge = 5,
        ACCharging = 6,
        DCSleep = 7,
        DCWorking = 8,
        DCLowBattery = 9,
        DefaultValues = 10,
        ModeGame = 11,
        AmbientLight = 12,
        /// <summary>
        /// Aliases with shared values: LIGHTING_TRANSITIONS is 1 like Default, and
        /// SPLIT_INTO_3_ZONES is 4 like Application.
        /// </summary>
        LIGHTING_TRANSITIONS = Default,
        SPLIT_INTO_3_ZONES = Application
    }
}
