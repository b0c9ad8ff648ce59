/*
 * Routes AlienFX device commands to the devices held by a device repository, keyed by product ID,
 * and to the repository's chassis device. SetDevices stores the repository, subscribes to both of
 * its change events and builds the first snapshot; until it runs, AllDevices is null, so it must
 * come before any call that reads AllDevices. Per-product calls look the device up and return
 * false or do nothing when the ID is unknown, while chassis calls return false, an empty string or
 * Missing when no chassis is set. Connecting may start the firmware tester when the chassis
 * reports that it needs firmware.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using GarriVel.AlienFX.Communication;
using GarriVel.AlienFX.Communication.Core;
using GarriVel.CommandCenter.Tools;
using GarriVel.AlienFX.Tools.Properties;
using GarriVel.Tools;

using System.Windows.Forms;

using GarriVel.MasterIOBoard.Communication;

namespace GarriVel.AlienFX.Tools.Classes
{
  public class CommunicationServiceClass : CommunicationServiceFirmwareExtended, CommunicationService, IDisposable
  {
    private AlienFXDeviceRepository deviceRepository;
    private readonly TrayIconOperations trayIconOperations;
    
    public CommunicationServiceClass()
    {
      trayIconOperations = ObjectFactory.NewTrayIconOperations(AlienFXTrayIcon.Icon);
    }
    
    #region Device connection

    public virtual Dictionary<string, AlienFXCapableDevice> AllDevices { get; private set; }
    public AlienFXCapableDevice ChassisDevice { get; set; }
    
    public void SetDevices(AlienFXDeviceRepository repository)
    {
      deviceRepository = repository;

      deviceRepository.DevicesAddedRemoved += deviceRepositoryDevicesChanged;
      deviceRepository.DevicesChanged += deviceRepositoryDevicesChanged;

      deviceRepositoryDevicesChanged();
    }

    /// <summary>
    /// Rebuilds the product-ID dictionary and the chassis reference on every repository event. If
    /// building the dictionary throws, for example on two devices with one ProductId, the exception
    /// is swallowed before ChassisDevice is assigned, so both keep their previous values.
    /// </summary>
    private void deviceRepositoryDevicesChanged()
    {
      try
      {
        AllDevices = newDeviceDictionary(deviceRepository.AllDevices);
        ChassisDevice = deviceRepository.ChassisDevice;
      }
      catch (Exception) 
      { 
      }
    }

    private static Dictionary<string, AlienFXCapableDevice> newDeviceDictionary(List<AlienFXCapableDevice> devices)
    {
      var result = new Dictionary<string, AlienFXCapableDevice>();

      devices.ForEach(device => result.Add(device.ProductId, device));

      return result;
    }
    
    /// <summary>
    /// Returns null for an unknown ID instead of throwing, and every per-product method checks for
    /// that null.
    /// </summary>
    private AlienFXCapableDevice getDevice(string productID)
    {
      if(AllDevices.ContainsKey(productID))
      {
        return AllDevices[productID];
      }
      
      return null;
    }

    public void SetFirmwareFilesPath(string path)
    {
      AllDevices.Values.ToList().
        ForEach(device => device.FirmwareFilesPath = path);
    }

    #endregion

    #region connection control
    
    public bool ConnectIfNeeded()
    {
      bool result = false;
      // Every device is tried, and the result is true if at least one ConnectIfNeeded returned
      // true; for example, results false, true, false give true.
      AllDevices.Values.ToList().
        ForEach(device => result |= device.ConnectIfNeeded());
      
      UpgradeChassisIfFirmwareIsNotPresent();
      
      return result;
    }
    
    public bool ConnectIfNeeded(string productID)
    {
      AlienFXCapableDevice device = getDevice(productID);
      if(device == null){
        return false;
      }
      
      bool result = device.ConnectIfNeeded();
      
      // Only a connect on the chassis device triggers the firmware check; other product IDs skip
      // it.
      if(device == ChassisDevice)
      {
        UpgradeChassisIfFirmwareIsNotPresent();
      }
      return result;
    }
    
    /// <summary>
    /// Does nothing unless a chassis exists and its status is FirmwareIsNeeded; in that case it
    /// warns through the tray balloon and then runs the tester.
    /// </summary>
    private void UpgradeChassisIfFirmwareIsNotPresent()
    {
      if (ChassisDevice == null)
        return;
      
      if (ChassisDevice.Status != DeviceStatus.FirmwareIsNeeded)
        return;
      
      trayIconOperations.ShowBalloon(Resources.UpgradingFirmwareInfo, ToolTipIcon.Warning);
      callTester();
    }
    
    private void callTester()
    {  
      var p = new TesterOperationsClass();
      p.RunTester();
    }

    /// <summary>
    /// Only present and installed devices are reset. With none of them the call counts as a success
    /// and returns true; otherwise it returns true if any device's Reset returned true, so one
    /// success out of three still gives true.
    /// </summary>
    public bool Reset(ResetModifiers modifier)
    {
      List<AlienFXCapableDevice> devices = 
        AllDevices.Values.ToList().FindAll( device => device.IsPresent && device.IsInstalled);
      
      if (devices.Count == 0)
        return true;
          
      bool result = false;
      devices.ForEach(device => result |= device.Reset(modifier));
      
      return result;
    }
    
    #endregion

    #region visualization control

    public virtual bool SetVisualization(string productID, VisualizationData visualizationData)
    {
      // Connects before sending; for an unknown ID this connect returns false and the lookup below
      // then returns false as well.
      ConnectIfNeeded(productID);
      
      AlienFXCapableDevice device = getDevice(productID);
      
      if (device == null){
        return false;
      }
      
      bool result = device.SetVisualization(visualizationData);      
      
      // After a failed send the device connection is forced, and the call still returns false.
      if (!result)
      {
        device.ForceConnection();
      }
      
      return result;
    }

    public bool WriteVisualizationToEEPROM(string productID, byte visualizationType, VisualizationData visualizationData)
    {
      AlienFXCapableDevice device = getDevice(productID);
      
      if(device == null)
        return false;
      
      // The raw byte is reinterpreted as a DataID value without a range check.
      return device.WriteVisualization((DataID)visualizationType, visualizationData);
    }

    public bool ClearVisualizationInEEPROM(string productID, byte visualizationType)
    {
      AlienFXCapableDevice device = getDevice(productID);
      
      if(device == null)
        return false;
      
      return device.ClearVisualization((DataID)visualizationType);
    }
    
    public bool WriteModel(string modelName)
    {
      if (ChassisDevice == null)
        return false;
      
      // Chassis writes connect first and ignore that connect result; only the write's own result
      // is returned.
      ChassisDevice.ConnectIfNeeded();
      return ChassisDevice.WriteModel(modelName);
    }

    public bool WriteFirmware(bool verify)
    {
      if (ChassisDevice == null)
        return false;

      ChassisDevice.ConnectIfNeeded();
      return ChassisDevice.WriteFirmware(verify);
    }
    
    /// <summary>
    /// With the default duration of the short actions.
    /// </summary>
    public VisualizationData NewVisualizationData(ResetModifiers resetModifiers, int tempo, bool overridePowerState, List<byte[]> packets)
    {
      return NewVisualizationData(resetModifiers, tempo, ThemeManager.DEFAULT_ACTION_DURATION, overridePowerState, packets);
    }

    public VisualizationData NewVisualizationData(ResetModifiers resetModifiers,
                                                  int tempo,
                                                  double shortActionDuration,
                                                  bool overridePowerState,
                                                  List<byte[]> packets)
    {
      return ObjectFactory.NewVisualizationData(resetModifiers, tempo, shortActionDuration, overridePowerState, packets);
    }
    
    public VisualizationData NewVisualizationData(LightingTransitionAnimation lightingTransitionAnimation,
                                                  ResetModifiers resetModifiers,
                                                  int tempo,
                                                  double shortActionDuration,
                                                  bool overridePowerState,
                                                  List<byte[]> packets)
    {
      return ObjectFactory.NewVisualizationData(lightingTransitionAnimation, resetModifiers, tempo, shortActionDuration, overridePowerState, packets);
    }
    
    #endregion
    
    public bool ReadFirmwareVersion(out string firmwareVersion)
    {
      // Starts empty, so every failure path, including a formatter exception, leaves an empty
      // string and returns false.
      firmwareVersion = "";
      
      if(ChassisDevice == null)
        return false;
      
      ChassisDevice.ConnectIfNeeded();

      int version;
      bool result = ChassisDevice.GetFirmwareVersion(out version);
      
      // For example, a raw version of 12345 becomes 1.23.45 through the formatter.
      if (result)
      {
        try
        {
          var formatter = ObjectFactory.NewFirmwareVersionFormatter();
          firmwareVersion = formatter.ToString(version);
        }
        catch
        {
          firmwareVersion = "";
          result = false;
        }
      }
      
      return result;
    }
    
    public string GetLatestFirmwareFile()
    {
      if (ChassisDevice == null)
        return "";
      
      return ChassisDevice.LatestFirmwareFile();
    }
    
    /// <summary>
    /// Reading this property connects the chassis as a side effect; with no chassis it reports
    /// Missing without touching any device.
    /// </summary>
    public DeviceStatus ChassisStatus
    {
      get
      {
        if(ChassisDevice == null)
          return DeviceStatus.Missing;
        
        ChassisDevice.ConnectIfNeeded();
        return ChassisDevice.Status;
      }
    }

    /// <summary>
    /// Disposes every device in the current snapshot; the repository itself is not disposed here.
    /// </summary>
    public void Dispose()
    {
      AllDevices.Values.ToList().ForEach(device => device.Dispose());
    }
    
    public bool LigthsAreEqualTo(string productID, List<uint> colors)
    {
      AlienFXCapableDevice device = getDevice(productID);
      
      if(device == null)
        return false;
      
      return device.DefaultLigthsAreEqualTo(colors);
    }
    
    public bool CanReadLigthsColors(string productID)
    {
      AlienFXCapableDevice device = getDevice(productID);
      
      if(device == null)
        return false;
      
      return device.CanReadLigthsColors();
    }
    
    public void EnteringIntoS3()
    {
      if (ChassisDevice == null)
        return;
      
      ChassisDevice.EnteringIntoS3();
    }
    
    public void ResumingFromS3()
    {
      if (ChassisDevice == null)
        return;
      
      ChassisDevice.ResumingFromS3();
    }
    
    public bool SetDimligth(bool dimligthsonbattery, DimLigthsMode mode, int Brightness)
    {
      if (ChassisDevice == null)
        return false;
      
      return ChassisDevice.SetDimligths(dimligthsonbattery, mode, Brightness);
    }
  }
}
