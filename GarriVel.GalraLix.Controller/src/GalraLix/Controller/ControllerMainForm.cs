/*
 * Runs a hidden window that switches a lighting controller between enabled, disabled and darkened,
 * and shows that state in a tray icon and its context menu. On load it builds the menu, registers
 * a global hotkey, starts one or two hook helper processes, restores the state saved in
 * ApplicationSettings, and then starts a watchdog thread that retries enabling every 15 seconds.
 * Window messages drive the rest: focus changes arrive as WM_COPYDATA text, the hotkey toggles
 * between enabled and dark, and suspend and resume pause and restore the lights. Menu, hotkey,
 * watchdog and controller-event changes run under stateLock and share the flags that the watchdog
 * reads before it retries.
 */
using GarriVel.CommandCenter.Tools;
using GarriVel.CommandCenter.Tools.Classes;
using GarriVel.AlienFX.Controller;
using GarriVel.GalraLix.Controller.Properties;
using GarriVel.AlienFX.Tools;
using GarriVel.AlienFX.Tools.Classes;
using GarriVel.MasterIOBoard.Communication;
using GarriVel.Tools;
using LightFX;
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace GarriVel.GalraLix.Controller
{
  public class ControllerMainForm : Form
  {
    /// <summary>
    /// The watchdog shows the communication-error balloon once, when this many consecutive passes
    /// have failed to enable the controller.
    /// </summary>
    private const int ATTEMPTS_TO_ENABLE_CONTROLLER = 12;
    private readonly TrayIconOperations trayIconOperations = GarriVel.AlienFX.Tools.Classes.ObjectFactory.NewTrayIconOperations(AlienFXTrayIcon.Icon);
    /// <summary>
    /// Standard Win32 message and power-event codes, compared against m.Msg and m.WParam in
    /// WndProc.
    /// </summary>
    private const int WM_POWERBROADCAST = 0x0218;
    private const int PBT_APMSUSPEND = 0x0004;
    private const int PBT_APMRESUMEAUTOMATIC = 0x0012;    
    private const int WM_COPYDATA = 0x4A;

    private MenuItem enableMenuItem  = null;
    private MenuItem goDarkMenuItem = null;
    private MenuItem apiMenuItem = null;
    private MenuItem keepFixedZonesOnMenuItem = null;
    private MenuItem dimLigthsOnBattery = null;
    private MenuItem keepDimLigthsAlways = null;
    private LightsZoneController lightZoneController = null;
    /// <summary>
    /// True only while the controller is running with an active theme, as reported by
    /// EstablishThemeActive. Written by the UI thread and the watchdog thread, so it is volatile.
    /// </summary>
    private volatile bool monitoringEnabled = false;
    /// <summary>
    /// While true, the watchdog makes no retries. It is set by a user disable or Go Dark, and at
    /// load it is set from the saved Disabled setting.
    /// </summary>
    public static volatile bool DisabledByUser = false;
    /// <summary>
    /// Set when the light controller reports that it was disabled. It also stops watchdog retries
    /// until an enable event clears it.
    /// </summary>
    public static volatile bool DisabledByEvent = false;
    /// <summary>
    /// Read by the watchdog loop at each pass. closingApplication sets it false and then joins the
    /// thread.
    /// </summary>
    private volatile bool continueWatching;
    private Thread watchDogEnableControllerThread = null;
    /// <summary>
    /// Counts consecutive failed watchdog enables. A success resets it to zero.
    /// </summary>
    private volatile int attemptCount = 0;
    private HotKeysManager hotkeyManager = null;
    /// <summary>
    /// Keeps a hotkey message that arrives while an earlier one is still being handled on the UI
    /// thread from running the toggle a second time.
    /// </summary>
    private bool processingHotKey;
    /// <summary>
    /// True from the suspend notification until resume handling ends, so the watchdog does not try
    /// to enable hardware that is asleep or waking.
    /// </summary>
    private volatile bool s3ModeInProgress = false;
    /// <summary>
    /// Taken by the watchdog's retry pass and by every user, hotkey or signal step that enables,
    /// disables or darkens the controller, so no two of them interleave.
    /// </summary>
    private readonly object stateLock = new object();
    private System.ComponentModel.IContainer components = null;
  
    public ControllerMainForm()
    {
      InitializeComponent();
      setCorrectLanguage();
      initializeLightController();
    }

    private void setCorrectLanguage()
    {
      Text = Resources.ControllerName;
    }

    private void initializeLightController()
    {
      lightZoneController = new LightsZoneController();
      lightZoneController.RefreshControllerStatus += lightZoneController_RefreshControllerStatus;
      lightZoneController.LightsUpdated += lightZoneController_LightsUpdated;
      lightZoneController.SetGoDarkStatus += lightZoneController_SetGoDarkStatus;
    }

    protected override void WndProc(ref Message m)
    {
      switch (m.Msg)
      {
        case WM_COPYDATA:
          LogManager.Log(LogLevel.Debug, "WndProc", "WM_COPYDATA " + DateTime.Now);
          // The LParam of WM_COPYDATA points to a native COPYDATASTRUCT, which the private struct
          // below mirrors field for field.
          var cds = (CopyDataStruct)m.GetLParam(typeof(CopyDataStruct));
          var dwData = (Int64)cds.dwData;

          // Only these two dwData tags are treated as a focus change. Other WM_COPYDATA messages
          // fall through to base.WndProc.
          if (dwData == 6268 || dwData == 410779648)
          {
            var sArr = new byte[cds.cbData];

            Marshal.Copy(cds.lpData, sArr, 0, cds.cbData);

            // The bytes are read as ASCII, trimmed, and reduced to a file name. For example,
            // C:\Tools\demo.exe becomes demo.exe, and that name is what the controller matches
            // against.
            string processName = Path.GetFileName(Encoding.ASCII.GetString(sArr).Trim());
            lightZoneController.ProcessLostGotFocus(processName);
            LogManager.Log(LogLevel.Debug, "WndProc", $"{(dwData >> 32 == 0 ? 32 : 64)} Bits application got focus: {processName}");
          }

          break;
        // WM_HOTKEY, posted for the global hotkey that registerHotKey sets up.
        case 0x0312:
          if (!processingHotKey)
          {
            processingHotKey = true;
            hotkeyDetected();
            processingHotKey = false;
          }

          break;
        case WM_POWERBROADCAST:
          switch (m.WParam.ToInt32())
          {
            case PBT_APMSUSPEND:
              // Set before the controller is told about the suspend, so a watchdog pass that
              // starts now will skip its enable attempt.
              s3ModeInProgress = true;
              lightZoneController.EnteringIntoS3();
              break;
            case PBT_APMRESUMEAUTOMATIC:
              // This blocks the message loop for 25 seconds before the controller resumes. Because
              // s3ModeInProgress is still true, the watchdog stays idle for that whole time.
              Thread.Sleep(25000);
              lightZoneController.ResumingFromS3();
              // After resume, a saved dark state is applied again without a balloon. Otherwise the
              // current visualization is resent.
              if (ApplicationSettings.GoDarkModeActive)
                goDark(false);
              else
                lightZoneController.SendCurrentVisualization();
              s3ModeInProgress = false;
              break;
          }

          break;
      }

      // Every message is still passed to the base handler after the cases above, including the
      // ones handled here.
      base.WndProc(ref m);
    }

    /// <summary>
    /// The hotkey toggles between two states: it darkens when the controller is running, and
    /// otherwise it enables without a balloon. The Monitor lock is reentrant, so the nested lock in
    /// goDarkClick and toggleEnableStatusByUser does not deadlock here.
    /// </summary>
    private void hotkeyDetected()
    {
      lock (stateLock)
      {
        if (monitoringEnabled)
          goDarkClick();
        else
          enableMenuItemClick(true);
      }
    }

    private void goDarkClick()
    {
      lock (stateLock) goDark(true);
    }

    /// <summary>
    /// Blacks out the lights, stops monitoring, tells the hooks to stop, and saves the darkened
    /// state. It sets DisabledByUser so the watchdog does not switch the lights back on. The
    /// Disabled setting is cleared, so a restart restores the dark state rather than the disabled
    /// one.
    /// </summary>
    private void goDark(bool showMsg)
    {
      try
      {
        // Both menu items are disabled while the work runs, so the user cannot click them again
        // until it finishes.
        var previousEnable_MenuItemState = enableMenuItem.Enabled;
        
        if(previousEnable_MenuItemState)
        {
          enableMenuItem.Enabled = false;
          goDarkMenuItem.Enabled = false;
        }

        string modeNameInParenthesis = $"{(UIModeServiceProvider.IsFullMode ? " (" + Resources.GoDarkModeInfo + ")" : "")}";
        setTrayIconAndTooltip(ImagesLoader.AlienOFFIcon, $"{ApplicationSettings.ProductName}{modeNameInParenthesis}");
        DisabledByUser = true;

        // The lights go black before monitoring stops. setDarkenedState also disables the API
        // access menu item.
        lightZoneController.SetBlackVisualization();        
        setDarkenedState(true);
        setDisabledState(false);
        lightZoneController.StopMonitoring();
        lightZoneController.PauseDevicesMonitoring();

        HookNamedEvents.SendDisableHookNotification();
        System.Diagnostics.Trace.WriteLine("DETECTIONS STOPPED...");
        monitoringEnabled = false;
        
        // The enable item comes back only if it was enabled on entry. Go Dark stays disabled until
        // enableGalraLix turns it on again.
        if(previousEnable_MenuItemState)
          enableMenuItem.Enabled = true;
        goDarkMenuItem.Enabled = false;

        UpdateEnableMenuItem();
        
        if(showMsg) trayIconOperations.ShowBalloon(Resources.DarkenedInfo, ToolTipIcon.Info);
      }
      catch(Exception exc)
      {
        LogManager.LogException(exc);
      }
    }

    /// <summary>
    /// Balloon text follows the state after the toggle: enabling shows StartingUpInfo, and
    /// disabling shows DisableNowInfo. This covers a failed enable too, because monitoringEnabled
    /// would still be false.
    /// </summary>
    private void enableMenuItemClick(bool showMessage)
    {
      toggleEnableStatusByUser();
      if (!showMessage) return;
      trayIconOperations.ShowBalloon(monitoringEnabled? Resources.StartingUpInfo : Resources.DisableNowInfo, ToolTipIcon.Info);
    }

    private void toggleEnableStatusByUser()
    {
      lock (stateLock)
      {
        if (monitoringEnabled)
        {
          // Setting DisabledByUser before disabling keeps the watchdog from re-enabling the
          // controller the moment the lock is released.
          DisabledByUser = true;
          
          disableGalraLixEvents(false, UIModeServiceProvider.IsFullMode, true);
        }
        else
        {
          enableGalraLix();
          // enableGalraLix clears the Disabled setting when it was set, so this normally leaves
          // DisabledByUser false and lets the watchdog retry a failed enable.
          DisabledByUser = ApplicationSettings.Disabled;
          DisabledByEvent = false;
        }
      }
    }

    /// <summary>
    /// Does nothing if the controller is already running. Otherwise it clears any saved dark or
    /// disabled state, starts monitoring and the hooks, and sets monitoringEnabled from
    /// EstablishThemeActive. The tray icon shows ON with the theme file name only when that call
    /// succeeds.
    /// </summary>
    private void enableGalraLix()
    {
      if (monitoringEnabled) return;
      try
      {
        enableMenuItem.Enabled = false;
        goDarkMenuItem.Enabled = false;

        if (ApplicationSettings.GoDarkModeActive)
          setDarkenedState(false);

        if (ApplicationSettings.Disabled)
          setDisabledState(false);

        lightZoneController.StartMonitoring();
        lightZoneController.ResumeDevicesMonitoring();

        System.Diagnostics.Trace.WriteLine("DETECTIONS STARTED...");
        HookNamedEvents.SendEnableHookNotification();

        monitoringEnabled = lightZoneController.EstablishThemeActive();
        
        UpdateEnableMenuItem();

        // Both menu items are turned back on even when no theme became active, so the user can try
        // again.
        enableMenuItem.Enabled = true;
        goDarkMenuItem.Enabled = true;
        
        if (!monitoringEnabled)
        {
          setTrayIconAndTooltip(ImagesLoader.AlienOFFIcon, ApplicationSettings.ProductName);
        }
        else
        {
          setTrayIconAndTooltip(ImagesLoader.AlienONIcon, ApplicationSettings.ProductName + ": " + Path.GetFileName(lightZoneController.ActiveTheme));
        }
      }
      catch(Exception e)
      {
        LogManager.LogException(e);
      }
    }

    /// <summary>
    /// closing skips saving Disabled, so exiting the app does not save a disabled state.
    /// sendDefault chooses whether the default visualization is sent before monitoring stops.
    /// Unlike goDark, it leaves Go Dark available, so a disabled controller can still be darkened.
    /// </summary>
    private void disableGalraLixEvents(bool closing, bool showMsg, bool sendDefault)
    {
      try
      {
        var previousEnable_MenuItemState = enableMenuItem.Enabled;
        
        if(previousEnable_MenuItemState)
        {
          enableMenuItem.Enabled = false;
          goDarkMenuItem.Enabled = false;
        }
        string modeNameInParenthesis = $"{(UIModeServiceProvider.IsFullMode ? " (" + Resources.DisabledMode + ")" : "")}";
        setTrayIconAndTooltip(ImagesLoader.AlienOFFIcon, $"{ApplicationSettings.ProductName}{modeNameInParenthesis}");
        if (sendDefault) lightZoneController.SetDefaultVisualization();
        if(!closing) setDisabledState(true);
        
        lightZoneController.StopMonitoring();

        HookNamedEvents.SendDisableHookNotification();
        System.Diagnostics.Trace.WriteLine("DETECTIONS STOPPED...");
        monitoringEnabled = false;
        
        if(previousEnable_MenuItemState)
          enableMenuItem.Enabled = true;
        // Go Dark is enabled unconditionally, even when the enable item was disabled on entry and
        // stays so.
        goDarkMenuItem.Enabled = true;
        
        UpdateEnableMenuItem();

        if (showMsg) trayIconOperations.ShowBalloon(Resources.DisabledInfo, ToolTipIcon.Info);
      }
      catch(Exception e)
      {
        LogManager.LogException(e);
      }
    }

    private static void setTrayIconAndTooltip(System.Drawing.Icon icon, string message)
    {
      AlienFXTrayIcon.ChangeIcon(icon);
      AlienFXTrayIcon.ChangeToolTip(message);
    }

    /// <summary>
    /// The API access item is disabled while the lights are dark and enabled otherwise. Its check
    /// mark is refreshed from the saved setting each time.
    /// </summary>
    private void setDarkenedState(bool darkened)
    {
      ApplicationSettings.GoDarkModeActive = darkened;
      setAPIAccessState(darkened);
    }

    private void setDisabledState(bool disabled)
    {
      ApplicationSettings.Disabled = disabled;
    }

    private void setAPIAccessState(bool darkened)
    {
      apiMenuItem.Checked = ApplicationSettings.EnableAPIAccess;
      apiMenuItem.Enabled = !darkened;
    }

    /// <summary>
    /// Menu text has three cases: running shows the disable text, dark shows EnableGalraLix, and
    /// otherwise EnableGalraLixEvents is shown. The item is hidden only when the controller is
    /// running with the basic theme.
    /// </summary>
    public void UpdateEnableMenuItem()
    {
      enableMenuItem.Text = monitoringEnabled ? Resources.DisableGalraLixEvents : ApplicationSettings.GoDarkModeActive ? Resources.EnableGalraLix : Resources.EnableGalraLixEvents;
      enableMenuItem.Visible = !lightZoneController.ActiveThemeIsBasicTheme || !monitoringEnabled;

      keepFixedZonesOnMenuItem.Visible = lightZoneController.ThemeHasFixedZones();
    }

    private void initializeTrayIcon()
    {
      configureTrayIconContextMenu();
      AlienFXTrayIcon.ChangeIcon(ImagesLoader.AlienOFFIcon);
      AlienFXTrayIcon.Show();
    }

    /// <summary>
    /// State is restored in order of precedence: a saved Disabled wins over a saved Go Dark, and
    /// only when neither is set does it enable. The watchdog starts only after this restore, so its
    /// first pass sees the restored flags.
    /// </summary>
    private void init()
    {
      initLibrary();
      lightZoneController.Init();
      
      if (ApplicationSettings.Disabled)
        disableGalraLixEvents(false, UIModeServiceProvider.IsFullMode, false); 
      else
        if (ApplicationSettings.GoDarkModeActive)
          goDark(true);
        else
          enableGalraLix();

      // Lowest priority, because the thread mostly sleeps between retries.
      watchDogEnableControllerThread = new Thread(watchDogEnableController) { Priority = ThreadPriority.Lowest };
      watchDogEnableControllerThread.Start();
    }

    private void registerHotKey()
    {
      hotkeyManager = new HotKeysManager(Handle, Name);
      hotkeyManager.RegisterGlobalHotKey(lightZoneController.GoDarkShortcutKeyCode, 0);
    }

    /// <summary>
    /// PCSystemType 1 maps to Desktop and 2 maps to Notebook. Any other value gives
    /// default(LFX_DeviceType), which fails the notebook check in the menu setup.
    /// </summary>
    private LFX_DeviceType detectChassisType()
    {
      PCSystemTypeReader pcSystemTypeReader = GarriVel.Tools.Classes.ObjectFactory.NewPCSystemTypeReader();
      ushort chassisType = pcSystemTypeReader.PCSystemType;
      LFX_DeviceType lightsGroupType = default(LFX_DeviceType);
      switch (chassisType)
      {
          case 1:
              lightsGroupType = LFX_DeviceType.LFX_DeviceType_Desktop;
              break;
          case 2:
              lightsGroupType = LFX_DeviceType.LFX_DeviceType_Notebook;
              break;
          default:
              break;
      }
      return lightsGroupType;
    }

    private void configureTrayIconContextMenu()
    {
      var onTrayIconEditor = Resources.EditorName;
      var onEnableGalraLix = Resources.EnableGalraLix;
      var onGoDarkFx = getGoDarkStringFormat();
      var onExit = Resources.Exit;
      var onApiAccess = Resources.EnableAPIAccess;
      var onKeepOnStatusZones = Resources.KeepStatusZones;
      var onDimligthsbattery = Resources.Dimligthsonbattery;
      var onDimligthsAlways = Resources.KeepDimligthsalways;
      // Insertion index for the dimming items. In the base menu, index 5 is the second separator.
      // When Go Dark is inserted at 2, everything after it shifts by one and so does this index,
      // so the dimming items always land just before that separator.
      int onDimligthsInMenu = 5;

      var galraLixEditorItem = new MenuItem(onTrayIconEditor, trayIcon_GalraLixEditorItem)
      {
        DefaultItem = true
      };

      enableMenuItem = new MenuItem(onEnableGalraLix, trayIcon_EnableGalraLixItem);

      goDarkMenuItem = new MenuItem(onGoDarkFx, trayIcon_GoDarkItem)
      {
        Enabled = !ApplicationSettings.GoDarkModeActive
      };

      apiMenuItem = new MenuItem(onApiAccess, trayIcon_APIItem);

      keepFixedZonesOnMenuItem = new MenuItem(onKeepOnStatusZones, trayIcon_KeepOnStatusZones)
      {
        Checked = !ApplicationSettings.IncludeFixedZonesInGoDark
      };

      var menu = new ContextMenu(new[] { galraLixEditorItem, enableMenuItem, new MenuItem("-"), keepFixedZonesOnMenuItem, apiMenuItem, new MenuItem("-"), new MenuItem(onExit, trayIcon_ExitGalraLix) });


      if (lightZoneController.SupportsGoDark())
      {
        menu.MenuItems.Add(2, goDarkMenuItem);
        onDimligthsInMenu++;
      }
      
      setAPIAccessState(ApplicationSettings.GoDarkModeActive);

      // Dimming items appear only on notebooks whose controller supports brightness changes.
      // Otherwise dimLigthsOnBattery and keepDimLigthsAlways stay null.
      if (detectChassisType() == LFX_DeviceType.LFX_DeviceType_Notebook && lightZoneController.SupportChangeBrightness())
      {
              keepDimLigthsAlways = new MenuItem(onDimligthsAlways, trayIcon_KeepDimligthsalways)
              {
                  Checked = isChecked(DimLigthsMode.KEEPCURRENT)

              };
              menu.MenuItems.Add(onDimligthsInMenu, keepDimLigthsAlways);
              onDimligthsInMenu++;

              dimLigthsOnBattery = new MenuItem(onDimligthsbattery, trayIcon_Dimligthsonbattery)
              {
                Enabled = isEnabledOnBattery(),  
                Checked = isChecked(DimLigthsMode.SETMINIMUMONBATTERY)
              };

              menu.MenuItems.Add(onDimligthsInMenu, dimLigthsOnBattery);
      }

      trayIconOperations.ChangeContextMenu(menu);
      AlienFXTrayIcon.DoubleClick += trayIcon_DoubleClick;
    }

    /// <summary>
    /// The battery option can be changed only while keep-always is off, that is, in the NONECHECKED
    /// or BATTERYCHECKED state.
    /// </summary>
    private bool isEnabledOnBattery()
    {
        DimLigths modeDimmer = ApplicationSettings.DimLigths;

        return (modeDimmer == DimLigths.NONECHECKED ||
                modeDimmer == DimLigths.BATTERYCHECKED);
    }

    /// <summary>
    /// BOTHCHECKED checks both items. The two single states check only their matching mode, and
    /// NONECHECKED checks neither.
    /// </summary>
    private bool isChecked(DimLigthsMode mode)
    {
        DimLigths modeDimmer = ApplicationSettings.DimLigths;

        return ((modeDimmer == DimLigths.BOTHCHECKED) ||
                (modeDimmer == DimLigths.BATTERYCHECKED && mode == DimLigthsMode.SETMINIMUMONBATTERY) ||
                (modeDimmer == DimLigths.ALWAYSCHECKED  && mode == DimLigthsMode.KEEPCURRENT));
    }

    private string getGoDarkStringFormat()
    {
        return string.Format("{0} {1}", Resources.GoDark, lightZoneController.GoDarkShortcutText).TrimEnd();
    }

    /// <summary>
    /// Each pass, under stateLock, it tries to enable only when nothing has disabled the controller
    /// and no sleep is in progress. The event is never signaled, so WaitOne always times out after
    /// 15 seconds. At 12 straight failures with the chassis present, the error balloon shows once,
    /// since the count only equals 12 on that pass.
    /// </summary>
    private void watchDogEnableController()
    {
      LogManager.Log(LogLevel.Debug, "WatchDogEnableControllerThread", "Entering to the thread. " + DateTime.Now);
      var waitEvents = new AutoResetEvent(false);
      continueWatching = true;

      while (continueWatching)
      {
        lock (stateLock)
        {
          if (!monitoringEnabled && !DisabledByUser && !DisabledByEvent && !s3ModeInProgress)
          {
            LogManager.Log(LogLevel.Trace, "WatchDogEnableControllerThread", "Trying to enable controller. " + DateTime.Now);
            enableGalraLix();

            if (!monitoringEnabled)
              attemptCount++;
            else
              attemptCount = 0;
            if (attemptCount == ATTEMPTS_TO_ENABLE_CONTROLLER && lightZoneController.IsChassisPresent)
            {
              var msg = Resources.ControllerCommunicationError;
              trayIconOperations.ShowBalloon(msg, ToolTipIcon.Error);
            }
          }
        }

        waitEvents.Reset();
        waitEvents.WaitOne(15000, false);
      }
      LogManager.Log(LogLevel.Debug, "WatchDogEnableControllerThread", "Closing the thread. " + DateTime.Now);
    }
   
    private static void editorMenuItemClick()
    {
      try
      {
        var galraLixProcess = GarriVel.AlienFX.Tools.Classes.ObjectFactory.NewAlienFXProcess();
        galraLixProcess.Start();
      }
      catch (Exception exc)
      {
        LogManager.Log(LogLevel.Error, "Launching editor.", $"{exc.Message} {DateTime.Now}");
      }
    }

    /// <summary>
    /// The 32-bit hook helper always starts, and the 64-bit one starts only on a 64-bit OS. Any
    /// failure is shown in a message box instead of stopping startup.
    /// </summary>
    private void initLibrary()
    {
      try
      {
        initializeHook(32);

        if (ApplicationSettings.Is64BitsOS)  
          initializeHook(64);
      }
      catch (Exception e)
      {
        MsgBox.Show(ApplicationSettings.ProductName.ToUpper(), e.Message);
      }
    }

    private void initializeHook(int bitness)
    {
      // The helper gets this window's handle as a decimal argument. Disposing the Process object
      // only releases its handle, so the helper keeps running.
      using (var hookProcess = new Process
      {
        StartInfo =
        {
          FileName = ApplicationSettings.StartupPath + $"\\GalraLixHook{bitness}Mngr.exe",
          Arguments = Handle.ToInt32().ToString(),
          WindowStyle = ProcessWindowStyle.Hidden,
          CreateNoWindow = true
        }
      })
        hookProcess.Start();
    }

    /// <summary>
    /// Shutdown order: unregister the hotkey, stop the watchdog and wait for it, then disable
    /// without saving, dispose the controller, tell the hooks to shut down, and release the tray
    /// icon. Join can wait up to one 15-second watchdog sleep.
    /// </summary>
    private void closingApplication()
    {
      hotkeyManager.UnregisterGlobalHotKey();
      continueWatching = false;

      if (watchDogEnableControllerThread != null)
      {
        watchDogEnableControllerThread.Join();
      }

      watchDogEnableControllerThread = null;

      var msg = Resources.Shutdown;
      trayIconOperations.ShowBalloon(msg, ToolTipIcon.Info);

      if(monitoringEnabled)
        disableGalraLixEvents(true, false, false);

      lightZoneController.Dispose();
      HookNamedEvents.SendShutdownHookNotification();
      AlienFXTrayIcon.Release();
    }

    private void controllerMainFormLoad(object sender, EventArgs e)
    {
      Visible = false;
      initializeTrayIcon();
      registerHotKey();
      // This is set before init, so a saved disabled state keeps the watchdog from re-enabling
      // once it starts.
      DisabledByUser = ApplicationSettings.Disabled;
      init();
    }

    private void lightZoneController_RefreshControllerStatus(bool enabled)
    {
      if (ApplicationSettings.GoDarkModeActive) return;

      // Another program's disable keeps the watchdog idle until its enable.
      lock (stateLock)
      {
        DisabledByEvent = !enabled;
        if (!enabled)
          disableGalraLixEvents(false, false, true);
        else
          enableGalraLix();
      }
    }

    private void lightZoneController_LightsUpdated()
    {
      UpdateEnableMenuItem();
    }

    /// <summary>
    /// Controller-requested Go Dark changes skip the balloon. Turning dark off simply enables.
    /// </summary>
    private void lightZoneController_SetGoDarkStatus(bool goDarkState)
    {
      lock (stateLock)
      {
        if (goDarkState)
          goDark(false);
        else
          enableGalraLix();
      }
    }

    private void trayIcon_GalraLixEditorItem(object sender, EventArgs e)
    {
      editorMenuItemClick();
    }

    private void trayIcon_Dimligthsonbattery(object sender, EventArgs e)
    {
        // The check mark and saved setting change only if the controller accepts the new battery
        // dimming.
        if (lightZoneController.SetDimligth(!dimLigthsOnBattery.Checked, DimLigthsMode.SETMINIMUMONBATTERY, lightZoneController.MinimumBrightness))
        {
            dimLigthsOnBattery.Checked = !dimLigthsOnBattery.Checked;
            setDimLigths();
        }
    }

    /// <summary>
    /// Maps the two check marks to the four saved DimLigths values, the reverse of isChecked.
    /// </summary>
    private void setDimLigths()
    {
        if (!keepDimLigthsAlways.Checked && !dimLigthsOnBattery.Checked)
            ApplicationSettings.DimLigths = DimLigths.NONECHECKED;

        else if (keepDimLigthsAlways.Checked && dimLigthsOnBattery.Checked)
            ApplicationSettings.DimLigths = DimLigths.BOTHCHECKED;

        else if (keepDimLigthsAlways.Checked && !dimLigthsOnBattery.Checked)
            ApplicationSettings.DimLigths = DimLigths.ALWAYSCHECKED;

        else if (!keepDimLigthsAlways.Checked && dimLigthsOnBattery.Checked)
            ApplicationSettings.DimLigths = DimLigths.BATTERYCHECKED;
    }

    private void trayIcon_KeepDimligthsalways(object sender, EventArgs e)
    {
        // When both items are checked, the battery dimming is sent again and keep-always is
        // unchecked, which makes the battery item usable once more. Otherwise keep-always toggles,
        // and the battery item is enabled only while keep-always is off.
        if (keepDimLigthsAlways.Checked && dimLigthsOnBattery.Checked)
        {
          if (lightZoneController.SetDimligth(dimLigthsOnBattery.Checked, DimLigthsMode.SETMINIMUMONBATTERY, lightZoneController.MinimumBrightness))
            {
                dimLigthsOnBattery.Enabled = true;
                keepDimLigthsAlways.Checked = !keepDimLigthsAlways.Checked;
                setDimLigths();
            }
        }
        else
        {
          if (lightZoneController.SetDimligth(!keepDimLigthsAlways.Checked, DimLigthsMode.KEEPCURRENT, lightZoneController.MinimumBrightness))
            {
                keepDimLigthsAlways.Checked = !keepDimLigthsAlways.Checked;
                dimLigthsOnBattery.Enabled = !keepDimLigthsAlways.Checked;
                setDimLigths();
            }
        }
    }

    private void trayIcon_APIItem(object sender, EventArgs e)
    {
      apiMenuItem.Checked = !apiMenuItem.Checked;
      ApplicationSettings.EnableAPIAccess = apiMenuItem.Checked;
    }

    private void trayIcon_KeepOnStatusZones(object sender, EventArgs e)
    {
      keepFixedZonesOnMenuItem.Checked = !keepFixedZonesOnMenuItem.Checked;
      ApplicationSettings.IncludeFixedZonesInGoDark = !keepFixedZonesOnMenuItem.Checked;
    }

    private void trayIcon_EnableGalraLixItem(object sender, EventArgs e)
    {
      enableMenuItemClick(false);
    }

    private void trayIcon_GoDarkItem(object sender, EventArgs e)
    {
      goDarkClick();
    }

    private void trayIcon_ExitGalraLix(object sender, EventArgs e)
    {
      Close();
    }

    private void trayIcon_DoubleClick(object sender, EventArgs e)
    {
      editorMenuItemClick();
    }

    private void controllerMainFormFormClosing(object sender, FormClosingEventArgs e)
    {
      closingApplication();
    }

    private void controllerMainFormActivated(object sender, EventArgs e)
    {
      Visible = false;
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      SuspendLayout();
      AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      AutoScaleMode = AutoScaleMode.Font;
      ClientSize = new System.Drawing.Size(284, 264);
      Name = "ControllerMainForm";
      ShowIcon = false;
      ShowInTaskbar = false;
      Text = "ControllerMainForm";
      WindowState = FormWindowState.Minimized;
      Load += controllerMainFormLoad;
      Activated += controllerMainFormActivated;
      FormClosing += controllerMainFormFormClosing;
      ResumeLayout(false);
    }

    /// <summary>
    /// Sequential layout matches the native COPYDATASTRUCT: a pointer-sized tag, a byte count, and
    /// a data pointer.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    private struct CopyDataStruct
    {
      public IntPtr dwData;
      public int cbData;
      public IntPtr lpData;
    }
  }
}
