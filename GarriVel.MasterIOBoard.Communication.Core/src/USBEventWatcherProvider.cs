namespace GarriVel.MasterIOBoard.Communication.Core
{
    /// <summary>
    /// The purpose of this class is to provide event watching so we can detect device insertion and removal
    /// </summary>
    public interface USBEventWatcherProvider
    {
        /// <summary>
        /// Each watcher reports one direction, plug in or removal, and runs apart from the other.
        /// </summary>
        System.Management.ManagementEventWatcher WatcherForInsertion { get; }
        System.Management.ManagementEventWatcher WatcherForRemoval { get; }
    }
}
