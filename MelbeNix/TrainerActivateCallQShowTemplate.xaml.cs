/*
 * A user control that forwards its button click to the TrainerMenuWindow held in its
 * ActivateWindow dependency property, so the control itself holds no activation logic.
 */
using System.Windows;
using System.Windows.Controls;

namespace MelbeNix
{
    /// <summary>
    /// Interaction logic for TrainerActivateCallQShowTemplate.xaml
    /// </summary>
    public partial class TrainerActivateCallQShowTemplate : UserControl
    {
        /// <summary>
        /// Registered as a dependency property so XAML can bind or style it.
        /// </summary>
        public static readonly DependencyProperty ActivateWindowProperty =
            DependencyProperty.Register("ActivateWindow", typeof(TrainerMenuWindow),
            typeof(TrainerActivateCallQShowTemplate));

        public TrainerActivateCallQShowTemplate()
        {
            InitializeComponent();
        }

        public TrainerMenuWindow ActivateWindow
        {
            get { return (TrainerMenuWindow)GetValue(ActivateWindowProperty); }
            set { SetValue(ActivateWindowProperty, value); }
        }

        private void Activate_Click(object sender, RoutedEventArgs e)
        {
            // ActivateWindow must be set before a click reaches here.
            ActivateWindow.Activate_Click();
        }
    }
}
