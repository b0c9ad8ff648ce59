/*
 * Serializable record of one system image: its name, path, description and personal message.
 */
using System;

namespace GarriVel.TouchPad.App.Resources
{
	[Serializable]
	public class ModelSystemImage
	{
		public String name {get;set;}
		public String path {get;set;}
		public String description {get;set;}
		public String personalMessage {get;set;}
	}
	
}
