/*
 * Declares the contract for a lighting-capable device, which combines color control, persistent
 * reads and writes, firmware upgrade, connection control and disposal with identity and state
 * properties. A repository exposes a single such instance, and FirmwareUpgrader pairs a firmware
 * folder path with writing firmware and locating the latest file.
 */
using System;
using GarriVel.MasterIOBoard.Communication;


namespace GarriVel.AlienFX.Communication
{
    public interface AlienFXCapableDevice :
        LightColorController,
        PersistentDataReader,
        PersistentDataWriter,
        FirmwareUpgrader,
        ConnectionController,
        IDisposable
    {
        DeviceType DeviceType { get; }
        string VendorId { get; }
        string ProductId { get; }
        string Model { get; }
        string Description { get; }
        bool IsPresent { get; set; }
        bool IsInstalled { get; set; }
    }


    public interface AlienFXCapableDeviceRepositoryBase
    {
        AlienFXCapableDevice Instance { get; }
    }


    public interface FirmwareUpgrader
    {
        string FirmwareFilesPath { get; set; }

        bool WriteFirmware(bool verify);
        string LatestFirmwareFile();
    }
}
