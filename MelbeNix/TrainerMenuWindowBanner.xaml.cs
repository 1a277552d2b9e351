/*
 * Banner control for the trainer menu window. Its buttons forward clicks to the TrainerMenuWindow
 * held in MenuWindow, which the owner assigns after construction. ShowListMode and ShowViewMode
 * swap the Import and Back buttons as the menu changes mode. The Activate button is visible only
 * while CQGlobals.IsTrial() reports a trial.
 */
using WelraRo;
using WelraRo.Components;
using System.Windows;
using System.Windows.Controls;

namespace MelbeNix
{
	public partial class TrainerMenuWindowBanner : UserControl
	{
		/// <summary>
		/// Registered as a dependency property so the banner's XAML can bind to BannerText and be
		/// notified when it changes.
		/// </summary>
		public static readonly DependencyProperty BannerTextProperty = 
			DependencyProperty.Register("BannerText", typeof(string), typeof(TrainerMenuWindowBanner));

		public TrainerMenuWindow MenuWindow { get; set; }

		private void DsmClicked(object sender, RoutedEventArgs e)
		{
			MenuWindow.ShowDsmNameUpdateDialog();
		}

		public string UserName
		{
			// Write-only: the name goes straight to the button label, and nothing is kept to read
			// back.
			set { BtnDsmName.LabelContent = value; }
		}

		public string BannerText
		{
			get { return (string)GetValue(BannerTextProperty); }
			set { SetValue(BannerTextProperty, value); }
		}

		public TrainerMenuWindowBanner()
		{
			InitializeComponent();
			// Setting DataContext to the control itself lets XAML bindings resolve against
			// BannerText and the control's other properties.
			this.DataContext = this;
			if (CQGlobals.IsTrial())
				BtnActivateCallQ.Visibility =Visibility.Visible;
			else
				BtnActivateCallQ.Visibility = Visibility.Hidden;
		}

		private void Help_Click(object sender, RoutedEventArgs e)
		{
			// Like the Import, show list and Activate handlers, this returns without action while
			// MenuWindow is unassigned.
			if (MenuWindow == null) return;
			MenuWindow.Help_En_Click();
		}

		private void HelpEs_Click(object sender, RoutedEventArgs e)
		{
			if (MenuWindow == null) return;
			MenuWindow.Help_Es_Click();
		}

		private void About_Click(object sender, RoutedEventArgs e)
		{
			MenuWindow.About_Click();
		}

		private void Import_Click(object sender, RoutedEventArgs e)
		{
			if (MenuWindow == null) return;
			MenuWindow.HandleImportShow();
		}

		private void ShowList_Clicked(object sender, RoutedEventArgs e)
		{
			if (MenuWindow == null) return;
			MenuWindow.ShowListMode();
		}

		public void ShowListMode()
		{
			BtnImportShow.Visibility = Visibility.Visible;
			BtnBackToShowList.Visibility = Visibility.Hidden;
			if (CQGlobals.IsTrial())
				BtnActivateCallQ.Visibility = Visibility.Visible;
			else
				BtnActivateCallQ.Visibility = Visibility.Hidden;
		}

		public void ShowViewMode()
		{
			BtnImportShow.Visibility = Visibility.Hidden;
			BtnBackToShowList.Visibility = Visibility.Visible;
			if (CQGlobals.IsTrial())
				BtnActivateCallQ.Visibility = Visibility.Visible;
			else
				BtnActivateCallQ.Visibility = Visibility.Hidden;
		}

		private void Activate_Click(object sender, RoutedEventArgs e)
		{
			if (MenuWindow == null) return;

			MenuWindow.ActivateCallQ();
		}
	}
}
