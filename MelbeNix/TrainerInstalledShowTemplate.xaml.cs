/*
 * Item template for an installed show: each button handler forwards its click, with the same
 * sender and arguments, to the matching handler on the TrainerMenuWindow stored in the MenuWindow
 * dependency property.
 */
using System.Windows;
using System.Windows.Controls;

namespace MelbeNix
{
    public partial class TrainerInstalledShowTemplate : UserControl
    {

        #region Menu Window

        /// <summary>
        /// Stored as a dependency property so each template instance can receive its menu window
        /// through XAML binding or setting.
        /// </summary>
        public static readonly DependencyProperty MenuWindowProperty =
            DependencyProperty.Register("MenuWindow", typeof(TrainerMenuWindow), typeof(TrainerInstalledShowTemplate));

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

		public TrainerInstalledShowTemplate()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Each handler dereferences MenuWindow without a check, so it must be assigned before the
		/// control's buttons are used.
		/// </summary>
		private void AboutShow_Click(object sender, RoutedEventArgs e)
		{
			MenuWindow.AboutShow_Click(sender, e);
		}

		private void UninstallShow_Click(object sender, RoutedEventArgs e)
		{
			MenuWindow.UninstallShow_Click(sender, e);
		}

		private void Cue_Click(object sender, RoutedEventArgs e)
		{
			MenuWindow.Cue_Click(sender, e);
		}

		private void Watch_Click(object sender, RoutedEventArgs e)
		{
			MenuWindow.Watch_Click(sender, e);
		}

		private void PromptCopy_Click(object sender, RoutedEventArgs e)
		{
			MenuWindow.PromptCopy_Click(sender, e);
		}
	}
}
