/*
 * Drives one cue light with a red standby lamp and a green go lamp, using a small state machine
 * over standbyState and goState. Its behaviour depends on global settings: UK lights flash and
 * have a separate go button, non-UK lights toggle between standby and go on one button, and the
 * corporate product toggles red alone. Clicks do nothing by themselves; they go through
 * CQCueLightEventHandler, which calls back into SetStandby, SetGo and the related methods. Three
 * DispatcherTimers run the timed steps: the red standby flash that ends in Ready, the UK return
 * from go to ready, and the corporate red off/on blink. A config must be set before a click does
 * anything, and SetKeys links the light to its panel.
 */
using WelraRo.Cues;
using WelraRo.Handlers;
using System;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;

namespace WelraRo.Components
{
  public partial class CueLight : UserControl
  {
    private CueLightConfig config;
    public CueLightConfig Config
    {
      get { return config; }
      set
      {
        // A null config clears the name label, and CueLightName then reports "Not Configured".
        if (value == null)
        {
          config = null;
          this.cueLightName.Content = "";
        }
        else
        {
          this.config = value;
          // A config whose name is null leaves the label showing the previous name.
          if (config.CueLightName != null)
          {
            cueLightName.Content = config.CueLightName;
          }
        }
      }
    }

    // For UK lights, when goTimer finishes, shuold we clear all standby lights
    private bool ClearStandbyAfterGo = false;

    private string redOnResource = "redOn";
    private string redOffResource = "redOff";

    public string RedOnResource
    {
      set
      {
        // Under UK lights the resource names stay fixed, and the setter neither stores the value
        // nor redraws.
        if (CQGlobals.UK_CueLights)
          return;
        redOnResource = value;
        // Setting a resource redraws the red lamp as off right away, even if it was lit.
        SetRedOff();
      }
    }

    public string RedOffResource
    {
      set
      {
        if (CQGlobals.UK_CueLights)
          return;
        redOffResource = value;
        SetRedOff();
      }
    }

    private CQCueLightEventHandler cueLightEventHandler;

    public CueLightPanel cueLightPanel;
    public CQKey standbyKey;
    public CQKey goKey;

    /// <summary>
    /// Ticks left in the current standby flash, counted down by StandbyTimer_Tick.
    /// </summary>
    private int standbyLoopCounter;
    public CueLightState standbyState = CueLightState.OFF;
    public CueLightState goState = CueLightState.OFF;
    /// <summary>
    /// DispatcherTimer ticks run on the dispatcher thread, so the tick handlers can change the lamp
    /// images directly.
    /// </summary>
    private readonly DispatcherTimer standbyTimer;
    private readonly DispatcherTimer goTimer;
    private readonly DispatcherTimer corporateGoTimer;

    //All operator voices on a single PC must have cue lights.  Should a call ever occur for a null light.
    public String CueLightName
    {
      get
      {
        if (!this.IsConfigured)
          return "Not Configured";
        return config.CueLightName;
      }
    }
    public bool IsConfigured
    {
      get { return config != null; }
    }

    bool Active = false;

    public bool IsActive
    {
      get { return Active; }
      set { Active = value; }
    }

    private int NextCueNumber { get; set; }

    public CQCueLightEventHandler CueLightEventHandler
    {
      get { return cueLightEventHandler; }
      set { cueLightEventHandler = value; }
    }
    internal void SetKeys(CueLightPanel cueLightPanel, CQKey standbyKey, CQKey goKey)
    {
      this.cueLightPanel = cueLightPanel;
      this.standbyKey = standbyKey;
      this.goKey = goKey;
    }

    public bool IsMute
    {
      // Needs config to be set; a light counts as mute when its config has no operator name.
      get { return config.OperatorName == null; }
    }
    public CQCueName GenerateNewCueName()
    {

      // Post-increment hands out the current number and then advances: with NextCueNumber at 5 the
      // name gets 5 and the next call gets 6. The cue point is always 0.
      return new CQCueName(CueLightName, NextCueNumber++, 0);
    }

    public void SetNextCueNumber(int value)
    {
      NextCueNumber = value;
    }

    public CueLight()
    {
      InitializeComponent();
      CustomizeCueLight();
      standbyTimer = new DispatcherTimer();
      standbyTimer.Interval = new TimeSpan(0, 0, 0, 0, CQGlobals.STANDBY_TIMER_DELAY);
      standbyTimer.Tick += StandbyTimer_Tick;


      goTimer = new DispatcherTimer();
      goTimer.Interval = new TimeSpan(0, 0, 0, 0, CQGlobals.GO_TIMER_DELAY);
      goTimer.Tick += GoTimer_Tick;


      corporateGoTimer = new DispatcherTimer();
      corporateGoTimer.Interval = new TimeSpan(0, 0, 0, 0, CQGlobals.CORPORATE_GO_TIMER_DELAY);
      corporateGoTimer.Tick += CorporateGoTimer_Tick;


      //if the cue lights are not UK, the Go button is collapsed, and the grid bottom row is defined but set to a 0 height.
      if (!CQGlobals.UK_CueLights)
      {
        btnGo.Visibility = System.Windows.Visibility.Collapsed;
        // Row 2 gets zero star height so the collapsed go button takes no space in the grid.
        this.CueLightGrid.RowDefinitions[2].Height = new GridLength(0, GridUnitType.Star);
      }
    }

    private void CustomizeCueLight()
    {
      // The corporate product hides the go button whatever the UK setting is.
      if (CQGlobals.TALSALIX_PRODUCT == CQProduct.CORPORATE)
      {
        btnGo.Visibility = Visibility.Collapsed;
      }
    }

    //Check for WSOD - Ready(Red) to GO(Green) or Green to anything for a UK light
    private void GoTimer_Tick(object sender, EventArgs e)
    {
      // The light returns to ready only if it is still in GO. If something cleared green first,
      // which sets goState to OFF, the red lamp is left alone.
      if (goState == CueLightState.GO)
      {
        this.ResetReady();
      }
      // This reads the flag that the most recent GoFlasher call stored.
      if (ClearStandbyAfterGo)
      {
        this.cueLightPanel.ClearAllLights();
      }

      goTimer.Stop();
    }

    private void CorporateGoTimer_Tick(object sender, EventArgs e)
    {
      CQLogger.Debug("Corporate Go Timer Tick");
      // Finishes the corporate blink that SetCorporateGo started by turning red off.
      SetRedOn();
      corporateGoTimer.Stop();
    }

    //Colorado OpLight flash toggle
    private void StandbyTimer_Tick(object sender, EventArgs e)
    {
      // CANCEL_STANDBY comes from a second SetStandby during the flash and takes effect on the
      // next tick, which turns the light fully off.
      if (standbyState == CueLightState.CANCEL_STANDBY)
      {
        standbyTimer.Stop();
        SetOff();
        return;
      }

      // The counter is decremented before the parity test, so an even number of remaining ticks
      // shows red on and an odd number shows it off. The final tick, at 0, therefore leaves red
      // lit.
      if (--this.standbyLoopCounter % 2 == 0)
      {
        this.SetRedOn();
      }
      else
      {
        this.SetRedOff();
      }

      // When the flash ends while still in STANDBY, SetReady is called, which plays the voice and
      // notifies the handler.
      if (standbyLoopCounter == 0)
      {
        standbyTimer.Stop();

        // Go to Ready
        if (standbyState == CueLightState.STANDBY)
        {
          this.SetReady();
        }
      }
    }

    //Set up light to flash red when in standby
    private void StandbyFlasher()
    {
      standbyLoopCounter = CQGlobals.STANDBY_FLASH_COUNT;
      standbyTimer.Start();
    }

    //Set up light to flash from red to green for UK only
    private void GoFlasher(bool clearStandby)
    {
      SetGreenOn();
      goTimer.Start();
      // The first tick can't run before this line, because ticks run later on the same dispatcher
      // thread.
      ClearStandbyAfterGo = clearStandby;
    }


    public void SetRedOn()
    {
      standbyLight.Source = (ImageSource)this.Resources[redOnResource];
    }

    public void SetRedOff()
    {
      standbyLight.Source = (ImageSource)this.Resources[redOffResource];
    }

    private void SetGreenOn()
    {
      goLight.Source = (ImageSource)this.Resources["greenOn"];
    }
    public void SetGreenOff()
    {
      // Unlike SetGreenOn, this also resets goState, so callers that light green set goState to GO
      // themselves.
      goState = CueLightState.OFF;
      goLight.Source = (ImageSource)this.Resources["greenOff"];
    }
    public bool IsGreenOn()
    {
      return goState == CueLightState.GO;
    }


    //Reset light to state before SetStandby
    public void Reset()
    {
      standbyTimer.Stop();
      goTimer.Stop();
      SetOff();
    }

    private void SetStandbyCorporate()
    {
      if (CQGlobals.TALSALIX_PRODUCT != CQProduct.CORPORATE)
        return;
      CQLogger.Debug("Set Standby");

      // Corporate lights only toggle between OFF and READY; any other state is left unchanged.
      switch (standbyState)
      {
        case CueLightState.OFF:
          CQLogger.Debug("Set Standby OFF -> READY");
          SetRedOn();
          standbyState = CueLightState.READY;
          break;
        case CueLightState.READY:
          CQLogger.Debug("Set Standby READY -> OFF");
          SetRedOff();
          standbyState = CueLightState.OFF;
          break;
      }
    }
    //Put light in standby mode, red flashing
    public void SetStandby()
    {
      if (CQGlobals.TALSALIX_PRODUCT == CQProduct.CORPORATE)
      {
        SetStandbyCorporate();
        return;
      }

      if (!CQGlobals.UK_CueLights)
      {
        // Non-UK standby goes straight to a steady red READY with no flashing.
        SetRedOn();
        standbyState = CueLightState.READY;
        return;
      }

      // UK cycle: OFF starts a flashing STANDBY, a press during the flash asks for a cancel on the
      // next tick, READY clears the timers and both lamps, and GO turns the light off.
      switch (standbyState)
      {
        case CueLightState.OFF:
          SetRedOn();
          standbyState = CueLightState.STANDBY;
          StandbyFlasher();
          break;
        case CueLightState.STANDBY: standbyState = CueLightState.CANCEL_STANDBY; break;
        case CueLightState.READY: standbyTimer.Stop(); goTimer.Stop(); standbyState = CueLightState.OFF; SetGreenOff(); SetRedOff(); break;
        case CueLightState.GO: SetOff(); break;
      }
    }

    public void SetOff()
    {
      standbyTimer.Stop();
      goTimer.Stop();
      corporateGoTimer.Stop();
      standbyState = CueLightState.OFF;
      goState = CueLightState.OFF;
      SetGreenOff();
      SetRedOff();

    }



    /// <summary>
    /// Lights green with no timer, so it stays lit until SetOff or SetGreenOff.
    /// </summary>
    public void SetSteadyGo()
    {
      SetGreenOn();
      goState = CueLightState.GO;
    }

    public void SetCorporateGo()
    {
      SetRedOff();
      corporateGoTimer.Start();
    }

    //Set Go to flash green/red in UK systems
    public void SetGo()
    {
      this.SetGo(false);
    }

    public void SetGo(bool clearStandby)
    {
      if (!CQGlobals.UK_CueLights)
      {
        // Non-UK go just clears red and the standby state; goState is not touched.
        SetRedOff();
        standbyState = CueLightState.OFF;
        return;
      }
      // A UK go is accepted only from READY; presses in any other state are ignored.
      if (standbyState != CueLightState.READY)
        return;

      SetGreenOn();
      // goState must be GO before the timer runs so that GoTimer_Tick returns the light to ready.
      goState = CueLightState.GO;
      GoFlasher(clearStandby);
    }

    public void ResetReady()
    {
      // Redraws ready without the voice or the handler notification that SetReady adds.
      DisplayReady();
    }

    public void SetReady()
    {
      DisplayReady();

      //Play operator specific voice for UK cue lights
      if (this.cueLightPanel != null)
      {
        if (CQGlobals.OperatorVoices == null)
          CQLogger.Debug("Operator Voices are null");
        else
          CQGlobals.OperatorVoices.PlayVoiceForOperator(this.config.OperatorName);
      }

      // The handler is notified after the lamps already show ready.
      if (cueLightEventHandler != null)
      {
        cueLightEventHandler.HandleNotifyStandby(this);
      }
    }

    public string GetVoiceFileForOperator()
    {
      return CQGlobals.OperatorVoices.GetVoiceFileForOperator(this.config.OperatorName);
    }

    public void DisplayReady()
    {
      // SetGreenOff also resets goState, so a ready light always has goState OFF.
      SetRedOn();
      SetGreenOff();
      standbyState = CueLightState.READY;
    }

    public bool IsStandingBy()
    {
      return standbyState == CueLightState.STANDBY;
    }
    public bool IsReady()
    {
      return (standbyState == CueLightState.READY);
    }
    public bool IsOff()
    {
      return standbyState == CueLightState.OFF;
    }

    private void BtnStandby_MouseClick(object sender, RoutedEventArgs e)
    {
      // Mouse clicks count only while IsActive is set; calling BtnStandby_Click directly skips
      // that check.
      if (this.Active)
        BtnStandby_Click();
    }

    public void BtnStandby_Click()
    {
      if (!this.IsConfigured)
        return;

      if (cueLightEventHandler == null)
        return;

      //Colorado cue lights are toggle buttons
      if (!CQGlobals.UK_CueLights)
      {
        // A non-UK light is one toggle button: from READY it sends go, and from any other state it
        // sends standby.
        if (standbyState == CueLightState.READY)
        {
          //GO!
          cueLightEventHandler.HandleGo(this);
          return;
        }
        else
        {
          //Standby!
          cueLightEventHandler.HandleStandby(this);
          return;
        }
      }

      //UK cue lights are not toggle buttons.  They only initiate standby.
      cueLightEventHandler.HandleStandby(this);
    }


    private void BtnGo_MouseClick(object sender, RoutedEventArgs e)
    {
      if (this.Active)
        BtnGo_Click();
    }

    public void BtnGo_Click()
    {
      // The go button acts only for UK lights, and the handler decides what follows.
      if (!CQGlobals.UK_CueLights)
        return;
      if (cueLightEventHandler == null)
        return;

      cueLightEventHandler.HandleGo(this);
    }

    public String DebugString()
    {
      String state = "?";
      switch (this.standbyState)
      {
        case CueLightState.OFF: state = "OFF"; break;
        case CueLightState.READY: state = "READY"; break;
        case CueLightState.CANCEL_STANDBY: state = "CANCEL_STANDBY"; break;
        case CueLightState.GO: state = "GO"; break;
        case CueLightState.STANDBY: state = "STANDBY"; break;
      }
      // Name is the control's element name, so the result reads as that name, a colon and the
      // state.
      return this.Name + ":" + state;
    }
  }
}
