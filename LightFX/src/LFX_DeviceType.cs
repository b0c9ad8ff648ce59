namespace LightFX
{
    /// <summary>
    /// The kind of computer whose lights the lighting API drives; Unknown is the default.
    /// </summary>
    public enum LFX_DeviceType
    {
        LFX_DeviceType_Unknown,
        LFX_DeviceType_Notebook,
        LFX_DeviceType_Desktop
    }
}
