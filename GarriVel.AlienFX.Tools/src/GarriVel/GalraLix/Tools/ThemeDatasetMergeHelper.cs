namespace GarriVel.AlienFX.Tools
{
    /// <summary>
    /// Merges one theme dataset into another: lookup tables are copied by key only where the target
    /// lacks the row, while entity rows are always appended and their new IDs are recorded so later
    /// tables can rewrite their references to point at the copied rows.
    /// </summary>
    public class ThemeDatasetMergeHelper
    {
        /// <summary>
        /// Maps source IDs to target IDs for devices, groups, visualizations and zones; the later
        /// merge steps read these maps to rewrite foreign keys. It is created once per helper and
        /// not cleared by Merge, so a second Merge on the same instance starts with the earlier
        /// entries still in it.
        /// </summary>
        private readonly Changes changes = new Changes();
        /// <summary>
        /// Set by Merge before any merge step runs; every step reads both datasets through these
        /// fields rather than through parameters.
        /// </summary>
        private ThemeDataset target;
        private ThemeDataset source;

        /// <summary>
        /// Rows are added into targetDS in place and sourceDS is only read.
        /// </summary>
        public void Merge(ThemeDataset targetDS, ThemeDataset sourceDS)
        {
            target = targetDS;
            source = sourceDS;

            // The order is required: a step that looks up a map must run after the step that fills
            // it, e.g. leds need the group map, visualizations need the device map, zones need the
            // visualization map, and actions and zone groups need the zone map.
            this.mergeDeviceTypesTable();
            this.mergeDevicesTable();
            this.mergeGroupsTable();
            this.mergeLedsTable();
            this.mergeVisualizationTypesTable();
            this.mergeVisualizationsTable();
            this.mergeActionTypesTable();
            this.mergePseudoActionVisualizationTable();
            this.mergeZonesTable();
            this.mergeActionsTable();
            this.mergeZonesGroupsTable();
        }

        private void mergeDeviceTypesTable()
        {
            foreach (ThemeDataset.DeviceTypesRow deviceTypesRow in this.source.DeviceTypes.Rows)
            {
                // DataRowCollection.Contains looks up the primary key, so a device type the target
                // already has is kept as it is and the source's description is ignored.
                if (!this.target.DeviceTypes.Rows.Contains(deviceTypesRow.DeviceTypeID))
                {
                    try
                    {
                        ThemeDataset.DeviceTypesRow newRow = this.target.DeviceTypes.NewDeviceTypesRow();
                        newRow.DeviceTypeID = deviceTypesRow.DeviceTypeID;
                        newRow.Description = deviceTypesRow.Description;
                        this.target.DeviceTypes.AddDeviceTypesRow(newRow);
                    }
                    catch (System.Exception ex)
                    {
                        // Each failure is reported and the loop moves on, so a bad row is skipped
                        // without stopping the merge; the same pattern repeats in every merge
                        // step.
                        GarriVel.Tools.MsgBox.Show(ApplicationSettings.ProductName.ToUpper(), ex.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Every source device is appended with no duplicate check. DeviceID is not copied, so the
        /// new row keeps whatever ID the target table gives it, and that ID is what later steps
        /// use.
        /// </summary>
        private void mergeDevicesTable()
        {
            foreach (ThemeDataset.DevicesRow devicesRow in this.source.Devices)
            {
                try
                {
                    ThemeDataset.DevicesRow newRow = this.target.Devices.NewDevicesRow();
                    newRow.Description = devicesRow.Description;
                    newRow.DeviceTypeID = devicesRow.DeviceTypeID;
                    newRow.PID = devicesRow.PID;
                    newRow.VID = devicesRow.VID;
                    newRow.Model = devicesRow.Model;
                    newRow.CompatibleSystem = devicesRow.CompatibleSystem;
                    newRow.ActionsPerZones = devicesRow.ActionsPerZones;

                    // The target ID is read before the row is added to the table, so the map holds
                    // the value the new row carries at that moment.
                    this.changes.Devices.Add(devicesRow.DeviceID, newRow.DeviceID);

                    this.target.Devices.AddDevicesRow(newRow);
                }
                catch (System.Exception ex)
                {
                    GarriVel.Tools.MsgBox.Show(ApplicationSettings.ProductName.ToUpper(), ex.Message);
                }
            }
        }

        /// <summary>
        /// GroupID is copied, but the ID column is not; ID is the key recorded in the map and used
        /// by leds and zone groups.
        /// </summary>
        private void mergeGroupsTable()
        {
            foreach (ThemeDataset.GroupsRow groupsRow in this.source.Groups)
            {
                try
                {
                    ThemeDataset.GroupsRow newRow = this.target.Groups.NewGroupsRow();
                    newRow.GroupID = groupsRow.GroupID;
                    newRow.Name = groupsRow.Name;

                    this.changes.Groups.Add(groupsRow.ID, newRow.ID);

                    this.target.Groups.AddGroupsRow(newRow);
                }
                catch (System.Exception ex)
                {
                    GarriVel.Tools.MsgBox.Show(ApplicationSettings.ProductName.ToUpper(), ex.Message);
                }
            }
        }

        private void mergeLedsTable()
        {
            foreach (ThemeDataset.LedsRow ledsRow in this.source.Leds)
            {
                try
                {
                    ThemeDataset.LedsRow newRow = this.target.Leds.NewLedsRow();
                    newRow.LedID = ledsRow.LedID;
                    newRow.Name = ledsRow.Name;
                    newRow.Description = ledsRow.Description;
                    // A led's GroupID holds the group's ID column, not its GroupID column, which
                    // is why it goes through the group map.
                    newRow.GroupID = this.changes.Groups[ledsRow.GroupID];

                    this.target.Leds.AddLedsRow(newRow);
                }
                catch (System.Exception ex)
                {
                    GarriVel.Tools.MsgBox.Show(ApplicationSettings.ProductName.ToUpper(), ex.Message);
                }
            }
        }

        private void mergeVisualizationTypesTable()
        {
            foreach (ThemeDataset.VisualizationTypesRow visualizationTypesRow in this.source.VisualizationTypes.Rows)
            {
                // Same keep-if-present rule as device types: a visualization type ID the target
                // already has keeps the target's name, token and hidden flag.
                if (!this.target.VisualizationTypes.Rows.Contains(visualizationTypesRow.VisualizationTypeID))
                {
                    try
                    {
                        ThemeDataset.VisualizationTypesRow newRow = this.target.VisualizationTypes.NewVisualizationTypesRow();
                        newRow.VisualizationTypeID = visualizationTypesRow.VisualizationTypeID;
                        newRow.Name = visualizationTypesRow.Name;
                        newRow.Token = visualizationTypesRow.Token;
                        newRow.Hidden = visualizationTypesRow.Hidden;
                        this.target.VisualizationTypes.AddVisualizationTypesRow(newRow);
                    }
                    catch (System.Exception ex)
                    {
                        GarriVel.Tools.MsgBox.Show(ApplicationSettings.ProductName.ToUpper(), ex.Message);
                    }
                }
            }
        }

        private void mergeVisualizationsTable()
        {
            // Computed once before the loop, so every copied visualization is shifted by the same
            // offset.
            int temporaryID = this.getNextVisualizationID();

            foreach (ThemeDataset.VisualizationsRow visualizationsRow in this.source.Visualizations.Rows)
            {
                try
                {
                    ThemeDataset.VisualizationsRow newRow = this.target.Visualizations.NewVisualizationsRow();
                    // Offsetting keeps copied IDs above every existing target ID when source IDs
                    // are non-negative. Example: target IDs 3 and 7 give an offset of 8, so source
                    // IDs 0 and 2 become 8 and 10.
                    newRow.VisualizationID = temporaryID + visualizationsRow.VisualizationID;
                    newRow.Name = visualizationsRow.Name;
                    newRow.VisualizationTypeID = visualizationsRow.VisualizationTypeID;
                    newRow.ThemeID = visualizationsRow.ThemeID;
                    newRow.ApplicationName = visualizationsRow.ApplicationName;
                    // Rewrites the device reference to the device copied earlier in this merge;
                    // VisualizationTypeID and ThemeID are copied as they are.
                    newRow.DeviceID = changes.Devices[visualizationsRow.DeviceID];

                    // Pseudo-action rows and zones look up this map to find the shifted
                    // visualization ID.
                    changes.Visualizations.Add(visualizationsRow.VisualizationID, newRow.VisualizationID);

                    this.target.Visualizations.AddVisualizationsRow(newRow);
                }
                catch (System.Exception ex)
                {
                    GarriVel.Tools.MsgBox.Show(ApplicationSettings.ProductName.ToUpper(), ex.Message);
                }
            }
        }

        private void mergeActionTypesTable()
        {
            foreach (ThemeDataset.ActionTypesRow actionTypesRow in this.source.ActionTypes.Rows)
            {
                if (!this.target.ActionTypes.Rows.Contains(actionTypesRow.ActionTypeID))
                {
                    try
                    {
                        ThemeDataset.ActionTypesRow newRow = this.target.ActionTypes.NewActionTypesRow();
                        // The ID is kept, as the copied actions and pseudo-action rows refer to it.
                        newRow.ActionTypeID = actionTypesRow.ActionTypeID;
                        newRow.Name = actionTypesRow.Name;
                        newRow.PseudoAction = actionTypesRow.PseudoAction;

                        this.target.ActionTypes.AddActionTypesRow(newRow);
                    }
                    catch (System.Exception ex)
                    {
                        GarriVel.Tools.MsgBox.Show(ApplicationSettings.ProductName.ToUpper(), ex.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Each row links an action type, whose ID is kept, to a copied visualization, whose ID is
        /// taken from the map.
        /// </summary>
        private void mergePseudoActionVisualizationTable()
        {
            foreach (ThemeDataset.PseudoActionVisualizationRow pseudoActionVisualizationRow in this.source.PseudoActionVisualization.Rows)
            {
                try
                {
                    ThemeDataset.PseudoActionVisualizationRow newRow = this.target.PseudoActionVisualization.NewPseudoActionVisualizationRow();
                    newRow.ActionTypeID = pseudoActionVisualizationRow.ActionTypeID;
                    newRow.VisualizationID = changes.Visualizations[pseudoActionVisualizationRow.VisualizationID];

                    this.target.PseudoActionVisualization.AddPseudoActionVisualizationRow(newRow);
                }
                catch (System.Exception ex)
                {
                    GarriVel.Tools.MsgBox.Show(ApplicationSettings.ProductName.ToUpper(), ex.Message);
                }
            }
        }

        /// <summary>
        /// Every zone is appended under the copied visualization. The ID column is copied
        /// unchanged, while ZoneID is left to the target table and recorded in the zone map.
        /// </summary>
        private void mergeZonesTable()
        {
            foreach (ThemeDataset.ZonesRow zonesRow in this.source.Zones)
            {
                try
                {
                    ThemeDataset.ZonesRow newRow = this.target.Zones.NewZonesRow();
                    newRow.VisualizationID = changes.Visualizations[zonesRow.VisualizationID];
                    newRow.Name = zonesRow.Name;
                    newRow.Loop = zonesRow.Loop;
                    newRow.Flags = zonesRow.Flags;
                    newRow.Fixed = zonesRow.Fixed;
                    newRow.ID = zonesRow.ID;
                    newRow.FlagsUsedForReplication = zonesRow.FlagsUsedForReplication;

                    // Actions and zone groups look up this map, so zones must be merged before
                    // both.
                    changes.Zones.Add(zonesRow.ZoneID, newRow.ZoneID);

                    this.target.Zones.AddZonesRow(newRow);
                }
                catch (System.Exception ex)
                {
                    GarriVel.Tools.MsgBox.Show(ApplicationSettings.ProductName.ToUpper(), ex.Message);
                }
            }
        }

        /// <summary>
        /// Only the zone reference is remapped; colours, duration and action type are copied as
        /// they are.
        /// </summary>
        private void mergeActionsTable()
        {
            foreach (ThemeDataset.ActionsRow actionsRow in this.source.Actions)
            {
                try
                {
                    ThemeDataset.ActionsRow newRow = this.target.Actions.NewActionsRow();
                    newRow.ZoneID = changes.Zones[actionsRow.ZoneID];
                    newRow.ActionTypeID = actionsRow.ActionTypeID;
                    newRow.Color1 = actionsRow.Color1;
                    newRow.Color2 = actionsRow.Color2;
                    newRow.Duration = actionsRow.Duration;

                    this.target.Actions.AddActionsRow(newRow);
                }
                catch (System.Exception ex)
                {
                    GarriVel.Tools.MsgBox.Show(ApplicationSettings.ProductName.ToUpper(), ex.Message);
                }
            }
        }

        /// <summary>
        /// Both sides of the link are remapped: the zone through the zone map and the group through
        /// the group map filled at the start of Merge.
        /// </summary>
        private void mergeZonesGroupsTable()
        {
            foreach (ThemeDataset.ZonesGroupsRow zonesGroupsRow in this.source.ZonesGroups)
            {
                try
                {
                    ThemeDataset.ZonesGroupsRow newRow = this.target.ZonesGroups.NewZonesGroupsRow();
                    newRow.ZoneID = changes.Zones[zonesGroupsRow.ZoneID];
                    newRow.GroupID = changes.Groups[zonesGroupsRow.GroupID];

                    this.target.ZonesGroups.AddZonesGroupsRow(newRow);
                }
                catch (System.Exception ex)
                {
                    GarriVel.Tools.MsgBox.Show(ApplicationSettings.ProductName.ToUpper(), ex.Message);
                }
            }
        }

        /// <summary>
        /// Returns one more than the largest VisualizationID in the target, or 1 when the target
        /// has no visualizations. Example: IDs 3, 7 and 5 give 8.
        /// </summary>
        private int getNextVisualizationID()
        {
            int current = 0;

            foreach (ThemeDataset.VisualizationsRow visualizationsRow in this.target.Visualizations.Rows)
            {
                // Keeps the running maximum; starting at 0 means negative IDs never raise it.
                current = (visualizationsRow.VisualizationID) > current ? visualizationsRow.VisualizationID : current;
            }

            return current = current + 1;
        }
    }
}
