/*
 * Shows a menu option with two text lines, a button caption and a resource image, and runs a
 * caller-supplied action on click; the full constructor fills these elements after
 * InitializeComponent.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace CallQStudio
{
    /// <summary>
    /// Interaction logic for StudioMenuShowOption.xaml
    /// </summary>
    public partial class StudioMenuShowOption : UserControl
    {
        public Action ClickAction;
        public StudioMenuShowOption()
        {
            InitializeComponent();
        }

        public StudioMenuShowOption(string label1Text, string label2Text, string buttonText, string imageSource, Action clickAction)
        {
            InitializeComponent();
            Label1.Text = label1Text;
            Label2.Text = label2Text;
            LblText.Content = buttonText;
            this.ClickAction = clickAction;
            BtnImage.Source = (ImageSource)this.Resources[imageSource];
        }

        private void BtnClick(object sender, RoutedEventArgs e)
        {
            // Guarded because the parameterless constructor leaves ClickAction unset, so clicks do
            // nothing until it is assigned.
            if (ClickAction != null)
            {
                ClickAction();
            }
        }
    }
}
