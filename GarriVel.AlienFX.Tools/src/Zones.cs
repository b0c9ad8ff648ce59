/*
 * Holds one visualization's zones, loads and saves them as ThemeDataset zone rows, and applies
 * power-status color rules to every zone. Saving walks the zones in ZoneID order.
 * CloneForReplication builds new Zone objects with cloned groups and no DataModified subscribers.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Windows.Media;
using GarriVel.Tools;

namespace GarriVel.AlienFX.Tools
{
	public class Zones : ObservableCollection<Zone>
	{
    /// <summary>
    /// Names are compared lowercased; a null name argument throws.
    /// </summary>
    public Zone this[string name]
    {
      get
      {
        foreach (var o in this)
          if (o.Name.ToLower() == name.ToLower())
            return o;

        return null;
      }
    }

    public event DataModifiedHandler DataModified;

    public bool LoadFromDataset(ThemeDataset themeDataset, int visualizationId)
    {
      var result = false;

      try
      {
        string filter = "VisualizationID = " + visualizationId;
        var zones = (ThemeDataset.ZonesRow[])themeDataset.Zones.Select(filter, "ID ASC");

        foreach (ThemeDataset.ZonesRow zonesRow in zones)
        {
          // Rows are taken in ID order, but each zone loads itself by ZoneID. A zone that fails to
          // load is skipped, and the call still returns true.
          var zone = new Zone(-1, -1, "", false);
          bool loaded = zone.LoadFromDataset(themeDataset, zonesRow.ZoneID);
          if (loaded)
            Add(zone);
        }
        result = true;
      }
      catch (Exception exc)
      {
        MsgBox.Show(ApplicationSettings.ProductName.ToUpper(), exc.Message);
      }
      return result;
    }

    public IList<Zone> GetSortedZonesByZoneID()
    {
      // SortedList.Add throws on a duplicate key, so two zones sharing a ZoneID make CopyToDataset
      // catch the error and return false.
      var sortedList = new SortedList<int, Zone>();

      foreach (var zone in this)
        sortedList.Add(zone.ZoneID, zone);

      return sortedList.Values;
    }

    public bool CopyToDataset(ThemeDataset themeDataset, int visualizationId)
    {
      // An empty collection returns true; otherwise the result is the outcome of the last zone
      // written.
      var result = true;

      try
      {
        var sortedList = GetSortedZonesByZoneID();

        foreach (var zone in sortedList)
        {
          result = zone.CopyToDataset(themeDataset, visualizationId);
          if (!result)
            break;
        }
      }
      catch (Exception exc)
      {
        MsgBox.Show(ApplicationSettings.ProductName.ToUpper(), exc.Message);
        result = false;
      }
      return result;
    }

    public void SetDataModified(bool force)
    {
      if (DataModified != null)
        DataModified(force);
    }

    public void SetPowerStatusColors(Color ACColor, Color DCColor)
    {
      // ToList snapshots the membership before the per-zone calls run.
      this.ToList().ForEach(x => x.SetPowerStatusColors(ACColor, DCColor));
    }

    public void SetAlternateColors(Color ACColor, Color DCColor)
    {
      this.ToList().ForEach(x => x.SetAlternateColors(ACColor, DCColor));
    }

    public void UpdateColorButBlack(Color color)
    {
      this.ToList().ForEach(x => x.UpdateColorButBlack(color));
    }

    public Zone GetZoneFromGroupName(string groupID)
    {
      return this.FirstOrDefault(x => x.HasGroup(groupID));
    }

    /// <summary>
    /// Returns the current subscriber delegate, or null when none is attached.
    /// </summary>
    public DataModifiedHandler GetDataModifiedHandler()
    {
      return DataModified;
    }

    public Zones CloneForReplication()
    {
      Zones clone = new Zones();
      this.ToList().ForEach(zone => addZone(zone, clone));
      return clone;
    }

    /// <summary>
    /// Keeps ZoneID, ID, Name, Fixed and the replication flags, passes false and 0 for two other
    /// arguments, and gives the copy its own cloned groups.
    /// </summary>
    private void addZone(Zone zone, Zones result)
    {
      Zone newZone = new Zone(zone.ZoneID, zone.ID, zone.Name, false, zone.Fixed, zone.FlagsUsedForReplication,
                              0, zone.Groups.Clone());
      result.Add(newZone);
    }
	}
}
