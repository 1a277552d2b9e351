/*
 * Shows up to six operator cues in six fixed CueDisplay child controls and uses each slot's
 * visibility as the record of whether it is in use. cuePtr counts the slots filled from the front.
 * setCueEvent refills the slots from an event and addCue appends one slot. removeCue hides
 * matching slots and then rejigCues packs the visible ones back toward slot 0. getCues reads the
 * visible slots back out as new CQCue objects. addCue writes slot cuePtr directly, so callers are
 * expected to check isFull first.
 */
using WelraRo.Cues;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace WelraRo.Components
{
  public partial class CueEventDisplay : UserControl
  {
    private CueDisplay[] cueDisplays;
    int cuePtr;

    public CueEventDisplay()
    {
      InitializeComponent();
      // The array order fixes slot order, and compaction always moves cues toward cueDisplay01.
      cueDisplays = new CueDisplay[] { cueDisplay01, cueDisplay02, cueDisplay03, cueDisplay04, cueDisplay05, cueDisplay06 };
    }

    public void setCueEvent(CQEvent cueEvent)
    {
      // Refilling starts at slot 0, so any earlier cues are overwritten rather than appended to.
      cuePtr = 0;
      foreach (CQCue cue in cueEvent.OperatorCues)
      {
        cueDisplays[cuePtr].operatorLabel.Content = cue.OperatorName;
        cueDisplays[cuePtr].cueNumberTxt.Text = cue.CueNumber + "";
        cueDisplays[cuePtr].cuePointTxt.Text = cue.CuePointNumber + "";
        cueDisplays[cuePtr].Visibility = Visibility.Visible;
        cuePtr++;
      }
      // Hides the unused tail so cues from an earlier event don't stay on screen; four cues leave
      // slots 4 and 5 hidden.
      int displayPtr = cuePtr;
      while (displayPtr < 6)
      {
        cueDisplays[displayPtr++].Visibility = Visibility.Hidden;
      }
    }

    public bool isFull()
    {
      return cuePtr >= 6;
    }

    public void addCue(String operatorLabel)
    {
      // Only the label is set here; the cue and cue point text boxes keep whatever they showed
      // before.
      cueDisplays[cuePtr].operatorLabel.Content = operatorLabel;
      cueDisplays[cuePtr].Visibility = Visibility.Visible;
      cuePtr++;
    }

    //Remove a cue for an operator light that is no longer actively ion standby
    public void removeCue(String operatorLabel)
    {
      for (int i = 0; i < cuePtr; i++)
      {
        // Every matching slot below cuePtr is hidden, so duplicate operator labels are all removed
        // in one call.
        if (cueDisplays[i].operatorLabel.Content.Equals(operatorLabel))
        {
          cueDisplays[i].Visibility = Visibility.Hidden;
        }
      }
      rejigCues();
    }

    //Slide the cues on the display up after a deletion
    private void rejigCues()
    {
      // Gathers the visible slots in order and then rewrites them from slot 0. With slots A, B, C
      // and B hidden, A and C end up in slots 0 and 1, cuePtr becomes 2, and slots 2 to 5 are
      // hidden.
      List<CQCue> cues = new List<CQCue>();
      int displayCount = 0;
      for (int i=0; i<cuePtr; i++)
      {
        CueDisplay cueDisplay = cueDisplays[i];
        if (cueDisplay.Visibility == Visibility.Visible)
        {
          cues.Add(new CQCue(cueDisplay.operatorLabel.Content as string, cueDisplay.CueNumber, cueDisplay.CuePointNumber));
        }
      }
      displayCount = 0;
      foreach (CQCue cue in cues)
      {
        cueDisplays[displayCount].operatorLabel.Content = cue.OperatorName;
        cueDisplays[displayCount].cueNumberTxt.Text = cue.CueNumber + "";
        cueDisplays[displayCount].cuePointTxt.Text = cue.CuePointNumber + "";
        cueDisplays[displayCount].Visibility = Visibility.Visible;
        displayCount++;
      }
      // cuePtr now equals the number of visible cues, so isFull and addCue see the compacted
      // count.
      cuePtr = cues.Count;

      while (displayCount < 6)
      {
        cueDisplays[displayCount++].Visibility = Visibility.Hidden;
      }
    }

    public List<CQCue> getCues()
    {
      // Builds a fresh list in slot order; changing it does not change the display.
      List<CQCue> cues = new List<CQCue>();
      for (int i = 0; i < cuePtr; i++)
      {
        CueDisplay cueDisplay = cueDisplays[i];
        if (cueDisplay.Visibility == Visibility.Visible)
        {
          cues.Add(new CQCue(cueDisplay.operatorLabel.Content as string, cueDisplay.CueNumber, cueDisplay.CuePointNumber));
        }
      }
      return cues;
    }
  }
}
