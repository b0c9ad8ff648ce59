namespace GarriVel.AlienFX.Tools
{
    /// <summary>
    /// How a visualization type is kept in the device: None is sent only; NoMix is written to the device's
    /// memory (the Token of a visualization type is its slot, and 0 means none).
    /// </summary>
    public enum MixingTypesEnum
    {
        None = 0,
        NoMix = 1
    }

    /// <summary>
    /// The kind of computer a theme's device belongs to.
    /// </summary>
    public enum DevicesTypesEnum
    {
        Desktop,
        Laptop
    }
}
