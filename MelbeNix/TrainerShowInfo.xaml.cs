/*
 * Shows one show definition and sets which of its buttons appear, based on whether it is a
 * TrainerCQShowDef and on that definition's flags. SetShow stores the definition and sets button
 * visibility. The click handlers pass the stored definition, or the click itself, on to the
 * assigned TrainerMenuWindow. A click does nothing until MenuWindow has been assigned.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Effects;

using WelraRo;
using WelraRo.Components;


namespace MelbeNix
{
    /// <summary>
    /// Interaction logic for TrainerShowInfo.xaml
    /// </summary>
    public partial class TrainerShowInfo : UserControl
    {
        /// <summary>
        /// Assigned only by SetShow. The more-info and uninstall handlers pass it to the menu
        /// window.
        /// </summary>
        private CQShowDef ShowDef;
        public TrainerShowSelector ShowSelector;
        
        private TrainerMenuWindow menuWindow;
        public TrainerMenuWindow MenuWindow
        {
            get { return menuWindow; }
            set
            {
                menuWindow = value;
            }
        }
        
        private void MoreText_Click(object sender, RoutedEventArgs e)
        {                
            // With no menu window assigned, the click is ignored.
            if (menuWindow == null) return;
            menuWindow.DisplayShowInfo(ShowDef);
        }

        private void AboutShow_Click(object sender, RoutedEventArgs e)
        {
            if (menuWindow == null) return;
            menuWindow.AboutShow_Click(sender, e);
        }

        private void BtnUninstall_Click(object sender, RoutedEventArgs e)
        {
            if (menuWindow == null) return;
            menuWindow.UninstallShow(ShowDef);
        }

        internal void SetShow(CQShowDef showDef)
        {
            ShowDef = showDef;
            this.SetBtnUninstallVisibility(showDef);
            this.SetMoreInfoVisibility(showDef);
            // The About button shows only for trainer definitions. Collapsed removes its layout
            // space, while the other buttons use Hidden, which keeps it.
            BtnAbout.Visibility = showDef is TrainerCQShowDef ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// The uninstall button stays visible for any definition that is not a TrainerCQShowDef. A
        /// trainer definition hides it when it is bundled or not installed.
        /// </summary>
        private void SetBtnUninstallVisibility(CQShowDef showDef)
        {
            BtnUninstall.Visibility = Visibility.Visible;
            if (!(showDef is TrainerCQShowDef)) return;
            TrainerCQShowDef trainerShowDef = (TrainerCQShowDef)showDef;
            if (trainerShowDef.IsBundled)
            {
                BtnUninstall.Visibility = Visibility.Hidden;
                return;
            }
            if (!trainerShowDef.IsInstalled)
            {
                BtnUninstall.Visibility = Visibility.Hidden;
                return;
            }                    
        }

        /// <summary>
        /// The more-info button shows only for a trainer definition with HasMoreNotes. That case
        /// also limits the thumbnail to a maximum height of 140.
        /// </summary>
        private void SetMoreInfoVisibility(CQShowDef showDef)
        {
            BtnMoreInfo.Visibility = Visibility.Hidden;
            if (!(showDef is TrainerCQShowDef)) return;
            TrainerCQShowDef trainerShowDef = (TrainerCQShowDef)showDef;
            if (trainerShowDef.HasMoreNotes)
            {
                showThumbnail.MaxHeight = 140;
                BtnMoreInfo.Visibility = Visibility.Visible;
            }
        }
        public TrainerShowInfo()
        {
            this.InitializeComponent();
        }
    }
}
