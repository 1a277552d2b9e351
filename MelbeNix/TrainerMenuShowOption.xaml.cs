/*
 * A user control that shows two text lines, a captioned button and an image, and runs a
 * caller-supplied action when the button is clicked.
 */
namespace MelbeNix
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using WelraRo;

    /// <summary>
    /// Interaction logic for TrainerMenuShowOption.xaml
    /// </summary>
    public partial class TrainerMenuShowOption : UserControl
    {
        public Action ClickAction;

        public TrainerMenuShowOption()
        {
            this.InitializeComponent();
        }

        public TrainerMenuShowOption(string label1Text, string label2Text, string buttonText, string imageSource, Action clickAction)
        {
            this.InitializeComponent();

            Label1.Text = label1Text;
            Label2.Text = label2Text;
            LblText.Content = buttonText;
            ClickAction = clickAction;

            // The imageSource argument is used as a key into this control's own Resources, not as
            // a path or URI.
            this.BtnImage.Source = (ImageSource)this.Resources[imageSource];
        }

        void BtnClick(object sender, RoutedEventArgs e)
        {
            // With the parameterless constructor, ClickAction must be assigned before the button
            // is clicked.
            ClickAction.Invoke();
        }
    }
}
