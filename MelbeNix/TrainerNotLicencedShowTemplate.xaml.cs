namespace MelbeNix
{
    /// <summary>
    /// Interaction logic for TrainerNotLicencedShowTemplate.xaml
    /// </summary>
    public partial class TrainerNotLicencedShowTemplate
    {
		/// <summary>
		/// This has no code-behind logic besides loading its markup.
		/// </summary>
		public TrainerNotLicencedShowTemplate()
		{
			InitializeComponent();
		}
	}
}
