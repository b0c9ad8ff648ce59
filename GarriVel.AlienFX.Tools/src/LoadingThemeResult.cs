/*
 * Theme load outcomes valued 0, 1, 2 and 4, without a [Flags] attribute.
 */
namespace GarriVel.AlienFX.Tools
{
    public enum LoadingThemeResult
    {
        AllOk = 0,
        WrongModel = 1,
        WrongVersion = 2,
        Failed = 4
    }
}
