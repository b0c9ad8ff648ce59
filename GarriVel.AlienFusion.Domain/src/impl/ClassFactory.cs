/*
 * Builds and wires the domain's power-management objects through static factory methods that set
 * each object's collaborators by property. Most builders create a fresh PowerProf. The composite
 * builders, such as newPowerPlanManager and newPowerPlanReader, create one PowerProf and hand it
 * to each part they build, so those parts share it. Plan creation alone goes through a replaceable
 * instance: NewPowerPlan forwards to Instance, so assigning Instance changes how
 * PowerPlanReader.read creates plans. The event log is the only object kept and handed out again.
 */
using System;
using System.Collections.Generic;
using GarriVel.CommandCenter.Tools.Classes;

namespace GarriVel.AlienFusion.Domain.impl
{
    public class ClassFactory: IClassFactory
    {

        /// <summary>
        /// Default factory that NewPowerPlan forwards to; once the Instance setter replaces it,
        /// every later NewPowerPlan call uses the replacement.
        /// </summary>
        static private IClassFactory instance = new ClassFactory();
        /// <summary>
        /// Stays null until the first newEventLog call creates it; from then on that same log is
        /// returned.
        /// </summary>
        static private ILog eventLog = null;

        public static IClassFactory Instance
        {
            get { return ClassFactory.instance; }
            set { ClassFactory.instance = value; }
        }

        /// <summary>
        /// Each plan gets a new PowerProf from newPowerProf rather than the api of the reader
        /// calling this, while it shares the scheme passed in.
        /// </summary>
        public IPowerPlan newPowerPlan(IPowerPlanReader reader, IPowerScheme powerScheme,
                                       System.Guid id)
        {
            PowerPlan plan = new PowerPlan();
            plan.Id = id;
            plan.Reader = reader;
            plan.API = newPowerProf();
            plan.Scheme = powerScheme;
            return plan;
        }

        public static IPowerPlan NewPowerPlan(IPowerPlanReader reader, IPowerScheme powerScheme, System.Guid id)
        {
            return instance.newPowerPlan(reader, powerScheme, id);
        }

        private static PowerPlanReader newPowerPlanReader(IPowerScheme powerScheme, IPowerProf api)
        {
            PowerPlanReader reader = new PowerPlanReader();
            reader.PowerScheme = powerScheme;
            reader.API = api;
            return reader;
        }

        public static PowerPlanReader newPowerPlanReader()
        {
            // One PowerProf is given both to the scheme's settings reader and to the plan reader,
            // so both read through the same object.
            IPowerProf api = new PowerProf();
            IPowerScheme powerScheme = newPowerScheme(api);
            return newPowerPlanReader(powerScheme, api);
        }

        private static PowerPlanRepository newPowerRepository(IPowerScheme powerScheme, IPowerProf api)
        {
            PowerPlanRepository repository = new PowerPlanRepository();
            // The repository's reader is built from the same scheme and api as the repository
            // itself.
            repository.Reader = newPowerPlanReader(powerScheme, api);
            repository.API = api;
            return repository;
        }

        private static PreferredRepository newPreferredRepository()
        {
            PreferredRepository repository = new PreferredRepository();
            repository.API = new PreferredAPI();
            return repository;
        }

        private static PowerPlanActivator newPowerPlanActivator(IPowerProf api)
        {
            PowerPlanActivator activator = new PowerPlanActivator();
            activator.API = api;
            return activator;
        }

        private static SettingsReader newSettingsReader(IPowerProf api)
        {
            SettingsReader reader = new SettingsReader();
            reader.API = api;
            // The scheme GUID is captured once, at creation, from the active scheme; this reader
            // keeps enumerating that scheme even if another becomes active later.
            reader.SchemeGuid = api.PowerGetActiveScheme();
            // A new Filter per reader, so its lazily built tables are computed on this reader's
            // first use.
            reader.Filter = new Filter();
            return reader;
        }

        public static SettingsReader newSettingsReader()
        {
            return newSettingsReader(new PowerProf());
        }

        public static PowerScheme newPowerScheme(IPowerProf api)
        {
            PowerScheme scheme = new PowerScheme();
            scheme.Reader = newSettingsReader(api);
            return scheme;
        }
        
        public static PowerScheme newPowerScheme()
        {
            return newPowerScheme(new PowerProf());
        }

        private static UacAPI newUacAPI(IPowerProf api)
        {
            UacAPI uacAPI = new UacAPI();
            uacAPI.API = api;
            return uacAPI;
        }

        public static PowerPlanManager newPowerPlanManager()
        {
            // The power-profile parts below share this one PowerProf; the preferred repository
            // instead talks to its own PreferredAPI.
            IPowerProf api = new PowerProf();
            IPowerScheme powerScheme = newPowerScheme(api);
            IPowerPlanRepository planRepository = newPowerRepository(powerScheme, api);
            IUacAPI uacAPI = newUacAPI(api);
            IPreferredRepository preferredRepository = newPreferredRepository();
            // This step and selectActiveFrom both read the repository's plans, so the repository
            // has to be built before either.
            preferredRepository.addAll(planRepository.Plans);
            IPowerPlanActivator planActivator = newPowerPlanActivator(api);
            planActivator.selectActiveFrom(planRepository.Plans);

            return new PowerPlanManager()
           {
               Scheme = powerScheme,
               PowerPlanRepository = planRepository,
               PowerPlanActivator = planActivator,
               PreferredRepository = preferredRepository,
               UacAPI = uacAPI,
               BatteryChargingDisableService = ObjectFactory.NewBatteryChargingDisableService(),
           };
        }

        private static SettingsPublisher newSettingsPublisher()
        {
            SettingsPublisher publisher = new SettingsPublisher();
            publisher.API = new PowerProf();
            return publisher;
        }

        public static PublishingManager newPublishingManager()
        {
            PublishingManager publisher = new PublishingManager();
            // The scheme and the publisher each get their own PowerProf, unlike the parts of a
            // plan manager.
            publisher.Scheme = newPowerScheme();
            publisher.Publisher = newSettingsPublisher();
            publisher.Reader = new DSSettingsReader();
            publisher.Localizer = new SettingsLocalizer();
            publisher.RequirementsVerifier = newRequirementsVerifier();
            return publisher;
        }

        private static IRequirementsVerifier newRequirementsVerifier()
        {
            // The verifier list holds a single entry, a WmiHardwareRequirement.
            return new RequirementsVerifier()
            {
                RequirementVerifiers = new List<IRequirementVerifier>()
                {
                    new WmiHardwareRequirement()
                }
            };
        }

        /// <summary>
        /// The two newSettingsWatcher overloads differ only in client: this one takes a service,
        /// the other a window, and each gets its own SettingsWatcherAPI.
        /// </summary>
        public static ISettingsWatcher newSettingsWatcher(IServiceBase service)
        {
            SettingsWatcherService watcherService = new SettingsWatcherService();
            watcherService.Client = service;
            watcherService.API = new SettingsWatcherAPI();
            return watcherService;
        }

        public static ISettingsWatcher newSettingsWatcher(IWindow window)
        {
            SettingsWatcherWindow watcherWindow = new SettingsWatcherWindow();
            watcherWindow.Client = window;
            watcherWindow.API = new SettingsWatcherAPI();
            return watcherWindow;
        }

        public static INvService newNvService()
        {
            NvService result = new NvService();
            result.API = new NvAPI();
            return result;
        }

        public static ILog newEventLog()
        {
            if (eventLog == null)
                eventLog = new EventLog();
            return eventLog;
        }

        private static IDimAPI newDimAPI()
        {
            DimAPI result = new DimAPI();
            IPowerProf api = new PowerProf();
            // Min is assigned as returned, while Max needs an explicit cast to int.
            result.DimMin = api.PowerReadValueMin(Settings.Display, Settings.DimValue);
            result.DimMax = (int)api.PowerReadValueMax(Settings.Display, Settings.DimValue);
            return result;
        }

        public static IDimController newDimController()
        {

            DimController dimController = new DimController()
            {
                Api = newDimAPI(),
                IO = new InputController(),
            };

            // The timer is made after the controller because it binds the controller's onTime
            // method as its callback, with a Settings.oneSecond period.
            dimController.Timer = new TimerService(dimController.onTime, Settings.oneSecond);
            return dimController;
        }

        public static UacAPI newUacAPI()
        {
            return new UacAPI()
            {
                API = new PowerProf(),
            };
        }

        public static PowerProf newPowerProf()
        {
            return new PowerProf();
        }
        
        public static IProcessController newProcessController()
        {
            
            ProcessController processController = new ProcessController()
            {
                Api = new ProcessAPI(),
            };

            // Same ordering as in newDimController: the timer binds the finished controller's
            // OnTime, here with a Settings.twoMinutes period.
            processController.Timer = new TimerService(processController.OnTime, Settings.twoMinutes);

            return processController;
        }
    }
}
