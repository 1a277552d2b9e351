using System;
using System.ComponentModel;
using System.Threading;
using System.Windows;
using System.Windows.Controls;

namespace WelraRo.Dialogs
{
    /// <summary>
    /// Interaction logic for CQProgressBarDialog.xaml
    /// </summary>
    public partial class CQProgressBarDialog : Window
    {
        #region Internal Properties

        internal CQProgressBarDialogResult Result { get; private set; }

        #endregion

        #region Public Properties

        /// <summary>
        /// This touches a label, so it must run on the UI thread. ProgressChanged already runs
        /// there.
        /// </summary>
        public string CurrentStep
        {
            set
            {
                LblCurrentStep.Content = value;
            }
        }

        #endregion

        #region Private Properties

        private BackgroundWorker _worker;

        #endregion

        #region Constructors

        /// <summary>
        /// Default constructor (do not use - required for production)
        /// </summary>
        public CQProgressBarDialog()
        {
            InitializeComponent();

            this.CancelButton.IsEnabled = true;
            this.OKButton.IsEnabled = false;
        }

        /// <summary>
        /// CQProgressBarDialog constructor. Takes in configuration parameters as a CQProgressBarDialogSettings object
        /// </summary>
        /// <param name="settings">CQProgressBarDialogSettings object that specifies configuration parameters for the dialog</param>
        public CQProgressBarDialog(CQProgressBarDialogSettings settings)
        {
            InitializeComponent();

            // If settings object isn't initialised, revert to default
            if (settings == null)
            {
                settings = CQProgressBarDialogSettings.WithLabelOnly;
            }

            // Set labels
            LblTaskName.Content = settings.TaskName;

            if (settings.ShowSubLabel)
            {
                this.Height = 110;
            }
            else
            {
                this.Height = 100;
            }
            // Show/hide cancel button
            if (settings.ShowCancelButton)
            {
                CancelButton.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                CancelButton.Visibility = System.Windows.Visibility.Collapsed;
            }

            // Show/hide progress bar as indeterminate
            ProgressBar.IsIndeterminate = settings.ShowProgressBarIndeterminate;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Blocks in ShowDialog until the dialog closes. If it closes before the worker completes,
        /// this returns null.
        /// </summary>
        public CQProgressBarDialogResult Execute(object operation)
        {
            if (operation == null)
                throw new ArgumentNullException("operation");

            CQProgressBarDialogResult result = null;

            // Instantiate the worker
            _worker = new BackgroundWorker();
            _worker.WorkerReportsProgress = true;
            _worker.WorkerSupportsCancellation = true;

            // Set up events
            _worker.DoWork += (s, e) =>
            {
                // Types are tested in order and the first match wins. Through variance, a
                // Func<string> also matches Func<object> and an Action<object> matches
                // Action<BackgroundWorker>. A Func<int> matches neither and throws.
                if (operation is Action)
                {
                    ((Action)operation)();
                    return;
                }

                if (operation is Action<BackgroundWorker>)
                {
                    ((Action<BackgroundWorker>)operation)(s as BackgroundWorker);
                    return;
                }

                if (operation is Action<BackgroundWorker, DoWorkEventArgs>)
                {
                    ((Action<BackgroundWorker, DoWorkEventArgs>)operation)(s as BackgroundWorker, e);
                    return;
                }

                if (operation is Func<object>)
                {
                    e.Result = ((Func<object>)operation)();
                    return;
                }

                if (operation is Func<BackgroundWorker, object>)
                {
                    e.Result = ((Func<BackgroundWorker, object>)operation)(s as BackgroundWorker);
                    return;
                }

                if (operation is Func<BackgroundWorker, DoWorkEventArgs, object>)
                {
                    e.Result = ((Func<BackgroundWorker, DoWorkEventArgs, object>)operation)(s as BackgroundWorker, e);
                    return;
                }

                // BackgroundWorker catches this, so it reaches the caller as the result's Error,
                // not as a thrown exception.
                throw new InvalidOperationException("Operation type is not supoorted");

            };

            _worker.RunWorkerCompleted += (s, e) =>
            {
                // The result is set before Close is queued, so it is ready when ShowDialog
                // returns.
                result = new CQProgressBarDialogResult(e);
                // close the dialog on the UI thread
                this.Dispatcher.BeginInvoke (System.Windows.Threading.DispatcherPriority.Send, new SendOrPostCallback (delegate{Close();}),null);
            };

            _worker.ProgressChanged += (s, e) =>
            {
                // Progress is ignored once cancel is pending, so the cancel message stays on
                // screen.
                if (!_worker.CancellationPending)
                {
                    // Any UserState that is not a string shows as empty text.
                    this.CurrentStep = e.UserState as string ?? string.Empty;
                    this.ProgressBar.Value = e.ProgressPercentage;
                }
            };

            // Start executing
            _worker.RunWorkerAsync();

            // show the dialog modally
            this.ShowDialog();

            return result;
        }

        // used in all CallQ projects - do not remove, rename or change signature
        internal static void Execute(Window owner, string label, Action operation,
            Action<CQProgressBarDialogResult> successOperation, Action<CQProgressBarDialogResult> failureOperation = null, Action<CQProgressBarDialogResult> cancelledOperation = null)
        {
            CQProgressBarDialogResult result = ExecuteInternal(owner, label, operation, null);

            // Cancellation is checked before failure. The success callback runs only when neither
            // applies.
            if (result.Cancelled)
            {
                if (cancelledOperation != null)
                    cancelledOperation (result);
                return;
            }

            if (result.OperationFailed)
            {
                if (failureOperation != null)
                    failureOperation (result);
                return;
            }

            if (successOperation != null)
            {
                successOperation(result);
                return;
            }
        }

        internal static CQProgressBarDialogResult ExecuteInternal(Window owner, string label, object operation, CQProgressBarDialogSettings settings)
        {
            CQProgressBarDialog dialog = new CQProgressBarDialog(settings);
            dialog.Owner = owner;
            // A null or empty label leaves the step text as the dialog set it.
            if (!string.IsNullOrEmpty(label))
                dialog.CurrentStep = label;
            return dialog.Execute(operation);
        }

        /// <summary>
        /// New Execute method to be used by new apps. Takes look and feel settings object as well as Action<BackgroundWorker, DoWorkEventArgs> operation.
        /// </summary>
        /// <param name="owner">Parent Window</param>
        /// <param name="label">Dialog Title</param>
        /// <param name="operation">Action<BackgroundWorker, DoWorkEventArgs>. work method to be run on the background worker, with signature (BackgroundWorker worker, DoworkEventArgs args). Can be Lambda function or function pointer</param>
        /// <param name="settings">Look and feel settings object (CQProgressBarDialogSettings). Can be null</param>
        /// <returns></returns>
        public static CQProgressBarDialogResult Execute(Window owner, string label, Action<BackgroundWorker, DoWorkEventArgs> operation, CQProgressBarDialogSettings settings)
        {
            return ExecuteInternal (owner, label, operation, settings);
        }

        //new method to report final exit
        public static bool ReportWithCancellationCheck (BackgroundWorker worker, DoWorkEventArgs e, string format, params object[] arg)
        {
            // First, handle the case where an exit has been cancelled
            if (CheckForPendingCancellation(worker, e))
                return true;

            // Check if current instance supports progress reports
            if (worker.WorkerReportsProgress)
                worker.ReportProgress (0, string.Format (format, (object[])arg));

            return false;
        }

        // used in all CallQ projects - do not remove, rename or change signature
        public static bool ReportWithCancellationCheck(BackgroundWorker worker, DoWorkEventArgs e, int percentProgress, string format, params object[] arg)
        {
            // First, handle the case where an exit has been cancelled
            if (CheckForPendingCancellation (worker, e))
                return true;

            // Check if current instance supports progress reports
            if (worker.WorkerReportsProgress)
                worker.ReportProgress (percentProgress, string.Format (format, (object[])arg));

            return false;
        }

        // used in all CallQ projects - do not remove, rename or change signature
        public static bool CheckForPendingCancellation(BackgroundWorker worker, DoWorkEventArgs e)
        {
            // Also returns true when the operation set e.Cancel itself.
            if (worker.WorkerSupportsCancellation && worker.CancellationPending)
            {
                e.Cancel = true;
            }
            return e.Cancel;
        }

        // CQMediaTimeEditor calls this - cannot eliminate without editing that project.
        // Do not remove, rename or change signature until that project is updated
        internal static bool ReportWithCancellationCheck(BackgroundWorker worker, DoWorkEventArgs e, string message)
        {
            // First, handle the case where an exit has been cancelled
            if (CheckForPendingCancellation(worker, e))
                return true;

            // Check if current instance supports progress reports
            if (worker.WorkerReportsProgress)
                worker.ReportProgress(0, message);

            return false;
        }

        // CQMediaTimeEditor calls this - cannot eliminate without editing that project.
        // Do not remove, rename or change signature until that project is updated
        internal static bool ReportWithCancellationCheck(BackgroundWorker worker, DoWorkEventArgs e, int percentProgress, string message)
        {
            // First, handle the case where an exit has been cancelled
            if (CheckForPendingCancellation(worker, e))
                return true;

            // Check if current instance supports progress reports
            if (worker.WorkerReportsProgress)
                worker.ReportProgress(percentProgress, message);

            return false;
        }

        // new public method to report progress without triggering cancellation
        public static void Report (BackgroundWorker worker, string message)
        {
            // Never checks for cancellation, so the caller must poll separately.
            if (worker.WorkerReportsProgress)
                worker.ReportProgress (0, message);
        }

        #endregion

        #region Private Methods

        private void OnCancelButtonClick(object sender, RoutedEventArgs e)
        {
            // We can only work if the worker supports cancellation
            if (_worker != null && _worker.WorkerSupportsCancellation)
            {
                // CancelAsync only requests a stop. The operation must poll for it, and disabling
                // the button prevents repeat requests.
                this.CancelButton.IsEnabled = false;
                _worker.CancelAsync();
            }
        }

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            // We can only work if the worker supports cancellation
            if (_worker != null && _worker.WorkerSupportsCancellation)
            {
                this.CurrentStep = "Please wait - process will be cancelled...";
                this.CancelButton.IsEnabled = false;
                _worker.CancelAsync();
            }
        }

        private void BtnOK_Click(object sender, RoutedEventArgs e)
        {

        }

        #endregion
    }


    /// <summary>
    /// Holds exactly one outcome: cancelled, failed with Error, or completed with Result.
    /// </summary>
    public class CQProgressBarDialogResult
    {
        #region Public Properties

        public object Result { get; private set; }

        public bool Cancelled { get; private set; }

        public Exception Error { get; private set; }

        public string FailureMessage
        {
            get
            {
                // Throws when Error is null, so check OperationFailed first.
                return Error.Message;
            }
        }

        public bool OperationFailed
        {
            get
            {
                return (Error != null);
            }
        }

        #endregion

        #region Constructors

        public CQProgressBarDialogResult(RunWorkerCompletedEventArgs e)
        {
            // Order matters here: reading e.Result after a cancel or an error throws, so those
            // cases return first.
            if (e.Cancelled)
            {
                this.Cancelled = true;
                return;
            }

            if (e.Error != null)
            {
                this.Error = e.Error;
                return;
            }

            this.Result = e.Result;
        }

        #endregion
    }
}
