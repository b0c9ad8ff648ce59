/*
 * Copies every row of one theme dataset into another, table by table, so that several device
 * themes end up in one dataset. The type tables are copied only for keys the target lacks, while
 * the data tables are always appended. For devices, groups, visualizations and zones, the ID each
 * new target row carries is recorded against the source ID in the shared changes maps. Later
 * tables translate their foreign keys through those maps, which is why Merge runs the tables in a
 * fixed order. Each row is copied inside its own try block, so a failing row is reported in a
 * message box and skipped while the remaining rows continue.
 */
using System;
using GarriVel.Tools;

namespace GarriVel.AlienFX.Tools
{
public class ThemeDatasetMergeHelper
{
    /// <summary>
    /// Holds the source-to-target ID maps for devices, groups, visualizations and zones. It is
    /// created once per helper and only ever added to here, so a second Merge on the same instance
    /// adds to the first merge's entries.
    /// </summary>
    readonly Changes changes = new Changes();

    private ThemeDataset target = null, source = null;

    /// <summary>
    /// The order fills each map before it is read: devices before visualizations, groups before
    /// leds and zone groups, visualizations before pseudo actions and zones, and zones before
    /// actions and zone groups. Moving a call ahead of its producer would make its lookups run
    /// against an empty map.
    /// </summary>
    public void Merge(ThemeDataset targetDS, ThemeDataset sourceDS)
    {
        target = targetDS;
        source = sourceDS;
        mergeDeviceTypesTable();
        mergeDevicesTable();
        mergeGroupsTable();
        mergeLedsTable();
        mergeVisualizationTypesTable();
        mergeVisualizationsTable();
        mergeActionTypesTable();
        mergePseudoActionVisualizationTable();
        mergeZonesTable();
        mergeActionsTable();
        mergeZonesGroupsTable();
    }

    private void mergeDeviceTypesTable()
    {
        foreach (ThemeDataset.DeviceTypesRow row in source.DeviceTypes.Rows)
        {
            // Contains searches the primary key, so when a type ID already exists in the target,
            // the target's row is kept and the source's description is dropped.
            if (!target.DeviceTypes.Rows.Contains(row.DeviceTypeID))
            {
                try
                {
                    ThemeDataset.DeviceTypesRow newRow = target.DeviceTypes.NewDeviceTypesRow();
                    newRow.DeviceTypeID = row.DeviceTypeID;
                    newRow.Description = row.Description;
                    target.DeviceTypes.AddDeviceTypesRow(newRow);
                }
                catch (Exception ex)
                {
                    MsgBox.Show(ApplicationSettings.ProductName.ToUpper(),ex.Message);
                }
            }
        }
    }

    private void mergeDevicesTable()
    {
        foreach (ThemeDataset.DevicesRow row in source.Devices.Rows)
        {
            try
            {
                // Unlike the type tables, devices are appended with no duplicate check. The new
                // row's DeviceID is read before the row is added and recorded against the source
                // ID.
                ThemeDataset.DevicesRow newRow = target.Devices.NewDevicesRow();
                newRow.Description = row.Description;
                newRow.DeviceTypeID = row.DeviceTypeID;
                newRow.PID = row.PID;
                newRow.Model = row.Model;
                newRow.CompatibleSystem = row.CompatibleSystem;
                newRow.ActionsPerZones = row.ActionsPerZones;

                // The map entry is written before AddDevicesRow, so if adding throws, the entry
                // remains and points at a row the target does not hold.
                changes.Devices.Add(row.DeviceID, newRow.DeviceID);
                target.Devices.AddDevicesRow(newRow);
            }
            catch (Exception ex)
            {
                MsgBox.Show(ApplicationSettings.ProductName.ToUpper(),ex.Message);
            }
        }
    }

    private void mergeGroupsTable()
    {
        foreach (ThemeDataset.GroupsRow row in source.Groups.Rows)
        {
            try
            {
                ThemeDataset.GroupsRow newRow = target.Groups.NewGroupsRow();
                newRow.GroupID = row.GroupID;
                newRow.Name = row.Name;

                // The map is keyed by the source row's ID column, while GroupID itself is copied
                // unchanged.
                changes.Groups.Add(row.ID, newRow.ID);
                target.Groups.AddGroupsRow(newRow);
            }
            catch (Exception ex)
            {
                MsgBox.Show(ApplicationSettings.ProductName.ToUpper(),ex.Message);
            }
        }
    }

    private void mergeLedsTable()
    {
        foreach (ThemeDataset.LedsRow row in source.Leds.Rows)
        {
            try
            {
                ThemeDataset.LedsRow newRow = target.Leds.NewLedsRow();
                newRow.LedID = row.LedID;
                newRow.Name = row.Name;
                newRow.Description = row.Description;
                // The led's group is translated through the groups map that mergeGroupsTable
                // filled.
                newRow.GroupID = changes.Groups[row.GroupID];
                target.Leds.AddLedsRow(newRow);
            }
            catch (Exception ex)
            {
                MsgBox.Show(ApplicationSettings.ProductName.ToUpper(),ex.Message);
            }
        }
    }

    private void mergeVisualizationTypesTable()
    {
        foreach (ThemeDataset.VisualizationTypesRow row in source.VisualizationTypes.Rows)
        {
            if (!target.VisualizationTypes.Rows.Contains(row.VisualizationTypeID))
            {
                try
                {
                    ThemeDataset.VisualizationTypesRow newRow = target.VisualizationTypes.NewVisualizationTypesRow();
                    newRow.VisualizationTypeID = row.VisualizationTypeID;
                    newRow.Name = row.Name;
                    newRow.Token = row.Token;
                    newRow.Hidden = row.Hidden;
                    target.VisualizationTypes.AddVisualizationTypesRow(newRow);
                }
                catch (Exception ex)
                {
                    MsgBox.Show(ApplicationSettings.ProductName.ToUpper(),ex.Message);
                }
            }
        }
    }

    private void mergeVisualizationsTable()
    {
        // Every merged visualization ID is shifted past the target's current highest ID. For
        // example, with target IDs up to 5, initIndex is 6, and source IDs 1 and 2 become 7 and 8.
        int initIndex = getNextVisualizationID();
        foreach (ThemeDataset.VisualizationsRow row in source.Visualizations.Rows)
        {
            try
            {
                ThemeDataset.VisualizationsRow newRow = target.Visualizations.NewVisualizationsRow();
                // The offset is computed once before the loop, so rows added here do not move it.
                // A source ID of 0 lands on initIndex itself, the first free value.
                newRow.VisualizationID = initIndex + row.VisualizationID;
                newRow.Name = row.Name;
                // The type and theme IDs are copied as they are, because type IDs are kept by
                // mergeVisualizationTypesTable; only the device ID goes through a map.
                newRow.VisualizationTypeID = row.VisualizationTypeID;
                newRow.ThemeID = row.ThemeID;
                newRow.ApplicationName = row.ApplicationName;
                newRow.DeviceID = changes.Devices[row.DeviceID];
                changes.Visualizations.Add(row.VisualizationID, newRow.VisualizationID);
                target.Visualizations.AddVisualizationsRow(newRow);
            }
            catch (Exception ex)
            {
                MsgBox.Show(ApplicationSettings.ProductName.ToUpper(),ex.Message);
            }
        }
    }

    private void mergeActionTypesTable()
    {
        foreach (ThemeDataset.ActionTypesRow row in source.ActionTypes.Rows)
        {
            if (!target.ActionTypes.Rows.Contains(row.ActionTypeID))
            {
                try
                {
                    ThemeDataset.ActionTypesRow newRow = target.ActionTypes.NewActionTypesRow();
                    newRow.ActionTypeID = row.ActionTypeID;
                    newRow.Name = row.Name;
                    newRow.PseudoAction = row.PseudoAction;
                    target.ActionTypes.AddActionTypesRow(newRow);
                }
                catch (Exception ex)
                {
                    MsgBox.Show(ApplicationSettings.ProductName.ToUpper(),ex.Message);
                }
            }
        }
    }

    private void mergePseudoActionVisualizationTable()
    {
        foreach (ThemeDataset.PseudoActionVisualizationRow row in source.PseudoActionVisualization.Rows)
        {
            try
            {
                ThemeDataset.PseudoActionVisualizationRow newRow = target.PseudoActionVisualization.NewPseudoActionVisualizationRow();
                // Action type IDs need no translation because mergeActionTypesTable keeps them
                // unchanged.
                newRow.ActionTypeID = row.ActionTypeID;
                newRow.VisualizationID = changes.Visualizations[row.VisualizationID];
                target.PseudoActionVisualization.AddPseudoActionVisualizationRow(newRow);
            }
            catch (Exception ex)
            {
                MsgBox.Show(ApplicationSettings.ProductName.ToUpper(),ex.Message);
            }
        }
    }

    private void mergeZonesTable()
    {
        foreach (ThemeDataset.ZonesRow row in source.Zones.Rows)
        {
            try
            {
                ThemeDataset.ZonesRow newRow = target.Zones.NewZonesRow();
                // Each zone is reattached to its renumbered visualization. The ID column is copied
                // verbatim, and the zones map uses ZoneID, read from the new row before it is
                // added.
                newRow.VisualizationID = changes.Visualizations[row.VisualizationID];
                newRow.Name = row.Name;
                newRow.Loop = row.Loop;
                newRow.Flags = row.Flags;
                newRow.Fixed = row.Fixed;
				newRow.ID = row.ID;
                newRow.FlagsUsedForReplication = row.FlagsUsedForReplication;
                changes.Zones.Add(row.ZoneID, newRow.ZoneID);
                target.Zones.AddZonesRow(newRow);
            }
            catch (Exception ex)
            {
                MsgBox.Show(ApplicationSettings.ProductName.ToUpper(),ex.Message);
            }
        }
    }

    private void mergeActionsTable()
    {
        foreach (ThemeDataset.ActionsRow row in source.Actions.Rows)
        {
            try
            {
                ThemeDataset.ActionsRow newRow = target.Actions.NewActionsRow();
                // Actions and zone groups reach zones only through the zones map, so both must run
                // after mergeZonesTable.
                newRow.ZoneID = changes.Zones[row.ZoneID];
                newRow.ActionTypeID = row.ActionTypeID;
                newRow.Color1 = row.Color1;
                newRow.Color2 = row.Color2;
                newRow.Duration = row.Duration;
                target.Actions.AddActionsRow(newRow);
            }
            catch (Exception ex)
            {
                MsgBox.Show(ApplicationSettings.ProductName.ToUpper(),ex.Message);
            }
        }
    }

    private void mergeZonesGroupsTable()
    {
        foreach (ThemeDataset.ZonesGroupsRow row in source.ZonesGroups.Rows)
        {
            try
            {
                ThemeDataset.ZonesGroupsRow newRow = target.ZonesGroups.NewZonesGroupsRow();
                newRow.ZoneID = changes.Zones[row.ZoneID];
                newRow.GroupID = changes.Groups[row.GroupID];
                target.ZonesGroups.AddZonesGroupsRow(newRow);
            }
            catch (Exception ex)
            {
                MsgBox.Show(ApplicationSettings.ProductName.ToUpper(),ex.Message);
            }
        }
    }

    /// <summary>
    /// Scans all target visualizations for the highest ID and returns one more. An empty table
    /// gives 1, and because the scan starts from 0, negative IDs never raise the result.
    /// </summary>
    private int getNextVisualizationID()
    {
        int result = 0;
        foreach (ThemeDataset.VisualizationsRow row in target.Visualizations.Rows)
        {
            result = (row.VisualizationID > result) ? row.VisualizationID : result;
        }
        return ++result;
    }
}
}
