/*
 * A panel of five action tiles for one selected show. Each tile gets a title, a description, a
 * button label, an icon key and a callback, and is placed in a fixed row of OptionGrid. Every
 * callback forwards the show stored by SetShow to the matching method on the hosting menu window.
 * Before any tile is clicked, the host must assign MenuWindow and call SetShow.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using WelraRo;
using WelraRo.Components;
using CallQEditor;
using MiroVia;
using WelraRo.ErrorHandling;
using WelraRo.Dialogs;

namespace CallQStudio
{
    public partial class StudioMenuShowOptions : UserControl
    {
        /// <summary>
        /// Created once in the constructor and never replaced, so each tile keeps its callback for
        /// the life of the control.
        /// </summary>
        private StudioMenuShowOption ShowOptionEdit;
        private StudioMenuShowOption ShowOptionCue;
        private StudioMenuShowOption ShowOptionExport;
        private StudioMenuShowOption ShowOptionDelete;
        private StudioMenuShowOption ShowOptionBackup;

        /// <summary>
        /// Stays null until SetShow is called. The callbacks read it at click time and pass it on
        /// unchanged, so a later SetShow retargets every tile without rebuilding any of them.
        /// </summary>
        private CQShowDef ShowDef;

        /// <summary>
        /// Each callback dereferences this property, so it must be set before a tile can be
        /// clicked; otherwise the click throws a NullReferenceException.
        /// </summary>
        public StudioMenuWindow MenuWindow
        {
            get;
            set;
        }

        public StudioMenuShowOptions()
        {
            // The argument order is title, description, button text, icon key, then the action to
            // run when the tile's button is used.
            ShowOptionEdit = new StudioMenuShowOption(
               "Edit Show",
               "Edit the configuation and cues for this show",
               "Edit",
               "info",
               new Action(EditShow));

            ShowOptionCue = new StudioMenuShowOption(
               "Cue Show",
               "Cue the show using the current configuration",
               "Cue",
               "dsm",
               new Action(CueShow));

            ShowOptionExport = new StudioMenuShowOption(
   "Export Show to CallQ Trainer",
   "Export the show configuration and the video file into a package which can be imported into CallQ Trainer to be cued. " +
    "The package contains all the show configuration, together with the show video file",
   "Export",
   "info",
   new Action(ExportShow));

            ShowOptionDelete = new StudioMenuShowOption(
   "Delete Show",
   "Delete this show from CallQ Studio. The video file which the show references is not deleted. All show configuration and cues are removed and cannot be allowed.",
   "Delete",
   "delete",
   new Action(DeleteShow));

            ShowOptionBackup = new StudioMenuShowOption(
   "Backup Show",
   "Create a backup of this show. This can then be used to recover the show if required. This backup file can also be used to move the show to " +
   " another device which has CallQ Studio installed.",
   "Backup",
   "info",
   new Action(BackupShow));


            // must be done before initialising
            InitializeComponent();

            // The visual order comes from the row index, not from the order of creation: Backup
            // goes in row 3 and Delete in row 4, even though Delete is built first.
            Grid.SetRow(ShowOptionEdit, 0);
            Grid.SetRow(ShowOptionCue, 1);
            Grid.SetRow(ShowOptionExport, 2);

            Grid.SetRow(ShowOptionBackup, 3);
            Grid.SetRow(ShowOptionDelete, 4);

            // OptionGrid is created by InitializeComponent, so these Add calls must come after it
            // or they would hit a null grid.
            OptionGrid.Children.Add(ShowOptionEdit);
            OptionGrid.Children.Add(ShowOptionCue);
            OptionGrid.Children.Add(ShowOptionExport);

            OptionGrid.Children.Add(ShowOptionBackup);
            OptionGrid.Children.Add(ShowOptionDelete);

        }

        /// <summary>
        /// Only stores the reference. Call it again whenever the selection changes; the tiles pick
        /// up the new show on their next click.
        /// </summary>
        public void SetShow(CQShowDef showDef)
        {
            this.ShowDef = showDef;
        }

        /// <summary>
        /// Like the four forwarders below, it hands the show current at click time to the menu
        /// window, which does the work.
        /// </summary>
        void EditShow()
        {
            MenuWindow.EditShow(ShowDef);
        }

        void CueShow()
        {
            MenuWindow.CueShow(ShowDef);
        }

        void ExportShow()
        {
            MenuWindow.ExportShow(ShowDef);
        }

        void DeleteShow()
        {
            MenuWindow.DeleteShow(ShowDef);
        }

        void BackupShow()
        {
            MenuWindow.BackupShow(ShowDef);
        }
    }
}
