/*
 * Title bar control with a banner text and About and Help buttons. Three string dependency
 * properties carry the text and the two button visibility values. Each button click is raised
 * again through a public event, so the hosting window can react to it.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace WelraRo.Components
{
    /// <summary>
    /// Interaction logic for CQTitleBar.xaml
    /// </summary>
    public partial class CQTitleBar : UserControl
    {
        public static readonly DependencyProperty BannerTextProperty = DependencyProperty.Register("BannerText", typeof(string), typeof(CQTitleBar));

        /// <summary>
        /// Typed as string, so callers pass text such as "hidden" rather than a Visibility value.
        /// </summary>
        public static readonly DependencyProperty AboutButtonVisibleProperty = DependencyProperty.Register("AboutButtonVisible", typeof(string), typeof(CQTitleBar));

        public static readonly DependencyProperty HelpButtonVisibleProperty = DependencyProperty.Register("HelpButtonVisible", typeof(string), typeof(CQTitleBar));
        public CQTitleBar()
        {
            InitializeComponent();
            DataContext = this;
        }

        public string BannerText
        {
            get { return (String)GetValue(BannerTextProperty); }
            set
            {
                SetValue(BannerTextProperty, value);
            }
        }

        public string AboutButtonVisible
        {
            get { return (String)GetValue(AboutButtonVisibleProperty); }
            set
            {
                SetValue(AboutButtonVisibleProperty, value);
            }
        }

        public event RoutedEventHandler AboutButtonClickHandler;
        /// <summary>
        /// Raises the click again with the original sender and args; with no subscribers, the click
        /// does nothing.
        /// </summary>
        private void aboutButton_Click(object sender, RoutedEventArgs e)
        {

            if (AboutButtonClickHandler != null)
            {
                AboutButtonClickHandler(sender, e);
            }
        }

        public string HelpButtonVisible
        {
            get { return (String)GetValue(HelpButtonVisibleProperty); }
            set
            {
                SetValue(HelpButtonVisibleProperty, value);
            }
        }
        public event RoutedEventHandler HelpButtonClickHandler;
        /// <summary>
        /// Works like the About button: the click goes to HelpButtonClickHandler only when
        /// something is subscribed.
        /// </summary>
        private void helpButton_Click(object sender, RoutedEventArgs e)
        {

            if (HelpButtonClickHandler != null)
            {
                HelpButtonClickHandler(sender, e);
            }
        }
    }
}
