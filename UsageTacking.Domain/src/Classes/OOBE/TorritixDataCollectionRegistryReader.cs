/*
 * Reads the usage-tracking flag as a nullable bool, so callers must handle null.
 */
using Microsoft.Win32;

namespace UsageTacking.Domain.Classes.OOBE;

public interface TorritixDataCollectionRegistryReader
{
    bool? GetUsageTrackingStatus();
}
