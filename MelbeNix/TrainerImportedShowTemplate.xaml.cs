/*
 * Item template for an imported show whose buttons forward their clicks to the TrainerMenuWindow
 * held in the MenuWindow dependency property, so the menu window, not the template, handles
 * cueing, watching and uninstalling.
 */
using System.Windows;
using System.Windows.Controls;

namespace MelbeNix
{
    public partial class TrainerImportedShowTemplate : UserControl
    {
        #region Menu Window

        /// <summary>
        /// Registered as a dependency property so XAML can bind or set the owning menu window on
        /// each template instance.
        /// </summary>
        public static readonly DependencyProperty MenuWindowProperty =
            DependencyProperty.Register("MenuWindow", typeof(TrainerMenuWindow), typeof(TrainerImportedShowTemplate));

        public TrainerMenuWindow MenuWindow
        {
            get
            {
                return (TrainerMenuWindow)GetValue(MenuWindowProperty);
            }
            set
            {
                SetValue(MenuWindowProperty, value);
            }
        }

        #endregion

        public TrainerImportedShowTemplate()
        {
            InitializeComponent();
        }

        /// <summary>
        /// MenuWindow must be set before any forwarded click, since each handler dereferences it;
        /// the original sender and event args pass through unchanged.
        /// </summary>
        private void Cue_Click(object sender, RoutedEventArgs e)
        {
            this.MenuWindow.Cue_Click(sender, e);
        }

        private void Watch_Click(object sender, RoutedEventArgs e)
        {
            this.MenuWindow.Watch_Click(sender, e);
        }

        private void AboutShow_Click(object sender, RoutedEventArgs e)
        {
        }

        private void UninstallShow_Click(object sender, RoutedEventArgs e)
        {
            this.MenuWindow.UninstallShow_Click(sender, e);
        }

        private void PromptCopy_Click(object sender, RoutedEventArgs e)
        {
        }
    }
}
