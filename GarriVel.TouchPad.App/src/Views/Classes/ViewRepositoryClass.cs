/*
 * Caches views by type, creating each on its first request through the injected factory and
 * returning that same instance afterwards.
 */
using System.Collections.Generic;
using GarriVel.TouchPad.App.Views;
using GarriVel.TouchPad.App.Views.Classes;

namespace GarriVel.TouchPad.App.Views.Classes
{
	public class ViewRepositoryClass : ViewRepository
	{
		private readonly IDictionary <ViewType,View> cache = new Dictionary<ViewType, View>();
		/// <summary>
		/// Must be assigned before the first request for an uncached type, since newView calls it.
		/// </summary>
		private ViewFactory viewFactory;
		public ViewFactory ViewFactory {set{viewFactory = value;}}
		
		public View getByType(ViewType type)
		{
			if (!cache.ContainsKey(type)) {
				return this.newView(type);
			}
			return cache[type];
		}

		public IList<ContentView> getAllContentViews()
		{
			List <ContentView> views = new List<ContentView>();
			// Lists only views already requested, skipping any that are not content views.
			foreach (View view in cache.Values) {
				if (view is ContentView) {
					views.Add(view as ContentView);
				}
			}
			return views;
		}

		private View newView(ViewType type)
		{
			View viewReturned = viewFactory.newView(type);
            cache.Add(type, viewReturned);
            return viewReturned;			
		}
		
	}
}
