/*
 * Holds the subgroup and setting tree, read lazily from an ISettingsReader, and offers linear
 * lookups by id. setCurrentValuesFrom remembers a plan and copies its AC and DC indexes into every
 * setting. The Reader must be set before SubGroups is first read.
 */
using System;
using System.Collections.Generic;

namespace GarriVel.AlienFusion.Domain.impl
{
	public class PowerScheme : IPowerScheme
	{
		private IList<ISubGroup> subGroups;
		private ISettingsReader reader;
		private IPowerPlan dataContext;

		public IList<ISubGroup> SubGroups
		{
			get
			{
				if (subGroups == null)
				{
					// Read only once; the tree is never reloaded for the lifetime of this
					// instance.
					subGroups = reader.readSubGroups();
				}
				return subGroups;
			}
		}

		public ISettingsReader Reader
		{
			set
			{
				reader = value;
			}
		}

		public ISubGroup findGroup(Guid group)
		{
			foreach (var subGroup in SubGroups)
			{
				if (subGroup.Id.Equals(group))
				{
					return subGroup;
				}
			}
			// Returns null when no subgroup matches; findSetting does the same, searching every
			// subgroup in order and returning the first match.
			return null;
		}

		public ISetting findSetting(Guid setting)
		{
			foreach (var subGroup in SubGroups)
			{
				foreach (var candidate in subGroup.Settings)
				{
					if (candidate.Id.Equals(setting))
					{
						return candidate;
					}
				}
			}
			return null;
		}

		public bool AdminSettingsEnabled
		{
			set
			{
				var setting = findSetting(Settings.PasswordOnWake);
				setting.Enabled = value;
			}
		}

		public bool StealthModeEnabled
		{
			set
			{
				foreach (var subGroup in SubGroups)
				{
					foreach (var setting in subGroup.Settings)
					{
						// Turning stealth on disables every setting and turning it off enables
						// them all, overwriting any earlier per-setting state such as the admin
						// toggle.
						setting.Enabled = !value;
					}
				}
			}
		}

		public void setCurrentValuesFrom(IPowerPlan plan)
		{
			dataContext = plan;
			bindDataContext();
		}

		void bindDataContext()
		{
			if (dataContext == null)
			{
				return;
			}
			foreach (var subGroup in SubGroups)
			{
				foreach (var setting in subGroup.Settings)
				{
					// The indexer throws KeyNotFoundException when the plan has no value for a
					// setting, so both dictionaries must cover every setting in the tree.
					setting.CurrentACIndex = dataContext.ACValues[setting.Id];
					setting.CurrentDCIndex = dataContext.DCValues[setting.Id];
				}
			}
		}
	}
}
