namespace GarriVel.AlienFX.Controller
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using GarriVel.AlienFX.Tools;
    using GarriVel.AlienFX.Tools.Classes;

    /// <summary>
    /// Holds the active theme and the stack of visualizations that light the devices now: the default ones first,
    /// then those of the events that are on (new email), then those of the application that has the focus. Later
    /// entries light their LEDs over earlier ones.
    /// </summary>
    public class VisualizationManager
    {
        private readonly ThemeManager themeManager;
        private readonly ArrayList activeVisualizations = new ArrayList();
        private bool newEmail;
        private string focusedApplication = "";

        public event Action<VisEventType> RefreshVisualizationHandler;

        public VisualizationManager(EventManager eventManager)
        {
            themeManager = new ThemeManager(ObjectFactory.AlienFXDeviceRepository);
            themeManager.LoadActiveTheme();
            CleanVisualizations();

            eventManager.NewEmail += () => setNewEmail(true);
            eventManager.NoEmails += () => setNewEmail(false);
            eventManager.ConfigurationUpdated += () => RefreshActiveConfiguration(true);
        }

        /// <summary>
        /// Full path of the active theme file.
        /// </summary>
        public string ActiveTheme
        {
            get { return themeManager.Theme; }
        }

        public int GetThemeTempo()
        {
            return themeManager.GetThemeTempo();
        }

        public WorkingMode GetThemeMode()
        {
            return themeManager.GetThemeMode();
        }

        public bool HasThemeManagerInitialized()
        {
            return !string.IsNullOrEmpty(themeManager.Theme);
        }

        public IEnumerable<VisualizationItem> GetVisualizationsFromTheme()
        {
            return themeManager.Cast<VisualizationItem>().Where(item => item != null);
        }

        /// <summary>
        /// The theme's visualizations of a type for an application ("" for none); null when there is none.
        /// </summary>
        public List<VisualizationItem> LookUpVisualization(VisualizationType type, string applicationName)
        {
            List<VisualizationItem> result = GetVisualizationsFromTheme().Where(item => item.Type == type
                && string.Equals(item.ApplicationName ?? "", applicationName, StringComparison.OrdinalIgnoreCase)).ToList();
            return result.Count == 0 ? null : result;
        }

        /// <summary>
        /// A visualization is defined when some zone of it has an action.
        /// </summary>
        public bool IsVisualizationDefined(VisualizationItem visualization)
        {
            return visualization.Row.GetZonesRows().Any(zone => zone.GetActionsRows().Length > 0);
        }

        /// <summary>
        /// The stack; callers lock it while they read it.
        /// </summary>
        public ArrayList GetVisualizationList()
        {
            return activeVisualizations;
        }

        /// <summary>
        /// Leaves only the default visualizations on the stack.
        /// </summary>
        public void CleanVisualizations()
        {
            lock (activeVisualizations)
            {
                activeVisualizations.Clear();
                addVisualizations(VisualizationType.Default, "");
            }
        }

        /// <summary>
        /// Reloads the active theme, rebuilds the stack and has the lights set again.
        /// </summary>
        public void RefreshActiveConfiguration(bool configurationUpdated)
        {
            themeManager.SetDevices(ObjectFactory.AlienFXDeviceRepository);
            themeManager.LoadActiveTheme();
            rebuild();
            onRefresh(VisEventType.Default);
        }

        /// <summary>
        /// Swaps the visualizations of the application that lost the focus for those of the one that got it; true
        /// when the stack changed.
        /// </summary>
        public bool UpdateApplicationFromVisList(string lostFocus, string gotFocus)
        {
            List<ThemeDataset.VisualizationsRow> before = applicationRows();
            focusedApplication = gotFocus ?? "";
            rebuild();
            return !before.SequenceEqual(applicationRows());
        }

        public bool HasThemeFixedZones()
        {
            return GetVisualizationsFromTheme().Any(item => item.hasFixedZone());
        }

        private void setNewEmail(bool on)
        {
            newEmail = on;
            rebuild();
            onRefresh(VisEventType.Update);
        }

        private void rebuild()
        {
            lock (activeVisualizations)
            {
                CleanVisualizations();
                if (newEmail)
                    addVisualizations(VisualizationType.NewEmail, "");
                if (focusedApplication.Length > 0)
                    addVisualizations(VisualizationType.Application, focusedApplication);
            }
        }

        private List<ThemeDataset.VisualizationsRow> applicationRows()
        {
            lock (activeVisualizations)
                return activeVisualizations.Cast<VisualizationItem>().Where(item => item.Type == VisualizationType.Application).Select(item => item.Row).ToList();
        }

        private void addVisualizations(VisualizationType type, string applicationName)
        {
            List<VisualizationItem> visualizations = LookUpVisualization(type, applicationName);
            if (visualizations != null)
                activeVisualizations.AddRange(visualizations);
        }

        private void onRefresh(VisEventType eventType)
        {
            if (RefreshVisualizationHandler != null)
                RefreshVisualizationHandler(eventType);
        }
    }
}
