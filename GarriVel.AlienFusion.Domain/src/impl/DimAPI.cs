/*
 * Dims the screen through a WMI monitor-brightness object and tracks whether it is currently
 * dimmed, so that dim and shine each act only on a state change. The brightness object is fetched
 * lazily from the WMI API on first use. Exceptions from either call are swallowed and leave the
 * status unchanged, so a failed dim can be retried.
 */
using GarriVel.AlienFusion.Domain.impl;

namespace GarriVel.AlienFusion.Domain.impl
{
	public class DimAPI : IDimAPI
	{
		enum Status
		{
			normal,
			dimmed
		}

		Status status;

		public DimAPI()
		{
			// Sets up default WMI access, which the WmiAPI setter can replace before brightness is
			// first used.
			api = new WmiAPI();
		}

		public bool hasDimmed
		{
			get
			{
				return status == Status.dimmed;
			}
		}

		public bool isNormal
		{
			get
			{
				return status == Status.normal;
			}
		}

		int dimValue;
		public int DimValue
		{
			get
			{
				return dimValue;
			}
			set
			{
				dimValue = value;
			}
		}

		int dimMin;
		public int DimMin
		{
			get
			{
				return dimMin;
			}
			set
			{
				dimMin = value;
			}
		}

		int dimMax;
		public int DimMax
		{
			get
			{
				return dimMax;
			}
			set
			{
				dimMax = value;
			}
		}

		public int BrightnessLevel
		{
			get
			{
				// The dim amount is subtracted from ten, so DimValue 3 gives brightness level 7
				// and DimValue 0 gives 10.
				return 10 - dimValue;
			}
		}

		private IWmiAPI api;
		public IWmiAPI WmiAPI
		{
			set
			{
				api = value;
			}
		}

		private IWmiMonitorBrightness dimObj;
		private IWmiMonitorBrightness DimObj
		{
			get
			{
				// The object is cached only once it is non-null; a null result is queried again on
				// each access, so canDim retries every time it is called.
				return dimObj ?? (dimObj = api.getInstanceOfMonitorBrightness());
			}
		}

		public bool canDim()
		{
			return DimObj != null;
		}

		public void dim()
		{
			if (status == Status.dimmed)
			{
				return;
			}
			try
			{
				DimObj.setBrightness(BrightnessLevel);
				status = Status.dimmed;
			}
			catch
			{
			}
		}

		public void shine()
		{
			if (status == Status.normal)
			{
				return;
			}
			try
			{
				DimObj.restoreBrightness();
				status = Status.normal;
			}
			catch
			{
			}
		}
	}
}
