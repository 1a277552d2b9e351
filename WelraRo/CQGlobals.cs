/*
 * Static settings and shared state for the whole application. The computed properties read
 * TALSALIX_PRODUCT on every access and pick the matching name, version, logo, key and CDM paths.
 * File-system locations are built by string concatenation from the common application data folder
 * and the application base directory. Static initializers run in declaration order, so any path or
 * Uri that concatenates another static must stay below it, or it would read null. The mutable
 * statics (activation state, cueing options, user name, per-show thresholds) are read here with
 * fallbacks where they may be unset.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Input;

using WelraRo.Operators;
using WelraRo.Activation;

namespace WelraRo
{
	public class CQGlobals
	{

		public static string IAINS_DEV_LAPTOP  = "NXHUUEK001041047182N00";
		public static string IAINS_DEMO_LAPTOP = "NXSHWEK009647014552600";

		public static string GAILS_LAPTOP = "NXHS7EK0050260CD363400";
		public static string GAILS_OLD_LAPTOP = "NXSHWEK010647013382600";

		public static string GERMANS_WINDOWS_LAPTOP = "NXMLTAL0385140A2583400";
		public static string GERMANS_MAC_PARALLELS = "Parallels-8C 16 EB 99 63 DE 4B A3 AA 55 D1 4C 64 09 03 84";

		
		static string TALSALIX_TRAINER_PRODUCT_NAME = "TalsaLix Trainer";
		static string TALSALIX_STUDIO_PRODUCT_NAME = "TalsaLix Studio";
		static string TALSALIX_CORPORATE_PRODUCT_NAME = "TalsaLix Corporate";
		
		static string TALSALIX_TRAINER_VERSION = "2.8";				//  must match the version set in the .iss file
		static string TALSALIX_STUDIO_VERSION = "1.9";
        public static string STUDIO_VERSION_STRING = "Version "+TALSALIX_STUDIO_VERSION;
		
		static string TALSALIX_TRAINER_LOGO = "/TalsaLixResources;Component/Images/MelbeNixLogo1.png";
		static string TALSALIX_STUDIO_LOGO = "/TalsaLixResources;Component/Images/TalsaLixStudioLogo.png";

		static string TALSALIX_TRAINER_PRODUCT_KEY = "<TRAINER_PRODUCT_KEY>";
		static string TALSALIX_STUDIO_PRODUCT_KEY = "<STUDIO_PRODUCT_KEY>";
		
		/// <summary>
		/// Changing this one value switches every product-dependent property below at once, since
		/// none of them caches its result.
		/// </summary>
		public static CQProduct TALSALIX_PRODUCT = CQProduct.STUDIO;
		public static bool SerialNumberExempt = false;
		public static bool DevLicence = false;
		
		static string TrainerCDMPath = "C:\\Users\\Public\\TalsaLix\\MelbeNix.CDM";
		static string StudioCDMPath = "C:\\Users\\Public\\TalsaLix\\TalsaLixStudio.CDM";
		
		public static int STUDIO_TRIAL_MAX_EVENTS = 10;

		
       /// <summary>
       /// Instance field, unlike the rest: it captures the current input language once per
       /// CQGlobals object at construction, not once per process.
       /// </summary>
       public string INPUT_LANG = InputLanguageManager.Current.CurrentInputLanguage.ToString();
       
		public static CQActivationState CurrentActivationState;

		public static CQCueingOptions CueingOptions;  
        
        public static string UserName;

        public static CueLightOperatorVoices OperatorVoices;
        
	    public static string TALSALIX_PRODUCT_NAME
	    {
        	get
        	{
                // Three-way choice: STUDIO and TRAINER get their own names and every other product
                // value falls through to the corporate name.
                return (TALSALIX_PRODUCT == CQProduct.STUDIO) ? TALSALIX_STUDIO_PRODUCT_NAME : 
                       (TALSALIX_PRODUCT == CQProduct.TRAINER) ? TALSALIX_TRAINER_PRODUCT_NAME : TALSALIX_CORPORATE_PRODUCT_NAME ;
        	}
	    }
	    public static string TALSALIX_VERSION
	    {
        	get
        	{
                // Only two versions exist, so any product other than STUDIO, including corporate,
                // reports the trainer version.
                return (TALSALIX_PRODUCT == CQProduct.STUDIO) ? TALSALIX_STUDIO_VERSION : TALSALIX_TRAINER_VERSION;
        	}
	    }
	    
	    public static string TALSALIX_CDM_PATHNAME // used in the cdm installer .iss file to save the cdm in the correct place 
	    {
        	get
        	{
                // Repeats the same literal paths as StudioCDMPath and TrainerCDMPath, so a path
                // change must be made in both places.
                return (TALSALIX_PRODUCT == CQProduct.STUDIO) ? "C:\\Users\\Public\\TalsaLix\\TalsaLixStudio.CDM" : "C:\\Users\\Public\\TalsaLix\\MelbeNix.CDM" ;
        	}
	    }

	    public static string TALSALIX_APP_LOGO
		{
        	get
        	{
                return (TALSALIX_PRODUCT == CQProduct.STUDIO) ? TALSALIX_STUDIO_LOGO : TALSALIX_TRAINER_LOGO;
        	}
		}
	    public static string TALSALIX_PRODUCT_KEY
		{
        	get
        	{
                return (TALSALIX_PRODUCT == CQProduct.STUDIO) ? TALSALIX_STUDIO_PRODUCT_KEY : TALSALIX_TRAINER_PRODUCT_KEY;
        	}
		}

	    public static string TALSALIX_CDM_PATH
		{
        	get
        	{
                return (TALSALIX_PRODUCT == CQProduct.STUDIO) ? StudioCDMPath : TrainerCDMPath; // not the same as TALSALIX_CDM_PATHNAME above, which is the pathname of the .cdm installer stub for the product
        	}
		}

	    public static bool CueWithShowStops
	    {
	    	get
        	{
                // A null CueingOptions yields true, matching the defaults in CQCueingOptions, so
                // callers behave the same before options are assigned.
                return CueingOptions == null? true: CueingOptions.CueWithShowStops;
        	}
	    }

		public static bool UK_CueLights
		{
			get
			{
				return CueingOptions == null? true : CueingOptions.UK_CueLights;
			}
		}

        public static Window MenuWindow { get; set; }
                
		/// <summary>
		/// Returns 0 for a trial or unknown activation, 1 for an activated licence, and 9 only for
		/// the exempt user name. For example, a non-exempt install with no activation state gives
		/// 0, and an exempt install whose user name is the trial name gives 0 without looking at
		/// activation.
		/// </summary>
		public static int LicencedShowList
		{
			get
			{
				if (!SerialNumberExempt)
				{
					if (CQGlobals.CurrentActivationState == null) return 0;
					
					return CQGlobals.CurrentActivationState.IsTrial ? 0 : 1;
					
				} else
				{
					// In this branch UserName and CurrentActivationState are dereferenced without
					// null checks, so both must be set before this property is read while
					// SerialNumberExempt is true.
					if (UserName.Equals("ExemptUser")) return 9;   // for TalsaLix Trainer
					if (UserName.Equals("TalsaLixTrial")) return 0;       // for TalsaLix Trainer				
					return CQGlobals.CurrentActivationState.IsTrial ? 0 : 1;
				}
			}
		}
		
		public static bool IsTrial()
		{
			// With no activation state recorded, the install counts as a trial; this matches the
			// non-exempt path of LicencedShowList.
			if (CurrentActivationState == null) return true;
			return CurrentActivationState.IsTrial;
		}

		public static long GetNowMilliseconds
		{
			get
			{
				// DateTime ticks are 100 ns units, so dividing by 10000 gives milliseconds: 1
				// second is 10,000,000 ticks, which becomes 1000. The base is local time, so only
				// differences between readings are meaningful, and a clock or daylight-saving
				// change shifts them.
				return System.DateTime.Now.Ticks / 10000;
			}
		}

        /// <summary>
        /// Folder of the executing assembly, which PATH_TO_DEFAULT_SHOW_ICON builds on; it can
        /// differ from TalsaLixAppBaseDir when this assembly is loaded from another folder.
        /// </summary>
        public static string AssemblyDirectory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

        public static readonly string TalsaLixAppBaseDir = AppDomain.CurrentDomain.BaseDirectory;

        public static readonly string TalsaLixHelpDir = TalsaLixAppBaseDir + "\\Help Files\\";

        public static readonly string DNADLLPath = TalsaLixAppBaseDir + "\\DNA.DLL";
        
		public static readonly int CUE_CAPTURE_INTERVAL = 1000;

        /// <summary>
        /// CommonApplicationData is shared by all users of the machine, so data written under it is
        /// visible to every account.
        /// </summary>
        public static readonly string AppDataPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
		public static readonly string AudienceAudioPath = TalsaLixAppBaseDir + "\\Audio\\audience.wav";

		/// <summary>
		/// Licences, trainer shows and studio projects all nest beneath this folder, so moving it
		/// moves all of them.
		/// </summary>
		public static readonly string TalsaLixDataPath = AppDataPath + "\\TalsaLix";
		public static readonly string TalsaLixLicenceDirectory = TalsaLixDataPath + "\\licences";

		public static readonly string TrainerDataPath = TalsaLixDataPath + "\\cqt";
		public static readonly string TrainerDownloadPath = TrainerDataPath + "\\tmp";
		/// <summary>
		/// Not readonly, unlike its neighbours, so the shows folder can be redirected at run time;
		/// TrainerImportedShowsDataPath and StudioProjectDataPath are mutable in the same way.
		/// </summary>
		public static string TrainerCQShowsDataPath = TrainerDataPath + "\\cqshows";

		public static readonly string PromptCopyFileName = "cqpromptcopy.pdf";

		public static string TrainerImportedShowsDataPath = TrainerDataPath + "\\imported";
		
		public  static readonly string ShowFilename = "cqshow.talsalix";
		public  static readonly string ShowInfoFilename = "cqshowinfo.talsalix";
		public  static readonly string ShowThumbnailFilename = "cqthumbnail.png";
		public  static readonly string ShowPromptCopyFilename = "cqpromptcopy.pdf";
		public  static readonly string ShowPromptCopyDispFilename = "cqpromptcopydisp.pdf";
		public  static readonly string ShowDetailsFilename = "cqshowdetails.talsalix";

		public static readonly string StudioDataPath = TalsaLixDataPath + "\\cqs";
		public static readonly string StudioExportPath = StudioDataPath + "\\tmp";
		public static string StudioProjectDataPath = StudioDataPath + "\\projects";
     
		/// <summary>
		/// Both defaults are in milliseconds, which gives two seconds on either side.
		/// </summary>
		static public readonly int DEFAULT_EARLY_THRESHOLD = 2000;
		static public readonly int DEFAULT_LATE_THRESHOLD = 2000;
		/// <summary>
		/// Mutable, unlike the defaults above; zero is their value until something assigns them.
		/// </summary>
		static public int CURRENT_SHOW_EARLY_THRESHOLD = 0;
		static public int CURRENT_SHOW_LATE_THRESHOLD = 0;

		static public readonly int MINIMUM_CHECKPOINT_RESET_TIME = 20000;  // will not restart if ,time since last timer is less than this (20 seconds)
		static public readonly int STUDIO_STANDBY_THRESHOLD = 20000;
		/// <summary>
		/// Mutable, unlike the other studio thresholds, so it can be tuned at run time.
		/// </summary>
		static public int STUDIO_CUE_CORRELATION_THRESHOLD = 300;

		// delays rendition of standby flash timer
		static public readonly int STANDBY_TIMER_DELAY = 500;
		/// <summary>
		/// A number of flashes, not a time, unlike the delays around it.
		/// </summary>
		static public readonly int STANDBY_FLASH_COUNT = 3;

		static public readonly int GO_TIMER_DELAY = 500;
		static public readonly int CORPORATE_GO_TIMER_DELAY = 500;

		public static readonly string TalsaLixDownloadURL = "https://downloads.example/cqshowdir/";
		
		public static bool interactive = true;

		public static readonly double INITIAL_FOH_VOLUME = 0.7;
		public static readonly double INITIAL_STAGE_VOLUME = 0.7;
		public static readonly double INITIAL_OPERATORS_VOLUME = 0.7;
		public static readonly double INITIAL_DSM_VOLUME = 0.7;
		
		public static readonly long STUDIO_LARGE_VIDEO_WARNING_TRIGGER = 700000000; // 700Megabytes
		

		// condition colours for event grid entries
		public static readonly Uri Grid_Image_Standby = new Uri("pack://application:,,,/TalsaLixResources;component/Images/redDot.png");      // stand-by overrides other colours
		/// <summary>
		/// Pack URIs resolve against the TalsaLixResources assembly, so these images must be built
		/// into that assembly as resources.
		/// </summary>
		public static readonly Uri Grid_Image_Seq_Start = new Uri("pack://application:,,,/TalsaLixResources;component/Images/seqStart.png");    // sequence start

		public static readonly Uri Grid_Image_Seq_End = new Uri("pack://application:,,,/TalsaLixResources;component/Images/seqEnd.png");        // sequence end
		public static readonly Uri Grid_Image_Single_Cue = new Uri("pack://application:,,,/TalsaLixResources;component/Images/seqStartAndEnd.png");      // single cue sequence
		public static readonly Uri Grid_Image_Cue = new Uri("pack://application:,,,/TalsaLixResources;component/Images/line.png");         // cue - no one waiting to be cued
		public static readonly Uri Grid_Image_Stop = new Uri("pack://application:,,,/TalsaLixResources;component/Images/stop_icon.png");       // stop - same as cue, but displayed by grid as play, pause or stop button
		public static readonly Uri Grid_Image_Start = new Uri("pack://application:,,,/TalsaLixResources;component/Images/start_icon.png");     // start - run, play or start button

		/// <summary>
		/// Depends on AssemblyDirectory being initialised first, which holds because that field is
		/// declared above.
		/// </summary>
		public static readonly string PATH_TO_DEFAULT_SHOW_ICON = AssemblyDirectory+"\\Images\\DefaultShowIcon.png";
		public static readonly string STUDIO_DEFAULT_SHOW_ICON = @"pack://application:,,,/TalsaLixResources;component/Images/DefaultShowIcon.png";
		/// <summary>
		/// Constructed from the string just above; swapping their order would pass null to the Uri
		/// constructor and make type initialisation fail.
		/// </summary>
		public static readonly Uri STUDIO_DEFAULT_SHOW_ICON_URL = new Uri(STUDIO_DEFAULT_SHOW_ICON);

	}
}
