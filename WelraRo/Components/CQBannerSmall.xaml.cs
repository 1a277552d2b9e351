/*
 * Small banner control that exposes BannerText as a dependency property, so XAML can set or bind
 * it.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace WelraRo.Components
{
    /// <summary>
    /// Interaction logic for CQBannerSmall.xaml
    /// </summary>
    public partial class CQBannerSmall : UserControl
    {
        public static readonly DependencyProperty BannerTextProperty = DependencyProperty.Register("BannerText", typeof(string), typeof(CQBannerSmall));
        public string BannerText
        {
            get { return (String)GetValue(BannerTextProperty); }
            set
            {
                SetValue(BannerTextProperty, value);
            }
        }

        public CQBannerSmall()
        {
            this.InitializeComponent();
            // Pointing DataContext at itself lets the control's own XAML bind to BannerText
            // directly. A binding that a parent places on this control then also resolves against
            // the control, not against the parent's context.
            DataContext = this;
        }
    }
}
