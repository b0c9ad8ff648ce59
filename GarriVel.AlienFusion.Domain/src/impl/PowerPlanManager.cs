using System;
using System.Collections.Generic;
using System.Linq;
using GarriVel.AlienFusion.Domain.Properties;
using GarriVel.CommandCenter.Tools;

namespace GarriVel.AlienFusion.Domain.impl
{
    /// <summary>
    /// The power plans for the user: list, activate, create, delete and edit them, with the preferred plans, the
    /// personalities, and the battery, stealth and UAC state.
    /// </summary>
    public class PowerPlanManager : IPowerPlanManager
    {
        private static readonly Guid PowerProfClass = new Guid("BD67F0A7-BBBB-42fa-8CF0-A2CDD61FC6B3");
        private IPowerPlan selectedPlan;
        private bool isOnStealth;
        private bool isBatteryChargingDisabled;
        private bool hasAdminRights;

        public IPowerScheme Scheme { get; set; }
        public IPowerPlanRepository PowerPlanRepository { get; set; }
        public IPowerPlanActivator PowerPlanActivator { get; set; }
        public IPreferredRepository PreferredRepository { get; set; }
        public IUacAPI UacAPI { get; set; }
        public BatteryChargingDisableService BatteryChargingDisableService { get; set; }

        public List<IPowerPlan> Plans
        {
            get { return PowerPlanRepository.Plans; }
        }

        /// <summary>The plans, after the one that stands for all of them.</summary>
        public List<IPowerPlan> PlansWithAll
        {
            get { return new[] { AllPlansComposite }.Concat(Plans).ToList(); }
        }

        public List<IPowerPlan> PreferredPlans
        {
            get { return PreferredRepository.PreferredPlans; }
        }

        public List<IPowerPlan> AdditionalPlans
        {
            get { return PreferredRepository.AdditionalPlans; }
        }

        public IList<ISetting> QuickSettings
        {
            get { return Settings.Quick.Select(id => Scheme.findSetting(id)).Where(setting => setting != null).ToList(); }
        }

        public List<Personality> Personalities
        {
            get { return Personality.All; }
        }

        public IPowerPlan ActivePlan
        {
            get { return PowerPlanActivator.ActivePlan; }
        }

        public IPowerPlan AllPlansComposite
        {
            get { return new AllPlans(Plans); }
        }

        /// <summary>Another program changed the active plan.</summary>
        public void activeChanged()
        {
            PowerPlanActivator.selectActiveFrom(Plans);
        }

        public void activate(IPowerPlan plan)
        {
            PowerPlanActivator.activate(plan);
        }

        /// <summary>The plan being edited; the scheme's settings show its values.</summary>
        public IPowerPlan SelectedPlan
        {
            get { return selectedPlan; }
            set
            {
                selectedPlan = value;
                Scheme.setCurrentValuesFrom(value);
            }
        }

        public void RefreshBatteryChargingDisabled()
        {
            isBatteryChargingDisabled = BatteryChargingDisableService.IsBatteryChargingDisabled;
        }

        public bool IsBatteryChargingDisabled
        {
            get { return isBatteryChargingDisabled; }
            set { BatteryChargingDisableService.IsBatteryChargingDisabled = isBatteryChargingDisabled = value; }
        }

        /// <summary>In stealth mode no setting can be changed.</summary>
        public bool IsOnStealth
        {
            get { return isOnStealth; }
            set { Scheme.StealthModeEnabled = isOnStealth = value; }
        }

        public bool IsOnBatteries { get; set; }
        public bool IsPlugged { get; set; }
        public int BatteryRemaining { get; set; }
        public string PCModel { get; set; }

        public bool IsDirty
        {
            get { return Plans.Any(plan => plan.IsDirty); }
        }

        public bool IsDesktop
        {
            get { return GarriVel.Tools.Classes.ObjectFactory.NewPCSystemTypeReader().PCSystemType == 1; }
        }

        public bool IsMobile
        {
            get { return GarriVel.Tools.Classes.ObjectFactory.NewPCSystemTypeReader().PCSystemType == 2; }
        }

        public IPowerPlan create(Guid personality, string name)
        {
            IPowerPlan plan = PowerPlanRepository.create(personality, name);
            PreferredRepository.add(plan);
            return plan;
        }

        public IPowerPlan getPlan(Guid id)
        {
            return PowerPlanRepository.byPowerPlanId(id);
        }

        public void update()
        {
            Plans.FindAll(plan => plan.IsDirty).ForEach(plan => plan.update());
        }

        public void cancel()
        {
            Plans.ForEach(plan => plan.cancel());
            if (selectedPlan != null)
                Scheme.setCurrentValuesFrom(selectedPlan);
        }

        /// <summary>
        /// Takes the setting's current values into the selected plan; false when they are not valid or change nothing.
        /// </summary>
        public bool updateSetting(ISetting setting)
        {
            if (selectedPlan == null || !setting.isValid)
                return false;
            bool changed = selectedPlan.updateACValue(setting.Id, setting.CurrentACIndex);
            return selectedPlan.updateDCValue(setting.Id, setting.CurrentDCIndex) | changed;
        }

        /// <summary>The OS's plans and the active one stay.</summary>
        public void delete(IPowerPlan plan)
        {
            if (!plan.Disposable)
                return;
            PowerPlanRepository.remove(plan);
            PreferredRepository.remove(plan);
        }

        /// <summary>A change to a setting that UAC guards needs the elevated server.</summary>
        public bool NeedsAdminRights
        {
            get { return UacAPI.IsUACEnabled && !hasAdminRights; }
        }

        public bool HasAdminRights
        {
            get { return hasAdminRights; }
        }

        public void elevateUAC()
        {
            var com = UacAPI.getCom<GarriVel.AlienFusion.COM.IPowerProf>(PowerProfClass, typeof(GarriVel.AlienFusion.COM.IPowerProf).GUID);
            Plans.ForEach(plan => plan.Com = com);
            hasAdminRights = true;
        }

        /// <summary>All the plans as one: a change goes to each of them.</summary>
        private class AllPlans : IPowerPlan
        {
            private readonly List<IPowerPlan> plans;

            public AllPlans(List<IPowerPlan> plans)
            {
                this.plans = plans;
            }

            public Guid Id { get { return Guid.Empty; } }
            public Personality Personality { get; set; }
            public Dictionary<Guid, int> ACValues { get { return plans.First().ACValues; } }
            public Dictionary<Guid, int> DCValues { get { return plans.First().DCValues; } }
            public string Name { get { return Resources.All; } set { } }
            public string Description { get; set; }
            public bool Active { get { return false; } set { } }
            public bool Default { get { return false; } }
            public bool Disposable { get { return false; } }
            public bool IsDirty { get { return plans.Any(plan => plan.IsDirty); } }
            public GarriVel.AlienFusion.COM.IPowerProf Com { set { plans.ForEach(plan => plan.Com = value); } }

            public bool updateACValue(Guid key, int value)
            {
                return plans.Aggregate(false, (changed, plan) => plan.updateACValue(key, value) | changed);
            }

            public bool updateDCValue(Guid key, int value)
            {
                return plans.Aggregate(false, (changed, plan) => plan.updateDCValue(key, value) | changed);
            }

            public void update() { plans.ForEach(plan => plan.update()); }
            public void cancel() { plans.ForEach(plan => plan.cancel()); }
            public void restore() { plans.ForEach(plan => plan.restore()); }
        }
    }
}
