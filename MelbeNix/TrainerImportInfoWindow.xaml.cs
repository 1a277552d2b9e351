using WelraRo;
using WelraRo.Dialogs;
using WelraRo.ErrorHandling;
using Microsoft.Win32;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace MelbeNix
{
	/// <summary>
	/// Displays information text about show import process (license restrictions) and then provides browse option to indentify a .CQS file to import.
	/// </summary>
	public partial class TrainerImportInfoWindow : Window
	{
		/// <summary>
		/// Shown as the text of the agreement check box.
		/// </summary>
		private static readonly String MSG_AGREEMENT_TEXT = "\r\nI have gained appropriate copyright permissions to import and share this production in CallQ Trainer\r\n";

		private String selectedFile;
		private Boolean closeOption;
		private CQShowInfo showInfo;

		public String SelectedFile
		{
			get { return selectedFile; }
		}

		public Boolean CloseOption
		{
			get { return closeOption; }
		}

		public CQShowInfo ShowInfo
		{
			get { return showInfo; }
		}

		/// <summary>
		/// Configure window to default startup situation (file browsing)
		/// </summary>
		public TrainerImportInfoWindow(TrainerMenuWindow menuWindow)
		{
			InitializeComponent();
			MouseLeftButtonDown += Handle_MouseLeftButtonDown;
			Owner = menuWindow;
			// The show details and the agreement stay hidden until a chosen file validates.
			lblShowName.Visibility = Visibility.Hidden;
			txtShowName.Visibility = Visibility.Hidden;
			lblShowDate.Visibility = Visibility.Hidden;
			txtShowDate.Visibility = Visibility.Hidden;
			lblShowUpdatedBy.Visibility = Visibility.Hidden;
			txtShowUpdatedBy.Visibility = Visibility.Hidden;
			agreementPanel.Visibility = Visibility.Hidden;

			TextBlock txt = chkAgree.Content as TextBlock;
			txt.Text = MSG_AGREEMENT_TEXT;
		}

		/// <summary>
		/// Browse button clicked.
		/// Display files browser and once file selected, set the filename and validate the file contents. Display error or if file contents are valid,
		/// display contents of cqshow.callq file and seek validation that selected file is for this installation. 
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void BtnBrowseClick(object sender, RoutedEventArgs e)
		{
			OpenFileDialog dlg = new OpenFileDialog();
			dlg.DefaultExt = ".cqs";
			dlg.Filter = "CallQ Shows|*.cqs|All files|*.*";
			// A cancelled browse leaves the previous selection and display as they were.
			if (dlg.ShowDialog() != true) return;

			// Continue takes the import path from this label, so it is set as soon as a file is
			// chosen.
			lblFileName.Text = dlg.FileName;

			try
			{
				showInfo = CQShowArchiveValidator.ValidateShowArchiveFile(dlg.FileName);
			}
			catch (Exception ex)
			{
				// Only unexpected exceptions are logged; the message is shown in either case.
				if (!(ex is CQApplicationException)) CQLogger.ApplicationException(ex);
				// Continue is hidden so a file that failed validation cannot be carried on with.
				BtnContinue.Visibility = Visibility.Hidden;
				lblShowName.Visibility = Visibility.Hidden;
				txtShowName.Visibility = Visibility.Hidden;
				lblShowDate.Visibility = Visibility.Hidden;
				txtShowDate.Visibility = Visibility.Hidden;
				lblShowUpdatedBy.Visibility = Visibility.Hidden;
				txtShowUpdatedBy.Visibility = Visibility.Hidden;
				agreementPanel.Visibility = Visibility.Hidden;
				lblErrorMessage.Content = ex.Message;				
				return;
			}

			BtnContinue.Visibility = Visibility.Visible;
			lblShowName.Visibility = Visibility.Visible;
			txtShowName.Visibility = Visibility.Visible;
			lblShowDate.Visibility = Visibility.Visible;
			txtShowDate.Visibility = Visibility.Visible;
			lblShowUpdatedBy.Visibility = Visibility.Visible;
			txtShowUpdatedBy.Visibility = Visibility.Visible;
			agreementPanel.Visibility = Visibility.Visible;

			txtShowName.Content = showInfo.ShowName;
			txtShowDate.Content = showInfo.ShowUpdatedDate;
			txtShowUpdatedBy.Content = showInfo.ShowUpdatedBy;
			lblErrorMessage.Content = "Press Continue to proceed with import of this show";
			BtnContinue.Visibility = Visibility.Visible;
		}

		private void BtnContinueClick(object sender, RoutedEventArgs e)
		{
			if(!chkAgree.IsChecked.Value)
			{
				lblErrorMessage.Content = "You have to check the access agreement above";
				return;
			}

			// The import path is read back from the label set when the file was chosen.
			selectedFile = lblFileName.Text;
			// closeOption becomes true only here, so callers reading SelectedFile should check
			// CloseOption first.
			closeOption = true;
			this.Close();
		}

		private void BtnCancelClick(object sender, RoutedEventArgs e)
		{
			closeOption = false;
			this.Close();
		}

		private void Handle_MouseLeftButtonDown( object sender, MouseButtonEventArgs e )
		{
			// Any left press on the window lets it be dragged.
			DragMove();
		}
	}


}
