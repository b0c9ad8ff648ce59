/*
 * Receives usage records; for feature records the start and end values are equal.
 */
using System;

namespace UsageTacking.Domain;

public interface LogWriter
{
    void Log(LogItemType recordType, Modules moduleID, Features featureID, DateTime start, DateTime end);
}
