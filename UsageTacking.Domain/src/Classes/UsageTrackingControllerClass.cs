/*
 * Sends feature and module usage events to a log writer built for the given process identifier,
 * and tags each record with its log item type.
 */
using System;

namespace UsageTacking.Domain.Classes;

public class UsageTrackingControllerClass : UsageTrackingController
{
    private readonly LogWriter logger;

    public UsageTrackingControllerClass(string processIdentifier)
    {
        logger = new LogWriterClass(processIdentifier);
    }

    public void LogFeatureUsage(Modules moduleID, Features featureID, DateTime start)
    {
        // A feature event has no duration, so start is passed as both start and end.
        logger.Log(LogItemType.FeatureUsage, moduleID, featureID, start, start);
    }

    public void LogModuleUsage(Modules moduleID, DateTime start, DateTime end)
    {
        // Module records always carry Features.ModuleUsage as their feature value.
        logger.Log(LogItemType.ModuleUsage, moduleID, Features.ModuleUsage, start, end);
    }
}
