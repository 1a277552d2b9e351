/*
 * Creates a new studio show. CreateShow builds a blank studio-type show, hides the owning window
 * while the config dialog is open, and runs RunCreate only if the dialog was accepted. RunCreate
 * sets the data folder from the show name, then on a progress-bar worker validates the show and
 * saves the show file, thumbnail and show info, with a cancellation check and a one-second pause
 * around each step. CurrentStep records the step in progress so a failure dialog can name it.
 * ShowCreated turns true only after a run that was neither cancelled nor failed; CreatedShow and
 * NewShow both return the same show.
 */
using WelraRo;
using WelraRo.Dialogs;
using CallQEditor;
using System;
using System.ComponentModel;
using System.Threading;
using System.Windows;
using System.Security.Principal;
using System.IO;

namespace CallQStudio
{
    class StudioShowCreator
    {
        private CQShow show;

        public CQShow CreatedShow
        {
            get
            {
                return show;
            }
        }

        public CQShow NewShow
        {
            get
            {
                return show;
            }
        }

        /// <summary>
        /// Set on the worker thread before each step and read after Execute returns, so the failure
        /// dialog names the step that was running.
        /// </summary>
        String CurrentStep;
        private const int STEP_SLEEP_TIME = 1000;
        public bool ShowCreated = false;


        private Window OwningWindow;
        private CQModalDialogConfig showCreatedDialogConfig; 
        private CQModalDialogConfig CancelledDialogConfig;
        CQModalDialogConfig ErrorDialogConfig;

        public StudioShowCreator(Window owningWindow)
        {
            OwningWindow = owningWindow;
            showCreatedDialogConfig = new CQModalDialogConfig(owningWindow, "CallQ Studio", null, "Show Created Successfully", null, "Continue");
            ErrorDialogConfig = new CQModalDialogConfig(owningWindow, "Show Creation", "Error", "", "Continue");

            CancelledDialogConfig = new CQModalDialogConfig(owningWindow, "Show Creation",
                                                                                                                       "Create Cancelled",
                                                                                                                       "Show Create Has Been Cancelled", "Continue");
        }


        public void CreateShow()
        {
            show = new CQShow();
            show.ShowType = CQShowType.STUDIO_SHOW;

            //These editor settings are based on the few needed for a project based show
            EditorShowConfigWindow window = new EditorShowConfigWindow(show);
            window.TitleText = "Create A New CallQ Studio Show";
            window.Owner = OwningWindow;
            // The owner is hidden while the config dialog is modal and shown again once it closes,
            // whichever button was used.
            OwningWindow.Visibility = Visibility.Hidden;
            window.ShowDialog();
            OwningWindow.Visibility = Visibility.Visible;

            // This check is for the case where the user clicked cancel
            if (window.CloseOption == false)
            {
                // After a cancel, show still holds the new unsaved object, but ShowCreated stays
                // false and nothing is written.
                return;
            }
                  
            // Show config was accepted so carry out the rest of the task
            RunCreate();
            CQLogger.Debug("Create Show End");
        }



        // Part of the create process that needs a progress bar
        public void RunCreate()
        {

            CQLogger.Debug("Run Create - Start");
            // Expects CreateShow to have set show and its name first; each step returns early when
            // cancellation is requested, so later steps don't run.
            CQProgressBarDialogResult result = CQProgressBarDialog.Execute(OwningWindow, "Creating Show", (BackgroundWorker bw, DoWorkEventArgs we) => {
                
                // The data folder is derived from the name entered in the config window: name X
                // gives StudioProjectDataPath\X.
                show.PathToShowData = CQGlobals.StudioProjectDataPath + "\\" + show.ShowName;  // The show is created fresh in the show library


                CurrentStep = "Checking Show";
                if (CQProgressBarDialog.ReportWithCancellationCheck(bw, we, 10, CurrentStep, 1))
                {
                    return;
                }

                new CQShowChecker().ValidateShowCreate(show);
                Thread.Sleep(STEP_SLEEP_TIME);

                CurrentStep = "Generating Show File";
                if (CQProgressBarDialog.ReportWithCancellationCheck(bw, we, 30, CurrentStep, 3))
                {
                    return;
                }
                show.SaveShow();
                Thread.Sleep(STEP_SLEEP_TIME);


                CurrentStep = "Generating Thumbnail";
                if (CQProgressBarDialog.ReportWithCancellationCheck(bw, we, 40, CurrentStep, 4))
                {
                    return;
                }
                EditorThumbnailSaver.SaveThumbnail(show);
                Thread.Sleep(STEP_SLEEP_TIME);



                CurrentStep = "Generating Show Menu Entry";
                if (CQProgressBarDialog.ReportWithCancellationCheck(bw, we, 60, CurrentStep, 5))
                {
                    return;
                }

              
               // The info file records the name, the current Windows account name, a creation time
               // formatted as weekday, day, abbreviated month, year and 24-hour time, and the
               // description, saved in the show's data folder.
               new CQShowInfo(show.ShowName, WindowsIdentity.GetCurrent().Name, DateTime.Now.ToString("dddd , dd MMM yyyy,HH:mm"), show.ShowDescription).SaveShowInfo(show.PathToShowData);

                Thread.Sleep(STEP_SLEEP_TIME);

                CurrentStep = "Please Wait ...";
                if (CQProgressBarDialog.ReportWithCancellationCheck(bw, we, 80, CurrentStep, 6))
                {
                    return;

                }
                Thread.Sleep(STEP_SLEEP_TIME);

            },
               new CQProgressBarDialogSettings("Creating Show " + show.ShowName, true, true, false));

            CQLogger.Debug("Run Create - end of task");
            // At this point the process runs the cancel/failure/ success checker
            if (result.Cancelled)
            {
                // Show creation was cancelled:
                var cancelledDialog = new CQModalDialog(CancelledDialogConfig);
                cancelledDialog.ShowDialog();

                return;
            }

            if (result.OperationFailed)
            {
                // Show creation failed:
                ErrorDialogConfig.HeadingText = CurrentStep;
                ErrorDialogConfig.MessageText = result.FailureMessage;
                var failureDialog = new CQModalDialog(ErrorDialogConfig);
                failureDialog.ShowDialog();

                return;
            }

            // At this point we created OK
            CQLogger.Debug("Run Create end");
            Thread.Sleep(STEP_SLEEP_TIME);
            // Set only here; cancelled or failed runs return earlier with it false, so callers
            // check it after CreateShow.
            ShowCreated = true;
        }
    }
}
