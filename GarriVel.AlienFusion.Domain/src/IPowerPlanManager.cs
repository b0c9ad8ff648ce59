/*
 * Central facade over power plans, extending IUacAware for admin elevation. It exposes plan
 * collections (all plans, plans with a composite, preferred and additional plans), quick settings,
 * personalities, the active and selected plans, and machine state such as battery, plug, stealth
 * and desktop or mobile flags. Plans can be created, looked up, activated and deleted, and setting
 * edits go through updateSetting before being committed with update or rolled back with cancel.
 */
using System;
using System.Collections.Generic;

namespace GarriVel.AlienFusion.Domain
{
	public interface IPowerPlanManager : IUacAware
	{
		List<IPowerPlan> Plans
		{
			get;
		}

		List<IPowerPlan> PlansWithAll
		{
			get;
		}

		List<IPowerPlan> PreferredPlans
		{
			get;
		}

		List<IPowerPlan> AdditionalPlans
		{
			get;
		}

		IList<ISetting> QuickSettings
		{
			get;
		}

		List<Personality> Personalities
		{
			get;
		}

		IPowerPlan ActivePlan
		{
			get;
		}

		IPowerPlan AllPlansComposite
		{
			get;
		}

		void activeChanged();
		void activate(IPowerPlan plan);

		IPowerPlan SelectedPlan
		{
			get;
			set;
		}

		void RefreshBatteryChargingDisabled();

		bool IsBatteryChargingDisabled
		{
			get;
			set;
		}

		bool IsOnStealth
		{
			get;
			set;
		}

		bool IsOnBatteries
		{
			get;
			set;
		}

		bool IsPlugged
		{
			get;
			set;
		}

		bool IsDirty
		{
			get;
		}

		bool IsDesktop
		{
			get;
		}

		bool IsMobile
		{
			get;
		}

		int BatteryRemaining
		{
			get;
			set;
		}

		string PCModel
		{
			get;
			set;
		}

		IPowerScheme Scheme
		{
			get;
		}

		IPowerPlan create(Guid personality, string name);
		IPowerPlan getPlan(Guid id);
		void update();
		void cancel();
		bool updateSetting(ISetting setting);
		void delete(IPowerPlan plan);
	}
}
