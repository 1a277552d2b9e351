/*
 * The main menu window for shows. It switches between a list view and a single-show details view,
 * and starts every show action: edit, cue, export, backup, delete, create, copy, restore, help and
 * activation. Show data comes from one StudioShowList, which ListOfCQShows and ShowCount read on
 * each access. Editor, player and helper objects receive this window, and the menu hides itself
 * when it hands control to one of them. Dialog configs are built once in the constructor and
 * reused. Throughout, CloseOption true is treated as the second button having been chosen.
 * WindowResponsive acts as a gate: when false, the guarded entry points return without doing
 * anything.
 */
using WelraRo;
using WelraRo.Activation;
using WelraRo.Components;
using WelraRo.ErrorHandling;
using WelraRo.Dialogs;
using CallQEditor;
using MiroVia;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace CallQStudio
{
    public partial class StudioMenuWindow : Window, CallQEditor.EditorReloadableMenuWindow
    {
        /// <summary>
        /// Body text of the restore confirmation dialog that ImportProject shows before any restore
        /// starts.
        /// </summary>
        static readonly string RECOVER_CONFIRM_TEXT =
            "This option will allow you to recover a CallQ Studio show which has been " +
            "previously backed up in CallQ Studio.\r\n" +
            "It can also be used to create a new show from a backup taken on another device running CallQ Studio.\r\n\r\n" +
            "Press continue if you wish to proceed with the recovery of a show.\r\n"
            ;

        /// <summary>
        /// Body text of the copy confirmation dialog that CopyProject shows before it checks
        /// whether any shows exist.
        /// </summary>
        static readonly string DUPLICATE_CONFIRM_TEXT =
            "This option will allow you to copy a show. For example, " +
            " if you want the same show to have different cueing thresholds then you can have 2 copies of the same show without having to recue the entire show from scratch.\r\n\r\n" +
            "A show with the new name must not already exist before the copy." +
            "\r\n\r\nPress continue if you wish to proceed.\r\n"
            ;



        /// <summary>
        /// Kept only to pass into the activation window opened by ActivateCallQ.
        /// </summary>
        CQActivator Activator;

        /// <summary>
        /// The single source of shows for this window. Refresh and ReloadMenu update it, and both
        /// list properties read through it.
        /// </summary>
        StudioShowList studioShowList;

        /// <summary>
        /// ExportErrorDialogConfig and ExceptionDialogConfig have MessageText overwritten just
        /// before each use, so the last message stays in the config until the next failure replaces
        /// it.
        /// </summary>
        CQModalDialogConfig ExportErrorDialogConfig;
        CQModalDialogConfig ExceptionDialogConfig;
        CQModalDialogConfig ShowCreatedDialogConfig;
        CQModalDialogConfig NoShowsDialogConfig;
        CQModalDialogConfig DeleteShowConfirmDialogConfig;
        CQModalDialogConfig CopyInfoDialogConfig;
        CQModalDialogConfig ImportInfoDialogConfig;
        CQModalDialogConfig WindowClosingDialogConfig;
        /// <summary>
        /// Readonly, so it can only be assigned here in the constructor; the other configs could be
        /// reassigned later.
        /// </summary>
        readonly CQModalDialogConfig ActivationInfoDialogConfig;

        /// <summary>
        /// Runs the pre-checks that gate cueing, exporting and backing up. A false result from it
        /// stops the action.
        /// </summary>
        EditorShowChecks ShowChecker;

        public int ShowCount
        {
            // This is property which returns the number of shows currently
            // recognised as this might need to be refreshed from time to time
            get
            {
                // When this count is zero, CopyProject stops and shows the no-shows dialog instead
                // of opening the copier.
                return ListOfCQShows.Count;
            }
        }

        public ObservableCollection<CQShowDef> ListOfCQShows
        {
            get
            {
                // Fetched fresh on every get, so callers see whatever the last Refresh or reload
                // produced. Because DataContext is this window, bindings can reach the collection
                // through this property.
                return studioShowList.ListOfShows();
            }
        }

        /// <summary>
        /// Called from code that holds this window as a reloadable menu. Unlike ReloadMenu, it only
        /// refreshes the list and does not clear it first.
        /// </summary>
        public void Reload()
        {
            CQLogger.Debug("Reload Start");
            studioShowList.Refresh();
            CQLogger.Debug("Reload end");
        }

        /// <summary>
        /// Checked first by edit, cue, delete, export, backup and activation. Create, copy, restore
        /// and help do not check it.
        /// </summary>
        public bool WindowResponsive = true;

        public StudioMenuWindow(CQActivator activator)
        {
            this.Activator = activator;

            // Banner and ShowSelector are XAML elements that exist only after this call, so every
            // wiring step below must follow it.
            InitializeComponent();

            // this is essential so that banner knows window it is
            // being displayed in, so that if the language is
            // changeed it can refresh the window
            Banner.MenuWindow = this;

            // used by the file selection dialog
            CQGlobals.MenuWindow = this;

            // This event handler allows the window to be dragged by a
            // mouse in its header bar
            this.MouseLeftButtonDown += new MouseButtonEventHandler(MainWindow_MouseLeftButtonDown);

            ShowChecker = new EditorShowChecks(this);


            // Allows bindings to refer to the menu window code-behind
            // to allow the list of Q displays to be managed as a
            // dynamic property on this object
            this.DataContext = this;

            // The handler decides whether closing exits the application or cancels the close and
            // returns to the list.
            Closing += new System.ComponentModel.CancelEventHandler(this.OnWindowClosing);

            ExportErrorDialogConfig = new CQModalDialogConfig(this,
                "Studio Show Configuration Check",
                "Configuration Error", "",
                "Continue");

            ExceptionDialogConfig = new CQModalDialogConfig(this,
                "CallQ Studio",
                "Error", "",
                "Continue");

            // With two buttons, CloseOption true means "Yes - Record Show", which leads
            // HandleNewShow_Click to open the editor.
            ShowCreatedDialogConfig = new CQModalDialogConfig(this,
                "CallQ Studio",
                "New Show Created", "Do you want to start recording this show?",
                "No - Return to Menu", "Yes - Record Show");

            NoShowsDialogConfig = new CQModalDialogConfig(this,
                "CallQ Studio", "Duplicate Existing Show",
                "There are currently no shows defined in CallQ to copy.",
                "Return");

            DeleteShowConfirmDialogConfig = new CQModalDialogConfig(this,
                "Delete Show", "Are You Sure?",
                "If you continue, all the show configuration and cues will be permanently deleted. Are you sure you wish to continue",
                "No",
                "Continue - Delete Show");

            ImportInfoDialogConfig = new CQModalDialogConfig(this,
                "Show Recovery",
                "Recover a show into CallQ Studio",
                RECOVER_CONFIRM_TEXT,
                "Cancel",
                "Continue");

            CopyInfoDialogConfig = new CQModalDialogConfig(this,
                "Duplicate Existing Show",
                "Duplicate an exisitng CallQ Studio Show",
                DUPLICATE_CONFIRM_TEXT,
                "Cancel",
                "Continue");

            // The first button exits. OnWindowClosing shuts down when CloseOption is false and
            // stays open when it is true.
            WindowClosingDialogConfig = new CQModalDialogConfig(this,
                "Close Window", "Close CallQ Studio Menu",
                "Do you really want to exit CallQ Studio, or return to the Show Menu?",
                "Exit CallQ Studio",
                "Return to Show Menu");

            ActivationInfoDialogConfig = new CQModalDialogConfig(this,
                "CallQ Activation",
                "Activate CallQ Studio with an activation code",
                "If you have a licence key, to activate a full version of CallQ Trainer, you can enter it into the following diaog",
                "Return to Show Menu",
                "Continue");

            // Must exist before RefreshList and ShowListMode run below, since ListOfCQShows and
            // ShowCount dereference it.
            studioShowList = new StudioShowList();

            this.DataContext = this;

            // Lets the selector call back into this window, for example through
            // ShowSelectionChanged.
            ShowSelector.MenuWindow = this;

            // Loads the shows and then starts in list view, which also sets the banner's list-mode
            // buttons.
            RefreshList();

            ShowListMode();
        }

        /// <summary>
        /// DragMove needs the left button to be down. That holds here because the handler is
        /// attached only to MouseLeftButtonDown.
        /// </summary>
        void MainWindow_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // begin dragging the window
            DragMove();
        }

        /// <summary>
        /// Two paths. If the show list is visible, the application shuts down at once. Otherwise a
        /// dialog asks: the first button shuts down, and the second cancels the close and returns
        /// to list view.
        /// </summary>
        public void OnWindowClosing(object sender, CancelEventArgs e)
        {
            // If currently on show list then close the window down
            if (ShowSelector.ShowList.Visibility == Visibility.Visible)
            {
                // Shutdown ends the whole application, not just this window, so any hidden editor
                // or player windows go with it.
                Application.Current.Shutdown();
                return;
            }
            CQModalDialog windowClosingDialog = new CQModalDialog(WindowClosingDialogConfig);
            windowClosingDialog.ShowDialog();
            if (!windowClosingDialog.CloseOption)
            {
                Application.Current.Shutdown();
                return;
            }
            // Without setting Cancel, the window would still close after the user chose to return
            // to the menu.
            e.Cancel = true;

            // Go back to the show list mode
            CQLogger.Debug("Dialog Staye Option");
            ShowListMode();
        }

        void OnLayoutUpdated(object sender, EventArgs eventArgs)
        {
        }

        void OnStateChanged(object sender, EventArgs eventArgs)
        {
        }

        public void OnLoaded(object sender, EventArgs eventArgs)
        {
        }

        // FUNCTIONAL ENTRY
        public void EditShow(CQShowDef showDef)
        {
            // RefactorShow runs on the freshly built show before the editor receives it. The
            // editor is given this window, and the menu then hides.
            if (!WindowResponsive) return;
            
            CQShow show = new CQShow(showDef);
            show.RefactorShow();
            new CQEditor(show, this);
            // Hide keeps the window alive so it can be shown again. Close would instead fire
            // OnWindowClosing and could shut the application down.
            Hide();
        }

        // FUNCTIONAL ENTRY
        public void CueShow(CQShowDef showDef)
        {
            if (!WindowResponsive) return;
            
            CQShow show = new CQShow(showDef);
            // do some checking on the show configuration
            if (!ShowChecker.CheckShow(show))
            {
                return;
            }
            new CQPlayer(show, "CallQStudio", this);

            Hide();
        }

        // FUNCTIONAL ENTRY
        public void DeleteShow(CQShowDef showDef)
        {
            if (!WindowResponsive) return;
            // The deleter receives the full show list. Only when it reports a deletion is the list
            // reloaded and list view shown; otherwise the current view stays as it is.
            StudioShowDeleter showDeleter = new StudioShowDeleter(this);
            bool deleted = showDeleter.DeleteStudioShow(showDef, this.ListOfCQShows);

            if (deleted)
            {
                // Reloading before switching views means the list the user returns to no longer
                // contains the deleted show.
                ReloadMenu();
                ShowListMode();
            }
        }

        // FUNCTIONAL ENTRY
        public void ExportShow(CQShowDef showDef)
        {
            // Only allow one operation at a time
            if (!WindowResponsive) return;
            
            // The export passes three gates in turn: the responsiveness flag,
            // ShowChecker.CheckShow, and ValidateShowExport. Only a show that passes all three
            // reaches the exporter.
            CQShow show = new CQShow(showDef);
            // do some checking on the show configuration
            if (!ShowChecker.CheckShow(show))
            {
                return;
            }

            CQShowChecker showChecker = new CQShowChecker();

            try
            {
                showChecker.ValidateShowExport(show);
            }
            catch (CQShowConfigurationException ex)
            {
                // The exception text becomes the dialog body. Returning here skips the exporter
                // entirely.
                ExportErrorDialogConfig.MessageText = ex.Message;
                CQModalDialog exportErrorDialog = new CQModalDialog(ExportErrorDialogConfig);
                exportErrorDialog.ShowDialog();
                return;
            }

            StudioShowExporter studioShowExporter = new StudioShowExporter(this);
            studioShowExporter.ExportStudioShow(show);
        }

        // FUNCTIONAL ENTRY
        public void BackupShow(CQShowDef showDef)
        {
            // Only allow one operation at a time
            if (!WindowResponsive) return;

            // Uses CheckShowForBackup instead of CheckShow for the first check, but then applies
            // the same export validation as ExportShow.
            CQShow show = new CQShow(showDef);
            // do some checking on the show configuration
            if (!ShowChecker.CheckShowForBackup(show))
            {
                return;
            }

            CQShowChecker showChecker = new CQShowChecker();

            try
            {
                showChecker.ValidateShowExport(show);
            }
            catch (CQShowConfigurationException ex)
            {
                ExportErrorDialogConfig.MessageText = ex.Message;
                CQModalDialog exportErrorDialog = new CQModalDialog(ExportErrorDialogConfig);
                exportErrorDialog.ShowDialog();
                return;
            }

            StudioShowBackuper studioShowBackuper = new StudioShowBackuper(this);
            studioShowBackuper.BackupStudioShow(show);
        }

        /// <summary>
        /// A show has been selected on the  panel
        /// </summary>
        /// <param name="showDef"></param>
        public void ShowSelectionChanged(CQShowDef showDef)
        {
            // check if not called before the StudioShowSelector is defined. This happens
            // when the Combo box is first set up to pick the language
            if (ShowSelector == null)
            {
                return;
            }
            // This is the counterpart of ShowListMode: the selector shows one show's details and
            // the banner swaps to its view-mode buttons.
            ShowSelector.DisplayShowDetails(showDef);
            Banner.ShowViewMode();
        }

        /// <summary>
        /// OnWindowClosing reads ShowSelector.ShowList visibility, so the state set here decides
        /// whether closing exits immediately.
        /// </summary>
        public void ShowListMode()
        {
            // Change to the show list
            ShowSelector.DisplayShowList();
            Banner.ShowListMode();
        }

        public void RefreshList()
        {
            // Refreshes in place. ReloadMenu, by contrast, clears the list and reloads it from the
            // home shows.
            studioShowList.Refresh();
        }

        public void ImportProject()
        {
            CQModalDialog dlg = new CQModalDialog(ImportInfoDialogConfig);
            dlg.ShowDialog();
            // Cancel leaves everything untouched. On continue, the menu hides before the restorer
            // runs, and this method does not show it again.
            if (!dlg.CloseOption)
            {
                return;
            }
            StudioShowRestorer studioShowRestorer = new StudioShowRestorer(this);
            Hide();
            studioShowRestorer.RestoreProject();
        }

        public void CopyProject()
        {
            CQModalDialog dlg = new CQModalDialog(CopyInfoDialogConfig);
            dlg.ShowDialog();
            if (!dlg.CloseOption)
            {
                return;
            }
            // This check comes after the confirmation, so with no shows the user confirms first
            // and then sees the no-shows dialog.
            if (this.ShowCount == 0)
            {
                CQModalDialog noShowsDlg = new CQModalDialog(NoShowsDialogConfig);
                noShowsDlg.ShowDialog();
                return;
            }
            // The copier is given the same StudioShowList this window reads, so both work on the
            // same list object.
            StudioShowCopier studioShowCopier = new StudioShowCopier(this, studioShowList);
            Hide();
            studioShowCopier.CopyProject();
        }

        public void HandleNewShow_Click()
        {
            // Any exception in this flow is only logged with its stack trace. No dialog is shown,
            // and the menu stays visible.
            try
            {
                StudioShowCreator studioShowCreator = new StudioShowCreator(this);
                CQLogger.Debug("Handle New Show Click - Start");
                studioShowCreator.CreateShow();
                // When no show was created, nothing is added and no dialog appears.
                if (!studioShowCreator.ShowCreated)
                {
                    CQLogger.Debug("Handle New Show Click - Not Created");
                    return;
                }
                CQShow show = studioShowCreator.CreatedShow;
                // This is enough to create a project definition for the
                // new project
                StudioShowDef newDisplayDef = new StudioShowDef(show.ShowName);
                // The new definition is built from the show name alone and added before Reload
                // refreshes the list.
                ListOfCQShows.Add(newDisplayDef);

                // give project time to settle
                Thread.Sleep(300);
                // The sleep above runs on the UI thread, so the window is unresponsive for those
                // 300 ms.
                Reload();
                CQLogger.Debug("Handle New Show Click - reloaded");
                CQModalDialog dlg = new CQModalDialog(ShowCreatedDialogConfig);
                dlg.ShowDialog();
                CQLogger.Debug("Handle New Show Click - shown dialog");
                // "No - Return to Menu" gives false here, which leaves the menu showing with the
                // refreshed list.
                if (!dlg.CloseOption)
                {
                    CQLogger.Debug("Handle New Show Click - close false");
                    return;
                }
                CQLogger.Debug("Handle New Show Click - close true");
                // The editor receives the show object from the creator, not one rebuilt from the
                // new definition.
                new CQEditor(show, this);
                CQLogger.Debug("Handle New Show Click - new editor");
                this.Hide();
            }
            catch (Exception e)
            {
                CQLogger.Debug("Exception " + e.StackTrace);
            }
        }

        public void HandleCopyShow_Click()
        {

            CopyProject();

        }

        public void HandleHelp_Click()
        {
            // The directory and file name are joined by plain concatenation, so the help directory
            // value must already end with a path separator.
            string licenceFile = CQGlobals.TalsaLixHelpDir + "CallQStudioUserGuide.pdf";
            if (!File.Exists(licenceFile))
            {
                ExceptionDialogConfig.MessageText = "Cannot find help file - please check CallQ Installation";
                CQModalDialog exceptionDlg = new CQModalDialog(ExceptionDialogConfig);
                exceptionDlg.ShowDialog();
                return;
            }
            // UseShellExecute true makes the operating system open the PDF in its associated
            // viewer instead of trying to run it as a program.
            Process.Start(new ProcessStartInfo(licenceFile) { UseShellExecute = true });
        }

        /// <summary>
        /// Called when the program makes chanes to the datafiles and therefore the in memory structure of projects
        /// needs to be reloaded.
        /// </summary>
        public void ReloadMenu()
        {
            // work around to force a reload of home shows from their source file. No
            // other way of causing an update
            studioShowList.ShowList.Clear();
            // ReloadHomeShows refills the list that was emptied on the line above.
            studioShowList.ReloadHomeShows();
        }


        public void ActivateCallQ()
        {
            // Only allow one operation at a time
            if (!WindowResponsive) return;

            // always must come back for more infomation
            CQModalDialog activationInfoDialog = new CQModalDialog(ActivationInfoDialogConfig);
            // The first button returns to list view. The second opens the activation window
            // modally, so the menu stays blocked until it closes.
            activationInfoDialog.ShowDialog();
            if (!activationInfoDialog.CloseOption)
            {
                ShowListMode();
                return;
            }

            CQActivationWindow actWindow = new CQActivationWindow(Activator, this);
            actWindow.ShowDialog();
        }

    }

}
