/*
 * Log levels; the lowercase debug and warning are aliases with the values of Debug and Warning.
 */
namespace GarriVel.AlienFX.Tools
{
    public enum LogLevel
    {
        Info,
        Warning,
        Fail,
        Debug,
        Trace,
        Error,
        debug = Debug,
        warning = Warning
    }
}
