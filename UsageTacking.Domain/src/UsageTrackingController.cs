/*
 * Entry point for recording usage: single-moment feature events and timed module spans.
 */
using System;
namespace UsageTacking.Domain;

public interface UsageTrackingController
{
    void LogFeatureUsage(Modules moduleID, Features featureID, DateTime start);

    void LogModuleUsage(Modules moduleID, DateTime start, DateTime end);
}
