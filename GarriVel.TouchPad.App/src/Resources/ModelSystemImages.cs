/*
 * Serializable container holding a list of ModelSystemImage entries.
 */
using System;
using System.Collections.Generic;

namespace GarriVel.TouchPad.App.Resources
{
	[Serializable]
	public class ModelSystemImages
	{
		public List <ModelSystemImage> Items {get;set;}
	}
}
