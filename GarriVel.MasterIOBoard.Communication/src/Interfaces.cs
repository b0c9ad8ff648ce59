/*
 * Contracts for reaching the lighting hardware. The connection controller and the driver-side API
 * share status, reset, S3 sleep/resume and pseudo-device calls. Thermal elements report a reading
 * with a validity flag. Discovery raises parameterless events when devices are added, removed or
 * changed, and can be paused.
 */
namespace GarriVel.MasterIOBoard.Communication
{
    public delegate void DevicesChangedEventHandler();

    public interface ConnectionController
    {
        DeviceStatus Status { get; }
        bool ConnectIfNeeded();
        bool ForceConnection();
        bool Reset(ResetModifiers modifier);
        void EnteringIntoS3();
        void ResumingFromS3();
        /// <summary>
        /// Both flags are ref parameters, so callers must assign them before the call.
        /// </summary>
        void ReadPseudoDeviceStatus(ref bool isPseudoDeviceConnected, ref bool isPseudoDeviceON);
    }

    /// <summary>
    /// The device driver's side of a connection.
    /// </summary>
    public interface LightsAPI
    {
        DeviceStatus Status { get; }
        bool IsConnected { get; }
        bool IsWritingFirmware { get; }
        void OpenDevice();
        void ForceConnection();
        /// <summary>
        /// Unlike ConnectionController.Reset, which returns bool, this reports the resulting device
        /// status.
        /// </summary>
        DeviceStatus SendResetCommand(ResetModifiers modifier);
        void EnteringIntoS3();
        void ResumingFromS3();
        void ReadPseudoDeviceStatus(ref bool isPseudoDeviceConnected, ref bool isPseudoDeviceON);
    }

    public interface ThermalElement
    {
        double GetValue();
        bool IsValid { get; }
    }

    public interface DeviceDiscovery
    {
        event DevicesChangedEventHandler DevicesAddedRemoved;
        event DevicesChangedEventHandler DevicesChanged;
        void Pause();
        void Resume();
    }
}
