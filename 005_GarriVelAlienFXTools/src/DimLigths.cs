namespace GarriVel.AlienFX.Tools
{
    /// <summary>
    /// No [Flags] here, so Both is a value of its own, not Always combined with OnBatery.
    /// </summary>
    public enum DimLigths
    {
        NONECHECKED,
        BOTHCHECKED,
        ALWAYSCHECKED,
        BATTERYCHECKED
    }
}
