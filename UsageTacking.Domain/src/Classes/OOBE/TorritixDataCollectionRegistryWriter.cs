/*
 * Stores the usage-tracking flag; where it is stored is left to implementations.
 */
using Microsoft.Win32;

namespace UsageTacking.Domain.Classes.OOBE;

public interface TorritixDataCollectionRegistryWriter
{
    void SetUsageTrackingStatus(bool enabled);
}
