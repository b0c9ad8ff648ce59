/*
 * Drives the touchpad presenters as AppObjectFactory wires them. Page implements all three page
 * views, Window is the main view, and Pages builds each page with its presenter the first time it
 * is asked for. The static constructor copies the device data file and builds the touchpad API
 * once while TOUCHPAD_DATA names the copy, so values are saved there. Each change on a page is
 * queued until apply writes it to the device and the file; cancel drops the queue and
 * restoreDefaults answers the confirmation box from a background thread.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Forms;
using GarriVel.TouchPad.App.Helpers;
using GarriVel.TouchPad.App.Presenters;
using GarriVel.TouchPad.App.Views;
using GarriVel.TouchPad.Domain;
using GarriVel.TouchPad.Domain.Classes;
using SYNCTRLLib;
using Xunit;
using View = GarriVel.TouchPad.App.Views.View;

/// <summary>The plug-in's presenters and services as AppObjectFactory joins them, over views that stand in for its controls.</summary>
public class TouchPadTests {
    /// <summary>
    /// One class serves all three page views. Each presenter sits in its own explicit interface
    /// property, and refresh calls whichever presenter Pages attached.
    /// </summary>
    class Page : TappingView, SensitivityView, VirtualScrollingView {
        public ViewType Type { get; set; }
        public event PropertyChangedEventHandler PropertyChanged = delegate { };
        public System.Action Refresh;
        public void refresh() => Refresh();
        TappingPresenter TappingView.Presenter { get; set; }
        SensitivityPresenter SensitivityView.Presenter { get; set; }
        VirtualScrollingPresenter VirtualScrollingView.Presenter { get; set; }
        public bool IsTapEnabled { get; set; }
        public bool IsDragEnabled { get; set; }
        public bool IsDragLockEnabled { get; set; }
        public bool IsDisabledIfMouseAttached { get; set; }
        public int ContactArea { get; set; }
        public int FingerPressure { get; set; }
        public bool IsEnabledVerticalScrolling { get; set; }
        public bool IsEnabledHorizontalScrolling { get; set; }
        public bool IsEnabledChiralMotion { get; set; }
        public bool IsEnabledCoasting { get; set; }
        public bool IsEnabledEdgeMotion { get; set; }
        public int ScrollingSpeed { get; set; }
        public int VerticalScrollSize { get; set; }
        public int HorizontalScrollSize { get; set; }
        public bool ScrollItemUnderPointer { get; set; }
        public bool ScrollSelectedItem { get; set; }
        public Point? Crosshair;
        public void SetScrollingRegion(Point start, Point end) { }
        public void SetCrosshairLocation(Point location) => Crosshair = location;
        /// <summary>
        /// Hiding clears the crosshair; showing leaves it unset until SetCrosshairLocation gives it
        /// a point.
        /// </summary>
        public void ShowCrosshair(bool show) { if (!show) Crosshair = null; }
    }

    /// <summary>
    /// Keeps what the presenter sets on the main view: the dirty flag and the page it activated.
    /// </summary>
    class Window : TouchPadView {
        public TouchPadPresenter Presenter { get; set; }
        public NavigationView NavigationView { get; set; }
        public bool IsDirty { get; set; }
        public ContentView ActiveView { get; set; }
    }

    /// <summary>The pages' routed events, as the plug-in's control hands them to its presenter.</summary>
    class Trigger : EventTrigger {
        public TouchPadPresenter Presenter;
        public void fire(EquatableCommand command) => Presenter.receive(command);
        public void fire(ViewType type) => Presenter.activate(type);
    }

    class Pages : ViewRepository {
        public readonly Dictionary<ViewType, Page> Built = new Dictionary<ViewType, Page>();
        public Trigger Trigger;
        /// <summary>
        /// Builds each page only once. The presenter gets its service from ObjectFactory and the
        /// shared Trigger, and refresh fills the page from the device before the page is cached.
        /// </summary>
        public View getByType(ViewType type) {
            if (!Built.ContainsKey(type)) {
                var page = new Page { Type = type };
                if (type == ViewType.Tapping) {
                    var presenter = new TappingPresenter { View = page, Model = ObjectFactory.NewTappingService(), EventTrigger = Trigger };
                    ((TappingView)page).Presenter = presenter;
                    page.Refresh = presenter.refresh;
                } else if (type == ViewType.Sensitivity) {
                    var presenter = new SensitivityPresenter { View = page, Model = ObjectFactory.NewSensitivityService(), EventTrigger = Trigger };
                    ((SensitivityView)page).Presenter = presenter;
                    page.Refresh = presenter.refresh;
                } else {
                    var presenter = new VirtualScrollingPresenter { View = page, Model = ObjectFactory.NewVirtualScrollingService(), EventTrigger = Trigger };
                    ((VirtualScrollingView)page).Presenter = presenter;
                    page.Refresh = presenter.refresh;
                    // Only the scrolling presenter watches finger contacts, which is what moves
                    // the crosshair.
                    presenter.WatchFingerContacts();
                }
                page.refresh();
                Built[type] = page;
            }
            return Built[type];
        }
        public IList<ContentView> getAllContentViews() => Built.Values.Cast<ContentView>().ToList();
    }

    static readonly string DataFile;
    readonly Window window = new Window();
    readonly Pages pages = new Pages { Trigger = new Trigger() };
    readonly TouchPadPresenter presenter;

    static TouchPadTests() {
        DataFile = Path.Combine(Parts.NewFolder("touchpad"), "touchpad.xml");
        File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "touchpad.xml"), DataFile);
        Environment.SetEnvironmentVariable("TOUCHPAD_DATA", DataFile);
        // The API is built while TOUCHPAD_DATA is set, so it is tied to the copied file before the
        // variable is cleared.
        ObjectFactory.NewTouchPadAPI();
        Environment.SetEnvironmentVariable("TOUCHPAD_DATA", null);
    }

    /// <summary>
    /// xUnit creates a new instance for each test, so each test gets its own presenter, window and
    /// pages, while the device and the data file are shared.
    /// </summary>
    public TouchPadTests() {
        presenter = AppObjectFactory.NewTouchPadPresenter(window);
        // The repository and the trigger must point at this presenter before any page is shown,
        // because showing a page goes through both.
        presenter.ViewRepository = pages;
        pages.Trigger.Presenter = presenter;
        window.Presenter = presenter;
    }

    static int Device(SynDeviceProperty property) => ObjectFactory.NewTouchPadAPI().GetPropertyValue(property);
    static int Device(AdditionalProperty property) => ObjectFactory.NewTouchPadAPI().GetPropertyValue(property);
    /// <summary>
    /// Reads a property's saved value straight from the data file; Single fails if the id is
    /// missing or appears more than once.
    /// </summary>
    static int Saved(int id) => (int)System.Xml.Linq.XDocument.Load(DataFile).Root.Elements("property").Single(p => (int)p.Attribute("id") == id).Attribute("value");

    /// <summary>
    /// Activating through the trigger lets the presenter pick the page, which it puts into
    /// window.ActiveView.
    /// </summary>
    Page Show(ViewType type) {
        pages.Trigger.fire(type);
        return (Page)window.ActiveView;
    }

    [Fact]
    public void ATappingChangeWaitsForApplyThenIsWrittenAndSaved() {
        Page tapping = Show(ViewType.Tapping);
        // The view value is set first and the toggle then has the presenter read it; the device
        // keeps its old value until apply.
        tapping.IsDragLockEnabled = true;
        ((TappingView)tapping).Presenter.toggleIsDragLockEnabled();
        Assert.True(window.IsDirty);
        // Drag lock is the 2 bit of SP_Gestures, which stays clear until apply.
        Assert.Equal(0, Device(SynDeviceProperty.SP_Gestures) & 2);

        presenter.apply();
        Assert.False(window.IsDirty);
        Assert.Equal(2, Device(SynDeviceProperty.SP_Gestures) & 2);
        Assert.Equal(Device(SynDeviceProperty.SP_Gestures), Saved((int)SynDeviceProperty.SP_Gestures));
        // The defaults are restored so that later tests start from the same device values.
        presenter.restoreDefaults(DialogResult.Yes);
    }

    [Fact]
    public void SensitivityAndScrollingChangesAreWrittenOnApply() {
        Page sensitivity = Show(ViewType.Sensitivity);
        sensitivity.FingerPressure = 45;
        ((SensitivityView)sensitivity).Presenter.setFingerPressure();
        Page scrolling = Show(ViewType.Virtual_Scrolling);
        // Only the coasting toggle is sent, yet the values after apply show that the presenter
        // also took vertical scrolling from the page.
        scrolling.IsEnabledVerticalScrolling = scrolling.IsEnabledCoasting = true;
        ((VirtualScrollingView)scrolling).Presenter.toggleIsEnabledCoasting();
        scrolling.ScrollingSpeed = 700;
        ((VirtualScrollingView)scrolling).Presenter.setScrollingSpeed();
        Assert.Equal(30, Device(SynDeviceProperty.SP_ZFingerThreshold));

        presenter.apply();
        Assert.Equal(45, Device(SynDeviceProperty.SP_ZFingerThreshold));
        Assert.Equal(1 | 4, Device(SynDeviceProperty.SP_VertScrollEnable));
        Assert.Equal(4, Device(SynDeviceProperty.SP_HorizScrollEnable));
        // One speed is written to the horizontal property and saved for the vertical one as well.
        Assert.Equal(700, Device(AdditionalProperty.HorizontalScrollingSpeed));
        Assert.Equal(700, Saved((int)AdditionalProperty.VerticalScrollingSpeed));
        presenter.restoreDefaults(DialogResult.Yes);
    }

    [Fact]
    public void CancelDropsTheChangesAndShowsTheDeviceValuesAgain() {
        Page tapping = Show(ViewType.Tapping);
        tapping.IsTapEnabled = false;
        ((TappingView)tapping).Presenter.toggleIsTapEnabled();
        // cancel refreshes the page from the device, so the tap box shows true again.
        presenter.cancel();
        Assert.False(window.IsDirty);
        Assert.True(tapping.IsTapEnabled);
        // apply with an empty queue leaves tapping enabled on the device.
        presenter.apply();
        Assert.Equal(1, Device(SynDeviceProperty.SP_TapEnable));
    }

    [Fact]
    public void AChangeBackToTheDeviceValueDropsTheQueuedCommand() {
        Page tapping = Show(ViewType.Tapping);
        tapping.IsDragEnabled = false;
        ((TappingView)tapping).Presenter.toggleIsDragEnabled();
        Assert.True(window.IsDirty);
        // Toggling back to the device value removes the queued command instead of queuing a second
        // one, so the window is clean again.
        tapping.IsDragEnabled = true;
        ((TappingView)tapping).Presenter.toggleIsDragEnabled();
        Assert.False(window.IsDirty);
    }

    [Fact]
    public void RestoreDefaultsWritesTheDefaultsOnlyAfterYes() {
        // 60 is written straight to the device, so that the defaults can be told apart from it.
        ObjectFactory.NewTouchPadAPI().SetProperty(SynDeviceProperty.SP_ZFingerThreshold, 60);
        Page sensitivity = Show(ViewType.Sensitivity);
        sensitivity.ContactArea = 9;
        ((SensitivityView)sensitivity).Presenter.setContactArea();

        // Answering No leaves both the device value and the pending contact-area change untouched.
        presenter.restoreDefaults(DialogResult.No);
        Assert.Equal(60, Device(SynDeviceProperty.SP_ZFingerThreshold));
        Assert.True(window.IsDirty);

        presenter.restoreDefaults(DialogResult.Yes);
        // Yes writes the defaults, refreshes the page and empties the queue; the finger pressure
        // goes back to 30 and palm check to 4.
        Assert.Equal(30, Device(SynDeviceProperty.SP_ZFingerThreshold));
        Assert.Equal(30, sensitivity.FingerPressure);
        Assert.Equal(4, Device(AdditionalProperty.PalmCheck));
        Assert.False(window.IsDirty);
        Assert.Equal(30, Saved((int)SynDeviceProperty.SP_ZFingerThreshold));
    }

    [Fact]
    public void TheCrosshairFollowsTheFinger() {
        Page scrolling = Show(ViewType.Virtual_Scrolling);
        // A packet with 0x2000 as its last argument puts the crosshair at the packet's point, and
        // one with 0 hides it.
        SynDeviceCtrlClass.Selected.Deliver(2000, 3000, 0x2000);
        Assert.Equal(new Point(2000, 3000), scrolling.Crosshair);
        SynDeviceCtrlClass.Selected.Deliver(2000, 3000, 0);
        Assert.Null(scrolling.Crosshair);
    }
}

/// <summary>
/// Lets tests answer the confirmation box that restore shows.
/// </summary>
static class TouchPadPresenterAnswers {
    /// <summary>Restore defaults, with the user's answer to its question given as a user would.</summary>
    public static void restoreDefaults(this TouchPadPresenter presenter, DialogResult answer) {
        // restore blocks on its modal box, so a background thread looks for the first open form
        // every 100 ms, for up to ten seconds. It sets DialogResult on the form's own thread
        // through Invoke, which closes the box.
        var answering = new Thread(() => {
            for (int i = 0; i < 100; i++) {
                Form box = Application.OpenForms.Cast<Form>().FirstOrDefault();
                if (box != null) {
                    box.Invoke((System.Action)(() => box.DialogResult = answer));
                    return;
                }
                Thread.Sleep(100);
            }
        }) { IsBackground = true };
        answering.Start();
        presenter.restore();
    }
}
