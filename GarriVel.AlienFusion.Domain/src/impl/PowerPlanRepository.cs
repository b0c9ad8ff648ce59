using System;
using System.Collections.Generic;

namespace GarriVel.AlienFusion.Domain.impl
{
    /// <summary>
    /// The power plans the OS has: read once, then kept as plans are created and removed.
    /// </summary>
    public class PowerPlanRepository : IPowerPlanRepository
    {
        private List<IPowerPlan> plans;

        public IPowerPlanReader Reader { get; set; }
        public IPowerProf API { get; set; }

        public List<IPowerPlan> Plans
        {
            get { return plans ?? (plans = allPlans()); }
        }

        public List<IPowerPlan> allPlans()
        {
            var result = new List<IPowerPlan>();
            Guid scheme;
            for (int index = 0; (scheme = API.PowerEnumerate(index)) != Guid.Empty; index++)
                result.Add(Reader.read(scheme));
            return result;
        }

        public IPowerPlan byPowerPlanId(Guid id)
        {
            return Plans.Find(plan => plan.Id == id);
        }

        /// <summary>A copy of the personality's own plan, under the name given.</summary>
        public IPowerPlan create(Guid personality, string name)
        {
            Guid scheme = API.PowerDuplicateScheme(personality);
            API.PowerWriteFriendlyName(scheme, name);
            IPowerPlan plan = Reader.read(scheme);
            Plans.Add(plan);
            return plan;
        }

        public void remove(IPowerPlan plan)
        {
            API.PowerDeleteScheme(plan.Id);
            Plans.Remove(plan);
        }
    }

    /// <summary>
    /// The plan that the battery meter offers for each personality, and the other plans.
    /// </summary>
    public class PreferredRepository : IPreferredRepository
    {
        private readonly List<IPowerPlan> plans = new List<IPowerPlan>();

        public IPreferredAPI API { get; set; }

        public List<IPowerPlan> PreferredPlans
        {
            get
            {
                Dictionary<Guid, Guid> preferred = API.getAll();
                return plans.FindAll(plan => preferred.ContainsValue(plan.Id));
            }
        }

        public List<IPowerPlan> AdditionalPlans
        {
            get
            {
                Dictionary<Guid, Guid> preferred = API.getAll();
                return plans.FindAll(plan => !preferred.ContainsValue(plan.Id));
            }
        }

        public void addAll(List<IPowerPlan> all)
        {
            plans.AddRange(all);
        }

        /// <summary>The plan becomes the one offered for its personality.</summary>
        public void add(IPowerPlan preferred)
        {
            if (!plans.Contains(preferred))
                plans.Add(preferred);
            API.update(preferred.Personality.Id, preferred.Id);
        }

        /// <summary>When the plan was offered, its personality's own plan is offered again.</summary>
        public void remove(IPowerPlan deleted)
        {
            plans.Remove(deleted);
            Guid personality = deleted.Personality.Id;
            if (API.getAll()[personality] == deleted.Id)
                API.update(personality, personality);
        }
    }
}
