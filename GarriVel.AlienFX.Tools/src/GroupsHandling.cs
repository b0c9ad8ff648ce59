/*
 * Models named LED groups and turns them into device reports. GroupLeds and Groups read groups,
 * their LEDs and their zone links from a ThemeDataset and can write zone links back, showing any
 * error in a message box and returning false. GroupPacket takes a group with its actions and
 * builds one fixed-length report per action, packing the zone, an LED bitmask and two colors, plus
 * a trailing loop report when looping is set. HotKeysManager registers one global hot key per
 * instance and uses a global atom as the key's ID.
 */
using System;
using System.Linq;
using System.Data;
using System.Windows;
using System.Windows.Media;
using System.Globalization;
using System.Collections;
using System.Collections.ObjectModel;

namespace GarriVel.AlienFX.Tools
{
    /// <summary>
    /// Base class holding a group name and its LED list; subclasses replace both fields when they
    /// load or copy a group.
    /// </summary>
    public class GroupBase
    { 
        protected string _groupName;
        protected Leds _leds;

        public string GroupName
        {
            get { return _groupName; }
        }

        public Leds Leds
        {
            get { return _leds; }
        }

        public GroupBase(string name)
        {
            _groupName = name;
            _leds = new Leds();
        }

        public bool IsEmpty()
        {
            return (_leds.Count == 0);
        }
    }

    public class GroupLeds : GroupBase
    {
        public int ID
        {
            get { return _ID; }
        }

        public string GroupID
        {
            get { return _groupID; }
        }

        private int _ID = -1;
        private string _groupID= "";

        public GroupLeds(string name) : base(name){}

        public GroupLeds(string name, int id,string groupID, Leds leds):this(name)
        {
            _ID = id;
            _groupID = groupID;
            _leds = leds;
        }

        /// <summary>
        /// Loads the group whose ID equals id, then its LEDs, matching their GroupID column against
        /// that same numeric id rather than against the string GroupID field. Returns false with no
        /// message when the group row is missing. LEDs are appended to the current list, so a
        /// second load on the same object adds them again.
        /// </summary>
        public bool LoadFromDataset(ThemeDataset themeDataset, int id)
        {
            bool result = false;

            try
            {
                var filter = "ID = " + id;
                var sortOrder = "ID ASC";

                ThemeDataset.GroupsRow [] groupRows = (ThemeDataset.GroupsRow[])themeDataset.Groups.Select(filter, sortOrder);
                if (groupRows == null || groupRows.Length == 0)
                {
                    return false;
                }

                _ID = id;
                _groupID = groupRows[0].GroupID;
                _groupName = groupRows[0].Name;

                
                filter = "GroupID = " + id;
                sortOrder = "LedID ASC";

                ThemeDataset.LedsRow[] ledRows = (ThemeDataset.LedsRow[])themeDataset.Leds.Select(filter, sortOrder);

                foreach (ThemeDataset.LedsRow row in ledRows){
                    _leds.Add(new Led(row.Name, row.LedID, row.Description));
                }

                result = true;
            }
            catch (Exception ex)
            {
                GarriVel.Tools.MsgBox.Show(ApplicationSettings.ProductName.ToUpper(), ex.Message);
            }

            return result;
        }
    }

    public class GroupPacket
    {
        public enum ActionEnum : byte {Morph = 1, Pulse = 2, SetColor = 3, Loop =  4, PlayPowerStatus = 0x0F}
        public enum DurationEnum: byte {Short = 0x00, Long = 0x01}

        public ArrayList GroupActionsInfoCommands
        {
            get { return _GroupActionsInfoCommands; }
        }

        /// <summary>
        /// Every report is nine bytes: byte 0 is zero, byte 1 holds the action, byte 2 the zone
        /// plus the duration flag, bytes 3 to 5 the LED mask and bytes 6 to 8 the colors.
        /// </summary>
        private uint REPORT_LENGTH = 9;
        private ArrayList _GroupActionsInfoCommands = new ArrayList();

        /// <summary>
        /// Rejects a null or empty group, and a group without actions, with GroupPacketException;
        /// otherwise it emits one report per action in the order of the Actions array.
        /// </summary>
        public GroupPacket(PacketData ledsGroup)

        {
            if (ledsGroup == null || ledsGroup.IsEmpty())
            {
                string error = Properties.Resources.InvalidGroupError;
                throw new GroupPacketException(error);
            }

            if (ledsGroup.Actions == null || ledsGroup.Actions.Length <= 0)
            {
                string error = Properties.Resources.MissingActionsError;
                throw new GroupPacketException(error);
            }
            
            var ledsInfo = new byte[3];
            FillLedsBytes(ledsInfo, ledsGroup);
 
            byte[] infoCommand;

            foreach (ThemeDataset.ActionsRow actionRow in ledsGroup.Actions)
            {
                infoCommand = new byte[REPORT_LENGTH];
                infoCommand[0] = 0x00;
                infoCommand[2] = (byte)ledsGroup.ZoneID;
                infoCommand[3] = ledsInfo[0];
                infoCommand[4] = ledsInfo[1];
                infoCommand[5] = ledsInfo[2];
                FillActionsBytes(infoCommand, actionRow);
                GroupActionsInfoCommands.Add(infoCommand);
            }

            // A looping group gets a closing report whose action byte is Loop and whose other
            // bytes are all zero.
            if (ledsGroup.Loop)
            {
                var loopInfoCommand = CreateLoopInfoCommand();
                loopInfoCommand[2] = 0;
                GroupActionsInfoCommands.Add(loopInfoCommand);
            } 
        }

        /// <summary>
        /// Sets one bit per LED ID and splits the result over three bytes, high to low. For
        /// example, LEDs 0 and 9 give 0x201, which becomes 0x00, 0x02, 0x01. Only bits 0 to 19
        /// survive the masks, so IDs 20 to 31 do not appear in the report.
        /// </summary>
        private void FillLedsBytes(byte[] ledsInfo, PacketData ledsGroup)
        {
            int ledsByte = 0;
            if (ledsGroup == null || ledsGroup.IsEmpty())
            {
                string error = Properties.Resources.MissingLedsError;
                throw new GroupPacketException(error);
            }
            //led ids are 0 based so we need to shift 1 bit to add each of them
            foreach (Led led in ledsGroup.Leds)
            {
                ledsByte |= (1 << led.LedID);
            }

            ledsInfo[0] = (byte)((ledsByte & 0x0F0000) >> 16);
            ledsInfo[1] = (byte)((ledsByte & 0x00FF00) >> 8);
            ledsInfo[2] = (byte)((ledsByte & 0x0000FF));
        }

        private long ConvertHexToInt(string hexNumber)
        {
            return long.Parse(hexNumber, NumberStyles.HexNumber);
        }

        /// <summary>
        /// Removes '#', parses the rest as hex and splits it into alpha, red, green and blue bytes.
        /// For #FF336699 that gives a 0xFF, r 0x33, g 0x66 and b 0x99; a six-digit value such as
        /// 336699 gives an alpha of 0.
        /// </summary>
        private static void GetColorComponents(string hexNumber, out byte a,out byte r, out byte g, out byte b)
        {
            int num = int.Parse(hexNumber.Replace("#", ""), NumberStyles.HexNumber);

            a = (byte)((num & 0xFF000000L) >> 24);
            r = (byte)((num & 0xFF0000) >> 16);
            g = (byte)((num & 0xFF00) >> 8);
            b = (byte)(num & 0xFF);
        }

        private void FillActionsBytes(byte[] InfoCommand, ThemeDataset.ActionsRow actionRow)
        {
            if (null == actionRow) return;

            InfoCommand[1] = (byte)actionRow.ActionTypeID;
            // The long-duration flag is ORed into the top bit of byte 2, on top of the zone ID
            // already stored there.
            InfoCommand[2] |= (byte)(actionRow.Duration == (int)DurationEnum.Long ? 0x80 : 0x00);

            byte a, r, g, b = 0;
            GetColorComponents(actionRow.Color1, out a, out r, out g, out b);
            var color1 = Color.FromArgb(a, r, g, b);

            GetColorComponents(actionRow.Color2, out a, out r, out g, out b);
            var color2 = Color.FromArgb(a, r, g, b);

            // Packs both colors at four bits per channel, keeping only the high nibble of each, so
            // six nibbles fit into three bytes: R1 G1, B1 R2, G2 B2. With color1 0x336699 and
            // color2 0xCCDDEE the bytes are 0x36, 0x9C and 0xDE; alpha is dropped.
            InfoCommand[6] = (byte)(color1.R & 0xF0);
            InfoCommand[6] |= (byte)((color1.G & 0xF0) >> 4);
            InfoCommand[7] = (byte)(color1.B & 0xF0);
            InfoCommand[7] |= (byte)((color2.R & 0xF0) >> 4);
            InfoCommand[8] = (byte)(color2.G & 0xF0);
            InfoCommand[8] |= (byte)((color2.B & 0xF0) >> 4);
        }

        private byte[] CreateLoopInfoCommand()
        {
            byte[] infoCommand = new byte[REPORT_LENGTH];
            infoCommand[0] = 0x00;
            infoCommand[1] = (byte)ActionEnum.Loop;

            return infoCommand;
        }
    }

    /// <summary>
    /// Carries its text in CustomMessage; the base Exception message is not set from it, so
    /// handlers read CustomMessage.
    /// </summary>
    public class GroupPacketException : Exception
    {
        public string CustomMessage = String.Empty;
        public GroupPacketException(string str)
        {
            CustomMessage = str;
        }
    }

    public class Groups : ObservableCollection<GroupLeds>
    {
        /// <summary>
        /// Case-insensitive lookup by group name that returns the first match, or null when none
        /// matches.
        /// </summary>
        public GroupLeds this[string name]
        {
            get
            {
                foreach (GroupLeds group in this)
                {
                    if (group.GroupName.ToLower() == name.ToLower()){
                        return (group);
                    }
                }
                
                return null;
            }
        }

        /// <summary>
        /// Adds one ZonesGroups row per group, linking the group's numeric ID to zoneID; group rows
        /// and LED rows are not written. On an exception, rows already added stay in the table, the
        /// message is shown and false is returned.
        /// </summary>
        public bool CopyToDataset(ThemeDataset themeDataset, int zoneID)
        {
            bool result = false;

            try
            {
                foreach(GroupLeds group in this)
                {
                    var row = (ThemeDataset.ZonesGroupsRow)themeDataset.ZonesGroups.NewRow();
                    row.GroupID = group.ID;
                    row.ZoneID = zoneID;

                    themeDataset.ZonesGroups.Rows.Add(row);
                }

                result = true;
            }
            catch (Exception ex)
            {
                GarriVel.Tools.MsgBox.Show(ApplicationSettings.ProductName.ToUpper(), ex.Message);
            }

            return result;
        }

        /// <summary>
        /// Loads every group linked to zoneId in ascending GroupID order and appends only those
        /// that load and have at least one LED. Existing entries are kept, and an empty zone still
        /// returns true.
        /// </summary>
        public bool LoadFromDataset(ThemeDataset themeDataset, int zoneId)
        {
            bool result = false;

            try
            { 
                string filter = "ZoneID = " + zoneId;
                ThemeDataset.ZonesGroupsRow [] zoneGroupRows = (ThemeDataset.ZonesGroupsRow[])themeDataset.ZonesGroups.Select(filter, "GroupID ASC");

                foreach (ThemeDataset.ZonesGroupsRow row in zoneGroupRows)
                {
                    var group = new GroupLeds("");
                    bool validGroup = group.LoadFromDataset(themeDataset, row.GroupID);

                    if (validGroup && !group.IsEmpty())
                    {
                       Add(group);
                    }
                }

                result = true;
            }
            catch (Exception ex)
            {
                GarriVel.Tools.MsgBox.Show(ApplicationSettings.ProductName.ToUpper(), ex.Message);
            }

            return result;
        }



        /// <summary>
        /// Deep copy: each group is rebuilt with the same name, ID and GroupID and a cloned LED
        /// list, so edits to the copied LEDs or lists leave the source alone.
        /// </summary>
        public Groups Clone()
        {
            var result = new Groups();

            this.ToList().ForEach(group => addGroup(group, result));

            return result;
        }

        private void addGroup(GroupLeds group, Groups result)
        {
            var newGroup = new GroupLeds(group.GroupName, group.ID, group.GroupID, group.Leds.Clone());
            result.Add(newGroup);
        }
    }

    /// <summary>
    /// Registers one global hot key for a window handle, identified by an atom made from the
    /// creating thread's ID and a name; that window then receives WM_HOTKEY with the atom as its
    /// ID.
    /// </summary>
    public class HotKeysManager
    {
        #region hot key constants declaration
        
        //this is for the hot key to work
        [System.Runtime.InteropServices.DllImport("user32", SetLastError = true)]
        private static extern int RegisterHotKey(IntPtr hwnd, int id, int modifiers, int keyCode);
        [System.Runtime.InteropServices.DllImport("user32",SetLastError= true)]
        private static extern int UnregisterHotKey(IntPtr hwnd, int id);
        [System.Runtime.InteropServices.DllImport("kernel32", SetLastError = true)]
        private static extern short GlobalAddAtom(string lpString);
        [System.Runtime.InteropServices.DllImport("kernel32", SetLastError = true)]
        private static extern short GlobalDeleteAtom(short nAtom);

        public const int WM_HOTKEY = 0x0312;
        #endregion


        IntPtr _handle = IntPtr.Zero;
        string _name = "";
        short _hotkeyID;
        
        #region construction

        public HotKeysManager(IntPtr handle, string name)
        {
            _handle = handle;
            _name = name;

            // For example, managed thread 10 and the name Toggle give the atom name
            // 0000000AToggle. A zero return means the atom was not created, which is only logged.
            string atomName = System.Threading.Thread.CurrentThread.ManagedThreadId.ToString("X8") + _name;
            _hotkeyID = GlobalAddAtom(atomName);
            if (_hotkeyID == 0)
            {
                LogManager.Log(LogLevel.Fail, "RegisterGlobalHotKey", System.Runtime.InteropServices.Marshal.GetLastWin32Error().ToString());
            }
        }

        #endregion

        /// <summary>
        /// Does nothing when there is no atom or keyCode is 0. If RegisterHotKey fails, the error
        /// is logged and UnregisterGlobalHotKey deletes the atom and zeroes the ID, so later calls
        /// on this instance return early.
        /// </summary>
        public void RegisterGlobalHotKey(int keyCode, int modifiers)
        {
            
            try
            {
                if (_hotkeyID == 0 || keyCode == 0)
                {
                    return; //the atom was not created so no need to register the hotkey
                }

                if(RegisterHotKey(_handle, _hotkeyID, modifiers, keyCode) == 0)
                { LogManager.Log(LogLevel.Fail, "RegisterGlobalHotKey", System.Runtime.InteropServices.Marshal.GetLastWin32Error().ToString()); UnregisterGlobalHotKey(); }
                
            }
            catch (Exception ex) { LogManager.Log(LogLevel.Fail, "RegisterGlobalHotKey", ex.Message); }

        }

        /// <summary>
        /// Unregisters the key and deletes the atom, then zeroes the ID so that a repeat call does
        /// nothing.
        /// </summary>
        public void UnregisterGlobalHotKey()
        {
            if (_hotkeyID != 0) // if the hotkey has been registered, then we need to unregister it
            {
                UnregisterHotKey(_handle, _hotkeyID);
                GlobalDeleteAtom(_hotkeyID);
                _hotkeyID = 0;
                
            }
        }
    }
}
