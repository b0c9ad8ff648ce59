/*
 * Collects pending setting changes as commands and applies, discards or replaces them as a batch.
 * receive queues a command and flags the view dirty, apply runs every queued command and then
 * persists, cancel drops the queue and refreshes the content views, and restore resets to defaults
 * after asking the user. The view, repository, container and both commands are injected through
 * setters and must be set before any method is called.
 */
using GarriVel.Tools;
using GarriVel.TouchPad.App.Properties;
using GarriVel.TouchPad.App.Views;
using GarriVel.TouchPad.Domain;

namespace GarriVel.TouchPad.App.Presenters {
	public class TouchPadPresenter {
		public static readonly ViewType DefaultView = ViewType.Tapping;

		private TouchPadView			view;
		private ViewRepository			viewRepository;
		private CommandContainer		commandContainer;
		private Command					restoreValues;
		private Command					makePersistent;

		public TouchPadView View {
			set { view = value; }
		}

		public ViewRepository ViewRepository {
			set { viewRepository = value; }
		}

		public CommandContainer CommandContainer {
			set { commandContainer = value; }
		}

		public Command RestoreValues {
			set { restoreValues = value; }
		}

		public Command MakePersistent {
			set { makePersistent = value; }
		}

		/// <summary>
		/// The presenter counts as clean exactly when no command is queued.
		/// </summary>
		public bool IsClean {
			get { return commandContainer.IsEmpty; }
		}

		public bool IsDirty {
			get { return !IsClean; }
		}

		public void receive(EquatableCommand equatableCommand) {
			commandContainer.add(equatableCommand);
			view.IsDirty = IsDirty;
		}

		public void load() {
			view.NavigationView = viewRepository.getByType(ViewType.Navigation) as NavigationView;
		}

		public void activate(ViewType type) {
			view.ActiveView = viewRepository.getByType(type) as ContentView;
		}

		/// <summary>
		/// Persisting comes after all queued commands have run, so the saved state includes every
		/// change.
		/// </summary>
		public void apply() {
			foreach (EquatableCommand c in commandContainer.Commands)
				c.execute();
			makePersistent.execute();
			clearModelAndView();
		}

		private void clearModelAndView() {
			commandContainer.clear();
			view.IsDirty = false;
		}

		public void cancel() {
			clearModelAndView();
			// Refreshing after clearing makes each content view show the current values again
			// instead of the discarded edits.
			refreshAllContentViews();
		}

		private void refreshAllContentViews() {
			foreach (ContentView v in viewRepository.getAllContentViews())
				v.refresh();
		}

		public void restore() {
			// Answering No leaves both the queue and the stored settings untouched.
			if (MsgBox.Show(Properties.Resources.ApplicationName.ToUpper(), Properties.Resources.RestoreDefaultValuesQuestion, MsgBoxIcon.Question, MsgBoxButtons.YesNo) == MsgBoxResult.No) return;
			// Pending edits are dropped first so they cannot be applied on top of the restored
			// defaults.
			clearModelAndView();
			restoreValues.execute();
			makePersistent.execute();
			refreshAllContentViews();
		}
	}
}
