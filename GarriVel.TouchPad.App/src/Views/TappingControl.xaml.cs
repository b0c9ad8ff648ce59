/*
 * A WPF user control shows the tapping settings as four check boxes and passes each toggle to its
 * TappingPresenter. The Boolean properties read and write the check boxes directly, so whoever
 * holds the view can set or read the settings through it. Presenter must be assigned before any
 * toggle handler runs or refresh is called, since both use it without a null check. Labels come
 * from resources: the constructor sets them once, and they are set again each time translate is
 * called.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.ComponentModel;

using GarriVel.TouchPad.Domain;
using GarriVel.TouchPad.App.Presenters;

using Translations =  GarriVel.TouchPad.App.Properties.Resources;

namespace GarriVel.TouchPad.App.Views
{
  /// <summary>
  /// Tapping View. 
  /// </summary>
  public partial class TappingControl : UserControl, TappingView
  {
    #region PROPERTIES

    public Boolean IsTapEnabled
    {
      // This assumes the check box is never left in its null (third) state, because
      // IsChecked.Value throws InvalidOperationException in that case; the same holds for the
      // three properties below.
      get { return this.isTapEnabledCHK.IsChecked.Value; }
      set { this.isTapEnabledCHK.IsChecked = value; }
    }

    public Boolean IsDragEnabled
    {
      get { return this.isDragEnabledCHK.IsChecked.Value; }
      set { this.isDragEnabledCHK.IsChecked = value; }
    }

    public Boolean IsDragLockEnabled
    {
      get { return this.isDragLockEnabledCHK.IsChecked.Value; }
      set { this.isDragLockEnabledCHK.IsChecked = value; }
    }

    public Boolean IsDisabledIfMouseAttached
    {
      get { return this.isDisabledIfMouseAttachedCHK.IsChecked.Value; }
      set { this.isDisabledIfMouseAttachedCHK.IsChecked = value; }
    }

    #endregion


    #region CONSTRUCTION

    public TappingControl()
    {
      // InitializeComponent must run first so the named controls exist before translate writes to
      // them.
      this.InitializeComponent();

      // initial translation (to be changed by event mecanism on language selection)
      this.translate();
    }

    #endregion


    #region VIEW_TYPE
    
		public ViewType Type
		{ 
			get { return ViewType.Tapping; }
		} 

	  #endregion


    #region PRESENTER

    public TappingPresenter Presenter { get; set; }


    #endregion
    
    #region PROPERTY_CHANGED

    // fake; other objects may susbcribe to this event
    private event PropertyChangedEventHandler eventHandlers = delegate { };

    /// <summary>
    /// Subscribers are stored in a private delegate that starts with an empty handler, so it is
    /// never null; nothing in this class raises it.
    /// </summary>
    public event PropertyChangedEventHandler PropertyChanged
    {
      add    { eventHandlers += value; }
      remove { eventHandlers -= value; }
    }

    #endregion


    #region EVENTS_HANDLER

    private void toggleIsTapEnabled(object sender, RoutedEventArgs e)
    {
      // Each toggle handler only delegates, so the presenter alone decides what a toggle changes.
      this.Presenter.toggleIsTapEnabled();
    }
    private void toggleIsDragEnabled(object sender, RoutedEventArgs e)
    {
      this.Presenter.toggleIsDragEnabled();
    }
    private void toggleIsDragLockEnabled(object sender, RoutedEventArgs e)
    {
      this.Presenter.toggleIsDragLockEnabled();
    }
    private void toggleIsDisabledIfMouseAttached(object sender, RoutedEventArgs e)
    {
      this.Presenter.toggleIsDisabledIfMouseAttached();
    }

    #endregion

    #region SERVICES

    public void refresh()
    {
      this.Presenter.refresh();
    }

    #endregion

    #region TRANSLATION

    public void translate()
    {
      // ToUpper uses the current culture's casing rules.
      this.titleLBL.Content                 = Translations.TappingTitleText.ToUpper();
      this.isTapEnabledCHK.Content          = Translations.IsTapEnabledText;
      this.isDragEnabledCHK.Content         = Translations.IsDragEnabledText;
      this.isDragEnabledHLP.Text            = Translations.IsDragEnabledHelp;
      this.isDragLockEnabledCHK.Content     = Translations.IsDragLockEnabledText;
      this.isDragLockEnabledHLP.Text        = Translations.IsDragLockEnabledHelp;
      this.isDisabledIfMouseAttachedCHK.Content = Translations.IsDisabledIfMouseAttachedText;
      this.isDisabledIfMouseAttachedHLP.Text = Translations.IsDisabledIfMouseAttachedHelp;
      // The chained assignment gives all three help elements the same label text.
      this.isDisabledIfMouseAttachedHLP.Label =
        this.isDragEnabledHLP.Label =
        this.isDragLockEnabledHLP.Label = Translations.MoreInfoText;
    }
    #endregion
  }
}
