/*
 * Keeps the ordered list of Actions for one zone and moves it to and from a ThemeDataset.
 * LoadFromDataset reads the tempo from the first Theme row and selects that zone's action rows by
 * ActionID. It turns each stored colour value into a Color and appends one Action per row.
 * CopyToDataset goes the other way and adds a new Actions row for each item. Both methods show
 * errors in a message box and return false instead of throwing.
 */
using System.Collections.ObjectModel;
using System.Data;
using System.Windows.Media;
using GarriVel.Tools;

namespace GarriVel.AlienFX.Tools
{
    public class Actions : ObservableCollection<Action>
    {
        #region Methods
        public bool LoadFromDataset(ThemeDataset themeDataset, int zoneId)
        {
            bool res = false;
            try
            {
                // Every action shares the tempo of the first Theme row; an empty Theme table
                // throws here and is reported below.
                int tempo = (themeDataset.Theme.Rows[0] as ThemeDataset.ThemeRow).Tempo;
                string filter = "ZoneID = " + zoneId;
                // Ascending ActionID order makes the collection order follow the stored ids.
                ThemeDataset.ActionsRow[] actionRows = (ThemeDataset.ActionsRow[])themeDataset.Actions.Select(filter, "ActionID ASC");

                byte a, r, g, b;
                Color color1, color2;
                foreach (ThemeDataset.ActionsRow actionRow in actionRows)
                {
                    Utils.GetColorComponents(actionRow.Color1, out a, out r, out g, out b);
                    color1 = Color.FromArgb(a, r, g, b);

                    Utils.GetColorComponents(actionRow.Color2, out a, out r, out g, out b);
                    color2 = Color.FromArgb(a, r, g, b);

                    // Items are appended without clearing the collection, so loading twice leaves
                    // duplicates.
                    Add(new Action(actionRow.ActionID, (ActionEnum)actionRow.ActionTypeID, color1, color2, tempo, (DurationEnum)actionRow.Duration));
                }
                res = true;
            }
            catch (System.Exception ex)
            {
                // Actions appended before the exception stay in the collection.
                MsgBox.Show(ApplicationSettings.ProductName.ToUpper(), ex.Message);
            }

            return res;
        }

        public bool CopyToDataset(ThemeDataset themeDataset, int zoneId)
        {
            bool res = false;
            try
            {
                ThemeDataset.ActionsRow rActions;

                foreach (Action action in this)
                {
                    // Rows are only added: ActionID is not set here and the zone's existing rows
                    // are not removed.
                    rActions = (ThemeDataset.ActionsRow)themeDataset.Actions.NewRow();
                    rActions.ActionTypeID = (byte) action.Type;
                    rActions.ZoneID = zoneId;
                    // WPF's Color.ToString writes the colour as hex text with alpha first.
                    rActions.Color1 = action.Color1.ToString();
                    rActions.Color2 = action.Color2.ToString();
                    rActions.Duration = (byte)action.Duration;
                    themeDataset.Actions.Rows.Add(rActions);
                }
                res = true;
            }
            catch (System.Exception ex)
            {
                MsgBox.Show(ApplicationSettings.ProductName.ToUpper(), ex.Message);
            }

            return res;
        }

        public void ReCalculateFramesTimes(int newThemeTempo)
        {
            // Passes the new tempo to every action so all frame counts stay consistent with the
            // theme.
            foreach (Action action in this) action.ReCalculateFramesTimes(newThemeTempo);
        }
        #endregion

    }
}
