/*
 * Runs a three-stage pipeline: read subgroups, keep only those that pass requirements
 * verification, then publish each verified subgroup. Every setting and subgroup is first passed
 * through the localizer and then compared with the scheme's existing item of the same id; absent
 * items are published and existing ones are revised. The stage methods are virtual and pass data
 * through SubGroups and VerifiedSubGroups, so they must run in the order publish uses.
 */
using System.Collections.Generic;

namespace GarriVel.AlienFusion.Domain.impl
{
	public class PublishingManager
	{
		public IList<ISubGroup> SubGroups
		{
			get;
			set;
		}

		public IList<ISubGroup> VerifiedSubGroups
		{
			get;
			private set;
		}

		private IPowerScheme scheme;
		public IPowerScheme Scheme
		{
			set
			{
				scheme = value;
			}
		}

		private ISettingsPublisher publisher;
		public ISettingsPublisher Publisher
		{
			set
			{
				publisher = value;
			}
		}

		private ISettingsReader reader;
		public ISettingsReader Reader
		{
			set
			{
				reader = value;
			}
		}

		private ISettingsLocalizer localizer;
		public ISettingsLocalizer Localizer
		{
			set
			{
				localizer = value;
			}
		}

		private IRequirementsVerifier requirementsVerifier;
		public IRequirementsVerifier RequirementsVerifier
		{
			get
			{
				return requirementsVerifier;
			}
			set
			{
				requirementsVerifier = value;
			}
		}

		public void publish()
		{
			ReadSubGroups();
			VerifySubGroupsRequirements();
			PublishVerifiedSubGroups();
		}

		public virtual void PublishVerifiedSubGroups()
		{
			foreach (var subGroup in VerifiedSubGroups)
			{
				publish(localizer.parsed(subGroup));
			}
		}

		public virtual void ReadSubGroups()
		{
			SubGroups = reader.readSubGroups();
		}

		public virtual void VerifySubGroupsRequirements()
		{
			// Must follow ReadSubGroups; VerifiedSubGroups stays null until this runs, and
			// PublishVerifiedSubGroups would throw while iterating a null list.
			VerifiedSubGroups = requirementsVerifier.GetVerified(SubGroups);
		}

		void publish(ISubGroup subGroup)
		{
			foreach (var setting in subGroup.Settings)
			{
				publish(localizer.parsed(setting));
			}
			var current = scheme.findGroup(subGroup.Id);
			// A new subgroup with no settings is not published; it falls through to revise with a
			// null current group.
			if (current == null && subGroup.Settings.Count > 0)
			{
				publisher.publish(subGroup);
				return;
			}
			publisher.revise(current, subGroup);
		}

		void publish(ISetting setting)
		{
			var current = scheme.findSetting(setting.Id);
			if (current == null)
			{
				publisher.publish(setting);
				return;
			}
			publisher.revise(current, setting);
		}
	}
}
