/*
 * Packed, sequential pair of unsigned integers laid out for native interop.
 */
using System.Runtime.InteropServices;

namespace GarriVel.AlienFusion.Domain
{
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct BATTERY_REPORTING_SCALE
	{
		public uint Granularity;
		public uint Capacity;
	}
}
