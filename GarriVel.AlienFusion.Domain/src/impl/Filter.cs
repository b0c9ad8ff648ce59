/*
 * Decides which power settings, and which of their possible values, the settings reader should
 * drop. Two tables are built lazily on the first query. One lists wrong values per setting: the
 * sleep button's shutdown value, plus hibernate-related values when hibernation is not allowed.
 * The other holds hidden setting ids: Settings.Hidden, plus hibernate-dependent ids under the same
 * condition. SysInfoAPI.IsHibernateAllowed is read only while a table is built, so a later change
 * does not reach an existing Filter.
 */
using System.Collections;
using System.Collections.Generic;
using System;

namespace GarriVel.AlienFusion.Domain.impl
{
    public class Filter:IFilter
    {
        private IDictionary<Guid, IList<int>> wrongPossibleValues;
        private Hashtable hiddenSettings;

        private IDictionary<Guid, IList<int>> WrongPossibleValues
        {
            get { return this.wrongPossibleValues ?? InitPossibleValues; }
        }

        private IDictionary<Guid, IList<int>> InitPossibleValues
        {
            get
            {
                // The field is assigned before the fill methods run: addWrongValue reaches
                // WrongPossibleValues through existPossibleWrongValuesFor, and with the field
                // still null that getter would call this initializer again without end.
                this.wrongPossibleValues = new Dictionary<Guid, IList<int>>();
                filterShutdownPossibleValues();
                filterHibernatePossibleValues();
                return this.wrongPossibleValues;
            }
        }

        private void addWrongValue(Guid setting, int value)
        {
            addEntryForSetting(setting);
            // A list may hold repeats; Contains only asks whether a value is present.
            this.wrongPossibleValues[setting].Add(value);
        }

        private void addEntryForSetting(Guid setting)
        {
            if (!existPossibleWrongValuesFor(setting))
            {
                this.wrongPossibleValues.Add(setting, new List<int>());
            }
        }

        private bool existPossibleWrongValuesFor(Guid setting)
        {
            return this.WrongPossibleValues.ContainsKey(setting);
        }

        private void filterShutdownPossibleValues()
        {
            addWrongValue(Settings.SleepButton, Settings.ShutdownValue);
        }
        
        private void filterHibernatePossibleValues()
        {
            if (SysInfoAPI.IsHibernateAllowed)
            {
                return;
            }
            foreach (KeyValuePair<Guid, int> hibernatePossibleValue in Settings.HibernatePossibleValues)
            {
                addWrongValue(hibernatePossibleValue.Key, hibernatePossibleValue.Value);
            }
        }

        /// <summary>
        /// Example: Settings.SleepButton with Settings.ShutdownValue gives false, and a setting
        /// with no entry gives true for every value.
        /// </summary>
        public bool isValidPossibleValue(Guid setting, int value)
        {
            if (!existPossibleWrongValuesFor(setting))
            {
                return true;
            }
            return ! WrongPossibleValues[setting].Contains(value);
        }


        private Hashtable HiddenSettings
        {
            get { return this.hiddenSettings ?? InitHiddenSettings; }
        }

        private Hashtable InitHiddenSettings
        {
            get
            {
                // Assigned before filling because both fill methods add to this field directly.
                this.hiddenSettings = new Hashtable();
                filterHiddenSettings();
                filterHibernateDependentSettings();
                return hiddenSettings;
            }
        }

        private void filterHibernateDependentSettings()
        {
            if (SysInfoAPI.IsHibernateAllowed)
            {
                return;
            }
            foreach (Guid id in Settings.HibernateDependent)
            {
                // Hashtable.Add throws on a duplicate key, so an id must not appear in both
                // Settings.Hidden and Settings.HibernateDependent.
                this.hiddenSettings.Add(id, true);
            }
        }

        private void filterHiddenSettings()
        {
            foreach (Guid id in Settings.Hidden)
            {
                this.hiddenSettings.Add(id, true);
            }
        }

        public bool isVisible(Guid id)
        {
            return ! HiddenSettings.ContainsKey(id);
        }

    }
}
