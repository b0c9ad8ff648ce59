/*
 * Enumerates the subgroups and settings of one power scheme through IPowerProf, drops the ones the
 * filter hides, and turns each setting into a range or a discrete setting with its possible
 * values. The enumeration runs on a shared cursor. Properties such as hasMoreSubGroups,
 * hasMoreSettings and hasMorePossibleValues set the current subgroup id, setting id, value index
 * and name as side effects, and the builder properties read those fields, so the getters must run
 * in the order the loops use. API, Filter and SchemeGuid must all be set before any read.
 */
using System;
using System.Collections.Generic;
using GarriVel.AlienFusion.Domain.Properties;

namespace GarriVel.AlienFusion.Domain.impl
{
    public class SettingsReader : ISettingsReader
    {
        private IPowerProf api;
        private IFilter filter;
        private Guid schemeGuid;
        /// <summary>
        /// Cursor fields, overwritten by every enumeration step; one reader must not run two reads
        /// at once.
        /// </summary>
        private Guid subGroupId, settingId;
        private int subGroupIndex, settingIndex, valueIndex;
        private string possibleValue;


        public IPowerProf API
        {
            set { this.api = value; }
        }

        public IFilter Filter
        {
            set { this.filter = value; }
        }

        public Guid SchemeGuid
        {
            set { this.schemeGuid = value; }
        }

        public IList<ISubGroup> readSubGroups()
        {
            IList<ISubGroup> subgroups = new List<ISubGroup>();
            // The extra subgroup under Settings.Additional comes first, even when it has no
            // visible settings.
            subgroups.Add(NoSubGroup);
            this.subGroupIndex = 0;
            while (  hasMoreSubGroups )
            {
                if ( isVisibleSubGroup )
                {
                    subgroups.Add(this.SubGroup);
                }
            }
            return subgroups;
        }

        private bool isVisibleSubGroup
        {
            get
            {
                return filter.isVisible(subGroupId);
            }

         }

        private bool hasMoreSubGroups
        {
            get
            {
                // The index is post-incremented, so calls ask for 0, 1, 2 and onward; the loop
                // ends at the first Guid.Empty.
                return (this.subGroupId = api.PowerEnumerate(subGroupIndex++, schemeGuid)) != Guid.Empty;
            }
        }

        private ISubGroup NoSubGroup
        {
            get
            {
                this.subGroupId = GarriVel.AlienFusion.Domain.impl.Settings.Additional;
                
                return new SubGroup()
                {
                    Id = this.subGroupId,
                    Name = Resources.AdditionalName,
                    Description = Resources.AdditionalDescription,
                    Settings = this.Settings
                };
            }
        }

        private ISubGroup SubGroup
        {
            get
            {
                return new SubGroup()
                {
                    Id = this.subGroupId,
                    Name = api.PowerReadFriendlyName(schemeGuid, subGroupId),
                    Description = api.PowerReadDescription(schemeGuid, subGroupId),
                    Settings = this.Settings
                };
            }
        }

        /// <summary>
        /// Sets the cursor directly, so one setting is read without enumerating, still under the
        /// reader's scheme.
        /// </summary>
        public ISetting readSetting(Guid subGroup, Guid setting)
        {
            subGroupId = subGroup;
            settingId = setting;
            return Setting;
        }
        private List<ISetting> Settings
        {
            get
            {
                List<ISetting> settings = new List<ISetting>();
                // Reset for each subgroup, while subGroupIndex keeps its place, so the nested loop
                // leaves the outer one intact.
                this.settingIndex = 0;
                while (hasMoreSettings)
                {
                    if (isVisibleSetting)
                    {
                        settings.Add(this.Setting);
                    }
                }
                return settings;
            }

        }

        private bool isVisibleSetting
        {
            get
            {
                return filter.isVisible(settingId);
            }
        }

        private bool hasMoreSettings
        {
            get
            {
                return (settingId = api.PowerEnumerate(settingIndex++, schemeGuid, subGroupId)) != Guid.Empty;
            }
        }

        private ISetting Setting
        {
            get
            {
                return isRangePowerSetting ? RangeSetting : DiscreteSetting;
            }
        }

        private bool isRangePowerSetting
        {
            get
            {
                return api.isRangePowerSetting(subGroupId, settingId);
            }
        }

        private void readSettingFields(Setting setting)
        {
            setting.Name = api.PowerReadFriendlyName(schemeGuid, subGroupId, setting.Id);
            setting.Description = api.PowerReadDescription(schemeGuid, subGroupId, setting.Id);
            // This flag comes from the API's own hidden marking; settings the filter hides never
            // get this far.
            setting.Visible = ! api.isHiddenSetting(subGroupId, setting.Id);
        }

        private ISetting RangeSetting
        {
            get
            {
                Range setting = new Range()
                {
                    Id = settingId,
                };
                readSettingFields(setting);
                setting.Units = api.PowerReadValueUnitsSpecifier(subGroupId, settingId);
                setting.Min = api.PowerReadValueMin(subGroupId, settingId);
                setting.Max = api.PowerReadValueMax(subGroupId, settingId);
                setting.Inc = api.PowerReadValueInc(subGroupId, settingId);
                return setting;
            }
        }

        private ISetting DiscreteSetting
        {
            get
            {
                Discrete setting = new Discrete()
                {
                    Id = settingId,
                };
                readSettingFields(setting);
                this.valueIndex = 0;
                // Starts with no name seen, so a first name equal to the last one of an earlier
                // setting is still read.
                string previousPossibleValue = null;
                // The loop stops at an empty name or when a name read equals the last accepted
                // one; for example, names "A", "B", "B" give A at 0 and B at 1, then stop at the
                // repeat.
                while (hasMorePossibleValues )
                {
                    if (previousPossibleValue == this.possibleValue)
                        break;
                    if ( isValidPossibleValue )
                    {
                        previousPossibleValue = this.possibleValue;
                        // hasMorePossibleValues already post-incremented valueIndex, so valueIndex
                        // - 1 is the index of the name just read; a rejected value leaves its
                        // index unused, so indexes can skip, for example 0, 1, 3.
                        setting.PossibleValues.Add(new PossibleValue( valueIndex - 1, possibleValue ));
                    }
                }
                return setting;
            }
        }

        private bool isValidPossibleValue
        {
            get { return this.filter.isValidPossibleValue(settingId, valueIndex - 1); }
        }

        private bool hasMorePossibleValues
        {
            get
            {
                return (possibleValue = api.PowerReadPossibleFriendlyName(valueIndex++,
                            subGroupId, settingId)) != String.Empty;
            }
        }

    }

}
