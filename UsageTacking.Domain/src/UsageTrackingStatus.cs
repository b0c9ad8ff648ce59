/*
 * Exposes a global tracking flag alongside a status query and a setter.
 */
namespace UsageTacking.Domain;

public interface UsageTrackingStatus
{
    bool IsGlobalUsageTrackingEnabled { get; set; }

    bool IsUsageTrackingEnabled();

    void SetUsageTrackingStatus(bool accepted);
}
