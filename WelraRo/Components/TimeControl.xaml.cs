/*
 * Edits a duration held in milliseconds as hours, minutes and seconds. The TimeValue setter splits
 * the value across three TimeComponentControl children. Their plus and minus clicks come back by
 * component name and change the value by one unit. Each change goes through the setter, so all
 * three fields are redrawn together.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace WelraRo.Components
{
  /// <summary>
  /// Interaction logic for TimeControl.xaml
  /// </summary>
  public partial class TimeControl : UserControl
  {


    private int timeValue;
    public int TimeValue
    {
      get { return timeValue; }
      set
      {
        timeValue = value;
        TimeSpan ts = TimeSpan.FromMilliseconds(timeValue);
        // Hours come from the floor of TotalHours, so days fold into hours, and leftover
        // milliseconds are not shown. For example, 90061000 ms shows as 25, 01, 01.
        hoursControl.TimeValue = System.Convert.ToInt32(Math.Floor(ts.TotalHours));
        minutesControl.TimeValue = System.Convert.ToInt32(ts.Minutes);
        secondsControl.TimeValue = System.Convert.ToInt32(ts.Seconds);
      }
    }

    public TimeControl()
    {
      InitializeComponent();
      // These names must match the strings in the click switches, or a button does nothing.
      hoursControl.ComponentName = "hours";
      hoursControl.Owner = this;
      minutesControl.ComponentName = "minutes";
      minutesControl.Owner = this;
      secondsControl.ComponentName = "seconds";
      secondsControl.Owner = this;
    }

    public void ButtonMinus_Click(String componentName)
    {
      // An unrecognised component name is ignored.
      switch (componentName)
      {
        case "seconds":
          SecondsButtonMinus_Click();
          break;
        case "minutes":
          MinutesButtonMinus_Click();
          break;
        case "hours":
          HoursButtonMinus_Click();
          break;
      }
    }

    public void ButtonPlus_Click(String componentName)
    {
      switch (componentName)
      {
        case "seconds":
          SecondsButtonPlus_Click();
          break;
        case "minutes":
          MinutesButtonPlus_Click();
          break;
        case "hours":
          HoursButtonPlus_Click();
          break;
      }
    }

    private void SecondsButtonMinus_Click()
    {
      // Subtracts only when a whole unit remains, so the value never goes negative. Borrowing
      // across fields follows from the setter: 1:00:00 minus one minute shows 0:59:00.
      if (TimeValue >= 1000)
        TimeValue = timeValue - 1000;
      else
        return;
    }

    private void MinutesButtonMinus_Click()
    {
      // At 30000 ms a minute-minus does nothing, because less than one minute remains.
      if (TimeValue >= (60 * 1000))
        TimeValue = timeValue - (60 * 1000);
      else
        return;
    }

    private void HoursButtonMinus_Click()
    {
      if (TimeValue >= (60 * 60 * 1000))
        TimeValue = timeValue - (60 * 60 * 1000);
      else
        return;
    }

    private void SecondsButtonPlus_Click()
    {
      // There is no upper limit, and overflow carries into the next field: 0:00:59 plus one second
      // shows 0:01:00.
      TimeValue = timeValue + 1000;
    }

    private void MinutesButtonPlus_Click()
    {
      TimeValue = timeValue + (60 * 1000);
    }

    private void HoursButtonPlus_Click()
    {
      TimeValue = timeValue + (60 * 60 * 1000);
    }

  }


}
