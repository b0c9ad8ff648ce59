/*
 * Represents one lighting visualization of a theme and moves it to and from the typed
 * ThemeDataset. Visualization owns a Zones collection and turns both the collection's changes and
 * its DataModified events into its own DataModified event, so one subscriber hears every edit
 * below it. Saving and loading handle the visualization row first and then pass the same dataset
 * to Zones, keyed by the visualization's ID. VisualizationItem wraps an existing row and reads no
 * zones.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Linq;
using System.Windows.Media;
using GarriVel.MasterIOBoard.Communication;
using GarriVel.Tools;

namespace GarriVel.AlienFX.Tools
{
  public class VisualizationBase
  {
    public VisualizationType Type { get; set; }
    public string ApplicationName { get; set; }
    public int DeviceID { get; set; }

    public VisualizationBase() { }

    public VisualizationBase(VisualizationType type, string applicationName, int deviceID)
    {
      Type = type;
      ApplicationName = applicationName;
      DeviceID = deviceID;
    }
  }

  public class Visualization : VisualizationBase
  {
    /// <summary>
    /// Readonly and created here, so the handlers hooked in the constructors stay attached for the
    /// object's lifetime.
    /// </summary>
    private readonly Zones _zones = new Zones();

    public int Id { get; private set; }
    public string Name { get; private set; }
    public int Token { get; private set; }
    public bool Hidden { get; private set; }
    public Zones Zones
    {
      get { return _zones; }
    }
    public string Model { get; private set; }

    public event DataModifiedHandler DataModified;

    public Visualization()
    {
      _zones.CollectionChanged += zones_CollectionChanged;
      _zones.DataModified += zones_DataModified;
    }

    public Visualization(int id, string name, VisualizationType type, string applicationName, int deviceID, string model)
      : base(type, applicationName, deviceID)
    {
      Id = id;
      Name = name;
      Model = model;
      _zones.CollectionChanged += zones_CollectionChanged;
      _zones.DataModified += zones_DataModified;
    }

    /// <summary>
    /// Adds one Visualizations row, then lets the zones add theirs under Id, and returns the zones'
    /// outcome. Because the row is added first, a zone failure still leaves it in the dataset. An
    /// exception is shown in a message box and returns false.
    /// </summary>
    public bool CopyToDataset(ThemeDataset themeDataset, int themeId)
    {
      var result = false;

      try
      {
        ThemeDataset.VisualizationsRow row = (ThemeDataset.VisualizationsRow)themeDataset.Visualizations.NewRow();
        row.Name = Name;
        row.VisualizationTypeID = (short)Type;
        row.ApplicationName = ApplicationName;
        row.ThemeID = themeId;
        row.VisualizationID = Id;
        row.DeviceID = DeviceID;
        themeDataset.Visualizations.Rows.Add(row);
        result = _zones.CopyToDataset(themeDataset, Id);
      }
      catch (Exception exc)
      {
        MsgBox.Show(ApplicationSettings.ProductName.ToUpper(), exc.Message);
      }

      return result;
    }

    /// <summary>
    /// Exactly one matching row is required; none or several return false with no property changed.
    /// Token, Hidden and Model come from the parent VisualizationTypes and Devices rows.
    /// </summary>
    public bool LoadFromDataset(ThemeDataset themeDataset, int visualizationID)
    {
      var result = false;

      try
      {
        string filter = "VisualizationID = " + visualizationID;
        var rows = (ThemeDataset.VisualizationsRow[])themeDataset.Visualizations.Select(filter, "VisualizationID ASC");

        if (rows == null || rows.Length != 1)
          return false;

        Id = rows[0].VisualizationID;
        Name = rows[0].Name;
        Type = (VisualizationType)rows[0].VisualizationTypeID;
        ApplicationName = rows[0].ApplicationName;
        Token = rows[0].VisualizationTypesRow.Token;
        Hidden = rows[0].VisualizationTypesRow.Hidden;
        DeviceID = rows[0].DeviceID;
        Model = rows[0].DevicesRow.Model;

        // Zones are appended to whatever the collection already holds.
        result = _zones.LoadFromDataset(themeDataset, visualizationID);
      }
      catch (Exception exc)
      {
        MsgBox.Show(ApplicationSettings.ProductName.ToUpper(), exc.Message);
      }

      return result;
    }

    /// <summary>
    /// AC types take the AC color and DC types take the DC color, while Default and ACCharging
    /// receive both colors; any other type leaves the zones unchanged.
    /// </summary>
    public void SetPowerStatusColors(Color ACColor, Color DCColor)
    {
      switch(Type)
      {
        case VisualizationType.Default:
          _zones.SetPowerStatusColors(ACColor, DCColor);
          break;

        case VisualizationType.ACCharging:
          _zones.SetAlternateColors(ACColor, DCColor);
          break;

        case VisualizationType.ACSleep:
        case VisualizationType.ACFullyCharge:
          _zones.UpdateColorButBlack(ACColor);
          break;

        case VisualizationType.DCSleep:
        case VisualizationType.DCWorking:
        case VisualizationType.DCLowBattery:
          _zones.UpdateColorButBlack(DCColor);
          break;
      }
    }

    /// <summary>
    /// Zone names are matched case-insensitively. If the named zone's first action is
    /// PlayPowerStatus, the groups of every zone that starts that way are gathered in list order.
    /// With A and C starting that way and B not, asking for A or C gives A's then C's groups, and
    /// asking for B gives only B's groups.
    /// </summary>
    public List<string> GetGroupFromZone(string zoneName)
    {
      if (_zones == null)
        return null;
      
      Zone zone = _zones[zoneName];
      if (zone == null)
        return null;

      var groups = new List<string>();

      var isAlternateZone = (zone.Actions != null && zone.Actions.Count > 0 && zone.Actions[0].Type == ActionEnum.PlayPowerStatus);
      if (!isAlternateZone)
        groups.AddRange(zone.GetGroupNames());
      else
      {
        for (int i = 0; i < _zones.Count; i++)
        {
          zone = _zones[i];       
          isAlternateZone = (zone.Actions != null && zone.Actions.Count > 0 && zone.Actions[0].Type == ActionEnum.PlayPowerStatus);
          if (isAlternateZone)
            groups.AddRange(zone.GetGroupNames());
        }
      }

      return groups;
    }

    /// <summary>
    /// Passes on the zones' force flag unchanged, while zones_CollectionChanged reports adds and
    /// removes with force false.
    /// </summary>
    private void zones_DataModified(bool force)
    {
      if (DataModified != null)
        DataModified(force);
    }

    public void zones_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
      if (DataModified != null)
        DataModified(false);
    }

    public Action GetFirstActionIn(string zoneName)
    {
      if (_zones == null)
        return null;

      Zone zone = _zones[zoneName];
      if (zone == null || zone.Actions.Count == 0)
        return null;

      return zone.Actions[0];
    }
  }

  /// <summary>
  /// Reads type, application name, device and Token from the row once, and keeps the row and a
  /// caller-supplied PID.
  /// </summary>
  public class VisualizationItem : VisualizationBase
  {
    public ThemeDataset.VisualizationsRow Row { get; private set; }
    public int Token { get; private set; }
    public string PID { get; private set; }

    public VisualizationItem(ThemeDataset.VisualizationsRow row, string pid)
      : base((VisualizationType)row.VisualizationTypeID, row.ApplicationName, row.DeviceID)
    {
      Token = row.VisualizationTypesRow.Token;
      Row = row;
      PID = pid;
    }

    /// <summary>
    /// Also returns false when the row has no zone rows.
    /// </summary>
    public bool hasFixedZone()
    {
      var fixedZone = Row.GetZonesRows().FirstOrDefault(zone => zone.Fixed);
      return fixedZone != null;
    }
  }
}
