// Stand-in for the OS power API (powrprof): the power schemes, subgroups, settings and their values kept in a
// store of its own, powerprof.xml beside the program (or the file POWERPROF_DATA names), written back after each
// change. Every PowerProf of a process shares the store. A setting that the store lacks reads as the OS answers
// one it doesn't have: no name, no attributes, 0.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace GarriVel.AlienFusion.Domain.impl
{
    public class PowerProf : IPowerProf
    {
        private static readonly Dictionary<string, XDocument> stores = new Dictionary<string, XDocument>();
        private readonly string file;
        private readonly XElement store;

        public PowerProf()
        {
            file = Environment.GetEnvironmentVariable("POWERPROF_DATA") ?? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "powerprof.xml");
            lock (stores)
            {
                if (!stores.ContainsKey(file))
                    stores[file] = XDocument.Load(file);
                store = stores[file].Root;
            }
        }

        private void save()
        {
            lock (stores)
                stores[file].Save(file);
        }

        private static Guid id(XElement element) => new Guid((string)element.Attribute("id"));
        private IEnumerable<XElement> schemes => store.Elements("scheme");
        private XElement scheme(Guid scheme) => schemes.Single(element => id(element) == scheme);
        private XElement group(Guid subGroup) => store.Elements("subgroup").FirstOrDefault(element => id(element) == subGroup);
        private XElement setting(Guid subGroup, Guid setting) => group(subGroup)?.Elements("setting").FirstOrDefault(element => id(element) == setting);

        private XElement value(Guid scheme, Guid setting)
        {
            XElement found = store.Elements("value").FirstOrDefault(element => new Guid((string)element.Attribute("scheme")) == scheme && new Guid((string)element.Attribute("setting")) == setting);
            if (found == null)
            {
                found = new XElement("value", new XAttribute("scheme", scheme), new XAttribute("setting", setting), new XAttribute("ac", 0), new XAttribute("dc", 0), new XAttribute("acDefault", 0), new XAttribute("dcDefault", 0));
                store.Add(found);
            }
            return found;
        }

        private void write(XElement element, string attribute, object content)
        {
            element.SetAttributeValue(attribute, content);
            save();
        }

        private XElement groupToWrite(Guid subGroup)
        {
            XElement found = group(subGroup);
            if (found == null)
                store.Add(found = new XElement("subgroup", new XAttribute("id", subGroup), new XAttribute("name", ""), new XAttribute("description", "")));
            return found;
        }

        public SYSTEM_POWER_CAPABILITIES GetPwrCapabilities()
        {
            // Capabilities are fixed here: S3 and video dimming are always on, and hibernation
            // follows the store. The OS, by contrast, reports what the machine supports.
            return new SYSTEM_POWER_CAPABILITIES { SystemS3 = true, SystemS4 = isPwrHibernateAllowed(), HiberFilePresent = isPwrHibernateAllowed(), VideoDimPresent = true };
        }

        public Guid PowerGetActiveScheme() => new Guid((string)store.Attribute("active"));
        public void PowerSetActiveScheme(Guid scheme) => write(store, "active", scheme);
        public bool isPwrHibernateAllowed() => (bool)store.Attribute("hibernate");

        /// <summary>
        /// Past the last scheme this gives Guid.Empty, where the OS call returns
        /// ERROR_NO_MORE_ITEMS.
        /// </summary>
        public Guid PowerEnumerate(int index) => schemes.Select(id).ElementAtOrDefault(index);

        /// <summary>The subgroups; the settings of no subgroup are not one of them.</summary>
        public Guid PowerEnumerate(int index, Guid scheme) => store.Elements("subgroup").Select(id).Where(group => group != Settings.Additional).ElementAtOrDefault(index);

        public Guid PowerEnumerate(int index, Guid scheme, Guid subGroup) => group(subGroup)?.Elements("setting").Select(id).ElementAtOrDefault(index) ?? Guid.Empty;

        public string PowerReadFriendlyName(Guid scheme) => (string)this.scheme(scheme).Attribute("name");
        public string PowerReadFriendlyName(Guid scheme, Guid subGroup) => (string)group(subGroup)?.Attribute("name") ?? "";
        public string PowerReadFriendlyName(Guid scheme, Guid subGroup, Guid setting) => (string)this.setting(subGroup, setting)?.Attribute("name") ?? "";
        public string PowerReadDescription(Guid scheme) => (string)this.scheme(scheme).Attribute("description");
        public string PowerReadDescription(Guid scheme, Guid subGroup) => (string)group(subGroup)?.Attribute("description") ?? "";
        public string PowerReadDescription(Guid scheme, Guid subGroup, Guid setting) => (string)this.setting(subGroup, setting)?.Attribute("description") ?? "";

        public bool isHiddenSetting(Guid subGroup, Guid setting) => ((int?)this.setting(subGroup, setting)?.Attribute("attributes") ?? 0) == 1;
        public bool isRangePowerSetting(Guid subGroup, Guid setting) => this.setting(subGroup, setting)?.Attribute("max") != null;
        public string PowerReadValueUnitsSpecifier(Guid subGroup, Guid setting) => (string)this.setting(subGroup, setting)?.Attribute("units") ?? "";
        public int PowerReadValueMin(Guid subGroup, Guid setting) => (int?)this.setting(subGroup, setting)?.Attribute("min") ?? 0;
        public uint PowerReadValueMax(Guid subGroup, Guid setting) => (uint?)this.setting(subGroup, setting)?.Attribute("max") ?? 0;
        public int PowerReadValueInc(Guid subGroup, Guid setting) => (int?)this.setting(subGroup, setting)?.Attribute("inc") ?? 0;

        /// <summary>"" past the last value.</summary>
        public string PowerReadPossibleFriendlyName(int index, Guid subGroup, Guid setting) =>
            this.setting(subGroup, setting)?.Elements("possible").Select(possible => possible.Value).ElementAtOrDefault(index) ?? string.Empty;

        /// <summary>
        /// In these reads the subGroup argument is not used. A value missing from the store is
        /// added with all four indexes 0 on first read, and reaches the file with the next save.
        /// The OS adds nothing when a value is read.
        /// </summary>
        public int PowerReadACValueIndex(Guid scheme, Guid subGroup, Guid setting) => (int)value(scheme, setting).Attribute("ac");
        public int PowerReadDCValueIndex(Guid scheme, Guid subGroup, Guid setting) => (int)value(scheme, setting).Attribute("dc");
        public int PowerReadACDefaultIndex(Guid scheme, Guid subGroup, Guid setting) => (int)value(scheme, setting).Attribute("acDefault");
        public int PowerReadDCDefaultIndex(Guid scheme, Guid subGroup, Guid setting) => (int)value(scheme, setting).Attribute("dcDefault");
        public void PowerWriteACValueIndex(Guid scheme, Guid subGroup, Guid setting, int value) => write(this.value(scheme, setting), "ac", value);
        public void PowerWriteDCValueIndex(Guid scheme, Guid subGroup, Guid setting, int value) => write(this.value(scheme, setting), "dc", value);
        public void PowerWriteACDefaultIndex(Guid scheme, Guid subGroup, Guid setting, int index) => write(value(scheme, setting), "acDefault", index);
        public void PowerWriteDCDefaultIndex(Guid scheme, Guid subGroup, Guid setting, int index) => write(value(scheme, setting), "dcDefault", index);

        /// <summary>A new scheme with the source's name and values.</summary>
        public Guid PowerDuplicateScheme(Guid source)
        {
            Guid copy = Guid.NewGuid();
            XElement original = scheme(source);
            store.Add(new XElement("scheme", new XAttribute("id", copy), original.Attribute("name"), original.Attribute("description")));
            foreach (XElement value in store.Elements("value").Where(element => new Guid((string)element.Attribute("scheme")) == source).ToList())
            {
                var clone = new XElement(value);
                clone.SetAttributeValue("scheme", copy);
                store.Add(clone);
            }
            save();
            return copy;
        }

        public void PowerWriteFriendlyName(Guid scheme, string name) => write(this.scheme(scheme), "name", name);
        public void PowerWriteFriendlyName(Guid scheme, Guid subGroup, string name) => write(groupToWrite(subGroup), "name", name);
        public void PowerWriteFriendlyName(Guid scheme, Guid subGroup, Guid setting, string name) => write(this.setting(subGroup, setting), "name", name);
        public void PowerWriteDescription(Guid scheme, Guid subGroup, string name) => write(groupToWrite(subGroup), "description", name);
        public void PowerWriteDescription(Guid scheme, Guid subGroup, Guid setting, string name) => write(this.setting(subGroup, setting), "description", name);

        public void PowerDeleteScheme(Guid scheme)
        {
            this.scheme(scheme).Remove();
            store.Elements("value").Where(element => new Guid((string)element.Attribute("scheme")) == scheme).Remove();
            save();
        }

        /// <summary>The OS's own schemes get their default values back, and the others go.</summary>
        public void PowerRestoreDefaultPowerSchemes()
        {
            foreach (Guid scheme in schemes.Select(id).ToList())
            {
                if (Personality.ofId(scheme) == null)
                    PowerDeleteScheme(scheme);
                else
                    PowerRestoreIndividualDefaultPowerScheme(scheme);
            }
        }

        public void PowerRestoreIndividualDefaultPowerScheme(Guid scheme)
        {
            foreach (XElement value in store.Elements("value").Where(element => new Guid((string)element.Attribute("scheme")) == scheme))
            {
                value.SetAttributeValue("ac", (int)value.Attribute("acDefault"));
                value.SetAttributeValue("dc", (int)value.Attribute("dcDefault"));
            }
            save();
        }

        public void PowerCreateSetting(Guid subGroup, Guid setting)
        {
            if (this.setting(subGroup, setting) == null)
                groupToWrite(subGroup).Add(new XElement("setting", new XAttribute("id", setting), new XAttribute("name", ""), new XAttribute("description", "")));
            save();
        }

        public void PowerWriteSettingAttributes(Guid subGroup, Guid setting, int attrs) => write(this.setting(subGroup, setting), "attributes", attrs);
        public void PowerWriteValueIncrement(Guid subGroup, Guid setting, int inc) => write(this.setting(subGroup, setting), "inc", inc);
        public void PowerWriteValueMin(Guid subGroup, Guid setting, int min) => write(this.setting(subGroup, setting), "min", min);
        public void PowerWriteValueMax(Guid subGroup, Guid setting, uint max) => write(this.setting(subGroup, setting), "max", max);
        public void PowerWriteValueUnitsSpecifier(Guid subGroup, Guid setting, string units) => write(this.setting(subGroup, setting), "units", units);

        public void PowerCreatePossibleSetting(int index, Guid subGroup, Guid setting)
        {
            XElement found = this.setting(subGroup, setting);
            while (found.Elements("possible").Count() <= index)
                found.Add(new XElement("possible", ""));
            save();
        }

        public void PowerWritePossibleFriendlyName(int index, Guid subGroup, Guid setting, string name)
        {
            this.setting(subGroup, setting)?.Elements("possible").ElementAt(index).Value = name;
            save();
        }

        /// <summary>A possible value's value is its index.</summary>
        public void PowerWritePossibleValue(int index, Guid subGroup, Guid setting) => PowerCreatePossibleSetting(index, subGroup, setting);
    }
}
