/*
 * Reads a power plan's name, description, active flag and its AC and DC value indexes for every
 * setting in the scheme, through the IPowerProf api, then derives its personality. Both setters
 * must be called before reading.
 */
using System;

namespace GarriVel.AlienFusion.Domain.impl
{
    public class PowerPlanReader : IPowerPlanReader
    {

        private IPowerProf api;
        private IPowerScheme powerScheme;

        
        public IPowerProf API
        {
            set { this.api = value; }
        }

        public IPowerScheme PowerScheme
        {
            set { this.powerScheme = value; }
        }

        public IPowerPlan read(Guid scheme)
        {
            // Plan creation goes through ClassFactory.NewPowerPlan, so a replaced factory instance
            // decides which plan object is filled.
            IPowerPlan plan = ClassFactory.NewPowerPlan(this, powerScheme, scheme);
            readPlanProperties(plan);
            readACDCValues(plan);
            // Runs last so Personality.ofPlan receives a plan whose properties and values are
            // already set.
            readPersonality(plan);
            return plan;
        }

        /// <summary>
        /// A refresh that rereads only the AC and DC values, keeping name, description, active flag
        /// and personality as they were.
        /// </summary>
        public void read(IPowerPlan plan)
        {
            readACDCValues(plan);
        }

        private void readPlanProperties(IPowerPlan plan)
        {
            Guid activeScheme = api.PowerGetActiveScheme();
            plan.Name = api.PowerReadFriendlyName(plan.Id);
            plan.Description = api.PowerReadDescription(plan.Id);
            // Active is true only when this plan's id equals the scheme the api reports as active
            // at read time.
            plan.Active = plan.Id.Equals(activeScheme);
        }

        private void readPersonality(IPowerPlan plan)
        {
            plan.Personality = Personality.ofPlan(plan);
        }

        private void readACDCValues(IPowerPlan plan)
        {
            // Cleared first so a reread replaces the earlier values instead of adding to them.
            plan.ACValues.Clear();
            plan.DCValues.Clear();
            foreach (ISubGroup subgroup in powerScheme.SubGroups) 
            {
                foreach (ISetting setting in subgroup.Settings)
                {
                    // Keys are setting ids gathered across all subgroups of the scheme, each read
                    // with its own subgroup id.
                    plan.ACValues.Add(setting.Id, api.PowerReadACValueIndex(plan.Id, subgroup.Id, setting.Id));
                    plan.DCValues.Add(setting.Id, api.PowerReadDCValueIndex(plan.Id, subgroup.Id, setting.Id));
                }
            
            }
        }

    }
}
