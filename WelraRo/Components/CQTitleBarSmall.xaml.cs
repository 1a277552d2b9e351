/*
 * A WPF title bar control whose banner text and button visibility are dependency properties held
 * as strings, such as "Hidden". It turns clicks on its close, about, print and help buttons into
 * public events. The constructor points DataContext at the control itself, so the control's XAML
 * bindings read these properties. A click with no subscriber does nothing.
 */
using System.Windows;
using System.Windows.Controls;

namespace WelraRo.Components
{
	/// <summary>
	/// Interaction logic for CQTitleBarSmall.xaml
	/// </summary>
	public partial class CQTitleBarSmall: UserControl
	{
		public static readonly DependencyProperty BannerTextProperty = DependencyProperty.Register("BannerText", typeof(string), typeof(CQTitleBarSmall));

		public string BannerText
		{
			get => (string)GetValue(BannerTextProperty);
			set => SetValue(BannerTextProperty, value);
		}

		/// <summary>
		/// A write-only alias that writes the same BannerTextProperty, so setting TitleText changes
		/// what BannerText returns.
		/// </summary>
		public string TitleText
		{
			set => SetValue(BannerTextProperty, value);
		}

		/// <summary>
		/// Visibility is stored as a string, not a Visibility value, matching the "Hidden" that the
		/// constructor assigns to the print button.
		/// </summary>
		public static readonly DependencyProperty CloseButtonVisibleProperty = DependencyProperty.Register("CloseButtonVisible", typeof(string), typeof(CQTitleBarSmall));

		public string CloseButtonVisible
		{
			get => (string)GetValue(CloseButtonVisibleProperty);
			set => SetValue(CloseButtonVisibleProperty, value);
		}

		public event RoutedEventHandler CloseButtonClickHandler;

		/// <summary>
		/// Passes the button's own sender and args on unchanged. The null check turns a click with
		/// no subscriber into a no-op.
		/// </summary>
		private void closeButton_Click(object sender, RoutedEventArgs e)
		{
			if (null != CloseButtonClickHandler)
			{
				CloseButtonClickHandler(sender, e);
			}
		}

		public static readonly DependencyProperty AboutButtonVisibleProperty = DependencyProperty.Register("AboutButtonVisible", typeof(string), typeof(CQTitleBarSmall));

		public string AboutButtonVisible
		{
			get => (string)GetValue(AboutButtonVisibleProperty);
			set => SetValue(AboutButtonVisibleProperty, value);
		}

		public event RoutedEventHandler AboutButtonClickHandler;

		public static readonly DependencyProperty PrintButtonVisibleProperty = DependencyProperty.Register("PrintButtonVisible", typeof(string), typeof(CQTitleBarSmall));
		public string PrintButtonVisible
		{
			get => (string)GetValue(PrintButtonVisibleProperty);
			set => SetValue(PrintButtonVisibleProperty, value);
		}

		public event RoutedEventHandler PrintButtonClickHandler;

		private void printButton_Click(object sender, RoutedEventArgs e)
		{
			if (null != PrintButtonClickHandler)
			{
				PrintButtonClickHandler(sender, e);
			}
		}

		private void aboutButton_Click(object sender, RoutedEventArgs e)
		{
			if (null != AboutButtonClickHandler)
			{
				AboutButtonClickHandler(sender, e);
			}
		}

		public static readonly DependencyProperty HelpButtonVisibleProperty = DependencyProperty.Register("HelpButtonVisible", typeof(string), typeof(CQTitleBarSmall));
		/// <summary>
		/// Has only a setter, so the current value can be read only through
		/// GetValue(HelpButtonVisibleProperty).
		/// </summary>
		public string HelpButtonVisible
		{
			set => SetValue(HelpButtonVisibleProperty, value);
		}

		public event RoutedEventHandler HelpButtonClickHandler;

		private void helpButton_Click(object sender, RoutedEventArgs e)
		{
			if (null != HelpButtonClickHandler)
			{
				HelpButtonClickHandler(sender, e);
			}
		}

		public CQTitleBarSmall()
		{
			InitializeComponent();

			// The print button starts hidden. Attribute setters on the element in XAML run after
			// the constructor, so they can still show it.
			PrintButtonVisible = "Hidden";

			// Binding the control to itself lets its internal XAML resolve BannerText and the
			// visibility strings. A parent that later assigns DataContext would replace this.
			DataContext = this;
		}
	}
}
