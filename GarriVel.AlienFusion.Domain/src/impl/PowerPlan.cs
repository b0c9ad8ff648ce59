using System;
using System.Collections.Generic;
using System.Linq;

namespace GarriVel.AlienFusion.Domain.impl
{
    /// <summary>
    /// A power plan: its name and AC/DC values as read from the OS, and the changes made to them until update
    /// writes them (through the elevated COM server when one is set) or cancel drops them.
    /// </summary>
    public class PowerPlan : IPowerPlan
    {
        private readonly Dictionary<Guid, int> acChanges = new Dictionary<Guid, int>();
        private readonly Dictionary<Guid, int> dcChanges = new Dictionary<Guid, int>();
        private GarriVel.AlienFusion.COM.IPowerProf com;

        public PowerPlan()
        {
            ACValues = new Dictionary<Guid, int>();
            DCValues = new Dictionary<Guid, int>();
        }

        public Guid Id { get; set; }
        public IPowerPlanReader Reader { get; set; }
        public IPowerProf API { get; set; }
        public IPowerScheme Scheme { get; set; }
        public Personality Personality { get; set; }
        public Dictionary<Guid, int> ACValues { get; private set; }
        public Dictionary<Guid, int> DCValues { get; private set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public bool Active { get; set; }

        /// <summary>The OS's own plans, one a personality.</summary>
        public bool Default
        {
            get { return Personality.ofId(Id) != null; }
        }

        /// <summary>Only a plan of the user's that is not active can be deleted.</summary>
        public bool Disposable
        {
            get { return !Default && !Active; }
        }

        public bool IsDirty
        {
            get { return acChanges.Count > 0 || dcChanges.Count > 0; }
        }

        public GarriVel.AlienFusion.COM.IPowerProf Com
        {
            set { com = value; }
        }

        /// <summary>False when the plan has no such setting or already has the value.</summary>
        public bool updateACValue(Guid key, int value)
        {
            return change(ACValues, acChanges, key, value);
        }

        public bool updateDCValue(Guid key, int value)
        {
            return change(DCValues, dcChanges, key, value);
        }

        private static bool change(Dictionary<Guid, int> values, Dictionary<Guid, int> changes, Guid key, int value)
        {
            if (!values.ContainsKey(key) || values[key] == value)
                return false;
            if (!changes.ContainsKey(key))
                changes[key] = values[key];
            values[key] = value;
            if (changes[key] == value)
                changes.Remove(key);
            return true;
        }

        public void update()
        {
            foreach (Guid key in acChanges.Keys.ToList())
                writeAC(subGroupOf(key), key, ACValues[key]);
            foreach (Guid key in dcChanges.Keys.ToList())
                writeDC(subGroupOf(key), key, DCValues[key]);
            if (Name != null)
                API.PowerWriteFriendlyName(Id, Name);
            acChanges.Clear();
            dcChanges.Clear();
        }

        public void cancel()
        {
            acChanges.Clear();
            dcChanges.Clear();
            Reader.read(this);
        }

        /// <summary>The plan's values as the OS first had them.</summary>
        public void restore()
        {
            API.PowerRestoreIndividualDefaultPowerScheme(Id);
            cancel();
        }

        private Guid subGroupOf(Guid setting)
        {
            ISetting found = Scheme.findSetting(setting);
            return found == null || found.SubGroup == null ? Settings.Additional : found.SubGroup.Id;
        }

        private void writeAC(Guid subGroup, Guid setting, int value)
        {
            if (com != null)
                com.PowerWriteACValueIndex(Id, subGroup, setting, value);
            else
                API.PowerWriteACValueIndex(Id, subGroup, setting, value);
        }

        private void writeDC(Guid subGroup, Guid setting, int value)
        {
            if (com != null)
                com.PowerWriteDCValueIndex(Id, subGroup, setting, value);
            else
                API.PowerWriteDCValueIndex(Id, subGroup, setting, value);
        }
    }
}
