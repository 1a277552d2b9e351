using WelraRo;
using System;
using System.IO;

namespace MelbeNix
{
	/// <summary>
	/// Models a show definition for a show imported into CallQ Trainer
	/// </summary>
	public class TrainerImportedShowDef : CQShowDef
	{
		/// <summary>
		/// The show name also names the install directory.
		/// </summary>
		public TrainerImportedShowDef(string showName)
		{
			ShowName = showName;
			InstallDirectory = showName;
		}

		/// <summary>
		/// Create a show definition based on a CallQ Studio show
		/// </summary>
		/// <param name="info"></param>
		public TrainerImportedShowDef(CQShowInfo info)
		{
			ShowName = info.ShowName;
			InstallDirectory = ShowName;
			ShowDescription = info.ShowDescription ?? "";
			// For imported shows this field holds the author and the update date, not a running
			// time.
			ShowRunningTime = "Created by " + info.ShowUpdatedBy  + " " + info.ShowUpdatedDate;
		}

		/// <summary>
		/// Determines from file presence if show is installed
		/// </summary>
		override
		public bool IsInstalled
		{
			// Paths are built from ShowName rather than InstallDirectory; both constructors set
			// them the same.
			get { return File.Exists(CQGlobals.TrainerImportedShowsDataPath + @"\"+ ShowName + @"\" + CQGlobals.ShowFilename); }
		}

		/// <summary>
		/// Provides the installed directory for this show
		/// </summary>
		override
		public String PathToShowData
		{
			get { return CQGlobals.TrainerImportedShowsDataPath + @"\"+ ShowName; }
		}

		/// <summary>
		/// Provides the file path for this show's thumnail
		/// </summary>
		override
		public String PathToThumbnail
		{
			// Unlike trainer shows, the thumbnail is a file in the show's own directory.
			get { return CQGlobals.TrainerImportedShowsDataPath + @"\" + ShowName + @"\" + CQGlobals.ShowThumbnailFilename; }
		}

		/// <summary>
		/// Imported shows are TrainerImported type 
		/// </summary>
		override
		public CQShowType ShowType
		{
			get { return CQShowType.TRAINER_IMPORTED_SHOW; }
		}

		override
		public bool IsValid
		{
			// Imported shows are always valid; no files are checked.
			get { return true; }
		}

		override
		public string ShowStatus
		{
			get { return "Imported from CallQ Studio"; }
		}

		override
		public string ShowSource
		{
			get { return "Imported from CallQ Studio"; }
		}
	}
}
