/*
 * One field of a TimeControl, for hours, minutes or seconds. It shows a value padded to two digits
 * and sends its plus and minus clicks to the owner, tagged with componentName. The owner does the
 * arithmetic and writes the result back through TimeValue.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace WelraRo.Components
{
  /// <summary>
  /// Interaction logic for TimeComponentControl.xaml
  /// </summary>
  public partial class TimeComponentControl : UserControl
  {

    private String componentName;

    public String ComponentName
    {
      get { return componentName; }
      set { componentName = value; }
    }

    private TimeControl owner;
    public TimeControl Owner
    {
      set { owner = value; }
    }

    private int maxValue;
    public int MaxValue
    {
      get { return maxValue; }
      set { maxValue = value; }
    }


    public string displayValue;
    public String DisplayValue
    {
      get { return displayValue; }
      set { displayValue = value; }
    }

    private int timeValue;
    public int TimeValue
    {
      get { return timeValue; }
      set
      {
        // Updates the label and DisplayValue together; PadLeft pads but never truncates, so 5
        // shows "05" and 123 shows "123".
        timeValue = value; lblValue.Text = DisplayValue = timeValue.ToString().PadLeft(2, '0');
      }
    }


    public TimeComponentControl()
    {
      InitializeComponent();
      // The control is its own binding source for the XAML.
      this.DataContext = this;
      timeValue = 0;
    }
    /// <summary>
    /// Sets the backing fields only; InitializeComponent is not called here.
    /// </summary>
    public TimeComponentControl(int max, int value)
    {
      this.timeValue = value;
      this.maxValue = max;
    }

    private void BtnMinus_Click(object sender, RoutedEventArgs e)
    {
      // Owner must be set before any click, which the TimeControl constructor does.
      owner.ButtonMinus_Click(componentName);
    }

    private void BtnPlus_Click(object sender, RoutedEventArgs e)
    {
      owner.ButtonPlus_Click(componentName);
    }
  }
}
