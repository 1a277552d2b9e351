/*
 * Backs a dialog that either creates a new show or edits an existing one. The one-argument
 * constructor opens it in add mode, and the two-argument one opens it in edit mode with the main
 * window as owner. Each constructor copies the show's settings into controls, most of which live
 * in the ShowDetailsConfig child and are reached through the private wrapper properties. Edits
 * stay in the controls, in ShowEvents and in the cue light panel until OK, when BtnOKClick runs
 * the mode's validation chain, writes everything back to the show in one pass and sets CloseOption
 * true. Cancel closes with CloseOption false and skips the write-back, though a browse may already
 * have set show.VideoUpdated.
 */
using WelraRo.Dialogs;
using Microsoft.Win32;
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace CallQEditor
{

    public partial class EditorShowConfigWindow : Window
    {

        /// <summary>
        /// Chooses which validation chain Validate runs. It is set once in a constructor and never
        /// changed.
        /// </summary>
        private enum WindowMode { ADD, EDIT };
        private readonly WindowMode windowMode;

        private readonly WelraRo.CQShow show;

        /// <summary>
        /// Events config handed to the cue light panel for editing. It replaces show.EventsConfig
        /// on OK only when the panel reports CuesUpdated.
        /// </summary>
        public WelraRo.CQShowEventsConfig ShowEvents;
        /// <summary>
        /// Result for the caller once the window has closed: true only after a successful OK, false
        /// after Cancel, and left false, the bool default, if the window is closed any other way.
        /// </summary>
        public bool CloseOption;

        /// <summary>
        /// Built by ConfigureDialogs at the end of each constructor. ValidateVideoSize needs it to
        /// exist before any browse.
        /// </summary>
        private CQModalDialogConfig LargeVideoWarningDialogConfig;

        public string TitleText
        {
            set
            {
                WindowTitle.Content = value;
            }
        }

        /// <summary>
        /// These wrappers read through to controls inside ShowDetailsConfig, so they can only be
        /// used after InitializeComponent.
        /// </summary>
        private TextBox TxtShowName { get { return ShowDetailsConfig.TxtShowName; } }
        private TextBox TxtShowDescription { get { return ShowDetailsConfig.TxtShowDescription; } }
        private CheckBox ChkUseTimeCode { get { return ShowDetailsConfig.ChkUseTimeCode; } }
        private EditorTimeCodeValue TimeCodeValue {  get { return ShowDetailsConfig.TimeCodeValue; } }

        private RadioButton RadioRemoteVideoURL { get { return ShowDetailsConfig.RadioRemoteVideoURL; } }
        private RadioButton RadioLocalVideoFile { get { return ShowDetailsConfig.RadioLocalVideoFile; } }
        private TextBox TxtVideoFilename { get { return ShowDetailsConfig.TxtVideoFilename; } }
        private Button BtnVideoFileBrowse { get { return ShowDetailsConfig.BtnVideoFileBrowse; } }
        private TextBox TxtVideoURL { get { return ShowDetailsConfig.TxtVideoURL; } }

        private ComboBox ComboEarlyThreshold { get { return ShowDetailsConfig.ComboEarlyThreshold; } }
        private ComboBox ComboLateThreshold { get { return ShowDetailsConfig.ComboLateThreshold; } }

        private CheckBox ChkThankYouSuppress { get { return ShowDetailsConfig.ChkThankYouSuppress; } }
        private CheckBox ChkConcurrentStandbys { get { return ShowDetailsConfig.ChkConcurrentStandbys; } }
        private CheckBox ChkOperatorsSuppress { get { return ShowDetailsConfig.ChkOperatorsSuppress; } }
        private ComboBox ComboShowCallerLanguage { get { return ShowDetailsConfig.ComboShowCallerLanguage; } }

        /// <summary>
        /// Add mode: the name box is made editable and the controls are seeded from the passed
        /// show.
        /// </summary>
        public EditorShowConfigWindow(WelraRo.CQShow show)
        {
            windowMode = WindowMode.ADD;
            this.show = show;
            // VideoUpdated is cleared on open so that only a browse in this session can set it.
            ShowEvents = show.EventsConfig.Clone();
            show.VideoUpdated = false;
            InitializeComponent();
            this.MouseLeftButtonDown += new MouseButtonEventHandler(MainWindow_MouseLeftButtonDown);
            ShowDetailsConfig.OwningWindow = this;

            ShowDetailsConfig.TxtShowName.IsReadOnly = false;
            ShowDetailsConfig.TxtShowName.IsEnabled = true;
            CueLightConfigPanel.CueLightsConfig = show.CueLightsConfig;
            CueLightConfigPanel.ShowEventsConfig = ShowEvents;
            CueLightConfigPanel.OwningWindow = this;

            // Only "es" selects index 1. "en" and any other value select index 0, which BtnOKClick
            // maps back to "en".
            switch (show.ShowLanguage)
            {
                case "en": ComboShowCallerLanguage.SelectedIndex = 0; break;
                case "es": ComboShowCallerLanguage.SelectedIndex = 1; break;
                default: ComboShowCallerLanguage.SelectedIndex = 0; break;
            }

            ComboEarlyThreshold.Text = show.ShowEarlyThreshold.ToString();
            ComboLateThreshold.Text = show.ShowLateThreshold.ToString();

            TxtVideoFilename.Text = show.FullPathToVideo;
            TxtVideoURL.Text = show.VideoURL;
            TxtShowDescription.Text = show.ShowDescription;
            ChkUseTimeCode.IsChecked = show.UseTimeCode;


            RadioRemoteVideoURL.IsChecked = show.StreamVideo;
            RadioLocalVideoFile.IsChecked = !show.StreamVideo;
            if (show.StreamVideo)
            {
                ShowDetailsConfig.ShowRemoteVideoURLOptions();
            }
            else
            {
                ShowDetailsConfig.ShowLocalVideoFileOptions();
            }

            // In add mode the three cueing-mode boxes and the time code box start unchecked
            // whatever the show holds, while the time code values are still copied in.
            ChkThankYouSuppress.IsChecked = false; ;
            ChkConcurrentStandbys.IsChecked = false;
            ChkOperatorsSuppress.IsChecked = false;
            ChkUseTimeCode.IsChecked = false;
            TimeCodeValue.TimeCodeOffSetMS = show.TimeCodeOffset;
            TimeCodeValue.TimeCodeFPS = show.TimeCodeFramesPerSecond;
            TimeCodeValue.TimeCodeStartingFrameNumber = show.TimeCodeStartingFrameNumber;

            TxtShowName.Focus();

            ThumbnailSelectorPanel.Visibility = Visibility.Visible;
            ThumbnailSelector.LowThresholdMessage = "The video is positioned at the start of the film";
            ThumbnailSelector.HighThresholdMessage = "The video is positioned at the end of the film";
            ThumbnailSelector.EnableButtons();

            ConfigureDialogs();

        }

        /// <summary>
        /// Edit mode: the name box is disabled, so the loaded name is what BtnOKClick writes back,
        /// trimmed.
        /// </summary>
        public EditorShowConfigWindow(WelraRo.CQShow show, EditorMainWindow mainWindow)
        {
            InitializeComponent();

            windowMode = WindowMode.EDIT;
            this.show = show;
            ShowEvents = show.EventsConfig.Clone();
            Owner = mainWindow;
            show.VideoUpdated = false;

            this.MouseLeftButtonDown += new MouseButtonEventHandler(MainWindow_MouseLeftButtonDown);
            ShowDetailsConfig.OwningWindow = this;

            TxtShowName.Text = show.ShowName;
            TxtShowName.IsEnabled = false;
            TxtShowDescription.Text = show.ShowDescription;
            ChkUseTimeCode.IsChecked = show.UseTimeCode;

            CueLightConfigPanel.CueLightsConfig = show.CueLightsConfig;
            CueLightConfigPanel.OwningWindow = this;
            CueLightConfigPanel.ShowEventsConfig = ShowEvents;
            ComboEarlyThreshold.Text = show.ShowEarlyThreshold.ToString();

            // Stored millisecond thresholds map to combo positions through GetThresholdIndex. A
            // CalculatedLateThreshold of 3000 selects index 3, and a value not in the table, such
            // as 2500, falls back to index 2.
            ComboLateThreshold.SelectedIndex = GetThresholdIndex(show.CalculatedLateThreshold);
            ComboEarlyThreshold.SelectedIndex = GetThresholdIndex(show.CalculatedEarlyThreshold);

            WelraRo.CQLogger.Debug($"LateCalc == {show.CalculatedLateThreshold}");
            WelraRo.CQLogger.Debug($"EarlyCalc == {show.CalculatedEarlyThreshold}");

            TxtVideoFilename.Text = show.FullPathToVideo;

            RadioRemoteVideoURL.IsChecked = show.StreamVideo;
            RadioLocalVideoFile.IsChecked = !show.StreamVideo;
            TxtVideoURL.Text = show.VideoURL;
            if (show.StreamVideo)
            {
                ShowDetailsConfig.ShowRemoteVideoURLOptions();
                WelraRo.CQLogger.Debug("SHowing stramiong oprtions");
            }
            else
            {
                ShowDetailsConfig.ShowLocalVideoFileOptions();
                WelraRo.CQLogger.Debug("SHowing old file oprtions");
            }

            // The thumbnail selector is loaded with the stored file and offset only when that file
            // exists. Otherwise the panel's visibility is not changed here.
            if (show.PathToVideoFile != null && File.Exists(show.PathToVideoFile))
            {
                ThumbnailSelectorPanel.Visibility = Visibility.Visible;
                ThumbnailSelector.SetVideoFileName(show.PathToVideoFile, show.VideoThumbnailOffset);
                ThumbnailSelector.EnableButtons();
            }

            // Unlike add mode there is no default case, so a language other than "en" or "es"
            // leaves the combo's selection unchanged.
            switch (show.ShowLanguage)
            {
                case "en": ComboShowCallerLanguage.SelectedIndex = 0; break;
                case "es": ComboShowCallerLanguage.SelectedIndex = 1; break;
            }

            ChkThankYouSuppress.IsChecked = show.CueingModeSuppressThankYou;
            ChkConcurrentStandbys.IsChecked = show.CueingModeConcurrentStandbys;
            ChkOperatorsSuppress.IsChecked = show.CueingModeSuppressOperatorResponses;
            ChkUseTimeCode.IsChecked = show.UseTimeCode;
            TimeCodeValue.TimeCodeOffSetMS = show.TimeCodeOffset;
            TimeCodeValue.TimeCodeFPS = show.TimeCodeFramesPerSecond;
            TimeCodeValue.TimeCodeStartingFrameNumber = show.TimeCodeStartingFrameNumber;

            ConfigureDialogs();
        }

        /// <summary>
        /// The heading text set here is replaced with the file's byte count in ValidateVideoSize
        /// before each display.
        /// </summary>
        private void ConfigureDialogs()
        {
            LargeVideoWarningDialogConfig = new CQModalDialogConfig(this,
                "Large video file",
                "Large Video File 11111",
                "\r\nThis is a large video file. If you intend to export this show and share with CallQ Trainer users, the show file will be quite large.\r\nYou may want to consider reducing the size of the video file by compressing it or using a lower resolution to make the exported show more manageable\r\n",
                "Use This Video", "Cancel");
        }

        /// <summary>
        /// Calls DragMove on a left-button press anywhere on the window, so the window can be
        /// dragged by its body.
        /// </summary>
        private void MainWindow_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }

        private void BtnCancelClick(object sender, RoutedEventArgs e)
        {
            CloseOption = false;
            Close();
        }

        public void VideoSourceLocalFile()
        {
        }

        public void VideoSourceURL()
        {
        }

        /// <summary>
        /// Edits the URL in a separate modal window seeded with the current text. The text box
        /// changes only when that window closes with an option other than CLOSE_CANCEL.
        /// </summary>
        public void HandleEditVideoURL()
        {
            EditorEditVideoURLWindow dlg = new EditorEditVideoURLWindow();
            dlg.SetVideoURL(TxtVideoURL.Text);

            dlg.ShowDialog();

            if (dlg.CloseOption == EditorEditVideoURLWindow.CLOSE_CANCEL)
                return;

            TxtVideoURL.Text = dlg.GetVideoURL();
        }
        /// <summary>
        /// Picks a local file, passes it through the size check, then shows it in the text box and
        /// the thumbnail selector and marks show.VideoUpdated.
        /// </summary>
        public void HandleBrowseVideoFile()
        {
            var dialog = new OpenFileDialog();
            var result = dialog.ShowDialog();

            if (result != true)
            {
                return;
            }

            if (!ValidateVideoSize(dialog.FileName))
            {
                return;
            }

            TxtVideoFilename.Text = dialog.FileName;
            // Passes -1 as the offset here, where the edit constructor passes the stored
            // VideoThumbnailOffset.
            ThumbnailSelector.UpdateVideoFileName(dialog.FileName, -1);
            WelraRo.CQLogger.Debug("Setting video updated true");
            // This is set on the show at once rather than at OK, so it stays true even if the
            // window is then cancelled.
            show.VideoUpdated = true;

            ThumbnailSelectorPanel.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Files shorter than STUDIO_LARGE_VIDEO_WARNING_TRIGGER bytes pass without a prompt.
        /// Larger ones show the warning with the byte count as its heading; a true CloseOption from
        /// that dialog rejects the file and false accepts it.
        /// </summary>
        private bool ValidateVideoSize(string fileName)
        {
            var fileInfo = new System.IO.FileInfo(fileName);
            WelraRo.CQLogger.Debug($"Length == {fileInfo.Length}");
            if (fileInfo.Length < WelraRo.CQGlobals.STUDIO_LARGE_VIDEO_WARNING_TRIGGER)
                return true;

            LargeVideoWarningDialogConfig.HeadingText = $"{fileInfo.Length} bytes"; 
            CQModalDialog dialog  = new CQModalDialog(LargeVideoWarningDialogConfig);
            dialog.ShowDialog();

            if (dialog.CloseOption)
            {
                WelraRo.CQLogger.Debug("Returning False");
                return false;
            }
            WelraRo.CQLogger.Debug("Returning True");
            return true;
        }

        /// <summary>
        /// Nothing is written unless Validate passes. A failure leaves its message in
        /// LblErrorMessage and keeps the window open.
        /// </summary>
        private void BtnOKClick(object sender, RoutedEventArgs e)
        {
            WelraRo.CQLogger.Debug("OK CLick");
            if (!Validate()) return;

            show.ShowName = TxtShowName.Text.Trim();  
            show.ShowDescription = TxtShowDescription.Text;
            show.UseTimeCode = IsTrue(ChkUseTimeCode.IsChecked);
            // Time code values are copied only when the box is checked. Otherwise the show keeps
            // whatever offset, rate and start frame it already had.
            if(show.UseTimeCode)
            {
                show.TimeCodeOffset = TimeCodeValue.TimeCodeOffSetMS;
                show.TimeCodeFramesPerSecond = TimeCodeValue.TimeCodeFPS;
                show.TimeCodeStartingFrameNumber = TimeCodeValue.TimeCodeStartingFrameNumber;
            }

            show.FullPathToVideo = TxtVideoFilename.Text;
            show.VideoURL = TxtVideoURL.Text;
            show.StreamVideo = IsTrue(RadioRemoteVideoURL.IsChecked);
            show.VideoThumbnailOffset = ThumbnailSelector.VideoTime;

            show.ShowProperties.ThumbnailUpdated = ThumbnailSelector.ThumbnailUpdated;


            show.CueLightsConfig = CueLightConfigPanel.CueLightsConfig;
            // Any index other than 0 is stored as "es".
            show.ShowLanguage = ComboShowCallerLanguage.SelectedIndex == 0 ? "en" : "es";
            show.CueingModeSuppressThankYou = IsTrue(ChkThankYouSuppress.IsChecked);
            show.CueingModeConcurrentStandbys = IsTrue(ChkConcurrentStandbys.IsChecked);
            show.CueingModeSuppressOperatorResponses = IsTrue(ChkOperatorsSuppress.IsChecked);
            if (CueLightConfigPanel.CuesUpdated)
            {
                show.EventsConfig = ShowEvents;
            }

            // Each combo yields two values. Index 0 gives a whole-second threshold of 1 plus a
            // sub-second threshold of 500, while index 4 gives 4 and -1.
            show.ShowEarlyThreshold = CalculateThreshold(ComboEarlyThreshold.SelectedIndex);
            show.ShowLateThreshold = CalculateThreshold(ComboLateThreshold.SelectedIndex);
            show.ShowSubSecondEarlyThreshold = CalculateSubSecondThreshold(ComboEarlyThreshold.SelectedIndex);
            show.ShowSubSecondLateThreshold = CalculateSubSecondThreshold(ComboLateThreshold.SelectedIndex);

            CloseOption = true;
            Close();
        }

        /// <summary>
        /// Maps stored milliseconds to a combo index, the reverse of CalculateThreshold. 500 is
        /// index 0, each whole second from 1000 to 8000 gets its own count as index, and any other
        /// value falls to index 2.
        /// </summary>
        private int GetThresholdIndex(int value)
        {
            switch (value)
            {
                case 500: return 0;
                case 1000: return 1;
                case 2000: return 2;
                case 3000: return 3;
                case 4000: return 4;
                case 5000: return 5;
                case 6000: return 6;
                case 7000: return 7;
                case 8000: return 8;
                default: return 2;
            }
        }

        /// <summary>
        /// Only the first combo entry carries a sub-second value; every other index yields -1.
        /// </summary>
        private int CalculateSubSecondThreshold(int comboSelectedIndex)
        {
            if (comboSelectedIndex == 0) return 500;
            return -1;
        }

        /// <summary>
        /// Indexes 0 and 1 both give 1, so those two entries differ only in
        /// CalculateSubSecondThreshold. Indexes 2 to 8 map to themselves, and anything else,
        /// including -1 for no selection, gives 1.
        /// </summary>
        private int CalculateThreshold(int comboSelectedIndex)
        {
            switch (comboSelectedIndex)
            {
                case 0: return 1;
                case 1: return 1;
                case 2: return 2;
                case 3: return 3;
                case 4: return 4;
                case 5: return 5;
                case 6: return 6;
                case 7: return 7;
                case 8: return 8;
                default: return 1;
            }
        }

        private bool IsTrue(bool? val)
        {
            if (val is null || !(bool)val) return false;
            return true;
        }

        /// <summary>
        /// Both chains stop at the first failing step, so only one error message is shown at a
        /// time.
        /// </summary>
        private bool Validate()
        {
            if (windowMode == WindowMode.ADD)
                return ValidateAdd();
            else
                return ValidateEdit();
        }

        /// <summary>
        /// Edit mode skips the name and duplicate checks, since the name box is disabled.
        /// </summary>
        private bool ValidateEdit()
        {
            if (!ValidateVideo()) return false;
            if (!ValidateShowProperties()) return false;
            if (!ValidateCueLights()) return false;
            return true;
        }

        /// <summary>
        /// The name is checked for presence before looking for an existing show with it.
        /// </summary>
        private bool ValidateAdd()
        {
            if (!ValidateShowName()) return false;
            if (!ValidateDuplicateShow()) return false;
            if (!ValidateVideo()) return false;
            if (!ValidateShowProperties()) return false;
            if (!ValidateCueLights()) return false;


            return true;
        }


        private bool ValidateShowName()
        {
            if (string.IsNullOrWhiteSpace(TxtShowName.Text))
            {
                SetErrorMessage("Please enter a name for this show");
                return false;
            }
            return true;
        }

        /// <summary>
        /// A name counts as taken only when its folder under StudioProjectDataPath holds both the
        /// show info file and the show file; a folder missing either one is treated as free. For
        /// example, the name "  Gala " checks the folder Gala, trimmed the same way BtnOKClick
        /// stores it.
        /// </summary>
        private bool ValidateDuplicateShow()
        {
            string showDir = TxtShowName.Text.Trim();
            string showPath = WelraRo.CQGlobals.StudioProjectDataPath + @"\" + showDir;

            if (!Directory.Exists(showPath)) return true;
            if (!File.Exists(showPath + @"\" + WelraRo.CQGlobals.ShowInfoFilename)) return true;
            if (!File.Exists(showPath + @"\" + WelraRo.CQGlobals.ShowFilename)) return true;

            SetErrorMessage("A show with this name already exists");

            return false;
        }

        private bool ValidateVideo()
        {
            // A streamed show needs no local file, so the filename is not checked.
            if (IsTrue(RadioRemoteVideoURL.IsChecked)) return true;

            if (String.IsNullOrEmpty(TxtVideoFilename.Text))
            {
                SetErrorMessage("Please supply a video file");
                return false;
            }

            if (!File.Exists(TxtVideoFilename.Text))
            {
                SetErrorMessage("The video file specified cannot be found");
                return false;
            }

            return true;
        }

        private bool ValidateShowProperties()
        {
            return true;
        }


        private bool ValidateCueLights()
        {
            if (!ValidateCueLightsDefined()) return false;
            if (!ValidateCueLightNames()) return false;

            return true;
        }


        private bool ValidateCueLightsDefined()
        {
            if (CueLightConfigPanel.DefinedCueLightsCount == 0)
            {
                SetErrorMessage("You must defined at least one cue light");
                return false;
            }
            return true;
        }

        /// <summary>
        /// The panel reports problems as text, and any non-empty string fails with that text
        /// appended to the message. Length is checked before uniqueness, so a name that is both too
        /// long and duplicated reports only the length error.
        /// </summary>
        private bool ValidateCueLightNames()
        {
            // Validate that abbreviation names are short enough
            string tooLongNames = CueLightConfigPanel.TooLongCueLightNames;
            if (tooLongNames.Length > 0)
            {
                SetErrorMessage("The following cue light names are too long " + tooLongNames);
                return false; ;
            }

            // Validate that abbreviation names are unique
            string nonUniqueNames = CueLightConfigPanel.NonUniqueCueLightNames;
            if (nonUniqueNames.Length > 0)
            {
                SetErrorMessage("The following cue light names are not unique " + nonUniqueNames);
                return false;
            }

            return true;
        }

        /// <summary>
        /// The label is only overwritten, never cleared, so an earlier error stays visible until a
        /// later failure replaces it or the window closes.
        /// </summary>
        private void SetErrorMessage(string errorText)
        {
            LblErrorMessage.Content = errorText;
        }
    }
}
