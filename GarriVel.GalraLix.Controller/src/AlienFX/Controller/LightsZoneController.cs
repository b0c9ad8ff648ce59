/*
 * Drives the lighting of every present lighting device from the active theme. It builds one packet
 * set per product ID, plus a mask of excluded LEDs, from the visualization manager's list and
 * sends it through CommunicationService. Init must run before most members, because it creates the
 * event and visualization managers that nearly everything here reads. Refreshes from the
 * visualization manager and focus changes handled by a low-priority worker thread both end in
 * updateLightsEffects, which rebuilds and sends the packets while holding _syncObject. Device
 * changes ask the visualization manager to refresh, and EventManager events are raised again to
 * this class's subscribers.
 */
namespace GarriVel.AlienFX.Controller
{
using System.Linq;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using GarriVel.AlienFX.Communication;
using GarriVel.AlienFX.DeviceDiscovery;
using GarriVel.AlienFX.Tools;
using GarriVel.AlienFX.Tools.Classes;
using GarriVel.MasterIOBoard.Communication;
using GarriVel.Tools;

/// <summary>
/// Idle is the state between updates and Working is the state while packets are rebuilt and sent.
/// Disabling is set after a failed update while the focus queue is cleared, and updateLightsEffects
/// returns at once while it holds.
/// </summary>
internal enum LightsZoneControllerMode {Idle, Working, Disabling}
public class LightsZoneController : IDisposable {
    public string ActiveTheme {
        get {
            return _visualizationManager.ActiveTheme;
        }
    }

    /// <summary>
    /// Read from the theme on each access, and passed into every VisualizationData this class
    /// creates.
    /// </summary>
    public virtual int Tempo {
        get {
            return _visualizationManager.GetThemeTempo();
        }
    }

    private LightsZoneControllerMode _updatingEffects;
    private EventManager _eventManager;
    private VisualizationManager _visualizationManager;
    /// <summary>
    /// Keyed by device product ID and rebuilt from scratch by setPackets, so entries reflect only
    /// the latest visualization list.
    /// </summary>
    private Dictionary<string, Packets> _packets;
    /// <summary>
    /// Per product ID, a bit mask with bit n set for LED ID n in a passive zone; it is passed to
    /// the packet converter when sending the current visualization.
    /// </summary>
    private Dictionary<string, int> _excludedLEDs;
    /// <summary>
    /// True only during Init's first update, so that update builds packets but sends nothing to the
    /// devices.
    /// </summary>
    private bool _initializing;
    private readonly Thread _threadUpdateApp;
    private readonly AlienFXDeviceRepository deviceRepository;
    /// <summary>
    /// Cleared at the start of each send batch and OR-ed by SetVisualization, so it ends true if
    /// any device in the batch accepted data.
    /// </summary>
    private bool wasSuccessfulLastConnectionAttempt;

    public CommunicationService CommunicationService {
        get;
        set;
    }

    public bool ActiveThemeIsBasicTheme {
        get {
            return _visualizationManager.GetThemeMode() == WorkingMode.Basic;
        }
    }

    public bool IsChassisPresent {
        get {
            return deviceRepository.ChassisDevice != null;
        }
    }

    public int MinimumBrightness {
        get {
            return getMinimumBrightness();
        }
    }

    /// <summary>
    /// Requires a chassis device; it reads deviceRepository.ChassisDevice without checking
    /// IsChassisPresent first.
    /// </summary>
    private int getMinimumBrightness() {
        ModelSettings settings = new ModelSettings(deviceRepository.ChassisDevice.Model);
        return settings.MinimumBrightness;
    }

    /// <summary>
    /// Returns 0 when no chassis device is present; the text property below returns an empty string
    /// in the same case.
    /// </summary>
    public int GoDarkShortcutKeyCode {
        get {
            if (!IsChassisPresent) {
                return 0;
            }

            ModelSettings settings = new ModelSettings(deviceRepository.ChassisDevice.Model);

            return settings.GoDarkShortcutKeyCode;
        }
    }

    public string GoDarkShortcutText {
        get {
            if (!IsChassisPresent) {
                return "";
            }

            ModelSettings settings = new ModelSettings(deviceRepository.ChassisDevice.Model);

            return settings.GoDarkShortcutText;
        }
    }

    public event OnNewEmailEventHandler NewEmail;
    public event OnNewEmailEventHandler NoEmails;
    public event RefreshControllerStatusHandler RefreshControllerStatus;
    public event LightsUpdatedEventHandler LightsUpdated;
    public event Action<bool> SetGoDarkStatus;

    /// <summary>
    /// Captures the lost and gained application names at enqueue time, so the worker sees the pair
    /// as it was at that focus change.
    /// </summary>
    private class UpdateAppParameter {
        public readonly string LostFocus = "";
        public readonly string GotFocus = "";

        public UpdateAppParameter(string lostFocus, string gotFocus) {
            LostFocus = lostFocus;
            GotFocus = gotFocus;
        }
    }

    private string _lostFocusApplicationName = "";
    private string _gotFocusApplicationName = "";
    private readonly Queue<UpdateAppParameter> _appQueue = new Queue<UpdateAppParameter>();
    /// <summary>
    /// The worker thread blocks on this while the queue is empty. Because it is an AutoResetEvent,
    /// a Set that comes before WaitOne is kept, and the next wait returns at once.
    /// </summary>
    private readonly AutoResetEvent _threadUpdateAppWait = new AutoResetEvent(false);
    /// <summary>
    /// Cleared by Dispose so the worker loop ends after its next wake-up.
    /// </summary>
    private bool _continueRunning = true;

    /// <summary>
    /// Serializes packet rebuilding and sending between the focus worker thread and the public
    /// callers.
    /// </summary>
    private readonly object _syncObject = new object();

    /// <summary>
    /// The worker starts before Init. With an empty queue it waits on the event, so it touches
    /// _visualizationManager only after a focus change is queued.
    /// </summary>
    public LightsZoneController() {
        _threadUpdateApp = new Thread(updateActiveApplication) {
            Priority = ThreadPriority.Lowest
        };

        _threadUpdateAppWait.Reset();
        _threadUpdateApp.Start();

        CommunicationService = GarriVel.AlienFX.Tools.Classes.ObjectFactory.NewCommunicationService();

        deviceRepository = GarriVel.AlienFX.Tools.Classes.ObjectFactory.NewAlienFXDeviceRepository();
        // Both repository events lead to the same refresh of the active theme.
        deviceRepository.DevicesChanged += deviceRepositoryDevicesChanged;
        deviceRepository.DevicesAddedRemoved += deviceRepositoryDevicesChanged;
    }

    #region IDisposable Members
    /// <summary>
    /// Clearing the flag and then signaling the event wakes the worker, so it can see the flag and
    /// leave its loop. Any exception is shown in a message box rather than thrown to the caller.
    /// </summary>
    public void Dispose() {
        try {
            _continueRunning = false;
            _threadUpdateAppWait.Set();

            ((IDisposable) deviceRepository).Dispose();
            ((IDisposable) CommunicationService).Dispose();
            EventManager.StopMonitoringEMail();
            if (_eventManager != null) {
                _eventManager.StopMonitoring();
            }

            GC.SuppressFinalize(this);
        } catch (Exception err) {
            MsgBox.Show(ApplicationSettings.ProductName.ToUpper(), err.Message);
        }
    }
    #endregion

    /// <summary>
    /// Subscribes to the event manager before the visualization manager is built on it. It then
    /// runs one Default update while _initializing is true, which fills _packets without sending.
    /// </summary>
    internal void Init() {
        _initializing = true;
        _eventManager = new EventManager();
        _eventManager.NewEmail += eventManager_NewEmail;
        _eventManager.NoEmails += eventManager_NoEmails;
        _eventManager.RefreshControllerStatus += eventManager_RefreshControllerStatus;
        _eventManager.SetGoDarkStatus += eventManager_SetGoDarkStatus;

        _visualizationManager = new VisualizationManager(_eventManager);
        _visualizationManager.RefreshVisualizationHandler += updateLightsEffects;
        // default
        updateLightsEffects(VisEventType.Default);
        _initializing = false;
    }

    /// <summary>
    /// Rebuilds the packets under the lock. For Default events it then writes fixed visualizations
    /// to EEPROM and, only if that succeeds, sends the current visualization. Lightmap events from
    /// the focus worker skip the EEPROM step and the LightsUpdated event.
    /// </summary>
    private void updateLightsEffects(VisEventType eventType) {
        if (_updatingEffects == LightsZoneControllerMode.Disabling) {
            return;
        }

        bool successful = true;
        lock (_syncObject) {
            try {
                _updatingEffects = LightsZoneControllerMode.Working;

                //Make the packets with the visualizations       
                setPackets();

                if (!_initializing) {
                    if (eventType == VisEventType.Default) {
                        successful = updateFixedVisualizations();
                    }

                    if (successful) {
                        successful = SendCurrentVisualization();
                    }

                    // LightsUpdated is raised for every Default event that gets here, whether or
                    // not the send succeeded.
                    if (eventType == VisEventType.Default) {
                        if (LightsUpdated != null) {
                            LightsUpdated();
                        }
                    }
                }
            } catch (Exception e) {
                // After an exception, successful keeps the value it had when the exception was
                // thrown, which decides whether the failure path below runs.
                LogManager.Log(LogLevel.warning, "UpdateLightEffects", e.Message + " " + DateTime.Now);
            }
        }

        // A failed send drops all pending focus changes; the mode then returns to Idle so later
        // updates run again.
        if (!successful) {
            _updatingEffects = LightsZoneControllerMode.Disabling;
            setDisableStatus();
        }

        _updatingEffects = LightsZoneControllerMode.Idle;
    }

    /// <summary>
    /// Returns true when the device's colors cannot be read, so the EEPROM write goes ahead.
    /// Returns false when there are no default values for this product, so the write is skipped.
    /// </summary>
    private bool lightsAreDifferentFromDefault(string productID) {
        if (!CommunicationService.CanReadLigthsColors(productID)) {
            return true;
        }

        var visualizations = _visualizationManager.LookUpVisualization(VisualizationType.DefaultValues, "");
        if (visualizations == null) {
            return false;
        }

        var lightsByIndex = new List<uint>();
        var visualization = visualizations.Find(x => x.PID == productID);
        if (visualization == null) {
            return false;
        }

        // Builds a flat list of pairs of LED ID and zone color, using the first action row of each
        // zone; each zone must have at least one action.
        foreach (ThemeDataset.ZonesRow row in visualization.Row.GetZonesRows()) {
            foreach (ThemeDataset.ZonesGroupsRow zgr in row.GetZonesGroupsRows()) {
                foreach (ThemeDataset.LedsRow led in zgr.GroupsRow.GetLedsRows()) {
                    lightsByIndex.Add((uint) led.LedID);
                    lightsByIndex.Add(getColorUintFromColorString(row.GetActionsRows()[0].Color1.Replace("#", "")));
                }
            }
        }

        // An empty list counts as different, so a device with no LEDs in its defaults is still
        // written.
        return lightsByIndex.Count == 0 || !CommunicationService.LigthsAreEqualTo(productID, lightsByIndex);
    }

    /// <summary>
    /// Keeps alpha whole and only the high nibble of red, green and blue. For example, components
    /// a=0xFF, r=0x12, g=0xAB, b=0x34 give 0xFF10A030.
    /// </summary>
    private uint getColorUintFromColorString(string color) {
        byte a, r, g, b;
        Utils.GetColorComponents(color, out a, out r, out g, out b);
        return ((uint) a << 24 | (uint) ((r) & 0xF0) << 16 | (uint) ((g) & 0xF0) << 8 | (uint) ((b) & 0xF0));
    }

    /// <summary>
    /// OR-ed across present devices, so one success gives true. With no present devices it returns
    /// false, and updateLightsEffects then takes the failure path.
    /// </summary>
    private bool updateFixedVisualizations() {
        bool result = false;
        getAllConnectedDevices().ForEach(device => result |= updateFixedVisualizations(device.ProductId));
        return result;
    }

    /// <summary>
    /// Returns true without writing when the device already shows its defaults. Otherwise each
    /// theme visualization with a positive Token for this product is written to, or cleared from,
    /// the EEPROM slot given by the Token cast to byte, and the loop stops at the first failure.
    /// </summary>
    private bool updateFixedVisualizations(string productID) {
        if (!lightsAreDifferentFromDefault(productID)) {
            return true;
        }

        bool successful = true;
        foreach (VisualizationItem visualization in _visualizationManager.GetVisualizationsFromTheme()) {
            if (visualization.Token > 0 && visualization.PID == productID) {
                successful = _visualizationManager.IsVisualizationDefined(visualization) ? sendVisualizationToEEprom(productID, visualization) :
                          clearVisualizationInEEprom(productID, (byte) visualization.Token);
                if (!successful) {
                    break;
                }
            }
        }

        return successful;
    }

    /// <summary>
    /// The dictionaries are reused after the first call and cleared rather than replaced.
    /// </summary>
    private void setPackets() {
        if (_packets != null) {
            _packets.Clear();
            _excludedLEDs.Clear();
        } else {
            _packets = new Dictionary<string, Packets>();
            _excludedLEDs = new Dictionary<string, int>();
        }

        ArrayList visList = _visualizationManager.GetVisualizationList();

        LogManager.Log(LogLevel.debug, "SetPackets", "about to start AccessingLedsInfo OnWait" + DateTime.Now);
        // Holds the list's monitor while iterating, so other code that locks the same list cannot
        // change it during the loop.
        Monitor.Enter(visList);
        LogManager.Log(LogLevel.debug, "SetPackets", "AccessingLedsInfo OnWait" + DateTime.Now);

        foreach (VisualizationItem visualization in visList) {
            setVisualization(visualization, _packets, _excludedLEDs);
        }

        Monitor.Exit(visList);
        LogManager.Log(LogLevel.debug, "SetPackets", "AccessingLedsInfo Released" + DateTime.Now);
    }

    /// <summary>
    /// Creates the entry for a new product ID. The excluded mask is then replaced, not merged, by
    /// each visualization's result, so the last visualization for a product sets its mask.
    /// </summary>
    private void setVisualization(VisualizationItem visualization, Dictionary<string, Packets> packetList, Dictionary<string, int> excludedLEDs) {
        if (!packetList.ContainsKey(visualization.PID)) {
            packetList.Add(visualization.PID, new Packets());
            excludedLEDs.Add(visualization.PID, 0);
        }

        excludedLEDs[visualization.PID] = setVisualization(visualization, packetList[visualization.PID]);
    }

    // Filling the visualizationbase with all the information about the zones, ledsGroups, groups, leds, delays and colors
    private int setVisualization(VisualizationItem visualization, Packets ledgroupList) {
        // Returns an empty mask for a missing visualization or row and adds no packets.
        if (visualization == null || visualization.Row == null) {
            return 0;
        }

        int excludedLEDs = 0;

        try {
            LogManager.Log(LogLevel.debug, "SetVisualization", "Setting Leds Info for Type:" + visualization.Type + visualization.ApplicationName + DateTime.Now);

            foreach (ThemeDataset.ZonesRow zone in visualization.Row.GetZonesRows()) {
                var zonesGroupsRows = zone.GetZonesGroupsRows();

                // A zone with no groups adds no packet and no excluded LEDs.
                if (zonesGroupsRows.Length == 0) {
                    continue;
                }

                // A passive zone sends no packet, and each of its LEDs sets its bit in the mask;
                // for example, LED IDs 0 and 3 give 0b1001, which is 9.
                if ((Utils.ConvertHexToInt(zone.Flags) & (int) ZoneFlags.PasiveZone) != 0) {
                    excludedLEDs = zonesGroupsRows.Select(zoneGroupRow => zoneGroupRow.GroupsRow.GetLedsRows()).
                      Aggregate(excludedLEDs, (mask, ledsRows) => ledsRows.Aggregate(mask, (ledMask, ledRow) => ledMask | (1 << ledRow.LedID)));

                    continue;
                }

                var actions = zone.GetActionsRows();

                // A zone with groups but no actions also adds no packet, and its LEDs are not
                // excluded.
                if (actions.Length == 0) {
                    continue;
                }
                // The group name joins the visualization and zone IDs; visualization 5 and zone 2
                // give "5_2". The LEDs added next are attached by this name.
                var currentPacket = new PacketData(string.Format("{0}_{1}", visualization.Row.VisualizationID, zone.ID), zone.ID, zone.Fixed);
                ledgroupList.Add(currentPacket);

                foreach (ThemeDataset.LedsRow led in zonesGroupsRows.SelectMany(zonesGroupRow => zonesGroupRow.GroupsRow.GetLedsRows())) {
                    ledgroupList.AddLedToPackets(new Led(led.Name, led.LedID, led.Description), currentPacket.GroupName);
                }

                // For a non-looping zone with this flag, a copy of the actions gets one extra
                // PlayPowerStatus action with zero duration and black colors. Color.Black.ToArgb
                // formatted as hex gives "#FF000000". NewRow creates a detached row, so only this
                // copy holds it.
                if ((Utils.ConvertHexToInt(zone.Flags) & (int) ZoneFlags.ExecutePseudoactionIfNoLoop) != 0 && !zone.Loop) {
                    var actionsCopy = new ThemeDataset.ActionsRow[actions.Length + 1];
                    var table = actions[0].Table as ThemeDataset.ActionsDataTable;
                    if (table != null) {
                        Array.Copy(actions, 0, actionsCopy, 0, actions.Length);
                        actionsCopy[actionsCopy.Length - 1] = (ThemeDataset.ActionsRow) table.NewRow();
                        actionsCopy[actionsCopy.Length - 1].ActionTypeID = (int) ActionEnum.PlayPowerStatus;
                        actionsCopy[actionsCopy.Length - 1].Duration = 0;
                        actionsCopy[actionsCopy.Length - 1].Color1 = "#" + Color.Black.ToArgb().ToString("X");
                        actionsCopy[actionsCopy.Length - 1].Color2 = "#" + Color.Black.ToArgb().ToString("X");
                        actionsCopy[actionsCopy.Length - 1].ZoneID = zone.ZoneID;
                        actionsCopy[actionsCopy.Length - 1].ZonesRow = zone;
                        actions = actionsCopy;
                    }
                }

                currentPacket.SetActions(actions, zone.Loop);
            }
        } catch {
            return excludedLEDs;
        }

        return excludedLEDs;
    }

    public void StopMonitoring() {
        if (_visualizationManager != null) {
            _visualizationManager.CleanVisualizations();
        }

        if (_eventManager != null) {
            _eventManager.StopMonitoringEvents();
        }
    }

    /// <summary>
    /// Does nothing until Init has created the event manager.
    /// </summary>
    public void StartMonitoring() {
        if (_eventManager == null) {
            return;
        }

        _eventManager.StartMonitoringEvents();
    }

    private void deviceRepositoryDevicesChanged() {
        EstablishThemeActive();
    }

    /// <summary>
    /// Clears the connection flag first. It returns true if any product in the dictionary accepted
    /// its data, and false for an empty dictionary.
    /// </summary>
    private bool createAndSetVisualization(ResetModifiers resetModifiers, bool overridePowerState, Dictionary<string, List<byte[]>> packets) {
        bool successful = false;
        wasSuccessfulLastConnectionAttempt = false;

        foreach (KeyValuePair<string, List<byte[]>> pair in packets) {
            VisualizationData visualizationData = CreateVisualizationData(resetModifiers, Tempo, overridePowerState, pair.Value);
            successful |= SetVisualization(pair.Key, visualizationData);
        }

        return successful;
    }

    /// <summary>
    /// The compound OR returns the batch flag rather than this call's own result. If the first
    /// device succeeds and the second fails, the second call still returns true.
    /// </summary>
    public virtual bool SetVisualization(string pid, VisualizationData visualizationData) {
        return wasSuccessfulLastConnectionAttempt |= CommunicationService.SetVisualization(pid, visualizationData);
    }

    public virtual VisualizationData CreateVisualizationData(ResetModifiers modifiers, int tempo, bool overridePowerState, List<byte[]> packets) {
        return CommunicationService.NewVisualizationData(modifiers, tempo, overridePowerState, packets);
    }

    /// <summary>
    /// getDefaultZones cleans the visualizations and rebuilds _packets once for each present
    /// device.
    /// </summary>
    private Dictionary<string, List<byte[]>> getDefaultZonesList(bool onlyFixedZones) {
        var defaultZonesList = new Dictionary<string, List<byte[]>>();
        getAllConnectedDevices().ForEach(device => getDefaultZones(device.ProductId, onlyFixedZones, defaultZonesList));
        return defaultZonesList;
    }

    private List<AlienFXCapableDevice> getAllConnectedDevices() {
        return deviceRepository.AllDevices.FindAll(device => device.IsPresent);
    }

    /// <summary>
    /// Products with no packets are left out of the result. When onlyFixedZones is set, only
    /// packets marked FixedZone are kept; the converter gets no excluded LEDs.
    /// </summary>
    private void getDefaultZones(string pid, bool onlyFixedZones, Dictionary<string, List<byte[]>> defaultZonesList) {
        _visualizationManager.CleanVisualizations();
        setPackets();

        if (!_packets.ContainsKey(pid)) {
            return;
        }

        Packets selectedpackets;
        if (onlyFixedZones) {
            selectedpackets = new Packets();
            selectedpackets.AddRange(_packets[pid].Where(iterGroup => iterGroup.FixedZone));
        } else {
            selectedpackets = _packets[pid];
        }

        defaultZonesList.Add(pid, getCommandsFromPackets(selectedpackets, false, 0));
    }

    /// <summary>
    /// Sends every zone of the rebuilt packets with ResetState; the success result is discarded.
    /// </summary>
    public void SetDefaultVisualization() {
        // The packets are rebuilt under the same lock as the focus worker's updates.
        lock (_syncObject) {
            createAndSetVisualization(ResetModifiers.ResetState, false, getDefaultZonesList(false));
        }
    }

    /// <summary>
    /// When fixed zones are included, each present device gets an empty packet list, with the
    /// converter flag set, ResetLedState, and power state override on. Otherwise the current
    /// packets are sent with non-fixed zones colored black, using ResetState.
    /// </summary>
    public bool SetBlackVisualization() {
        lock (_syncObject) {
            var blackZonesList = ApplicationSettings.IncludeFixedZonesInGoDark ? getAllEmptyCommandsFromPackets(true) : getCommandsInBlackButFixedZones();
            var resetmodifier = ApplicationSettings.IncludeFixedZonesInGoDark ? ResetModifiers.ResetLedState : ResetModifiers.ResetState;
            return createAndSetVisualization(resetmodifier, ApplicationSettings.IncludeFixedZonesInGoDark, blackZonesList);
        }
    }

    /// <summary>
    /// Returns false when the theme manager is not ready. Returns true when the visualization
    /// yields no packets, so an empty visualization counts as written.
    /// </summary>
    private bool sendVisualizationToEEprom(string productID, VisualizationItem visualization) {
        if (_visualizationManager == null || visualization == null || !_visualizationManager.HasThemeManagerInitialized()) {
            return false;
        }

        Packets defLedsGroup = getLedsGroupFor(visualization);
        if (defLedsGroup == null || defLedsGroup.Count == 0) {
            return true;
        }

        return sendVisualizationPackagesToEEprom(productID, defLedsGroup, (byte) visualization.Token);
    }

    /// <summary>
    /// Builds a separate packet set for one visualization; the excluded mask that setVisualization
    /// returns is ignored here.
    /// </summary>
    private Packets getLedsGroupFor(VisualizationItem visualizationItem) {
        if (visualizationItem == null) {
            return null;
        }

        var defLedsGroup = new Packets();

        setVisualization(visualizationItem, defLedsGroup);

        return defLedsGroup;
    }

    /// <summary>
    /// Game and ambient light slots set the converter flag; the slot byte is compared with the
    /// VisualizationType values.
    /// </summary>
    private bool sendVisualizationPackagesToEEprom(string productID, Packets defLedsGroup, byte visualizationType) {
        bool loopOnFirstZone = (visualizationType == (byte) VisualizationType.ModeGame) || (visualizationType == (byte) VisualizationType.AmbientLight);

        var visualizationData = CreateVisualizationData(ResetModifiers.ResetState, Tempo, false,
          getCommandsFromPackets(defLedsGroup, loopOnFirstZone, 0));

        return CommunicationService.WriteVisualizationToEEPROM(productID, visualizationType, visualizationData);
    }

    private bool clearVisualizationInEEprom(string productID, byte visualizationItemType) {
        return CommunicationService.ClearVisualizationInEEPROM(productID, visualizationItemType);
    }

    /// <summary>
    /// Rebuilds _packets once, then adds an entry for each present device that has packets.
    /// </summary>
    private Dictionary<string, List<byte[]>> getCommandsInBlackButFixedZones() {
        _visualizationManager.CleanVisualizations();
        setPackets();
        var blackZonesList = new Dictionary<string, List<byte[]>>();

        getAllConnectedDevices().ForEach(device => getCommandsInBlack(device.ProductId, blackZonesList));
        return blackZonesList;
    }

    /// <summary>
    /// Sets both colors on the action rows held by each non-fixed packet, so those rows stay black
    /// after the call. Fixed packets keep their colors, and all packets are sent.
    /// </summary>
    private void getCommandsInBlack(string pid, Dictionary<string, List<byte[]>> blackZonesList) {
        if (!(_packets.ContainsKey(pid))) {
            return;
        }

        Packets selectedpackets = new Packets();
        foreach (PacketData packet in _packets[pid]) {
            if (!packet.FixedZone) {
                foreach (ThemeDataset.ActionsRow row in packet.Actions) {
                    row.Color1 = row.Color2 = "#FF000000";
                }
            }

            selectedpackets.Add(packet);
        }

        blackZonesList.Add(pid, getCommandsFromPackets(selectedpackets, false, 0));
    }

    /// <summary>
    /// Clears the connection flag, then sends to each present device; the result is true if any
    /// device accepted the data.
    /// </summary>
    public virtual bool SendCurrentVisualization() {
        bool result = false;
        wasSuccessfulLastConnectionAttempt = false;
        getAllConnectedDevices().ForEach(device => result |= sendCurrentVisualization(device.ProductId, device.DeviceType));
        return result;
    }

    /// <summary>
    /// Returns false for a device with no packets. Ambient devices set the converter flag, and the
    /// product's excluded mask is passed so those LEDs are treated separately.
    /// </summary>
    private bool sendCurrentVisualization(string pid, DeviceType deviceType) {
        if (!_packets.ContainsKey(pid)) {
            return false;
        }

        bool loopOnFirstZone = deviceType == DeviceType.Ambient;
        VisualizationData visualizationData = CreateVisualizationData(ResetModifiers.ResetState, Tempo, false,
          getCommandsFromPackets(getSortedPacketsList(_packets[pid]), loopOnFirstZone, _excludedLEDs[pid]));

        return SetVisualization(pid, visualizationData);
    }

    /// <summary>
    /// True before Init, while the theme manager is not ready, or when no packets have been built
    /// yet.
    /// </summary>
    public virtual bool CannotProcessPackets() {
        if (_visualizationManager == null || !_visualizationManager.HasThemeManagerInitialized()) {
            return true;
        }

        return _packets == null || _packets.Count == 0;
    }

    /// <summary>
    /// Gives each present device an empty packet list, so the converter produces commands from the
    /// flag alone.
    /// </summary>
    private Dictionary<string, List<byte[]>> getAllEmptyCommandsFromPackets(bool turnOffUnusedLeds) {
        Dictionary<string, List<byte[]>> result = new Dictionary<string, List<byte[]>>();
        getAllConnectedDevices().ForEach(device => result.Add(device.ProductId, getCommandsFromPackets(new Packets(), turnOffUnusedLeds, 0)));
        return result;
    }

    /// <summary>
    /// A new converter is used for each call, and it receives the packets ordered by zone ID.
    /// </summary>
    private List<byte[]> getCommandsFromPackets(Packets packets, bool turnOffUnusedLeds, int excludedLED) {
        return new PacketConverter().ConvertToByteArray(getSortedPacketsList(packets), turnOffUnusedLeds, excludedLED);
    }

    /// <summary>
    /// Null sorts before any packet, and other packets sort by ZoneID; for example, zones 3, 1 and
    /// null sort as null, 1, 3.
    /// </summary>
    private int comparePacketDataByZoneID(PacketData zoneA, PacketData zoneB) {
        if (zoneA == null) {
            return zoneB == null ? 0 : -1;
        }

        return zoneB == null ? 1 : zoneA.ZoneID.CompareTo(zoneB.ZoneID);
    }

    /// <summary>
    /// Sorts a copy so the caller's list keeps its order; a null list gives an empty one.
    /// </summary>
    private Packets getSortedPacketsList(Packets list) {
        var result = new Packets();

        if (list != null) {
            result.AddRange(list);
            result.Sort(comparePacketDataByZoneID);
        }

        return result;
    }

    /// <summary>
    /// Clearing the queue under its lock stops the worker from applying focus changes queued before
    /// the failure.
    /// </summary>
    private void setDisableStatus() {
        try {
            lock (_appQueue) {
                _appQueue.Clear();
            }
            LogManager.Log(LogLevel.warning, "setDisableStatus", "Aborting SettingLights thread, not detecting USB connection");
        } catch (Exception ex) {
            LogManager.Log(LogLevel.warning, "setDisableStatus", ex.Message);
        }

    }

    /// <summary>
    /// Returns the flag left by the latest send batch, so it reflects this refresh only if the
    /// refresh led to a send.
    /// </summary>
    public bool EstablishThemeActive() {
        _visualizationManager.RefreshActiveConfiguration(false);

        return wasSuccessfulLastConnectionAttempt;
    }

    /// <summary>
    /// Repeating the current application name does nothing; the check is skipped while no
    /// application has been recorded. The names move along before the enqueue, so if the queue lock
    /// is not taken within one second, this change is lost but the stored names still advance.
    /// </summary>
    public void ProcessLostGotFocus(string gotFocusApplicationName) {
        if (_gotFocusApplicationName.Length > 0 && _gotFocusApplicationName.CompareTo(gotFocusApplicationName) == 0) {
            return;
        }


        _lostFocusApplicationName = _gotFocusApplicationName;
        _gotFocusApplicationName = gotFocusApplicationName;

        var parameter = new UpdateAppParameter(_lostFocusApplicationName, _gotFocusApplicationName);
        if (!Monitor.TryEnter(_appQueue, 1000)) {
            return;
        }

        _appQueue.Enqueue(parameter);

        Monitor.Exit(_appQueue);

        _threadUpdateAppWait.Set();
    }

    /// <summary>
    /// Reads Count without the lock and tries the lock for 100 ms, looping again if that fails. A
    /// dequeued change leads to a Lightmap update only when the visualization manager reports that
    /// it changed something.
    /// </summary>
    private void updateActiveApplication() {
        while (_continueRunning) {
            if (_appQueue.Count > 0) {
                if (Monitor.TryEnter(_appQueue, 100)) {
                    var updateAppInfo = _appQueue.Dequeue();

                    Monitor.Exit(_appQueue);

                    bool changed = _visualizationManager.UpdateApplicationFromVisList(updateAppInfo.LostFocus, updateAppInfo.GotFocus);
                    if (changed) {
                        updateLightsEffects(VisEventType.Lightmap);
                    }
                }
            } else {
                _threadUpdateAppWait.WaitOne();
            }
        }
    }

    public bool ThemeHasFixedZones() {
        return _visualizationManager.HasThemeFixedZones();
    }

    /// <summary>
    /// True if any present device's model supports going dark, and false when none is present.
    /// </summary>
    public bool SupportsGoDark() {
        bool result = false;
        getAllConnectedDevices().ForEach(device => result |= supportsGoDark(device.Model));
        return result;
    }

    private bool supportsGoDark(string model) {
        ModelSettings settings = new ModelSettings(model);
        return settings.SupportGoDark;
    }

    public void EnteringIntoS3() {
        CommunicationService.EnteringIntoS3();
    }

    public void ResumingFromS3() {
        CommunicationService.ResumingFromS3();
    }

    public bool SetDimligth(bool dimligthsonbattery, DimLigthsMode mode, int brightness) {
        return CommunicationService.SetDimligth(dimligthsonbattery, mode, brightness);
    }

    /// <summary>
    /// Requires a chassis device. A minimum brightness below 100 means the brightness can be
    /// lowered.
    /// </summary>
    public bool SupportChangeBrightness() {
        var settings = new ModelSettings(deviceRepository.ChassisDevice.Model);
        return settings.MinimumBrightness < 100;
    }

    public void PauseDevicesMonitoring() {
        deviceRepository.Pause();
    }

    public void ResumeDevicesMonitoring() {
        deviceRepository.Resume();
    }

    /// <summary>
    /// These handlers pass the event manager's events on to this class's subscribers. With no
    /// subscribers the event is dropped.
    /// </summary>
    private void eventManager_NewEmail() {
        if (NewEmail != null) {
            NewEmail();
        }
    }

    private void eventManager_NoEmails() {
        if (NoEmails != null) {
            NoEmails();
        }
    }

    private void eventManager_RefreshControllerStatus(bool enabled) {
        if (RefreshControllerStatus != null) {
            RefreshControllerStatus(enabled);
        }
    }

    private void eventManager_SetGoDarkStatus(bool goDark) {
        if (SetGoDarkStatus != null) {
            SetGoDarkStatus(goDark); 
        }
    }
}
}
