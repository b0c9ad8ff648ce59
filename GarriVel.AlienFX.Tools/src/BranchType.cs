/*
 * Three branch kinds, system state, system events and applications, numbered 0 to 2.
 */
namespace GarriVel.AlienFX.Tools
{
    public enum BranchType
    {
        SystemState,
        SystemEvents,
        Applications
    }
}
