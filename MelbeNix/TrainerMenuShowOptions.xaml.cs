/*
 * Shows the actions available for the selected show. Five options are built once, each calling the
 * menu window with whichever show was set last. SetShow then makes each one visible or collapsed.
 * Cueing, rehearsing and watching need an installed show, and the prompt copy also needs a trainer
 * show. Download appears only for an uninstalled trainer show that is either bundled or licensed
 * outside a trial.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using WelraRo;

namespace MelbeNix
{
    /// <summary>
    /// The jobs the menu offers the selected show, each as a TrainerMenuShowOption,
    /// shown as the show's state allows.
    /// </summary>
    public partial class TrainerMenuShowOptions : UserControl
    {
        private readonly TrainerMenuShowOption ShowOptionCue;
        private readonly TrainerMenuShowOption ShowOptionWatch;
        private readonly TrainerMenuShowOption ShowOptionRehearse;
        private readonly TrainerMenuShowOption ShowOptionPromptCopy;
        private readonly TrainerMenuShowOption ShowOptionDownload;

        /// <summary>
        /// The option lambdas read this field when clicked, not when built, so they act on the show
        /// that was set last.
        /// </summary>
        private CQShowDef ShowDef;

        public TrainerMenuWindow MenuWindow { get; set; }

        public TrainerMenuShowOptions()
        {
            InitializeComponent();

            // The options are added to the panel in this order, so it lists Cue, Rehearse, Watch,
            // Prompt Copy and Download.
            ShowOptionCue = AddOption("Cue Show", "Call the show: a show stop follows each cueing error", "Cue", "dsm", () => MenuWindow.CueShow(ShowDef));
            ShowOptionRehearse = AddOption("Rehearse Show", "Call the show: errors are counted and the show goes on", "Rehearse", "dsm", () => MenuWindow.RehearseShow(ShowDef));
            ShowOptionWatch = AddOption("Watch Show", "Watch the show called by the stage manager", "Watch", "info", () => MenuWindow.WatchShow(ShowDef));
            ShowOptionPromptCopy = AddOption("Prompt Copy", "Open or save the prompt copy for this show", "Prompt Copy", "info", () => MenuWindow.PromptCopy(ShowDef));
            ShowOptionDownload = AddOption("Download Show", "Download and install this show", "Download", "info", () => MenuWindow.DownloadShow(ShowDef));
        }

        private TrainerMenuShowOption AddOption(string label1, string label2, string buttonText, string image, Action action)
        {
            TrainerMenuShowOption option = new TrainerMenuShowOption(label1, label2, buttonText, image, action);
            OptionPanel.Children.Add(option);
            return option;
        }

        public void SetShow(CQShowDef showDef)
        {
            ShowDef = showDef;
            TrainerCQShowDef trainerShowDef = showDef as TrainerCQShowDef;
            bool installed = showDef.IsInstalled;
            // For example, a licensed show that is not bundled is downloadable only outside a
            // trial, a bundled show is downloadable even in a trial, and a show def of any other
            // type never is.
            bool downloadable = trainerShowDef != null && (trainerShowDef.IsBundled || (trainerShowDef.IsLicenced && !CQGlobals.IsTrial()));

            Show(ShowOptionCue, installed);
            Show(ShowOptionRehearse, installed);
            Show(ShowOptionWatch, installed);
            Show(ShowOptionPromptCopy, installed && trainerShowDef != null);
            Show(ShowOptionDownload, !installed && downloadable);
        }

        private static void Show(TrainerMenuShowOption option, bool visible)
        {
            option.Visibility = visible ? Visibility.Visible : Visibility.Collapsed;
        }
    }
}
