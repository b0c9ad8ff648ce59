/*
 * Names the module a usage record belongs to; Undefined is the default value.
 */
namespace UsageTacking.Domain;

public enum Modules
{
    Undefined,
    AWCC,
    Thermals,
    AlienFX,
    Keypad,
    AlienFusion,
    Touchpad,
    GameMode,
    PerformanceMonitoring
}
