namespace GarriVel.AlienFX.Tools
{
    /// <summary>
    /// No [Flags] here, so BOTHCHECKED is a value of its own, not ALWAYSCHECKED combined with BATTERYCHECKED.
    /// </summary>
    public enum DimLigths
    {
        NONECHECKED,
        BOTHCHECKED,
        ALWAYSCHECKED,
        BATTERYCHECKED
    }
}
