/*
 * Builds the side navigation as one radio button per view type in Links and reports the user's
 * choice to the NavigationPresenter. When the control loads, it asks the presenter to load and
 * then creates the buttons from Links. Each button stores its ViewType in Tag. Checking a button
 * stores that type as the selection and tells the presenter.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using GarriVel.Tools;
using GarriVel.TouchPad.App.Presenters;
using GarriVel.TouchPad.App.Properties;
using GarriVel.TouchPad.Domain;

namespace GarriVel.TouchPad.App.Views.Xaml {
	public partial class NavigationControl : UserControl, NavigationView, View, Translatable {
		private IList<ViewType>		links;
		private ViewType			viewlinkselected;

		public NavigationControl() {
			InitializeComponent();
			translate();
		}

		public NavigationPresenter Presenter { get; set; }

		public string PCModel {
			get { return SystemInfo.PCModel; }
		}

		/// <summary>
		/// Assigning a list also makes its first entry the selected link, so the list must not be
		/// empty. A null list leaves the previous selection in place.
		/// </summary>
		public IList<ViewType> Links {
			get { return links; }
			set {
				links = value;
				if (links != null) 
					viewlinkselected = links[0];
			}
		}

		public ViewType Type {
			get { return ViewType.Navigation; }
		}

		/// <summary>
		/// The presenter is notified only when one is attached, so setting the selection before
		/// Presenter is assigned just stores the value.
		/// </summary>
		public ViewType ViewLinkSelected {
			get { return viewlinkselected; }
			set {
				viewlinkselected = value;
				if(Presenter != null) 
					Presenter.changeViewLinkSelected();
			}
		}

		private void Loading(Object sender, RoutedEventArgs e) {
			Presenter.load();
			// Links is read after Presenter.load runs, and iterating it needs a non-null list.
			CreateViewLinks();
		}

		private void CreateViewLinks() {
			RadioButton viewLink;
			
			foreach(ViewType viewLinkItem in links) {
				viewLink = createViewLinkbyType(viewLinkItem);
				addLinkToNavigationView(viewLink);
			}
		}

		private RadioButton createViewLinkbyType(ViewType viewlinkItem) {
			Style style = (Style) this.FindResource("navigationRBT");
			
            RadioButton link = new RadioButton() {
				Tag = viewlinkItem,
                Name = viewlinkItem + "_RBT",
				Content = translationFor(viewlinkItem),
                Style = style,
                Foreground = Brushes.White
            };
			// The handler is attached before IsChecked is set, so the link that starts selected
			// raises Checked straight away and passes through ViewLinkSelected to the presenter.
			link.Checked += new RoutedEventHandler(ViewLink_Checked);
            link.IsChecked = viewlinkItem == viewlinkselected;

			return link;
		}

		private void addLinkToNavigationView(RadioButton NewLink) {
            Thickness margin = new Thickness(2, 7, 4, 0);
            NewLink.Margin = margin;
            ViewLinksContainer.Children.Add(NewLink);
        }

		private void ViewLink_Checked(object sender, RoutedEventArgs e) {
			RadioButton rb = (RadioButton)sender;
			ViewLinkSelected = (ViewType)rb.Tag;
		}

		public void translate() {
		}

		private string translationFor(ViewType item) {
			switch(item) {
				case ViewType.Tapping:
					return global::GarriVel.TouchPad.App.Properties.Resources.TappingViewLinkText; 
				case ViewType.Sensitivity:
					return global::GarriVel.TouchPad.App.Properties.Resources.SensitivityViewLinkText;
				case ViewType.Virtual_Scrolling:
					return global::GarriVel.TouchPad.App.Properties.Resources.VirtualScrollingViewLinkText;
				// Types without a caption here, such as Navigation, produce a link with empty
				// text.
				default:
					return String.Empty;
			}
		}
	}
}
