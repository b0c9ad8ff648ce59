/*
 * PacketData is a named LED group tied to a zone, with an action list and a loop flag. Packets
 * holds these groups, finds them by name regardless of case, and moves LEDs between them.
 */
using System;
using System.Collections.Generic;

namespace GarriVel.AlienFX.Tools
{
	public class PacketData : GroupBase
    {
		#region Public Fields

		private bool _loop;
		public bool Loop
		{
			get { return _loop; }
		}

		private int _zoneID;
		public int ZoneID
		{
			get { return _zoneID; }
		}

		private bool _fixedZone;
		public bool FixedZone
		{
			get { return _fixedZone; }
		}

		private ThemeDataset.ActionsRow[] _actions;
		public ThemeDataset.ActionsRow[] Actions
		{
			get { return _actions; }
		}
		#endregion

		#region Constructors
		public PacketData(string name, int zoneID ,bool fixedZone)
			: base(name)
		{
			_zoneID = zoneID;
			_fixedZone = fixedZone;
		}
		#endregion

		#region Public Methods
		public void AddLed(Led led)
		{
			// Skips an LED that is already in the list.
			if (_leds.IndexOf(led) == -1)
				_leds.Add(led);
		}

		public void RemoveLed(Led led)
		{
			_leds.Remove(led);
		}

		public void SetActions(ThemeDataset.ActionsRow[] actions, bool loop)
		{
			_actions = actions;
			_loop = loop;
		}
		#endregion
	}

	public class Packets : List<PacketData>
	{
		#region Public Methods
		public void AddLedToPackets(Led led, string packetsName)
		{
			PacketData packets = this[packetsName];
			if (packets == null || led == null)
				return;

			// Does nothing if the target packet already holds an LED with this name.
			if (packets.Leds[led.Name] != null)
				return;

			// Finds the first packet holding an LED with this name and removes it there. For
			// example, with three packets and the LED in the second, index stops at 1 and that
			// packet is dropped if it is now empty. If no packet holds it, index ends at Count.
			int index = 0;
			foreach (PacketData p in this)
			{
				Led l = p.Leds[led.Name];
				if (l != null)
				{
					p.Leds.Remove(l);
					break;
				}
				++index;
			}

			if (index < Count)
			{
				if (this[index].IsEmpty())
					RemoveAt(index);
			}

			packets.Leds.Add(led);
		}
		#endregion

		public PacketData this[string name]
		{
			get
			{
				// Both sides are lowercased, so the lookup ignores case. It returns null when no
				// group matches.
				foreach (PacketData data in this)
					if (data.GroupName.ToLower() == name.ToLower())
						return data;
				return null;
			}
		}
	}
}
