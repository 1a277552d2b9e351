/*
 * Item template for a show that is not installed, whose single download button forwards its click,
 * unchanged, to the TrainerMenuWindow stored in the DownloaderWindow dependency property; that
 * property must be set before the button is clicked.
 */
namespace MelbeNix
{
    /// <summary>
    /// Interaction logic for TrainerNotInstalledShowTemplate.xaml
    /// </summary>
    public partial class TrainerNotInstalledShowTemplate
    {
		#region Downloader Window

		public static readonly System.Windows.DependencyProperty DownloaderWindowProperty =
            System.Windows.DependencyProperty.Register("DownloaderWindow", typeof(TrainerMenuWindow),
                                                       typeof(TrainerNotInstalledShowTemplate));

		public TrainerMenuWindow DownloaderWindow
		{
			get
			{
				return (TrainerMenuWindow)GetValue(DownloaderWindowProperty);
			}
			set
			{
				SetValue(DownloaderWindowProperty, value);
			}
		}

		#endregion

		public TrainerNotInstalledShowTemplate()
		{
			InitializeComponent();
		}

		private void DownloadShow_Click(object sender, System.Windows.RoutedEventArgs e)
		{
			DownloaderWindow.DownloadShow_Click(sender, e);
		}
	}
}
