/*
 * Builds and saves the ordered light actions for one zone of a theme dataset. LoadFromDataset
 * turns the zone's Actions rows into Action objects, and CopyToDataset writes the collection back
 * as new rows. Tempo and action duration come from the theme, not from each row, so every action
 * in the zone shares them. ReCalculateFramesTimes passes new timing values on to each action.
 */
using GarriVel.Tools;
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Windows.Media;

namespace GarriVel.AlienFX.Tools
{
    public class Actions : ObservableCollection<Action>
    {
        public bool LoadFromDataset(ThemeDataset themeDataset, int zoneId)
        {
            bool result = false;

            try
            {
                // Fallback timing, used when the first Theme row is not a ThemeRow.
                int tempo = 200;
                double actionDuration = 3.0;

                // Only the first Theme row is read; an empty Theme table makes this index throw,
                // and the catch below then returns false.
                if (themeDataset.Theme.Rows[0] is ThemeDataset.ThemeRow themeRow)
                {
                    tempo = themeRow.Tempo;
                    actionDuration = (double)themeRow.ActionDuration;
                }

                // The filter and sort keep only this zone's rows, in ascending ActionID order, so
                // actions are appended in that order. Nothing is cleared first, so items already
                // in the collection stay.
                DataRow[] rows = themeDataset.Actions.Select("ZoneID = " + zoneId, "ActionID ASC");

                foreach (ThemeDataset.ActionsRow row in rows)
                {
                    byte A;
                    byte R;
                    byte G;
                    byte B;
                    // The stored color string is split into ARGB bytes; the same four locals are
                    // reused for Color2 below.
                    Utils.GetColorComponents(row.Color1, out A, out R, out G, out B);
                    Color color1 = Color.FromArgb(A, R, G, B);

                    Utils.GetColorComponents(row.Color2, out A, out R, out G, out B);
                    Color color2 = Color.FromArgb(A, R, G, B);

                    Add(new Action(row.ActionID, (ActionEnum)row.ActionTypeID, color1, color2, tempo, actionDuration, (DurationEnum)row.Duration));
                }

                result = true;
            }
            catch (Exception ex)
            {
                // On failure the error is shown with the upper-cased product name as title, and
                // false is returned. Actions added before the failure stay in the collection.
                GarriVel.Tools.MsgBox.Show(ApplicationSettings.ProductName.ToUpper(), ex.Message);
            }

            return result;
        }

        public bool CopyToDataset(ThemeDataset themeDataset, int zoneId)
        {
            bool result = false;

            try
            {
                foreach (Action action in this)
                {
                    // New rows are added beside any the table already holds for this zone, so
                    // calling this twice adds the actions twice. ActionID, tempo and action
                    // duration are not written here.
                    ThemeDataset.ActionsRow actionRow = (ThemeDataset.ActionsRow)themeDataset.Actions.NewRow();

                    actionRow.ActionTypeID = (byte)action.Type;
                    actionRow.ZoneID = zoneId;
                    // A WPF Color formats as "#AARRGGBB", e.g. "#FFFF0000" for opaque red, which
                    // is the string LoadFromDataset parses back.
                    actionRow.Color1 = action.Color1.ToString();
                    actionRow.Color2 = action.Color2.ToString();
                    actionRow.Duration = (byte)action.Duration;

                    themeDataset.Actions.Rows.Add(actionRow);
                }

                result = true;
            }
            catch (Exception ex)
            {
                GarriVel.Tools.MsgBox.Show(ApplicationSettings.ProductName.ToUpper(), ex.Message);
            }

            return result;
        }

        public void ReCalculateFramesTimes(int newThemeTempo, double actionDuration)
        {
            foreach (Action action in this)
            {
                action.ReCalculateFramesTimes(newThemeTempo, actionDuration);
            }
        }
    }
}
