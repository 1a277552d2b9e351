/*
 * Small progress window for a long show operation. Callers set a title at construction, then push
 * stage text and a bar value as the work advances. The owner may be null, and Cancel only closes
 * the window.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace WelraRo.Dialogs
{
    /// <summary>
    /// Interaction logic for CQShowOperationProgressWindow.xaml
    /// </summary>
    public partial class CQShowOperationProgressWindow : Window
    {

        public CQShowOperationProgressWindow(string opTitle, Window owner)
        {
            Owner = owner;
            InitializeComponent();
            this.MouseLeftButtonDown += MainWindow_MouseLeftButtonDown;
            operationTitle.Text = opTitle;
        }

        private void MainWindow_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        public void SetOperationTitle(string operation) {
            operationTitle.Text = operation;
        }

        public void SetOperationStage(string operation)
        {
            operationStage.Text = operation;

        }

        public void SetProgress(string operation, int progress)
        {
            operationStage.Text = operation;

            // The value goes straight to the bar, and ProgressBar coerces it into its Minimum to
            // Maximum range, which is 0 to 100 unless the XAML changes it.
            progressBar.Value = progress;
        }
 
    }
}
