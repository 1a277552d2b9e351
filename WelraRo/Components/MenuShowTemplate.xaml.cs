/*
 * WPF user control whose constructor only loads its XAML-defined content.
 */
using System.Windows.Controls;

namespace WelraRo.Components
{
  public partial class MenuShowTemplate : UserControl
  {
    public MenuShowTemplate()
    {
      // Without this call the control's XAML children are never created.
      this.InitializeComponent();
    }
  }
}
