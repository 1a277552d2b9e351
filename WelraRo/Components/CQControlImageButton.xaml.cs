/*
 * An image button with a default look and an "on" look. Callers set image paths and a style
 * resource key, SetOn applies whichever on-look parts were given, and SetOff restores the style
 * from the markup and the default image. Clicks go to one delegate supplied by the caller.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace WelraRo.Components
{
    /// <summary>
    /// Interaction logic for CQControlImageButton.xaml
    /// </summary>
    public partial class CQControlImageButton : UserControl
    {
        public delegate void ClickAction();
        public ClickAction clickAction;

        Style DefaultButtonStyle;
        Style OnButtonStyle;
        BitmapImage DefaultButtonImage;
        BitmapImage OnButtonImage;

        public string DefaultButtonSource
        {
            set {
                DefaultButtonImage = new BitmapImage(new Uri($"pack://application:,,,{value}"));
                image.Source = DefaultButtonImage;
            }
        }

        public string OnStyle
        {
            set {
                // A missing key or a resource that is not a Style leaves this null, so SetOn then
                // keeps the current style.
                OnButtonStyle = Application.Current.Resources[value] as Style;
            }
        }

        public string LabelText { get { return ControlLabel.Content as string; } set { ControlLabel.Content = value; } }
        public string OnButtonSource
        {
            set {
                OnButtonImage = new BitmapImage(new Uri($"pack://application:,,,{value}"));
            }
        }
        public Button Button { get { return ImageButton; } }

        public CQControlImageButton()
        {
            InitializeComponent();
            DataContext = this;

            // Captures the style from the markup so SetOff can put it back later.
            DefaultButtonStyle = Button.Style;

            // Both image fields are still null at this point, so nothing shows until
            // DefaultButtonSource is assigned.
            image.Source = DefaultButtonImage;

            SetOff();
        }

        public void SetOn()
        {
            if (OnButtonStyle != null)
            {
                Button.Style = OnButtonStyle;
            }
            if (OnButtonImage != null)
            {
                image.Source = OnButtonImage;
            }
        }

        public void SetOff()
        {
            Button.Style = DefaultButtonStyle;
            image.Source = DefaultButtonImage;
        }

        private void Button_Clicked(object sender, RoutedEventArgs e)
        {
            {
                if (clickAction != null)
                {
                    clickAction();
                }
            }
        }
    }
}
