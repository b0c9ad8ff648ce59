/*
 * Power plan model that holds AC and DC value dictionaries keyed by setting id, along with a name,
 * a description, a personality and activity flags. Values are edited with updateACValue and
 * updateDCValue, then committed with update, discarded with cancel or reset with restore, and the
 * plan can be bound to a COM power interface.
 */
using System;
using System.Collections.Generic;

namespace GarriVel.AlienFusion.Domain
{
	public interface IPowerPlan
	{
		Guid Id
		{
			get;
		}

		Personality Personality
		{
			get;
			set;
		}

		Dictionary<Guid, int> ACValues
		{
			get;
		}

		Dictionary<Guid, int> DCValues
		{
			get;
		}

		string Name
		{
			get;
			set;
		}

		string Description
		{
			get;
			set;
		}

		bool Active
		{
			get;
			set;
		}

		bool Default
		{
			get;
		}

		bool Disposable
		{
			get;
		}

		bool IsDirty
		{
			get;
		}

		bool updateACValue(Guid key, int value);
		bool updateDCValue(Guid key, int value);
		void update();
		void cancel();
		void restore();

		GarriVel.AlienFusion.COM.IPowerProf Com
		{
			set;
		}
	}
}
