/*
 * Copies contact area and finger pressure from the sensitivity service into the view, and turns
 * values edited in the view into service commands fired through the event trigger.
 */
using GarriVel.TouchPad.Domain;


namespace GarriVel.TouchPad.App.Presenters
{
	public class SensitivityPresenter : PresenterBase <SensitivityService,Views.SensitivityView>
	{
		public void refresh()
		{
			View.ContactArea = Model.ContactArea;
			View.FingerPressure = Model.FingerPressure;
		}
		
		public void setContactArea()
		{
			EventTrigger.fire(Model.newCommandToSetContactAreaWith(View.ContactArea));
		}

		public void setFingerPressure()
		{
			EventTrigger.fire(Model.newCommandToSetFingerPressureWith(View.FingerPressure));
		}
	}
}
