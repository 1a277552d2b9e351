/*
 * Drives the CallQ Trainer show menu. It links the selector and banner controls back to itself,
 * exposes the show list for binding, and turns their clicks and callbacks into actions on a chosen
 * show definition. Cueing, watching and rehearsing build a CQShow, hand it with this window to a
 * player, viewer or rehearsal object, then hide the menu. A show that is not installed or fails
 * validation leads to a dialog that can start a download instead. Closing the window either shuts
 * the application down or returns to the show list.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using Microsoft.Win32;     // Needed for SaveFileDialog

using WelraRo;
using WelraRo.Activation;
using WelraRo.Dialogs;

using MiroVia;
using CallQRehearsal;
using CallQViewer;


namespace MelbeNix
{
    public partial class TrainerMenuWindow : Window
    {
        /// <summary>
        /// Confirmation text shown before an import; the lines are joined with CRLF pairs.
        /// </summary>
        private static readonly string IMPORT_CONFIRM_TEXT =
            "This option will allow you to import and then cue a show which has been created in CallQ Studio and exported as a CallQ Show archive file.\r\n" +
            "To complete this operation you will need the show archive file from CallQ Studio.  (This typically has an extension of *.CQS), and sufficient disk space to install the show on this computer.\r\n" +
            "Press continue if you wish to proceed with the importing of a show\r\n";

        /// <summary>
        /// Shown in place of the import confirmation for trial builds, so trial users learn what
        /// import does without starting it.
        /// </summary>
        private static readonly string NOT_LICENCED_INFO_TEXT =
            "This option will allow you to import and then cue a show which has been created in CallQ Studio and exported as a CallQ Show archive file.\r\n" +
            "This option is only available with fully licenced versions of CallQ Trainer.\r\n" ;

        /// <summary>
        /// Current operator name; it is passed to every player and rehearsal started here and
        /// replaced when the name change dialog is accepted.
        /// </summary>
        public string userName;
        /// <summary>
        /// Backs ListOfCQShows; RefreshList reloads it.
        /// </summary>
        private readonly TrainerShowList trainerShowList;

        /// <summary>
        /// One shared config for all prompt copy requests; its TitleText is overwritten with the
        /// show name before each dialog is built.
        /// </summary>
        private readonly CQModalDialogConfig promptCopyDialogConfig;
        private CQModalDialogConfig importInfoDialogConfig;
        private readonly CQModalDialogConfig notLicencedDialogConfig;
        private readonly CQModalDialogConfig notInstalledDialogConfig;
        private readonly CQModalDialogConfig invalidShowDialogConfig;
        private readonly CQModalDialogConfig windowClosingDialogConfig;
        private readonly CQModalDialogConfig activationInfoDialogConfig;

        /// <summary>
        /// Created once and reused; their Owner is set on activation, see the constructor.
        /// </summary>
        private readonly TrainerShowInfoDialog showInfoDialog;
        private readonly TrainerDsmNameChangeDialog dsmNameChangeDialog;

        /// <summary>
        /// Passed to the activation window by both ActivateCallQ and Activate_Click.
        /// </summary>
        private CQActivator Activator;

        /// <summary>
        /// Checked first by most action handlers; while it is false, those clicks and callbacks
        /// return at once. Only the initial value is set in this class.
        /// </summary>
        public bool WindowResponsive = true;

        //-------------------------------------------------------------------
        public TrainerMenuWindow(string userName, CQActivator activator)
        {
            Activator = activator;
            InitializeComponent();
            // Banner and selector get a reference to this window so they can call back into it;
            // ShowSelectionChanged is one such callback.
            Banner.UserName = userName;
            ShowSelector.MenuWindow = this;
            Banner.MenuWindow = this;
            // Also registered globally, so other code can reach the menu through CQGlobals.
            CQGlobals.MenuWindow = this;

            // Dialog configs are built once and reused; the handlers below act on CloseOption true
            // as the second label of each pair, such as Save, Continue, Yes or Return to Show
            // Menu.
            promptCopyDialogConfig = new CQModalDialogConfig(this, "Prompt Copy", "", "Do you want to open the prompt copy or save it to a file?", "Open", "Save", "Cancel");
            importInfoDialogConfig = new CQModalDialogConfig(this, "Show Import", "Importing a show into CallQ Trainer", IMPORT_CONFIRM_TEXT, "Cancel", "Continue");
            notLicencedDialogConfig = new CQModalDialogConfig(this, "Show Import", "Importing a show into CallQ Trainer", NOT_LICENCED_INFO_TEXT, null, "Back");
            notInstalledDialogConfig = new CQModalDialogConfig(this, "Show Not Installed", "This show does not appear to be fully installed", "Do you want to download now?", "No", "Yes");
            invalidShowDialogConfig = new CQModalDialogConfig(this, "Show Error", "There appears to be a data error with this show", "Do you want to try reinstalling this show?", "No", "Yes");
            windowClosingDialogConfig  = new CQModalDialogConfig(this, "Close Window", "Close CallQ Trainer Menu", "Do you really want to exit CallQ Trainer, or return to the Show Menu?", "Exit CallQ Trainer", "Return to Show Menu");
            activationInfoDialogConfig = new CQModalDialogConfig(this, "CallQ Activation", "Activate CallQ Trainer with an activation code", "If you have a licence key, to activate a full version of CallQ Trainer, you can enter it into the following diaog", "Return to Show Menu", "Continue");

            dsmNameChangeDialog = new TrainerDsmNameChangeDialog();
            showInfoDialog = new TrainerShowInfoDialog();
            // WPF refuses an Owner that has never been shown, so the dialogs get this window as
            // owner when it activates instead of at construction; the handler runs on every
            // activation.
            Activated += (s, e) => { dsmNameChangeDialog.Owner = this; showInfoDialog.Owner = this; };
            // Lets the window be dragged by pressing the left button anywhere on it.
            MouseLeftButtonDown += MainWindow_MouseLeftButtonDown;

            this.userName = userName;
            trainerShowList = new TrainerShowList();
            // Bindings in the XAML resolve against this window, so a binding to ListOfCQShows
            // reads it from here.
            DataContext = this;
            Closing += OnWindowClosing;
            // The list is reloaded before the list view is displayed.
            RefreshList();
            ShowListMode();
        }

        /// <summary>
        /// Switches the selector to the show's details and the banner to its view mode;
        /// ShowListMode switches both back.
        /// </summary>
        public void ShowSelectionChanged(CQShowDef showDef)  // Event handler receiving notice from selector control
        {
            ShowSelector.DisplayShowDetails(showDef);
            Banner.ShowViewMode();
        }

        public void ShowDsmNameUpdateDialog()
        {
            // Modal; the current name is passed in to be edited.
            dsmNameChangeDialog.ShowDialog(userName);
            // Only an accepted dialog changes the name; otherwise userName and the banner keep
            // their values.
            if (dsmNameChangeDialog.CloseOption)
            {
                userName = dsmNameChangeDialog.UpdatedDsmName;
                Banner.UserName = userName;
            }
        }

        public void ShowListMode()
        {
            // Selector and banner are switched together so they stay in step.
            ShowSelector.DisplayShowList();
            Banner.ShowListMode();
        }

        public void RefreshList()
        {
            trainerShowList.Refresh();
        }

        // --------------------------------------

        public void HandleImportShow()
        {
            if (!WindowResponsive)
                return;

            // Trial builds only see the not-licensed notice and never reach the importer.
            if (CQGlobals.IsTrial())
            {
                 CQModalDialog notLicensedDialog = new CQModalDialog(notLicencedDialogConfig);
                 notLicensedDialog.ShowDialog();
                 return;               
            }

            CQModalDialog noteDialog = new CQModalDialog(importInfoDialogConfig);
            noteDialog.ShowDialog();
            // Any choice other than Continue ends the import here.
            if (noteDialog.CloseOption == false)
                return;
            TrainerShowImporter importer = new TrainerShowImporter(this);
            // The menu hides before the import runs; the importer holds this window.
            Hide();
            importer.ImportTrainerShow();
        }

        /// <summary>
        /// Hands out the show list's own collection; as an ObservableCollection it notifies a bound
        /// view when items are added or removed.
        /// </summary>
        public ObservableCollection<CQShowDef> ListOfCQShows => trainerShowList.TalsaLixShowList;

        private void CueImportedShow(CQShowDef showDef)
        {
            if (!WindowResponsive)
                return;

            // Imported shows skip the installed and valid checks made in CueCallQShow.
            CQShow show = new CQShow(showDef);
            // The player receives the show, the operator name and this window, then the menu
            // hides.
            new CQPlayer(show, userName, this);
            Hide();
        }

        private void CueCallQShow(TrainerCQShowDef showDef)
        {
            if (!WindowResponsive)
                return;

            // Installed is tested before valid, so a show failing both only gets the download
            // prompt.
            if (!showDef.IsInstalled)
            {
                CueShowNotInstalled(showDef);
                return;
            }

            if (!showDef.IsValid)
            {
                CueShowInvalid(showDef);
                return;
            }

            CQShow show = new CQShow(showDef);

            new CQPlayer(show, userName, this);
            Hide();
        }

        private void CueShowNotInstalled(CQShowDef showDef)
        {
            // Only Trainer CallQ definitions can go on to DownloadShow.
            if (!(showDef is TrainerCQShowDef))
                return;

            CQModalDialog noteDialog = new CQModalDialog(notInstalledDialogConfig);
            noteDialog.ShowDialog();
            if (noteDialog.CloseOption == false)
                return;

            // The download path is reused to install the missing show.
            DownloadShow(showDef as TrainerCQShowDef);
        }

        private void CueShowInvalid(CQShowDef showDef)
        {
            if (!(showDef is TrainerCQShowDef))
                return;

            CQModalDialog noteDialog = new CQModalDialog(invalidShowDialogConfig);
            noteDialog.ShowDialog();
            if (noteDialog.CloseOption == false)
                return;

            // Reinstalling is a fresh download of the same show.
            DownloadShow(showDef as TrainerCQShowDef);
        }

        // ----------------------------
        public void ActivateCallQ()
        {
            CQLogger.Debug("TrainerMenu ActivteCallq");
            if (!WindowResponsive)
                return;

            CQModalDialog noteDialog = new CQModalDialog(activationInfoDialogConfig);
            noteDialog.ShowDialog();
            // Declining returns the menu to the show list.
            if (noteDialog.CloseOption == false)
            {
                ShowListMode();
                return;
            }
            // Modal activation window built from the activator given to the constructor.
            CQActivationWindow dialog = new CQActivationWindow(this.Activator, this);
            dialog.ShowDialog();
        }

        //------------------------------

        public void ViewShow(CQShowDef showDef)
        {
            // Dispatch is by runtime type; definitions of any other type are ignored.
            if (showDef is TrainerImportedShowDef)
            {
                WatchImportedShow(showDef);
                return;
            }
            if (showDef is TrainerCQShowDef)
            {
                WatchCallQShow(showDef);
            }
        }

        public void CueShow(CQShowDef showDef)
        {
            if (!WindowResponsive)
                return;

            // Dispatch here uses ShowType rather than the runtime type; the two tests are
            // separate, so a value matching neither does nothing.
            if (showDef.ShowType == CQShowType.TRAINER_IMPORTED_SHOW)
            {
                CueImportedShow(showDef);
            }
            if (showDef.ShowType == CQShowType.TRAINER_CALLQ_SHOW)
            {
                // CueCallQShow needs the Trainer subtype for IsInstalled and IsValid.
                CueCallQShow(showDef as TrainerCQShowDef);
            }
        }

        public void WatchShow(CQShowDef showDef)
        {
            if (!WindowResponsive)
                return;

            if (showDef is TrainerImportedShowDef)
            {
                WatchImportedShow(showDef);
                return;
            }
            if (showDef is TrainerCQShowDef)
            {
                WatchCallQShow(showDef);
            }
        }

        public void RehearseShow(CQShowDef showDef)
        {
            if (!WindowResponsive)
                return;

            // An invalid show is skipped without the reinstall prompt that cueing and watching
            // offer.
            if (!showDef.IsValid)
                return;

            CQShow show = new CQShow(showDef);

            // The rehearsal receives the show, operator name and this window, then the menu hides.
            new CallQRehearsal.CQRehearsal(show, userName, this);
            Hide();
        }


        public void PromptCopy(CQShowDef showDef)
        {
            if (!WindowResponsive)
                return;

            if (!(showDef is TrainerCQShowDef))
                return;
            TrainerCQShowDef trainerShowDef = showDef as TrainerCQShowDef;
            // Shows with a 2-up copy get the multi-choice selector instead of the open or save
            // dialog.
            if (trainerShowDef.Has2UpPromptCopy)
            {
                Handle2UpPromptCopy(trainerShowDef);
                return;
            }

            // The shared config needs its title set every time; a show named Gala gives the title
            // Gala Prompt Copy.
            promptCopyDialogConfig.TitleText = trainerShowDef.ShowName+" Prompt Copy";
            CQModalDialog dialog = new CQModalDialog(promptCopyDialogConfig);
            dialog.ShowDialog();
            // Cancel is reported apart from CloseOption, so it is tested first.
            if (dialog.DialogCancelled)
                return;

            // True saves a copy to a chosen file; false opens the copy in the shell.
            if (dialog.CloseOption)
            {
                SavePromptCopy(trainerShowDef);
                return;
            }
            if (!dialog.CloseOption)
            {
                OpenPromptCopy(trainerShowDef);
                return;
            }
        }

        public void Watch_Click(object sender, RoutedEventArgs e)
        {
            if (!WindowResponsive)
                return;

            // The show comes from the clicked button's DataContext; a context that is not a show
            // definition yields null, which matches neither branch.
            CQShowDef showDef = (sender as Button).DataContext as CQShowDef;

            if (showDef is TrainerImportedShowDef)
            {
                WatchImportedShow(showDef);
                return;
            }
            if (showDef is TrainerCQShowDef)
            {
                WatchCallQShow(showDef);
            }
        }

        /// <summary>
        /// Imported shows go to the viewer with no install or validity checks.
        /// </summary>
        private void WatchImportedShow(CQShowDef showDef)
        {
            CQShow show = new CQShow(showDef);

            new CallQViewer.CQViewer(show, this);
            Hide();
        }

        /// <summary>
        /// Follows the same install and validity checks as CueCallQShow, with the dialogs written
        /// inline and the viewer in place of the player.
        /// </summary>
        private void WatchCallQShow(CQShowDef showDef)
        {
            if (!(showDef is TrainerCQShowDef))
                return;

            TrainerCQShowDef trainerShowDef = (TrainerCQShowDef)showDef;

            if (!trainerShowDef.IsInstalled)
            {
                CQModalDialog noteDialog = new CQModalDialog(notInstalledDialogConfig);
                noteDialog.ShowDialog();
                if (noteDialog.CloseOption == false)
                    return;

                // Reached only after the user answers Yes.
                DownloadShow(trainerShowDef);
                return;
            }

            if (!trainerShowDef.IsValid)
            {
                CQModalDialog noteDialog = new CQModalDialog(invalidShowDialogConfig);
                noteDialog.ShowDialog();
                if (noteDialog.CloseOption == false)
                    return;

                DownloadShow(trainerShowDef);
                return;
            }

            CQShow show = new CQShow(showDef);

            new CallQViewer.CQViewer(show, this);
            Hide();
         }

        public void DownloadShow(CQShowDef showDef)
        {
            if (!WindowResponsive)
                return;

            // Only Trainer CallQ definitions can be downloaded; null or any other type is ignored.
            if (showDef is TrainerCQShowDef)
            {
                TrainerCQShowDef trainerShowDef = showDef as TrainerCQShowDef;
                DownloadTrainerShow(trainerShowDef);
            }
        }

        public void DownloadShow_Click(object sender, RoutedEventArgs e)
        {
            if (!WindowResponsive)
                return;

            // A context that is not a TrainerCQShowDef gives null, which DownloadShow ignores.
            TrainerCQShowDef showDef = (sender as Button).DataContext as TrainerCQShowDef;
            DownloadShow(showDef);
        }

        private void DownloadTrainerShow(TrainerCQShowDef showDef)
        {
            // Errors raised while starting the download are logged and shown with the exception
            // message and a Continue button.
            try
            {
                TrainerShowDownloader downloader = new TrainerShowDownloader(this);
                downloader.DownloadTrainerShow(showDef);
            }
            catch (Exception ex)
            {
                CQLogger.ApplicationException(ex);
                new CQModalDialog(this, "Error Initiating Download", ex.Message, "Continue").ShowDialog();
                return;
            }
        }

        public void UninstallShow_Click(object sender, RoutedEventArgs e)
        {
            if (!WindowResponsive)
                return;

            // Click counterpart of UninstallShow.
            CQShowDef showDef = (sender as Button).DataContext as CQShowDef;
            TrainerShowUninstaller uninstaller = new TrainerShowUninstaller(this);
            // Uninstall failures are shown to the user with the exception message; unlike download
            // errors they are not logged.
            try
            {
                uninstaller.UninstallShow(showDef);
            }
            catch (Exception ex) { new CQModalDialog(this, "Error Uninstalling Show", ex.Message, "Continue").ShowDialog(); }
            return;
        }

        public void DisplayShowInfo(CQShowDef showDef)
        {
            if (!WindowResponsive)
                return;

            if (!(showDef is TrainerCQShowDef))
                return;
            TrainerCQShowDef trainerShowDef = showDef as TrainerCQShowDef;
            // Without notes nothing happens.
            if (!trainerShowDef.HasMoreNotes)
                return;

            // MoreNotes is used as a file name under the help directory and opened the same way as
            // the user guides.
            ShowHelp(trainerShowDef.MoreNotes);
        }

        public void UninstallShow(CQShowDef showDef)
        {
            if (!WindowResponsive)
                return;

            TrainerShowUninstaller uninstaller = new TrainerShowUninstaller(this);
            try
            {
                uninstaller.UninstallShow(showDef);
            }
            catch (Exception ex) { new CQModalDialog(this, "Error Uninstalling Show", ex.Message, "Continue").ShowDialog(); }
            return;
        }

        public void Activate_Click()
        {
            if (!WindowResponsive)
                return;

            // Goes straight to activation, skipping the information prompt shown by ActivateCallQ.
            CQActivationWindow dialog = new CQActivationWindow(this.Activator, this);
            dialog.ShowDialog();
        }

        public void AboutShow_Click(object sender, RoutedEventArgs e)
        {
            if (!WindowResponsive)
                return;

            TrainerCQShowDef showDef = (sender as Button).DataContext as TrainerCQShowDef;
            // The last update value is read from the show's name and install directory.
            CQShowDetails showdetails = new CQShowDetails(showDef.ShowName, showDef.InstallDirectory);

            CQModalDialog details = new CQModalDialog(this, 
                "About " + showDef.ShowName, 
                 "Last Updated "+showdetails.LastUpdate, 
                 "Continue");
            details.ShowDialog();
            return;
        }

        public void RehearseShow_Click(object sender, RoutedEventArgs e)
        {
            if (!WindowResponsive)
                return;

            CQShowDef showDef = (sender as Button).DataContext as CQShowDef;

            // Invalid shows are skipped, as in RehearseShow.
            if (!showDef.IsValid)
                return;

            CQShow show = new CQShow(showDef);

            new CallQRehearsal.CQRehearsal(show, userName, this);
            Hide();
        }

        public void PromptCopy_Click(object sender, RoutedEventArgs e)
        {
            if (!WindowResponsive)
                return;

            // Click counterpart of PromptCopy, using the button's DataContext as the show.
            TrainerCQShowDef showDef = (sender as Button).DataContext as TrainerCQShowDef;
            if (showDef.Has2UpPromptCopy)
            {
                Handle2UpPromptCopy(showDef);
                return;
            }
            promptCopyDialogConfig.TitleText = showDef.ShowName + " Prompt Copy";
            CQModalDialog dialog = new CQModalDialog(promptCopyDialogConfig);
            dialog.ShowDialog();
            if (dialog.DialogCancelled)
                return;

            if (dialog.CloseOption)
            {
                SavePromptCopy(showDef);
                return;
            }
            if (!dialog.CloseOption)
            {
                OpenPromptCopy(showDef);
                return;
            }
        }

        private void Handle2UpPromptCopy(TrainerCQShowDef show)
        {
           
            TrainerPromptCopySelectDialog select = new TrainerPromptCopySelectDialog();
            // Owner is set before ShowDialog so the selector is modal to this window.
            select.Owner = this;
            select.ShowDialog();
            // Cancel, or any result not listed, does nothing.
            switch (select.Result)
            {
                case TrainerPromptCopySelectDialog.DIALOG_CANCELLED:
                    return;

                case TrainerPromptCopySelectDialog.SAVE_STANDARD:
                    SavePromptCopy(show);
                    return;
                case TrainerPromptCopySelectDialog.OPEN_STANDARD:
                    OpenPromptCopy(show);
                    return;

                case TrainerPromptCopySelectDialog.SAVE_DISPLAY:
                    SaveDisplayPromptCopy(show);
                    return;
                case TrainerPromptCopySelectDialog.OPEN_DISPLAY:
                    OpenDisplayPromptCopy(show);
                    return;
            }
        }
        private void OpenDisplayPromptCopy(TrainerCQShowDef show)
        {
            // Shell execution opens the file with the application registered for its type.
            String fpath = show.PathToShowData + "/" + CQGlobals.ShowPromptCopyDispFilename;
            Process.Start(new ProcessStartInfo(fpath) { UseShellExecute = true });
        }

        private void OpenPromptCopy(TrainerCQShowDef show)
        {
            String fpath = show.PathToShowData + "/" + CQGlobals.ShowPromptCopyFilename;
            Process.Start(new ProcessStartInfo(fpath) { UseShellExecute = true });
        }

        private void SaveDisplayPromptCopy(TrainerCQShowDef show)
        {
            String fpath = show.PathToShowData + "/" + CQGlobals.ShowPromptCopyDispFilename;
            SaveFileDialog dlg = new SaveFileDialog();
            dlg.DefaultExt = "pdf";
            // A show named Gala gets the suggested name Gala-2Up-Display.pdf.
            dlg.FileName = show.ShowName + "-2Up-Display.pdf";
            dlg.Filter = "Pdf Files|*.pdf";

            Nullable<bool> result = dlg.ShowDialog();
            // ShowDialog returns a nullable bool; only true means the user picked a file.
            if (result == true)
            {
                String outFilePath = dlg.FileName;
                String inFilePath = show.PathToShowData + "/" + CQGlobals.ShowPromptCopyDispFilename;
                // The save dialog asks before replacing an existing file by default, so the copy
                // may overwrite it.
                File.Copy(inFilePath, outFilePath, true);
            }
        }

        private void SavePromptCopy(TrainerCQShowDef show)
        {
            String fpath = show.PathToShowData + "/" + CQGlobals.ShowPromptCopyFilename;
            SaveFileDialog dlg = new SaveFileDialog();
            dlg.DefaultExt = "pdf";
            // A show named Gala gets the suggested name Gala.pdf.
            dlg.FileName = show.ShowName + ".pdf";
            dlg.Filter = "Pdf Files|*.pdf";

            Nullable<bool> result = dlg.ShowDialog();
            if (result == true)
            {
                String outFilePath = dlg.FileName;
                String inFilePath = show.PathToShowData + "/" + CQGlobals.ShowPromptCopyFilename;
                File.Copy(inFilePath, outFilePath, true);
            }
        }

        private void Quit_Click(object sender, RoutedEventArgs e)
        {
            // Downloaded data is cleared before the application shuts down.
            CQFileHandling.EmptyDirectory(CQGlobals.TrainerDownloadPath);
            Application.Current.Shutdown();
        }

        private void Help_Click(object sender, RoutedEventArgs e)
        {
            // Built from the base directory and a fixed subfolder, unlike ShowHelp, which uses the
            // help directory.
            String fileName = CQGlobals.TalsaLixAppBaseDir + "/Help Files/MelbeNixUserGuide.pdf";
            Process.Start(new ProcessStartInfo(fileName) { UseShellExecute = true });
        }

        internal void About_Click()
        {
            if (!WindowResponsive)
                return;

            CQAboutDialog dialog = new CQAboutDialog();
            dialog.ShowDialog();
        }
        
        internal void Help_En_Click()
        {
            if (WindowResponsive)
                ShowHelp("MelbeNixUserGuide.pdf");
        }

        internal void Help_Es_Click()
        {
            if (WindowResponsive)
                ShowHelp("MelbeNixUserGuideSpanish.pdf");
        }

        private void ShowHelp(String fileName)
        {
            // Plain concatenation, so TalsaLixHelpDir must end with a path separator for the file
            // name to land inside it.
            String fpath = CQGlobals.TalsaLixHelpDir + fileName;
            // A missing file shows a notice instead of starting the shell on a bad path.
            if (!File.Exists(fpath))
            {
                CQModalDialogConfig cfg = new CQModalDialogConfig(this, "Missing Help File", null, "Cannot find help file - please check CallQ Installation", null, "Continue");
                CQModalDialog dialog = new CQModalDialog(cfg);
                dialog.ShowDialog();
                return;
            }

            Process.Start(new ProcessStartInfo(fpath) { UseShellExecute = true });
        }

        private void MainWindow_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove needs the left button held down, which holds inside this handler.
            this.DragMove();
        }

        public void OnWindowClosing(object sender, CancelEventArgs e)
        {
            // Closing from the show list shuts the application down straight away.
            if (ShowSelector.ShowList.Visibility == Visibility.Visible)
            {
                Application.Current.Shutdown();
                return;
            }

            // From any other view the user chooses between exiting and returning to the list.
            CQModalDialog noteDialog = new CQModalDialog(windowClosingDialogConfig);
            noteDialog.ShowDialog();
            if (noteDialog.CloseOption == false)       // Exiting Trainer program
            {
                Application.Current.Shutdown();
            }

            ShowListMode();
            // Cancelling the close keeps this window open, now showing the show list.
            e.Cancel = true;
        }
    }
}
