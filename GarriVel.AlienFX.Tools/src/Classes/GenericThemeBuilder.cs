/*
 * Builds a ThemeDataset for one generic device: a theme row, fixed device, visualization and
 * action type rows, one device row, a Default and a New Email visualization, and per-light groups,
 * LEDs, zones and colour actions. CreateTheme runs the fill steps in a fixed order because later
 * rows are added with references to rows that earlier steps saved in the static fields. The
 * dataset and the saved rows are static and are replaced on each call. If any step throws, the
 * partly filled dataset is dropped and an empty ThemeDataset is returned.
 */
using System;
using System.Text;
using GarriVel.AlienFX.Communication;
using GarriVel.AlienFX.ModelResources.Domain;
using GarriVel.AlienFX.Tools.Properties;
using System.Globalization;
using GarriVel.MasterIOBoard.Communication;

namespace GarriVel.AlienFX.Tools.Classes
{
    public class GenericThemeBuilder
    {
        /// <summary>
        /// Dataset being filled; the row fields below keep rows from earlier fill steps that later
        /// steps pass in as parents.
        /// </summary>
        private static ThemeDataset ds;
        private static ThemeDataset.ThemeRow themeRow;
        private static ThemeDataset.VisualizationTypesRow defaultVisualizationTypesRow;
        private static ThemeDataset.VisualizationTypesRow newEmailVisualizationTypesRow;
        private static ThemeDataset.DevicesRow genericDevicesRow;
        private static ThemeDataset.DeviceTypesRow genericDeviceTypeRow;
        private static ThemeDataset.VisualizationsRow defaultVisualizationRow;
        private static ThemeDataset.VisualizationsRow newEmailVisualizationRow;
        private static ThemeDataset.ActionTypesRow setColorActionTypeRow;

        public static ThemeDataset CreateTheme(AlienFXCapableDevice device, string color)
        {
            ds = new ThemeDataset();
            try
            {
                fillThemeTable();
                fillDeviceTypesTable();
                fillVisualizationTypesTable();
                fillDevicesTable(device);
                fillVisualizationsTable();
                fillActionTypes();
                fillLightsData(device as GenericDevice, color);
            }
            catch (Exception e)
            {
                // Any failure, such as a null device reaching fillDevicesTable, yields an empty
                // dataset rather than a partial one.
                return new ThemeDataset();
            }

            return ds;
        }

        private static void fillLightsData(GenericDevice device, string color)
        {
            // The cast in CreateTheme gives null for a device that is not a GenericDevice, so its
            // theme gets no groups, LEDs or zones.
            if (device == null) return;
            // k numbers the zones from 1, one per light, in the order Lights is enumerated.
            var k = 1;
            foreach (var element in device.Lights)
            {
                // Descriptions over 20 characters become their first 17 plus "...", so at most 20
                // characters are stored.
                string description = element.Value.Description.Length > 20 ? element.Value.Description.Substring(0, 17) + "..." : element.Value.Description;
                // The group name uses the light key plus one, with at least two digits: key 0
                // gives Group01 and key 11 gives Group12.
                var group = ds.Groups.AddGroupsRow(string.Format("Group{0:0#}", (element.Key + 1)), description);

                string lightName = string.Format("Led {0}", element.Key);

                var led = ds.Leds.AddLedsRow(element.Key, lightName, description, group);

                // With bits 1 and 2 of SupportedActions set, actionBitOptions is 4 | 16 | 32 | 64 =
                // 0x74 ("0074") and bitOptions is 0x2077 ("2077"). With neither bit set they are
                // "0004" and "2007".
                var bitOptions = 4u;

                var act = device.SupportedActions;
                if(((int)act & 1)!=0)
                    bitOptions |= 16u;
                if (((int)act & 2)!=0)
                    bitOptions |= 32u;
                if (((int)act & 1)!=0)
                    bitOptions |= 64u;
                var actionBitOptions = bitOptions;
                bitOptions |= 0x2007u;

                // Zone of the Default visualization for this light; the SetColor action below is
                // attached to it.
                var zone = ds.Zones.AddZonesRow(defaultVisualizationRow, k.ToString(CultureInfo.InvariantCulture), true, actionBitOptions.ToString("X4"), false, k, bitOptions.ToString("X4"));

                ds.ZonesGroups.AddZonesGroupsRow(zone, @group);

                // The colour string is converted for the Ufo1 model, whatever the device is.
                var realColor = new StringColorToRealColorConverterClass().Convert(color, DeviceModels.Ufo1);
                ds.Actions.AddActionsRow(zone, setColorActionTypeRow, realColor.ToString(), "#FF000000", 0);
                // Each light also gets a New Email zone in the same group with no action; it holds
                // bitOptions where the default zone holds actionBitOptions, and "0000" in the last
                // field.
                var emailZone = ds.Zones.AddZonesRow(newEmailVisualizationRow, k.ToString(CultureInfo.InvariantCulture), true, bitOptions.ToString("X4"), false, k, 0.ToString("X4"));

                ds.ZonesGroups.AddZonesGroupsRow(emailZone, @group);
                k++;
            }
        }

        private static void fillActionTypes()
        {
            ds.ActionTypes.AddActionTypesRow((int)ActionEnum.Morph, "Morph", false);
            ds.ActionTypes.AddActionTypesRow((int)ActionEnum.Pulse, "Pulse", false);
            // Only the SetColor row is kept, because fillLightsData gives every action this type.
            setColorActionTypeRow = ds.ActionTypes.AddActionTypesRow((int)ActionEnum.SetColor, "SetColor", false);
            ds.ActionTypes.AddActionTypesRow((int)ActionEnum.Loop, "Loop", false);
            ds.ActionTypes.AddActionTypesRow((int)ActionEnum.PlayPowerStatus, "PlayPowerStatus", true);
        }

        private static void fillVisualizationsTable()
        {
            // Uses themeRow, genericDevicesRow and both visualization type rows, so it must run
            // after the theme, visualization type and device steps.
            defaultVisualizationRow = ds.Visualizations.AddVisualizationsRow(1, Resources.Default, defaultVisualizationTypesRow, themeRow, "", genericDevicesRow);
            newEmailVisualizationRow = ds.Visualizations.AddVisualizationsRow(2, Resources.NewEmail, newEmailVisualizationTypesRow, themeRow, "", genericDevicesRow);
        }

        private static void fillDevicesTable(AlienFXCapableDevice device)
        {
            // Descriptions over 30 characters become their first 27 plus "...", 30 in all; the
            // device type value is always Laptop.
            string description = device.Description.Length > 30 ? device.Description.Substring(0, 27) + "..." : device.Description;
            genericDevicesRow = ds.Devices.AddDevicesRow(description, genericDeviceTypeRow, device.ProductId, device.Model, "", (int)DevicesTypesEnum.Laptop, device.VendorId);
        }

        private static void fillVisualizationTypesTable()
        {
            // Only the Default and New Email type rows are kept; Default is the only one created
            // with NoMix.
            defaultVisualizationTypesRow = ds.VisualizationTypes.AddVisualizationTypesRow((int)VisualizationType.Default, "Default", (int)MixingTypesEnum.NoMix, false);
            newEmailVisualizationTypesRow = ds.VisualizationTypes.AddVisualizationTypesRow((int)VisualizationType.NewEmail, "New Email", (int)MixingTypesEnum.None, false);
            ds.VisualizationTypes.AddVisualizationTypesRow((int)VisualizationType.Application, "Applications", (int)MixingTypesEnum.None, false);
        }

        private static void fillDeviceTypesTable()
        {
            ds.DeviceTypes.AddDeviceTypesRow("Chassis");
            ds.DeviceTypes.AddDeviceTypesRow("Mouse");
            ds.DeviceTypes.AddDeviceTypesRow("Keyboard");
            // The last device type row, named after RGB_OTHER, becomes the type of the generic
            // device row.
            genericDeviceTypeRow = ds.DeviceTypes.AddDeviceTypesRow(DeviceType.RGB_OTHER.ToString());
        }

        private static void fillThemeTable()
        {
            themeRow = ds.Theme.AddThemeRow(1, "Basic Theme", "3.5.2.0", 0, 3.0m, 100, false);
        }
    }
}
