using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using GarriVel.Tools;
using System.ComponentModel;

namespace GarriVel.AlienFX.Tools
{
    /// <summary>
    /// One lighting zone of a theme. It holds its groups, its ordered actions, permission flags and
    /// a loop setting. It raises PropertyChanged for bound views.
    /// </summary>
    public class Zone : INotifyPropertyChanged
    {
        private int _zoneID;
        private int _id;    // This is the Zone Mask Decimal Value

        private string _name;

        // Define if this Zone will loop - are we showing just one iteration of this zone or
        // are we going to loop it over and over.
        private bool _loop;

        // Define if this Zone can have actions added to it, changed or removed.

        private bool _fixed;

        // This contains the total list of lits associated with this zone.
        private readonly Groups groups = new Groups();

        // This is the list of actions assossiated with this zone, which are to be played
        private readonly Actions _actions = new Actions();

        // flags
        private int _flagsUsedForReplication = 0x7F;

        public int ZoneID
        {
            get { return _zoneID; }
        }

        public int ID
        {
            get { return _id; }
        }

        public string Name
        {
            get { return _name; }
            set
            {
                // PropertyChanged is raised only when the value really changes.
                if (_name == value) return;
                _name = value; OnPropertyChanged("Name");
            }
        }

        public bool Loop
        {
            get { return _loop; }
            set
            {
                if (_loop == value) return;
                _loop = value; OnPropertyChanged("Loop");
            }
        }

        public bool Fixed
        {
            get { return _fixed; }
        }

        public int FlagsUsedForReplication
        {
            get { return _flagsUsedForReplication; }
            set { _flagsUsedForReplication = value; }

        }

        /// <summary>
        /// Each Is...Allowed property below tests one ZoneFlags bit of this value.
        /// </summary>
        private int _flags = 0x7F;
        public int Flags
        {
            get { return _flags; }
            set { _flags = value; }
        }

        public bool IsColorAllowed
        {
            get { return ((_flags & (int)ZoneFlags.SetColorAllowed) != 0); }
        }

        public bool IsPulseAllowed
        {
            get { return ((_flags & (int)ZoneFlags.PulseAllowed) != 0); }
        }

        public bool IsMorphAllowed
        {
            get { return ((_flags & (int)ZoneFlags.MorphAllowed) != 0); }
        }

        public bool IsChangeLoopAllowed
        {
            get { return ((_flags & (int)ZoneFlags.ChangingLoopAllowed) != 0); }
        }

        public bool IsUpdateAllowed
        {
            get { return ((_flags & (int)ZoneFlags.UpdatingActionsAllowed) != 0); }
        }

        public bool IsRemoveAllowed
        {
            get { return ((_flags & (int)ZoneFlags.RemovingActionsAllowed) != 0); }
        }

        public bool IsAddAllowed
        {
            get { return ((_flags & (int)ZoneFlags.AddingActionsAllowed) != 0); }
        }

        public bool ForceLoopIfActionsPresent
        {
            get { return ((_flags & (int)ZoneFlags.LoopIfActionPresent) != 0); }
        }

        public Groups Groups
        {
            get { return groups; }
        }

        public Actions Actions
        {
            get { return _actions; }
        }

        public Action FirstAction
        {
            get { return getFirstAction(); }
        }

        public Color PrimaryInitialColor
        {
            get { return GetPrimaryInitialColor(); }
        }

        public Color SecondaryInitialColor
        {
            get { return GetSecondaryInitialColor(); }
        }


        // Create the Zone Object with the above parameters
        public Zone(int zoneID, int id, string name, bool loop)
        {
            _zoneID = zoneID;
            _id = id;
            _name = name;
            _loop = loop;
        }

        // Create the Zone Object with the above parameters plus some others to help us create
        // the custom GUI for custom themes
        public Zone(int zoneID, int id, string name, bool loop, bool isFixed, int flags, int flagsUsedForReplication, Groups groupList)
            : this(zoneID, id, name, loop)
        {
            _fixed = isFixed;
            _flags = flags;
            _flagsUsedForReplication = flagsUsedForReplication;
            // The given group list replaces the empty default collection.
            groups = groupList;
        }


        public bool CopyToDataset(ThemeDataset themeDataset, int visualizationId)
        {
            bool result = false;
            try
            {
                ThemeDataset.ZonesRow row = (ThemeDataset.ZonesRow)themeDataset.Zones.NewRow();
                row.ID = _id;
                row.Name = _name;
                row.VisualizationID = visualizationId;
                row.Loop = _loop;
                row.Fixed = _fixed;
                row.Flags = _flags.ToString("X4");
                row.FlagsUsedForReplication = _flagsUsedForReplication.ToString("X4");

                themeDataset.Zones.Rows.Add(row);
                // ZoneID is read back only after the row is added to the table. The actions and
                // groups below are stored under that key, so they must be copied after this line.
                _zoneID = row.ZoneID;

                // Groups are copied only if the actions copied. Any exception shows a message box
                // and returns false.
                result = _actions.CopyToDataset(themeDataset, _zoneID);
                if (result)
                {
                    result = groups.CopyToDataset(themeDataset, _zoneID);
                }
            }
            catch (Exception ex)
            {
                MsgBox.Show(ApplicationSettings.ProductName.ToUpper(), ex.Message);
            }

            return result;
        }

        public bool LoadFromDataset(ThemeDataset themeDataset, int zoneID)
        {
            bool result = false;
            try
            {
                string stmt = "ZoneID = " + zoneID;
                // Exactly one matching zone row is needed. With none or with duplicates, this
                // returns false and leaves every field unchanged.
                ThemeDataset.ZonesRow[] rows = (ThemeDataset.ZonesRow[])themeDataset.Zones.Select(stmt, "ID ASC");
                if (rows == null || rows.Length != 1)
                {
                    return false;
                }
                _zoneID = zoneID;
                _id = rows[0].ID;
                _name = rows[0].Name;
                _loop = rows[0].Loop;
                _fixed = rows[0].Fixed;
                // Flags are stored as hex text, e.g. 0x7F is saved as "007F" by CopyToDataset and
                // converted back here.
                _flags = (int)Utils.ConvertHexToInt(rows[0].Flags);
                _flagsUsedForReplication = (int)Utils.ConvertHexToInt(rows[0].FlagsUsedForReplication);
                result = _actions.LoadFromDataset(themeDataset, _zoneID);
                if (result)
                {
                    result = groups.LoadFromDataset(themeDataset, _zoneID);
                }
            }
            catch (Exception ex)
            {
                MsgBox.Show(ApplicationSettings.ProductName.ToUpper(), ex.Message);
            }
            return result;
        }

        public bool HasPseudoAction()
        {
            bool result = false;
            // The increment part sets result from action i before i moves on. The !result test
            // then ends the loop at the first PlayPowerStatus action. An empty list returns false.
            for (int i = 0; i < Actions.Count && !result; result = (Actions[i].Type == ActionEnum.PlayPowerStatus), i++)
            {
            }
            return result;
        }


        public void SetPowerStatusColors(Color ACColor, Color DCColor)
        {
            foreach (Action action in _actions)
            {
                if (action.Type == ActionEnum.PlayPowerStatus)
                {
                    action.Color1 = ACColor;
                    action.Color2 = DCColor;

                    // We are going to use this color as our bind color if it's the first one in the list
                    if (_actions.IndexOf(action) == 0)
                    {
                        OnPropertyChanged("PrimaryInitialColor");
                        OnPropertyChanged("SecondaryInitialColor");
                    }
                }
            }
        }

        public void SetAlternateColors(Color ACColor, Color DCColor)
        {
            Color tmpZone;

            Color color1 = ACColor;
            Color color2 = DCColor;

            foreach (Action action in _actions)
            {
                // Colours swap after each action, so actions alternate: first (AC, DC), second
                // (DC, AC), third (AC, DC), and so on.
                action.Color1 = color1;
                action.Color2 = color2;
                tmpZone = color1;
                color1 = color2;
                color2 = tmpZone;
            }
        }

        public void UpdateColorButBlack(Color color)
        {
            // Update the primary color of the action (but not the black colors)
            foreach (Action action in _actions)
            {
                // Each colour is tested on its own, so an action keeps a black Color1 while its
                // Color2 still takes the new colour.
                if (action.Color1 != Colors.Black)
                {
                    action.Color1 = color;
                }

                if (action.Color2 != Colors.Black)
                {
                    action.Color2 = color;
                }
            }
        }

        public List<string> GetGroupNames()
        {
            List<string> result = new List<string>();
            foreach (GroupLeds group in groups)
            {
                result.Add(group.GroupID);
            }

            return result;
        }


        // The colors assigned to this zone will be the colors of the first action item
        public Color GetPrimaryInitialColor()
        {
            // With no actions the zone shows black.
            if (_actions == null || _actions.Count == 0)
            {
                return Colors.Black;
            }

            return _actions[0].Color1;
        }

        public Color GetSecondaryInitialColor()
        {
            if (_actions == null || _actions.Count == 0)
            {
                return Colors.Black;
            }

            return _actions[0].Color2;
        }

        /// <summary>
        /// Determines whether this instance has group defined in the parameter.
        /// </summary>
        /// <param name="groupID">The group ID.</param>
        /// <returns>bool - true if group exists in collection, false otherwise</returns>
        public bool HasGroup(string groupID)
        {
            // A group matches by GroupID alone, not by reference.
            return groups != null && groups.FirstOrDefault(x => x.GroupID == groupID) != null;
        }

        public void AddGroupAssociation(GroupLeds group)
        {
            // A group already in the collection is not added twice.
            if (groups == null || groups.Contains(group)) return;
            groups.Add(group);
        }

        /// <summary>
        /// Sets the colors to first action.
        /// </summary>
        /// <param name="primaryColor">Color</param>
        /// <param name="secondaryColor">Color</param>
        public void SetColorsToFirstAction(Color primaryColor, Color secondaryColor)
        {
            if (_actions == null || _actions.Count == 0)
            {
                return;
            }

            _actions[0].Color1 = primaryColor;
            _actions[0].Color2 = secondaryColor;
            OnPropertyChanged("PrimaryInitialColor");
            OnPropertyChanged("SecondaryInitialColor");
        }

        // Returns the color that should be seen at this point in time
        public Color GetColorForIteration(int iteration, out bool finished)
        {
            Color ret = Colors.Black;
            finished = false;

            int count = 0;

            // If there are no actions then it's pretty easy - it's just black
            
            if (_actions.Count == 0) return ret;

            // Count how many iterations there are in this zone ...
            foreach (Action action in _actions)
            {
                // The total of all actions' frames is one full pass through the zone.
                count += action.PreviewFrames;
            }

            // If we are past the end of the iterations and looping is off
            // then just display black and stop the playback
            if (count < iteration)
            {
                // Playback stops only when Loop is off and no PlayPowerStatus action exists. A
                // power-status action keeps the zone wrapping like a loop. An iteration equal to
                // the total frame count is not past the end: its remainder is 0, so frame 0 of the
                // first action is shown.
                if (!_loop && !HasPseudoAction())
                {
                    finished = true;
                    return ret;
                }
            }

            // Looping is on, so we just screw around with the iteration count
            int localIteration = (count != 0) ? iteration % count : 0;

            // We are going to figure out which action needs to be displayed based on this iteration number.
            // If here are 1,00 frames of preview, and this is frame 1023, then we need to play frame 23 of the next action
            // All we are going to do in this loop is add up the frame counts to figure out which action this iteration is in.
            // Once we find it, we call GetColorForIteraton on that action, which will find the color based on this information.
            count = 0;
            // Example: actions of 100 and 50 frames give a total of 150. Iteration 170 wraps to
            // 20, so the first action is asked for frame 20. Iteration 120 passes the first action
            // (100 < 120), so the second is asked for frame 20. A local iteration of exactly 100
            // stays in the first action, at frame 100. If every action has 0 frames, the local
            // iteration is 0 and the first action is used at frame 0.
            bool found = false;
            for (int i = 0; i < _actions.Count && !found; i++)
            {
                int oldCount = count;                   // Caculate what the previous frame value was, for passing into the GetColorForIteration
                count += _actions[i].PreviewFrames;
                if (count >= localIteration)            // If we have stepped past the iteration, we are in the right spot (this one hits when count == iteration as well)
                {
                    found = true;
                    ret = _actions[i].GetColorForIteration(localIteration - oldCount);
                }
            }

            return ret;
        }

        // Gets the first action for this zone, for use in naming the zone.
        private Action getFirstAction()
        {
            if (_actions == null || _actions.Count == 0)
            {
                return null;
            }

            return _actions[0];
        }

        // Sets the first action to a new type, for use in selection changing types.
        public void SetFirstActionTypeInSelectedZones(ActionEnum type)
        {
            // With no actions there is nothing to change and no notification is raised.
            if (_actions == null || _actions.Count == 0)
            {
                return;
            }

            _actions[0].Type = type;
            OnPropertyChanged("FirstAction");
        }

        #region INotifyPropertyChanged Members
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion INotifyPropertyChanged Members
    }
}
