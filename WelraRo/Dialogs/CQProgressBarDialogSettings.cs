namespace WelraRo.Dialogs
{
    /// <summary>
    /// Parameters to be used to control the look and feel of the CQProgressBarDialog
    /// </summary>
    public class CQProgressBarDialogSettings
    {

        #region Presets
        /// <summary>
        /// Simple dialog with TaskName label and indeterminate progress bar
        /// </summary>
        public static CQProgressBarDialogSettings WithLabelOnly = new CQProgressBarDialogSettings("", false, false,true);

        /// <summary>
        /// TaskName and SubLabel, indeterminate progress bar
        /// </summary>
        public static CQProgressBarDialogSettings WithSubLabel = new CQProgressBarDialogSettings("", true, false, true);

        /// <summary>
        /// TaskName and SubLabel with a cancel button and indeterminate progress bar
        /// </summary>
        public static CQProgressBarDialogSettings WithSubLabelAndCancel = new CQProgressBarDialogSettings("", true, true, true);

        #endregion

        #region Public Properties
        /// <summary>
        /// If true, displays the sublabel and sets the height of the dialog to 110 pixels
        /// </summary>
        public bool ShowSubLabel { get; set; }

        /// <summary>
        /// Controls whether a cancel button is shown
        /// </summary>
        public bool ShowCancelButton { get; set; }

        /// <summary>
        /// if true, displays progress bar as indeterminate.
        /// </summary>
        public bool ShowProgressBarIndeterminate { get; set; }

        /// <summary>
        /// sets label on title bar of dialog
        /// </summary>
        public string TaskName { get; set; }
        #endregion

        #region Constructors
        /// <summary>
        /// Constructor with default look and feel
        /// </summary>
        /// <param name="taskName">Title of Dialog</param>
        public CQProgressBarDialogSettings(string taskName)
        {
            // Gives the same look as the WithLabelOnly preset, but with a title: no sublabel, no
            // cancel button and an indeterminate bar.
            this.TaskName = taskName;
            this.ShowSubLabel = false;
            this.ShowCancelButton = false;
            this.ShowProgressBarIndeterminate = true;
        }

        /// <summary>
        /// Copmlete conatructor
        /// </summary>
        /// <param name="taskName">Title of dialog</param>
        /// <param name="showSubLabel">if true, displays sublabel and sets dialog height to 110 pixels</param>
        /// <param name="showCancelButton">if true, displays a cancel button</param>
        /// <param name="showProgressBarIndeterminate">if true, displays progress bar as indeterminate</param>
        public CQProgressBarDialogSettings(string taskName, bool showSubLabel, bool showCancelButton, bool showProgressBarIndeterminate)
        {
            // Every combination of flags is accepted as given, so a cancel button can be shown
            // without a sublabel. The presets differ only in these flags, and all have an empty
            // TaskName.
            this.TaskName = taskName;
            this.ShowSubLabel = showSubLabel;
            this.ShowCancelButton = showCancelButton;
            this.ShowProgressBarIndeterminate = showProgressBarIndeterminate;
        }
        #endregion
    }
}
