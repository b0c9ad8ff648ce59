/*
 * Declares the touchpad plug-in's view contracts. Each page interface pairs with its own presenter
 * type and exposes its settings as properties that raise change notifications; the content pages
 * add refresh. TouchPadView ties the navigation to the active page, and a factory and a repository
 * hand out views by ViewType.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using GarriVel.TouchPad.App.Presenters;

namespace GarriVel.TouchPad.App.Views
{
    public enum ViewType
    {
        Navigation,
        Tapping,
        Sensitivity,
        /// <summary>
        /// ViewFactoryClass builds this page in its default branch, so any unlisted ViewType also
        /// produces it.
        /// </summary>
        Virtual_Scrolling
    }

    public interface View
    {
        ViewType Type { get; }
    }

    /// <summary>
    /// A settings page: refresh reads the device's values again.
    /// </summary>
    public interface ContentView : View
    {
        void refresh();
    }

    public interface NavigationView : View
    {
        NavigationPresenter Presenter { get; set; }
        IList<ViewType> Links { get; set; }
        ViewType ViewLinkSelected { get; set; }
    }

    /// <summary>
    /// The plug-in's window: the navigation, the active page, and whether changes wait for Apply.
    /// </summary>
    public interface TouchPadView
    {
        TouchPadPresenter Presenter { get; set; }
        NavigationView NavigationView { get; set; }
        bool IsDirty { get; set; }
        ContentView ActiveView { get; set; }
    }

    public interface TappingView : ContentView, INotifyPropertyChanged
    {
        TappingPresenter Presenter { get; set; }
        bool IsTapEnabled { get; set; }
        bool IsDragEnabled { get; set; }
        bool IsDragLockEnabled { get; set; }
        bool IsDisabledIfMouseAttached { get; set; }
    }

    public interface SensitivityView : ContentView, INotifyPropertyChanged
    {
        SensitivityPresenter Presenter { get; set; }
        int ContactArea { get; set; }
        int FingerPressure { get; set; }
    }

    public interface VirtualScrollingView : ContentView, INotifyPropertyChanged
    {
        VirtualScrollingPresenter Presenter { get; set; }
        bool IsEnabledVerticalScrolling { get; set; }
        bool IsEnabledHorizontalScrolling { get; set; }
        bool IsEnabledChiralMotion { get; set; }
        bool IsEnabledCoasting { get; set; }
        bool IsEnabledEdgeMotion { get; set; }
        int ScrollingSpeed { get; set; }
        int VerticalScrollSize { get; set; }
        int HorizontalScrollSize { get; set; }
        bool ScrollItemUnderPointer { get; set; }
        bool ScrollSelectedItem { get; set; }
        /// <summary>
        /// Point is the WPF System.Windows.Point, with double coordinates.
        /// </summary>
        void SetScrollingRegion(Point start, Point end);
        void SetCrosshairLocation(Point location);
        void ShowCrosshair(bool show);
    }

    public interface ViewRepository
    {
        View getByType(ViewType type);
        /// <summary>
        /// The list is typed ContentView, so the navigation view, which is not one, cannot be in
        /// it.
        /// </summary>
        IList<ContentView> getAllContentViews();
    }

    public interface ViewFactory
    {
        /// <summary>
        /// ViewFactoryClass gives back a new, wired page on each call; every page except navigation
        /// has already been refreshed.
        /// </summary>
        View newView(ViewType type);
    }
}
