/*
 * Hosts the touch pad settings screen as a plug-in user control and hands user actions to a
 * TouchPadPresenter created for it. The presenter fills two placeholders through NavigationView
 * and ActiveView. Commands and view activations from child elements arrive as routed events and
 * are passed on, and the Apply, Cancel and Restore buttons call the matching presenter methods.
 * IsDirty marks unsaved changes so that closing applies them first, while button captions and the
 * help file path come from localized resources and the current UI culture.
 */
using System;
using System.Windows;
using GarriVel.TouchPad.App.Views;
using GarriVel.TouchPad.Domain;
using GarriVel.CC_PlugIn;
using GarriVel.TouchPad.App.Helpers;
using System.ComponentModel;
using GarriVel.TouchPad.App.Presenters;
using System.IO;
using System.Globalization;
using System.Reflection;
using F = System.Windows.Forms;

namespace GarriVel.TouchPad.App
{
    public partial class TouchPadPluginCtrl : CommandCenter_UserControl, TouchPadView, INotifyPropertyChanged, Translatable
    {
        #region Constructors
        public TouchPadPluginCtrl()
        {
            Initialize();
        }
        public TouchPadPluginCtrl(ICommandCenterPlugIn plugIn) : base(plugIn)
        {
            Initialize();
        }

        private void Initialize()
        {
            // The elements must exist before the presenter, which receives this view, is created
            // and before translate sets the button captions.
            InitializeComponent();
            Presenter = AppObjectFactory.NewTouchPadPresenter(this);
            addCustomEventHandlers();
            translate();
        }
        #endregion

        #region TouchPadView Members
        public TouchPadPresenter Presenter { get; set; }

        public NavigationView NavigationView
        {
            // The getter returns null when the placeholder holds something else, and the setter
            // stores null for a value that is not a UIElement.
            get { return NavigationPlaceholder.Child as NavigationView; }
            set { NavigationPlaceholder.Child = value as UIElement; }
        }

        private Boolean isDirty;
        public Boolean IsDirty
        {
            get { return isDirty; }
            set
            {
                // PropertyChanged is raised only on an actual change.
                if (value == isDirty) return;
                isDirty = value;
                PropertyChanged(this, new PropertyChangedEventArgs("IsDirty"));
            }
        }

        public ContentView ActiveView
        {
            get { return ActiveViewPlaceholder.Child as ContentView; }
            set { ActiveViewPlaceholder.Child = value as UIElement; }
        }
        #endregion

        #region Custom Routed Events
        private void addCustomEventHandlers()
        {
            // Passing true registers for handled events too, so these handlers still run after a
            // child element has marked the event handled.
            this.AddHandler(CustomRoutedEvents.CommandEvent, new RoutedEventHandler(addCommand), true);
            this.AddHandler(CustomRoutedEvents.ViewActivatedEvent, new RoutedEventHandler(activateView), true);
        }
        private void activateView(object sender, RoutedEventArgs e)
        {
            var args = e as CustomRoutedEvents.ViewActivatedEventArgs;
            Presenter.activate(args.viewtype);
        }
        private void addCommand(object sender, RoutedEventArgs e)
        {
            var args = e as CustomRoutedEvents.CommandEventArgs;
            Presenter.receive(args.equatableCommand);
        }
        #endregion

        #region UI Events
        private void loaded(object sender, RoutedEventArgs e)
        {
            Presenter.load();
        }
        private void apply(object sender, RoutedEventArgs e)
        {
            Presenter.apply();
        }
        private void cancel(object sender, RoutedEventArgs e)
        {
            Presenter.cancel();
        }
        #endregion UI Events


        #region INotifyPropertyChanged Members
        public event PropertyChangedEventHandler PropertyChanged = delegate { };
        #endregion

        private void restore(object sender, RoutedEventArgs e)
        {
            Presenter.restore();
        }

        #region Overrided PlugIn Methods
        public override Boolean Close(Boolean force)
        {
            // Pending changes are applied rather than discarded, and closing is never refused.
            if (IsDirty)
            {
                saveChanges();
            }
            return true;
        }

        private void saveChanges()
        {
            // apply ignores its arguments, so nulls are enough.
            this.apply(null, null);
        }
        #endregion


        #region Translatable
        public void translate()
        {
            // Apply and Cancel are shown in upper case under the current culture's rules, while
            // the restore caption keeps its resource casing.
            ApplyBTT.Content = Properties.Resources.Apply.ToUpper();
            CancelBTT.Content = Properties.Resources.Cancel.ToUpper();
            restoreBTT.Content = Properties.Resources.RestoreDefaults;
        }
        #endregion

        private void callHelp(object sender, RoutedEventArgs e)
        {
            var dir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            // The first two letters of the UI culture name select a language folder, so de-DE
            // looks for the help file in the de folder beside the assembly. If that file is
            // missing, the help file directly in the assembly folder is used.
            var lang = CultureInfo.CurrentUICulture.Name.Substring(0, 2);
            var formatString = "{0}\\{1}\\{2}";
            var helpFile = string.Format(formatString, dir, lang, Properties.Resources.HelpFile);
            if (!File.Exists(helpFile))
            {
                formatString = "{0}\\{1}";
                helpFile = string.Format(formatString, dir, Properties.Resources.HelpFile);
            }
            
            // Opens the help file with no parent control.
            F.Help.ShowHelp(null, helpFile);
        }
    }
}
