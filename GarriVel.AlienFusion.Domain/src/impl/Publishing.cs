using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using GarriVel.AlienFusion.Domain.Properties;

namespace GarriVel.AlienFusion.Domain.impl
{
    /// <summary>
    /// Writes the suite's own subgroups and settings into the OS's power settings, with their values in every scheme.
    /// </summary>
    public class SettingsPublisher : ISettingsPublisher
    {
        private const int Hidden = 1;

        public IPowerProf API { get; set; }

        public void publish(ISubGroup subGroup)
        {
            API.PowerWriteFriendlyName(Guid.Empty, subGroup.Id, subGroup.Name);
            API.PowerWriteDescription(Guid.Empty, subGroup.Id, subGroup.Description);
        }

        /// <summary>A subgroup that is in the store gets its names written again when they changed.</summary>
        public void revise(ISubGroup current, ISubGroup subGroup)
        {
            if (current != null && (current.Name != subGroup.Name || current.Description != subGroup.Description))
                publish(subGroup);
        }

        public void publish(ISetting setting)
        {
            Guid subGroup = setting.SubGroup.Id;
            API.PowerCreateSetting(subGroup, setting.Id);
            API.PowerWriteFriendlyName(Guid.Empty, subGroup, setting.Id, setting.Name);
            API.PowerWriteDescription(Guid.Empty, subGroup, setting.Id, setting.Description);
            API.PowerWriteSettingAttributes(subGroup, setting.Id, setting.Visible ? 0 : Hidden);
            if (setting.isRange)
            {
                IRange range = setting.asRange;
                API.PowerWriteValueMin(subGroup, setting.Id, range.Min);
                API.PowerWriteValueMax(subGroup, setting.Id, range.Max);
                API.PowerWriteValueIncrement(subGroup, setting.Id, range.Inc);
                API.PowerWriteValueUnitsSpecifier(subGroup, setting.Id, range.Units);
            }
            else
            {
                foreach (PossibleValue value in setting.asDiscrete.PossibleValues)
                {
                    API.PowerCreatePossibleSetting(value.Index, subGroup, setting.Id);
                    API.PowerWritePossibleFriendlyName(value.Index, subGroup, setting.Id, value.Name);
                    API.PowerWritePossibleValue(value.Index, subGroup, setting.Id);
                }
            }
            Guid scheme;
            for (int index = 0; (scheme = API.PowerEnumerate(index)) != Guid.Empty; index++)
            {
                API.PowerWriteACDefaultIndex(scheme, subGroup, setting.Id, setting.DefaultACIndex);
                API.PowerWriteDCDefaultIndex(scheme, subGroup, setting.Id, setting.DefaultDCIndex);
                API.PowerWriteACValueIndex(scheme, subGroup, setting.Id, setting.DefaultACIndex);
                API.PowerWriteDCValueIndex(scheme, subGroup, setting.Id, setting.DefaultDCIndex);
            }
        }

        /// <summary>A published setting keeps the values the user gave it; only its names are written again.</summary>
        public void revise(ISetting current, ISetting setting)
        {
            Guid subGroup = setting.SubGroup.Id;
            if (current.Name != setting.Name)
                API.PowerWriteFriendlyName(Guid.Empty, subGroup, setting.Id, setting.Name);
            if (current.Description != setting.Description)
                API.PowerWriteDescription(Guid.Empty, subGroup, setting.Id, setting.Description);
        }
    }

    /// <summary>
    /// Reads the suite's own subgroups and settings from CustomSettings.xml beside the program.
    /// </summary>
    public class DSSettingsReader : ISettingsReader
    {
        private readonly string fileName = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "CustomSettings.xml");

        public IList<ISubGroup> readSubGroups()
        {
            var data = new DataSet();
            data.ReadXml(fileName);
            ILookup<string, DataRow> requirements = data.Tables["HardwareRequirement"].Rows.Cast<DataRow>().ToLookup(row => (string)row["OwnerId"]);
            ILookup<string, DataRow> values = data.Tables["PossibleValue"].Rows.Cast<DataRow>().ToLookup(row => (string)row["SettingId"]);
            return data.Tables["SubGroup"].Rows.Cast<DataRow>().Select(group =>
            {
                var subGroup = new SubGroup { Id = new Guid((string)group["Id"]), Name = (string)group["Name"], Description = (string)group["Description"] };
                subGroup.HardwareRequirements.AddRange(requirementsOf(requirements, (string)group["Id"]));
                subGroup.Settings = data.Tables["Setting"].Rows.Cast<DataRow>().Where(row => (string)row["SubGroupId"] == (string)group["Id"])
                    .Select(row => readSetting(row, values, requirements)).ToList();
                return (ISubGroup)subGroup;
            }).ToList();
        }

        private static ISetting readSetting(DataRow row, ILookup<string, DataRow> values, ILookup<string, DataRow> requirements)
        {
            string id = (string)row["Id"];
            Setting setting;
            if (bool.Parse((string)row["IsRange"]))
                setting = new Range { Units = (string)row["Units"], Min = int.Parse((string)row["Min"]), Max = uint.Parse((string)row["Max"]), Inc = int.Parse((string)row["Inc"]) };
            else
            {
                var discrete = new Discrete();
                foreach (DataRow value in values[id])
                    discrete.PossibleValues.Add(new PossibleValue(int.Parse((string)value["Index"]), (string)value["Name"]));
                setting = discrete;
            }
            setting.Id = new Guid(id);
            setting.Name = (string)row["Name"];
            setting.Description = (string)row["Description"];
            setting.Visible = !bool.Parse((string)row["Hidden"]);
            setting.DefaultACIndex = int.Parse((string)row["DefaultAC"]);
            setting.DefaultDCIndex = int.Parse((string)row["DefaultDC"]);
            setting.HardwareRequirements = requirementsOf(requirements, id).ToList();
            return setting;
        }

        private static IEnumerable<IHardwareRequirement> requirementsOf(ILookup<string, DataRow> requirements, string owner)
        {
            return requirements[owner].Select(row => (IHardwareRequirement)new HardwareRequirement { Guid = new Guid(owner), WmiQuery = (string)row["WmiQuery"] });
        }
    }

    /// <summary>
    /// Puts the units of a setting in the user's language.
    /// </summary>
    public class SettingsLocalizer : ISettingsLocalizer
    {
        public ISubGroup parsed(ISubGroup subGroup)
        {
            return subGroup;
        }

        public ISetting parsed(ISetting setting)
        {
            if (setting.isRange)
                setting.asRange.Units = Resources.ResourceManager.GetString(setting.asRange.Units, Resources.Culture) ?? setting.asRange.Units;
            return setting;
        }
    }

    /// <summary>
    /// Keeps the subgroups and settings whose requirements this machine meets.
    /// </summary>
    public class RequirementsVerifier : IRequirementsVerifier
    {
        public List<IRequirementVerifier> RequirementVerifiers { get; set; }

        public IList<ISubGroup> GetVerified(IList<ISubGroup> subGroups)
        {
            var verified = subGroups.Where(subGroup => RequirementVerifiers.All(verifier => verifier.IsRequirementMetFor(subGroup))).ToList();
            foreach (ISubGroup subGroup in verified)
                subGroup.Settings = subGroup.Settings.Where(setting => RequirementVerifiers.All(verifier => verifier.IsRequirementMetFor(setting))).ToList();
            return verified;
        }
    }

    /// <summary>
    /// A requirement is met when each of its WMI queries finds something on this machine.
    /// </summary>
    public class WmiHardwareRequirement : IRequirementVerifier
    {
        public bool IsRequirementMetFor(ISubGroup subGroup)
        {
            return isMet(subGroup.HardwareRequirements);
        }

        public bool IsRequirementMetFor(ISetting setting)
        {
            return isMet(setting.HardwareRequirements);
        }

        private static bool isMet(IEnumerable<IHardwareRequirement> requirements)
        {
            var wmi = new GarriVel.Tools.Classes.WmiAPIMap();
            return requirements.All(requirement =>
            {
                using (var instances = wmi.GetInstances(requirement.WmiQuery))
                    return instances != null;
            });
        }
    }

    public static class SysInfoAPI
    {
        public static bool IsHibernateAllowed
        {
            get { return ClassFactory.newPowerProf().isPwrHibernateAllowed(); }
        }
    }
}
