/*
 * Code-behind for a window constructed with an exception. The constructor loads the layout defined
 * in XAML, and the close and save buttons are wired to the click handlers below.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace WelraRo.ErrorHandling
{
    public partial class CQExceptionHandlingDialog : Window
    {
        public CQExceptionHandlingDialog(Exception ex)
        {
            InitializeComponent();
        }


        private void BtnClose_Click(object sender, RoutedEventArgs e)
        {
        }

        private void BtnSave_Click(object sender, RoutedEventArgs e)
        {
        }
    }
    

    
}
