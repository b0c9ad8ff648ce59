/*
 * Converts an old-format Predator theme XML file into the newer ThemeDataset format. The old file
 * is loaded as an untyped DataSet with an inferred schema, accepted only if it has no
 * VisualizationTypes table, and linked by four helper relations so each visualization's zones,
 * LEDs and actions can be walked. A fresh theme is generated from a temporary system LEDs file and
 * emptied of actions, then refilled: for every old zone LED, the matching new zone is found by LED
 * id and visualization name, and the old actions are copied into it, with application
 * visualizations created on demand. The result is written with its schema, after the old file is
 * renamed when the theme is overwritten in place.
 */
using System;
using System.Data;
using System.Globalization;
using System.IO;
using GarriVel.AlienFX.ModelResources.Domain;
using GarriVel.Tools;

namespace GarriVel.AlienFX.Tools
{
    public static class PredatorThemeConverter
    {
        /// <summary>
        /// Probes with a full read, so a file that can't be read, lacks a table or column the
        /// relations need, or already contains VisualizationTypes counts as not old.
        /// </summary>
        public static bool IsOldTheme(string oldThemeName)
        {
            return readOldTheme(oldThemeName) != null;
        }

        /// <summary>
        /// Returns the loaded DataSet with its relations, or null on any failure; a missing table
        /// makes the indexer return null, so the Columns access throws inside the try and is
        /// reported as null.
        /// </summary>
        private static DataSet readOldTheme(string oldThemeName)
        {
            bool ret;
            var oldThemeDataset = new DataSet();
            try
            {
                oldThemeDataset.ReadXml(oldThemeName, XmlReadMode.InferSchema);
                // The presence of a VisualizationTypes table marks the new format, so such files
                // are rejected here.
                ret = (oldThemeDataset.Tables.Contains("VisualizationTypes") == false);
                if (ret)
                {
                    // Define some helper relations
                    oldThemeDataset.Relations.Add("VisualizationZone", oldThemeDataset.Tables["Visualization"].Columns["Id"], oldThemeDataset.Tables["Zone"].Columns["Visualization_Id"], false);
                    // The final false adds the relation without constraints, so duplicate or
                    // unmatched keys in the old file don't make the load fail.
                    oldThemeDataset.Relations.Add("ZoneZoneLed", oldThemeDataset.Tables["Zone"].Columns["Id"], oldThemeDataset.Tables["ZoneLed"].Columns["Zone_Id"], false);
                    // LEDs are joined to zones by name rather than id; the Led table's Led_Id is
                    // read later as the LED number.
                    oldThemeDataset.Relations.Add("ZoneLedLed", oldThemeDataset.Tables["ZoneLed"].Columns["Led_Name"], oldThemeDataset.Tables["Led"].Columns["Name"], false);
                    oldThemeDataset.Relations.Add("ZoneActions", oldThemeDataset.Tables["Zone"].Columns["Id"], oldThemeDataset.Tables["Action"].Columns["Zone_Id"], false);
                }
            }
            catch
            {
                ret = false;
            }

            if (ret == false)
            {
                return null;
            }

            return oldThemeDataset;
        }

        /// <summary>
        /// Converts in place; the two-argument overload keeps the old file under a backup name when
        /// both names match.
        /// </summary>
        public static bool ConvertOldVersionThemeToNewFormat(string themeName)
        {
            return ConvertOldVersionThemeToNewFormat(themeName, themeName);
        }

        /// <summary>
        /// Tries to convert an old version theme to a new format theme.
        /// </summary>
        /// <param name="oldThemeName">The name of the old theme.</param>
        /// <param name="newThemeName">The name of the new theme.</param>
        /// <returns>True if converted succesfully, false otherwise.</returns>
        public static bool ConvertOldVersionThemeToNewFormat(string oldThemeName, string newThemeName)
        {
            bool ret = false;
            DataSet oldThemeDS;

            // Blank or whitespace-only names fail before anything is read or written.
            if (oldThemeName == null || oldThemeName.Trim().Length == 0)
            {
                return false;
            }

            if (newThemeName == null || newThemeName.Trim().Length == 0)
            {
                return false;
            }

            oldThemeDS = readOldTheme(oldThemeName);

            if (oldThemeDS == null)
            {
                return false;
            }

            try
            {
                string model;

                // Only the first Theme row is read; a file with no Theme rows, no Model column or
                // a non-string model throws and is handled by the catch below.
                model = (string)oldThemeDS.Tables["Theme"].Rows[0]["Model"];
                if (model != "Predator")
                {
                    return false;
                }

                ThemeDataset newThemeDS = CreateTemporalThemeDataset();
                if (newThemeDS == null)
                {
                    return false;
                }

                // The new theme takes the old file name without its folder or extension, e.g.
                // themes\Red.xml gives Red.
                newThemeDS.Theme.Rows[0][newThemeDS.Theme.NameColumn] = Path.GetFileNameWithoutExtension(oldThemeName);
                //Kepp old modes
                string oldThemeMode = (string)oldThemeDS.Tables["Theme"].Rows[0]["Mode"];
                // Only the old mode "Basic" maps to GFX; any other value becomes DTS.
                WorkingMode mode = oldThemeMode == "Basic" ? WorkingMode.GFX : WorkingMode.DTS;
                newThemeDS.Theme.Rows[0][newThemeDS.Theme.ModeColumn] = (int)mode;

                foreach(DataRow visualizationOld in oldThemeDS.Tables["Visualization"].Rows)
                {
                    // The call below shifts the type up by one and the LED id down by one, e.g.
                    // old type 2 with Led_Id 5 looks up type 3 and LedID 4.
                    int visType = Convert.ToInt32(visualizationOld["Type"]);
                    string visualizationName = (string)visualizationOld["Name"];
                    string applicationName = (string)visualizationOld["ApplicationName"];

                    //Make corrections
                    if (visualizationName.ToLower() == "New_Email".ToLower())
                    {
                        // Only a name matching New_Email case-insensitively is changed, and its
                        // casing is kept, e.g. NEW_EMAIL becomes NEW EMAIL.
                        visualizationName = visualizationName.Replace("_", " ");
                    }

                    foreach (DataRow zone in visualizationOld.GetChildRows("VisualizationZone"))
                    {
                        foreach (DataRow zoneLed in zone.GetChildRows("ZoneZoneLed"))
                        {
                            foreach (DataRow led in zoneLed.GetChildRows("ZoneLedLed"))
                            {
                                int ledID = Convert.ToInt32(led["Led_Id"]);
                                // A zone's actions and loop flag are copied once per LED in that
                                // zone, so two of its LEDs that resolve to the same new zone add
                                // the same actions to it twice.
                                InsertActions(newThemeDS, visType + 1, visualizationName, applicationName, ledID - 1, zone.GetChildRows("ZoneActions"), Convert.ToBoolean(zone["Loop"]));
                            }
                        }
                    }
                }

                //Write
                string newName = null;
                string tmpOldThemeName = null;
                // The old file is moved aside only when the same name is being overwritten, so it
                // survives as a backup.
                if (oldThemeName == newThemeName)
                {
                    // The backup name puts a marker before the extension, so "a.xml" becomes
                    // "a.OldVersionTheme.xml" and "a" becomes "a.OldVersionTheme". File.Move throws
                    // if that name already exists, and the call then returns false.
                    newName = Path.GetExtension(oldThemeName);
                    tmpOldThemeName = Path.ChangeExtension(oldThemeName, ".OldVersionTheme" + newName);
                    File.Move(oldThemeName, tmpOldThemeName);
                }
                // WriteSchema embeds the typed schema in the output file.
                newThemeDS.WriteXml(newThemeName, XmlWriteMode.WriteSchema);
                ret = true;
            }
            catch (Exception ex)
            {
                // Any failure after the argument checks, including a rejected backup move, is
                // shown to the user and returns false; a failure after the move leaves the old
                // file only under its backup name.
                MsgBox.Show(ApplicationSettings.ProductName.ToUpper(), ex.Message);
                return false;
            }
            return ret;
        }

        /// <summary>
        /// Application visualizations are created on demand, once per name, before the zone lookup,
        /// and single quotes are doubled so a name such as Bob's App stays a literal in the Select
        /// filter; other types must already exist in the generated theme, and when no zone matches,
        /// the actions are dropped.
        /// </summary>
        private static void InsertActions(ThemeDataset themeDS,
                                              int visualizationType,
                                              string visualizationName,
                                              string applicationName,
                                              int ledID,
                                              DataRow[] actions,
                                              bool loop)
        {
            if ((VisualizationType)visualizationType == VisualizationType.Application)
            {
                //Add visualizardion app
                if (themeDS.Visualizations.Select("Name = '" + visualizationName.Replace("'", "''") + "'").Length == 0)
                {
                    CreateAppVisualizationWithZones(themeDS, visualizationName, applicationName);
                }
            }

            var zoneID = GetZoneIdFromVisualizationAndLedID(themeDS, visualizationName, ledID);
            AddActionsToZone(themeDS, zoneID, actions, loop);
        }

        private static void CreateAppVisualizationWithZones(ThemeDataset themeDS, string visualizationName, string applicationName)
        {
            // Device id and model come from the first device row, so a theme with no devices
            // throws here.
            int visID = GetNextVisualizationID(themeDS);
            int deviceID = (int)themeDS.Devices.Rows[0]["DeviceID"];
            string deviceModel = (string)themeDS.Devices.Rows[0]["Model"];

            // Only the file name of the application path is stored, e.g. C:\Games\Run.exe gives
            // Run.exe.
            var vis = new Visualization(visID, visualizationName, VisualizationType.Application, Path.GetFileName(applicationName), deviceID, deviceModel);
            Zones Zones = GetDefaultZones(themeDS);
            foreach (Zone zone in Zones)
            {
                vis.Zones.Add(zone);
            }

            vis.CopyToDataset(themeDS, 0);
        }

        /// <summary>
        /// Builds fresh zones from the dataset, moving each zone's replication flags into Flags and
        /// zeroing them; fixed zones keep their actions unless HasPseudoAction is true, and all
        /// other zones are emptied and unlooped.
        /// </summary>
        private static Zones GetDefaultZones(ThemeDataset ds)
        {
            var zones = new Zones();
            zones.LoadFromDataset(ds, 1);
            foreach (Zone zone in zones)
            {
                zone.Flags = zone.FlagsUsedForReplication;
                zone.FlagsUsedForReplication = 0;

                //Clear actions and loop flag
                if ((zone.Fixed && zone.HasPseudoAction()) || (!zone.Fixed))
                {
                    zone.Actions.Clear();
                    zone.Loop = false;
                }
            }

            return zones;
        }

        /// <summary>
        /// Returns one more than the largest VisualizationID, e.g. ids 1, 4 and 2 give 5; an empty
        /// table gives 1, because the maximum starts at 0.
        /// </summary>
        private static int GetNextVisualizationID(ThemeDataset themeDS)
        {
            int id = 0;

            foreach (ThemeDataset.VisualizationsRow visRow in themeDS.Visualizations.Rows)
            {
                id = (visRow.VisualizationID > id) ? visRow.VisualizationID : id;
            }

            return ++id;
        }

        /// <summary>
        /// A null zone means no match was found, so the actions are skipped; Loop is overwritten on
        /// each call, so the last old zone copied into a new zone decides its flag.
        /// </summary>
        private static void AddActionsToZone(ThemeDataset themeDS, ThemeDataset.ZonesRow zone, DataRow[] actions, bool loop)
        {
            if (zone == null)
            {
                return;
            }

            zone.Loop = loop;
            foreach (DataRow action in actions)
            {
                // A row whose type, colours or insert fail is skipped silently, and the remaining
                // actions are still added.
                try
                {
                    ThemeDataset.ActionsRow actionRow = themeDS.Actions.NewActionsRow();
                    actionRow.ZoneID = zone.ZoneID;
                    actionRow.ActionTypeID = GetActionTypeFromString((string)action["Type"]);
                    actionRow.Color1 = GetWPFStyleColorFromInt(Convert.ToInt32(action["Color1"]));
                    actionRow.Color2 = GetWPFStyleColorFromInt(Convert.ToInt32(action["Color2"]));
                    actionRow.Duration = 0;
                    themeDS.Actions.AddActionsRow(actionRow);
                }
                catch
                {
                }
            }
            // Commits the new loop value and the added rows as unchanged before the dataset is
            // written.
            themeDS.AcceptChanges();
        }

        private static string GetWPFStyleColorFromInt(int color)
        {
            // Emits eight hex digits from the int's bits, e.g. -16776961 gives #FF0000FF and 255
            // gives #000000FF, the #AARRGGBB form that WPF colours parse.
            return String.Format("#{0:X8}", color);
        }

        private static int GetActionTypeFromString(string actionTypeName)
        {
            ActionEnum actionType = ActionEnum.SetColor;
            // Enum.IsDefined needs an exact, case-sensitive member name, so unknown or differently
            // cased names fall back to SetColor, and Enum.Parse never sees an undefined name.
            if (Enum.IsDefined(typeof(ActionEnum), actionTypeName))
            {
                actionType = (ActionEnum)Enum.Parse(typeof(ActionEnum), actionTypeName);
            }
            return (byte)actionType;
        }

        private static ThemeDataset.ZonesRow GetZoneIdFromVisualizationAndLedID(ThemeDataset themeDS, string visualizationName, int ledID)
        {
            // Exactly one LED with this id is required; none or several return null, and that
            // zone's actions are dropped.
            ThemeDataset.LedsRow[] leds = (ThemeDataset.LedsRow[])themeDS.Leds.Select("LedID = " + ledID);
            if (leds.Length != 1)
            {
                return null;
            }

            ThemeDataset.ZonesGroupsRow[] zonesGroup = leds[0].GroupsRow.GetZonesGroupsRows();
            if (zonesGroup.Length == 0)
            {
                return null;
            }

            ThemeDataset.ZonesRow zoneRow = null;
            foreach (ThemeDataset.ZonesGroupsRow groupRow in zonesGroup)
            {
                // The first zone in the LED's groups whose visualization has exactly this name
                // (case-sensitive) wins.
                if (groupRow.ZonesRow.VisualizationsRow.Name == visualizationName)
                {
                    zoneRow = groupRow.ZonesRow;
                    break;
                }
            }

            return zoneRow;
        }

        /// <summary>
        /// Returns null if the temporary file wasn't produced or couldn't be read; the file is
        /// deleted right after reading.
        /// </summary>
        private static ThemeDataset CreateTemporalThemeDataset()
        {
            string tempFile = CreateTemporalTheme();
            if (tempFile.Trim().Length == 0)
            {
                return null;
            }

            var themeDS = new ThemeDataset();
            try
            {
                //Read.
                themeDS.ReadXml(tempFile, XmlReadMode.IgnoreSchema);

                //Delete temporal file
                File.Delete(tempFile);

                //Delete basic actions.
                themeDS.Actions.Clear();
                // Generated actions are cleared and every zone is unlooped, so only converted
                // actions and loop flags remain.
                foreach (ThemeDataset.ZonesRow zoneRow in themeDS.Zones.Rows)
                {
                    zoneRow.Loop = false;
                }
            }
            catch
            {
                themeDS = null;
            }
            return themeDS;
        }

        private static string CreateTemporalTheme()
        {
            // Uses the two-letter UI language prefix, e.g. en-US gives en.
            string lang = CultureInfo.CurrentUICulture.Name.Substring(0, 2).ToLower();
            string tempFile = ThemeGeneratorHelper.GenerateTemporalSystemLedsFile(DeviceModels.PredatorRoy, ApplicationSettings.DefaultColor, lang);

            // An empty path means generation failed; the user is told here and the caller returns
            // null.
            if (tempFile.Length == 0)
            {
                MsgBox.Show(ApplicationSettings.ProductName.ToUpper(), Properties.Resources.ConvertingThemeError);
            }

            return tempFile;
        }
    }
}
