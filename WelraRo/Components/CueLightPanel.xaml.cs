/*
 * Drives the twelve cue lights of an operator panel. It keeps them in a fixed array, maps each
 * configured light's standby key, go key and name to that light, and switches lamps as show events
 * arrive. Configure must run before the key and name lookups can find anything, because those maps
 * start empty and are rebuilt only there. Event methods match lights by comparing each cue's name
 * with every light's name, so several lights sharing a name all react. IsActive and OperatorMode
 * pass a single on/off flag to every light.
 */
using WelraRo.Cues;
using WelraRo.Handlers;
using WelraRo.Operators;
using System;
using System.Collections.Generic;

namespace WelraRo.Components
{
    /// <summary>
    /// Represent the 12 Cue Lights in the Operator Panels.
    /// </summary>
    public partial class CueLightPanel
    {
        public const int KEY_TYPE_UNDEFINED = 0;
        public const int KEY_TYPE_STANDBY = 1;
        public const int KEY_TYPE_GO = 2;

        private const int CUE_LIGHT_COUNT = 12;
        /// <summary>
        /// Index i holds cueLight number i + 1. It is filled in the constructor, and every loop
        /// below expects all 12 slots to be non-null.
        /// </summary>
        private readonly CueLight[] cueLights = null;
        public CueLight[] CueLights { get { return cueLights; } }

        /// <summary>
        /// The two key maps and the name map hold only configured lights;
        /// Configure(CQShowCueLightsConfig) clears and rebuilds them.
        /// </summary>
        private readonly Dictionary<CQKey, CueLight> goCueLightMapping = new Dictionary<CQKey, CueLight>();
        private readonly Dictionary<CQKey, CueLight> sbCueLightMapping = new Dictionary<CQKey, CueLight>();
        private readonly Dictionary<String, CueLight> operatorToCueLightMapping = new Dictionary<string, CueLight>();

        /// <summary>
        /// Backing field for IsActive; set it through the property so that every light receives the
        /// value too.
        /// </summary>
        private bool Active = false;

        /// <summary>
        /// Constructor for CueLightPanel. 
        /// </summary>
        public CueLightPanel()
        {
            InitializeComponent();

            // Each light gets this panel plus its own standby and go keys, numbered to match its
            // position.
            cueLight01.SetKeys(this, CQKey.SB01, CQKey.GO01);
            cueLight02.SetKeys(this, CQKey.SB02, CQKey.GO02);
            cueLight03.SetKeys(this, CQKey.SB03, CQKey.GO03);
            cueLight04.SetKeys(this, CQKey.SB04, CQKey.GO04);
            cueLight05.SetKeys(this, CQKey.SB05, CQKey.GO05);
            cueLight06.SetKeys(this, CQKey.SB06, CQKey.GO06);
            cueLight07.SetKeys(this, CQKey.SB07, CQKey.GO07);
            cueLight08.SetKeys(this, CQKey.SB08, CQKey.GO08);
            cueLight09.SetKeys(this, CQKey.SB09, CQKey.GO09);
            cueLight10.SetKeys(this, CQKey.SB10, CQKey.GO10);
            cueLight11.SetKeys(this, CQKey.SB11, CQKey.GO11);
            cueLight12.SetKeys(this, CQKey.SB12, CQKey.GO12);

            cueLights = new CueLight[CUE_LIGHT_COUNT];
            cueLights[0] = cueLight01;
            cueLights[1] = cueLight02;
            cueLights[2] = cueLight03;
            cueLights[3] = cueLight04;
            cueLights[4] = cueLight05;
            cueLights[5] = cueLight06;
            cueLights[6] = cueLight07;
            cueLights[7] = cueLight08;
            cueLights[8] = cueLight09;
            cueLights[9] = cueLight10;
            cueLights[10] = cueLight11;
            cueLights[11] = cueLight12;

            // Only the first four lights are given colour resources here; lights five to twelve
            // get none in this constructor.
            cueLight01.RedOnResource = "yellowOn";
            cueLight01.RedOffResource = "yellowOff";

            cueLight02.RedOnResource = "blueOn";
            cueLight02.RedOffResource = "blueOff";

            cueLight03.RedOnResource = "greenOn";
            cueLight03.RedOffResource = "greenOff";

            cueLight04.RedOnResource = "orangeOn";
            cueLight04.RedOffResource = "orangeOff";

            // Must follow the array fill above, because the IsActive setter walks cueLights.
            IsActive = true;
        }

        public void ReinitialiseSingleCueLights()
        {
        }

        /// <summary>
        /// Configures the Cue Light panel from the specified show.
        /// </summary>
        public void Configure(CQShow show)
        {
            // Sets up the lights first, then the flag that stops operator voice responses for this
            // show.
            Configure(show.CueLightsConfig);
            CueLightOperatorVoices.SuppressOperatorVoices = show.CueingModeSuppressOperatorResponses;
        }

        /// <summary>
        /// Configures the Cue Light panel from the given config file.
        /// </summary>
        public void Configure(CQShowCueLightsConfig showCueLightConfig)
        {
            // Clearing every light first means a light left out of the new config ends up
            // unconfigured instead of keeping its old settings.
            foreach (CueLight cuelight in cueLights)
            {
                cuelight.Config = null;
            }

            sbCueLightMapping.Clear();
            goCueLightMapping.Clear();
            operatorToCueLightMapping.Clear();

            foreach (CueLightConfig cueLightConfig in showCueLightConfig.CueLightConfigs)
            {
                // CueLightNumber is used as a zero-based index, so 0 selects cueLight01 and any
                // value outside 0 to 11 throws IndexOutOfRangeException. If a number repeats, the
                // last config wins.
                cueLights[cueLightConfig.CueLightNumber].Config = cueLightConfig;
            }

            foreach (CueLight cueLight in cueLights)
            {
                if (cueLight != null && cueLight.IsConfigured)
                {
                    // Dictionary.Add throws ArgumentException on a repeated key, so two configured
                    // lights sharing a CueLightName stop the rebuild partway, leaving the maps
                    // partly filled.
                    sbCueLightMapping.Add(cueLight.standbyKey, cueLight);
                    goCueLightMapping.Add(cueLight.goKey, cueLight);
                    operatorToCueLightMapping.Add(cueLight.CueLightName, cueLight);
                }
            }
        }

        public CueLight GetCueLightForCueLightName(string cueLightName)
        {
            CueLight cuelight;
            // Returns null when no configured light has this name; a null name throws
            // ArgumentNullException from the dictionary.
            if (operatorToCueLightMapping.TryGetValue(cueLightName, out cuelight))
            {
                return cuelight;
            }
            return null;
        }

        /// <summary>
        /// Sets the CueEvent handler for the Cue lights; getting a CueEvent allows the CueLight to
        /// keep a list of cues (to handle de-coupled cues).
        /// </summary>
        public void SetCueLightEventHandler(CQCueLightEventHandler cueLightEventHandler)
        {
            foreach (CueLight cuelight in cueLights)
            {
                if (cuelight != null)
                {
                    cuelight.CueLightEventHandler = cueLightEventHandler;
                }
            }
        }

        /// <summary>
        /// Gets the standby Cue Light for the given CQKey.
        /// </summary>
        public CueLight GetSbCueLight(CQKey key)
        {
            CueLight cuelight;
            // The map is built only from configured lights, but the recheck below covers a light
            // whose configuration changed after that.
            if (sbCueLightMapping.TryGetValue(key, out cuelight))
            {
                // If it is not configured, return null as if it is not found
                if (!cuelight.IsConfigured)
                {
                    return null;
                }
                return cuelight;
            }
            return null;
        }

        /// <summary>
        /// Gets the GO Cue Light for the given CQKey.
        /// </summary>
        public CueLight GetGoCueLight(CQKey key)
        {
            CueLight cuelight;
            // Same lookup as GetSbCueLight, but against the go-key map.
            if (goCueLightMapping.TryGetValue(key, out cuelight))
            {
                // If it is not configured, return null as if it is not found
                if (!cuelight.IsConfigured)
                {
                    return null;
                }
                return cuelight;
            }
            return null;
        }

        /// <summary>
        /// Clears all of the lights.
        /// </summary>
        public void ClearAllLights()
        {
            for (int i = 0; i < CUE_LIGHT_COUNT; i++)
            {
                // Calls Reset on each light, whereas ClearGos and ClearStandbys, per their
                // summaries, only switch lamps off.
                cueLights[i].Reset();
            }
        }

        public bool ActiveStandBy()
        {
            for (int i = 0; i < CUE_LIGHT_COUNT; i++)
            {
                // Stops at the first light that reports it is standing by.
                if (cueLights[i].IsStandingBy())
                {
                    return true;
                }
            }
            return false;
        }

        public bool AllOff()
        {
            for (int i = 0; i < CUE_LIGHT_COUNT; i++)
            {
                // Only standbyState is compared here; no other state of a light is checked.
                if (cueLights[i].standbyState != CueLightState.OFF)
                {
                    return false;
                }
            }
            return true;
        }

        public void SetAllOff()
        {
            for (int i = 0; i < CUE_LIGHT_COUNT; i++)
            {
                cueLights[i].SetOff();
            }
        }

        public void SetStandbys(CQEvent seqStart)
        {
            // Red lamps go off first so that only this event's standbys stay lit. A null event
            // then calls Reset on every light.
            ClearStandbys();

            if (seqStart == null)
            {
                ClearAllLights();
                return;
            }
            foreach (CQStandby standby in seqStart.Standbys)
            {
                String cueLightName = standby.CueLightName;
                for (int i = 0; i < CUE_LIGHT_COUNT; i++)
                {
                    // Every light with a matching name is readied, not just the first one found.
                    if (cueLights[i].CueLightName.Equals(cueLightName))
                    {
                        cueLights[i].DisplayReady();
                    }
                }
            }
        }

        public void SetGos(CQEvent cueEvent)
        {
            SetGos(cueEvent, false);
        }
        /// <summary>
        /// Unlike SetSteadyGos, there is no null check and no ClearGos first, so cueEvent must not
        /// be null and go lamps lit earlier stay as they are.
        /// </summary>
        public void SetCorporateGo(CQEvent cueEvent, bool clearStandbys)
        {
            foreach (CQCue cue in cueEvent.OperatorCues)
            {
                String cueLightName = cue.OperatorName;
                for (int i = 0; i < CUE_LIGHT_COUNT; i++)
                {
                    if (cueLights[i].CueLightName.Equals(cueLightName))
                    {
                        cueLights[i].SetCorporateGo();
                    }
                }
            }
        }

        /// <summary>
        /// Passes clearStandbys through to each matching light's SetGo; cueEvent must not be null.
        /// </summary>
        public void SetGos(CQEvent cueEvent, bool clearStandbys)
        {
            foreach (CQCue cue in cueEvent.OperatorCues)
            {
                String cueLightName = cue.OperatorName;
                for (int i = 0; i < CUE_LIGHT_COUNT; i++)
                {
                    if (cueLights[i].CueLightName.Equals(cueLightName))
                    {
                        cueLights[i].SetGo(clearStandbys);
                    }
                }
            }
        }

        public void SetSteadyGos(CQEvent cueEvent)
        {
            // Go lamps are cleared before the null check, so a null event simply leaves every go
            // lamp off.
            ClearGos();

            if (cueEvent == null)
            {
                return;
            }

            foreach (CQCue cue in cueEvent.OperatorCues)
            {
                string cueLightName = cue.OperatorName;
                for (int i = 0; i < CUE_LIGHT_COUNT; i++)
                {
                    if (cueLights[i].CueLightName.Equals(cueLightName))
                    {
                        cueLights[i].SetSteadyGo();
                    }
                }
            }
        }

        /// <summary>
        /// This code simply turns off go lights. It does not reset the cue light.
        /// </summary>
        public void ClearGos()
        {
            for (int i = 0; i < CUE_LIGHT_COUNT; i++)
            {
                cueLights[i].SetGreenOff();
            }
        }

        /// <summary>
        /// This code simply turns off standby lights. It does not reset the cue light.
        /// </summary>
        public void ClearStandbys()
        {
            for (int i = 0; i < CUE_LIGHT_COUNT; i++)
            {
                cueLights[i].SetRedOff();
            }
        }


        /// <summary>
        /// Property to control operation, for instance during playback vs recording.
        /// </summary>
        public CQOperatorMode OperatorMode
        {
            set
            {
                // Only RECORDING turns IsActive on; PLAYBACK and the paused modes turn it off, and
                // any value not listed leaves it unchanged.
                switch (value)
                {
                    case CQOperatorMode.RECORDING:
                        this.IsActive = true;
                        break;
                    case CQOperatorMode.PLAYBACK:
                        this.IsActive = false;
                        break;
                    case CQOperatorMode.PAUSED_PLAYBACK:
                        this.IsActive = false;
                        break;
                    case CQOperatorMode.PAUSED_RECORD:
                        this.IsActive = false;
                        break;
                    case CQOperatorMode.STOPPED:
                        // When we stop, we want to clear all lights, show is over
                        SetAllOff();
                        this.IsActive = false;
                        break;
                }
            }
        }

        public bool IsActive
        {
            get
            {
                return Active;
            }
            set
            {
                Active = value;
                // The flag is copied to every light so each one follows the panel.
                for (int i = 0; i < CUE_LIGHT_COUNT; i++)
                {
                    cueLights[i].IsActive = value;
                }
                return;
            }
        }

        /// <summary>
        /// Goes through each cue  and sets the next cue number.
        /// </summary>
        public void UpdateNextCueNumbers(CQShow show)
        {
            for (int i = 0; i < CUE_LIGHT_COUNT; i++)
            {
                CueLight cueLight = cueLights[i];
                // The next cue number is looked up by each light's name, so lights sharing a name
                // get the same number.
                int nextCueNumber = show.GetNextCueNumber(cueLight.CueLightName);
                cueLight.SetNextCueNumber(nextCueNumber);
            }
        }
    }
}
