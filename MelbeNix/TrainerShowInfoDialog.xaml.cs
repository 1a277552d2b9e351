/*
 * Shows a draggable window whose bindings read the TrainerCQShowDef passed to Show; OK hides it so
 * the same instance can be shown again. A static helper reads an embedded resource of this
 * assembly as text.
 */
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace MelbeNix
{
    /// <summary>
    /// Interaction logic for TrainerShowInfoDialog.xaml
    /// </summary>
    public partial class TrainerShowInfoDialog : Window
    {
        public TrainerShowInfoDialog()
        {
            InitializeComponent();
            this.MouseLeftButtonDown += Handle_MouseLeftButtonDown;
        }

        public void Show(TrainerCQShowDef showDef)
        {
            this.DataContext = showDef;
            base.Show();
        }
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // Hidden rather than closed, since WPF cannot show a closed window again.
            Hide();
        }

        void Handle_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }

        public static string GetResourceByName(string resource)
        {
            Assembly assembly = Assembly.GetExecutingAssembly();
            // The name must be the full manifest resource name; an unknown name gives a null
            // stream, which StreamReader rejects.
            using (StreamReader reader = new StreamReader(assembly.GetManifestResourceStream(resource)))
            {
                return reader.ReadToEnd();
            }
        }
    }
}
