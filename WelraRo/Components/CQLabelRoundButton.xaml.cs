/*
 * A user control with a LabelContent dependency property and a bubbling Clicked routed event,
 * which it raises itself when its click handler runs.
 */
using System.Windows;
using System.Windows.Controls;

namespace WelraRo.Components
{
    /// <summary>
    /// A round button with a label, used on the menu banners.
    /// </summary>
    public partial class CQLabelRoundButton : UserControl
    {
        public static readonly DependencyProperty LabelContentProperty =
            DependencyProperty.Register("LabelContent", typeof(object), typeof(CQLabelRoundButton));

        public static readonly RoutedEvent ClickedEvent =
            EventManager.RegisterRoutedEvent("Clicked", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(CQLabelRoundButton));

        public CQLabelRoundButton()
        {
            InitializeComponent();
        }

        public object LabelContent
        {
            get { return GetValue(LabelContentProperty); }
            // Going through SetValue lets bindings and styles supply the label.
            set { SetValue(LabelContentProperty, value); }
        }

        public event RoutedEventHandler Clicked
        {
            add { AddHandler(ClickedEvent, value); }
            remove { RemoveHandler(ClickedEvent, value); }
        }

        private void RoundButton_Click(object sender, RoutedEventArgs e)
        {
            // Marking the incoming click handled stops it bubbling further, so parents receive
            // only Clicked, with this control as its source.
            e.Handled = true;
            RaiseEvent(new RoutedEventArgs(ClickedEvent, this));
        }
    }
}
