/*
 * Marks a record as a module time span or a single-moment feature use.
 */
namespace UsageTacking.Domain;

public enum LogItemType
{
    ModuleUsage,
    FeatureUsage
}
