/*
 * Reports whether UAC is enabled and creates COM objects from a class id and an interface id.
 */
using System;

namespace GarriVel.AlienFusion.Domain
{
	public interface IUacAPI
	{
		bool IsUACEnabled
		{
			get;
		}

		T getCom<T>(Guid CLASSID, Guid IID);
	}
}
