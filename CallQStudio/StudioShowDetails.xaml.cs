using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Effects;
using System.IO.Compression;
using WelraRo;
using CallQEditor;


namespace CallQStudio
{
    public partial class StudioShowDetails : UserControl
    {
        private CQShowDef ShowDef;
        private StudioMenuWindow menuWindow;

        public StudioShowDetails()
        {
            InitializeComponent();
        }

        // Holds a reference to the Menu
        public StudioMenuWindow MenuWindow
        {
            get
            {
                return menuWindow;
            }
            set
            {
                menuWindow = value;

                // The menu is passed on to ShowOptions, which exists only after
                // InitializeComponent has run; a null menu is passed on too.
                ShowOptions.MenuWindow = menuWindow;
            }
        }

        public StudioShowSelector ShowSelector;

        public void SetShow(CQShowDef showDef)
        {
            // Change the Data Context for the
            // Studio Show Details main grid.
            this.DataContext = showDef;

            // ShowOptions is also handed the same show directly, besides the data context set
            // above.
            ShowOptions.SetShow( showDef );

            // Set local variable to ShowDef
            ShowDef = showDef;
        }
    }
}
