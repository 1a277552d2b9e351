/*
 * A user control that presents one show definition through two child controls, ShowOptions and
 * ShowInfo. It hands both children the same menu window and the same show, so they stay in step.
 */
namespace MelbeNix
{
    using System.Windows;
    using System.Windows.Controls;
    using WelraRo;
    using CallQViewer;
    using System.Diagnostics;
    using MiroVia;

    /// <summary>
    /// Interaction logic for TrainerShowDetails.xaml
    /// </summary>
    public partial class TrainerShowDetails : UserControl
    {
        private CQShowDef ShowDef;
        public TrainerShowSelector ShowSelector;

        private TrainerMenuWindow menuWindow;

        public TrainerMenuWindow MenuWindow
        {
            get { return this.menuWindow; }
            // Assigning the menu window also pushes it down to both child controls, which keep
            // their own references.
            set
            {
                CQLogger.Debug("Setting Menu Window");
                this.menuWindow = value;
                ShowOptions.MenuWindow = this.menuWindow;
                ShowInfo.MenuWindow = this.menuWindow;
            }
        }

        public TrainerShowDetails()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// The show becomes the DataContext for XAML bindings and is also passed explicitly to each
        /// child before being stored.
        /// </summary>
        public void SetShow(CQShowDef showDef)
        {
            this.DataContext = showDef;

            this.ShowOptions.SetShow(showDef);
            this.ShowInfo.SetShow(showDef);

            this.ShowDef = showDef;
        }
    }
}
