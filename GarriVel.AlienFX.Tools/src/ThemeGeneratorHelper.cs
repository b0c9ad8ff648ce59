/*
 * Builds a temporary theme file for one device and returns its path. For a known model, the stored
 * system-LED dataset is loaded, its names are translated and its actions are recoloured. For a
 * device object, GenericThemeBuilder builds the dataset instead. Either way the dataset is written
 * with its schema to a new temp file, which the caller then owns. Any failure, including a null
 * model stream, yields an empty string.
 */
using System;
using System.Data;
using System.IO;
using System.Windows.Media;
using GarriVel.AlienFX.Tools.Classes;
using System.Globalization;
using System.Reflection;
using GarriVel.AlienFX.Tools.Properties;
using GarriVel.CommandCenter.Tools.Classes;
using GarriVel.CommandCenter.Tools;
using GarriVel.AlienFX.ModelResources.Domain;

namespace GarriVel.AlienFX.Tools
{
    public static class ThemeGeneratorHelper
    {
        const string DEFAULT_CULTURE = "en";

        public static string GenerateTemporalSystemLedsFile(DeviceModels model, string color, string lang)
        {
            try
            {
                var stream = ModelDataReader.Instance.ReadSystemLedsContent(model.ToString());
                if (stream != null)
                {
                    var themeDS = new ThemeDataset();
                    // The stream is rewound so ReadXml starts at its beginning, and it is closed
                    // before the dataset is edited.
                    stream.Seek(0, SeekOrigin.Begin);
                    themeDS.ReadXml(stream, XmlReadMode.ReadSchema);
                    stream.Close();

                    translateZoneNames(lang, themeDS);
                    translateVisualizationNames(lang, themeDS);
                    // Only actions in Default, NewEmail and Application visualizations take this
                    // colour; see setColorToActions.
                    Color realcolor = new StringColorToRealColorConverterClass().Convert(color, model);
                    setColorToActions(realcolor, themeDS);

                    // Get a temporal theme
                    var newTempThemefileName = Path.GetTempFileName();
                    themeDS.WriteXml(newTempThemefileName, XmlWriteMode.WriteSchema);
                    return newTempThemefileName; 
                }
            }
            catch
            {
            }
            return "";
        }

        /// <summary>
        /// The same for a third-party device, whose theme is built from the device itself.
        /// </summary>
        public static string GenerateTemporalSystemLedsFile(GarriVel.AlienFX.Communication.AlienFXCapableDevice device, string color, string lang)
        {
            try
            {
                ThemeDataset themeDS = GenericThemeBuilder.CreateTheme(device, color);
                var newTempThemefileName = Path.GetTempFileName();
                themeDS.WriteXml(newTempThemefileName, XmlWriteMode.WriteSchema);
                return newTempThemefileName;
            }
            catch
            {
            }
            return "";
        }

        /// <summary>
        /// In AlienFX UI mode, zone names are localized from resources; in any other mode, they are
        /// replaced by position numbers.
        /// </summary>
        private static void translateZoneNames(string lang, ThemeDataset themeDS)
        {
            UIModeProvider uiModeProvider = GarriVel.CommandCenter.Tools.Classes.ObjectFactory.NewUIModeProvider();
            if (uiModeProvider.Mode == UIMode.AlienFX)
            {
                translateRealNames(lang, themeDS);
            }
            else
            {
                putNumericNames(themeDS);
            }
        }

        /// <summary>
        /// Translate hardcor zone names from what means in MB-Driven to what means LED Driven.
        /// </summary>
        /// The hardcoded zone names assumed they were "LogoFront, LogoBack, isPowerHeader... 
        /// rather than names as "1, 2 ... etc.
        private static void putNumericNames(ThemeDataset themeDS)
        {
            // Names follow row order, so the first zone becomes "1" and the fourth becomes "4";
            // reordering the rows renumbers them.
            for (int i = 0; i < themeDS.Zones.Rows.Count; i++)
            {
                ThemeDataset.ZonesRow row = (ThemeDataset.ZonesRow)themeDS.Zones.Rows[i];
                row["Name"] = (i+1).ToString();
            }
        }

        private static void translateRealNames(string lang, ThemeDataset themeDS)
        {
            try
            {
                // Resources.Culture is static, so this choice persists for every later resource
                // lookup in the process. An unknown culture name makes the CultureInfo constructor
                // throw, which falls back to English.
                Resources.Culture = new CultureInfo(lang);
            }
            catch
            {
                Resources.Culture = new CultureInfo(DEFAULT_CULTURE);
            }

            foreach (ThemeDataset.ZonesRow row in themeDS.Zones.Rows)
            {
                string name = row["Name"].ToString();
                // The stored name is used as a Resources property name. When a property of that
                // name exists, its localized value replaces the name; otherwise the stored name
                // stays.
                PropertyInfo myPropInfo = typeof(Resources).GetProperty(name);
                if (myPropInfo != null)
                {
                    row["Name"] = myPropInfo.GetValue(null, null);
                }
            }
        }

        private static void translateVisualizationNames(string lang, ThemeDataset themeDS)
        {
            try
            {
                Resources.Culture = new CultureInfo(lang);
            }
            catch
            {
                Resources.Culture = new CultureInfo(DEFAULT_CULTURE);
            }

            // Same lookup as translateRealNames but over visualization names. The culture is set
            // here too, so this also works when zones were numbered instead of translated.
            foreach (ThemeDataset.VisualizationsRow row in themeDS.Visualizations.Rows)
            {
                string name = row["Name"].ToString();
                PropertyInfo myPropInfo = typeof(Resources).GetProperty(name);
                if (myPropInfo != null)
                {
                    row["Name"] = myPropInfo.GetValue(null, null);
                }
            }
        }

        private static void setColorToActions(Color color, ThemeDataset themeDS)
        {
            // Every action under the zones of these visualizations gets Color1, except
            // HoldAndTurnOff actions. All other visualization types keep their stored colours.
            foreach (ThemeDataset.VisualizationsRow visuRow in themeDS.Visualizations.Rows)
            {
                VisualizationType type = (VisualizationType) visuRow.VisualizationTypeID;
                switch (type)
                {
                    case VisualizationType.Default:
                    case VisualizationType.NewEmail:
                    case VisualizationType.Application:
                        {
                            foreach (ThemeDataset.ZonesRow zoneRow in visuRow.GetZonesRows())
                            {
                                foreach (ThemeDataset.ActionsRow actionRow in zoneRow.GetActionsRows())
                                {
                                    if ((int)actionRow["ActionTypeID"] != (int)ActionEnum.HoldAndTurnOff)
                                    {
                                        // Color.ToString stores the colour as a hex string in
                                        // #AARRGGBB form.
                                        actionRow["Color1"] = color.ToString();
                                    }
                                }
                            }
                        }
                        break;
                }
            }
        }
    }
}
