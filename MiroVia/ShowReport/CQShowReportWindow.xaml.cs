/*
 * Shows a generated HTML show report in a browser control and lets the user print it or save it as
 * an .html file. The HTML is built once in the constructor, and the same string is both displayed
 * and written to disk. Closing the window, whether by the close button or otherwise, goes through
 * a confirmation dialog. The dialog's wording depends on whether print or save was clicked, and
 * the close is cancelled unless the user confirms.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;
using WelraRo;
using WelraRo.Dialogs;

namespace MiroVia.ShowReport {
    public partial class CQShowReportWindow : Window {

        // The report text
        private string ShowReportText;

        // What did they do
        bool PrintClicked;
        /// <summary>
        /// These flags are set when the buttons are clicked, before the dialog or print runs.
        /// Saving therefore counts even if the save dialog is cancelled.
        /// </summary>
        bool SaveClicked;

        // Modal Dialog Configs
        private CQModalDialogConfig printOrSaveDialogConfig;
        /// <summary>
        /// Both dialogs are built once in the constructor and reused on every close attempt.
        /// </summary>
        private CQModalDialogConfig exitWithoutSavingDialogConfig;

        // Report Data
        private CQShowReportData data;

        /// <summary>
        /// The Closing handler is attached here, so every close, including one from BtnClose_Click,
        /// asks for confirmation.
        /// </summary>
        public CQShowReportWindow (CQShowReportData data) {
            InitializeComponent();
            this.data = data;
            Closing += OnWindowClosing;
            CQShowReportGenerator gen = new CQShowReportGenerator(data);
            ShowReportText = gen.HtmlString;
            printOrSaveDialogConfig = new CQModalDialogConfig(this, "Exit Show Report",null, "Have you printed and/or saved your show report ?", "Return To Show Report", "Exit");
            exitWithoutSavingDialogConfig = new CQModalDialogConfig(this, "Exit Show Report", null, "You have not printed or saved your show report.\nAre you sure you want to exit?", "Return To Show Report", "Exit");
        }

        /// <summary>
        /// The choice of dialog depends only on the two click flags.
        /// </summary>
        public void OnWindowClosing (object sender, CancelEventArgs e) {
            if (!PrintClicked && !SaveClicked) {
                CloseWindowUnsaved(e);
            } else {
                CloseWindowSaved(e);
            }
        }

        /// <summary>
        /// A CloseOption of true lets the close go ahead. Otherwise setting e.Cancel keeps the
        /// window open.
        /// </summary>
        private void CloseWindowUnsaved (CancelEventArgs e) {
            CQModalDialog exitDialog = new CQModalDialog(exitWithoutSavingDialogConfig);
            exitDialog.ShowDialog();
            if (exitDialog.CloseOption) {
                return;
            }
            e.Cancel = true;
        }

        private void CloseWindowSaved (CancelEventArgs e) {
            CQModalDialog exitDialog = new CQModalDialog(printOrSaveDialogConfig);
            exitDialog.ShowDialog();
            if (exitDialog.CloseOption) {
                return;
            }
            e.Cancel = true;
        }

        private void HtmlBrowserLoaded (object sender, EventArgs e) {
            htmlBrowser.NavigateToString(ShowReportText);
        }

        private void BtnPrint_Click (object sender, RoutedEventArgs e) {
            PrintClicked = true;
            PrintShowReport();
        }

        /// <summary>
        /// The browser's document is late-bound through dynamic, and its Print command is run with
        /// the UI shown.
        /// </summary>
        private void PrintShowReport () {
            dynamic document = htmlBrowser.Document;
            document.execCommand("Print", true, null);
        }

        private void BtnSave_Click (object sender, RoutedEventArgs e) {
            SaveClicked = true;
            SaveShowReport();
        }

        /// <summary>
        /// The suggested name is built from the show name, for example "Hamlet-ShowReport.html".
        /// The file is written only if the user confirms the dialog, and an existing file is
        /// overwritten.
        /// </summary>
        private void SaveShowReport () {
            var saveFileDialog = new SaveFileDialog();
            saveFileDialog.DefaultExt = "html";
            saveFileDialog.FileName = data.Show.ShowName + "-ShowReport.html";
            saveFileDialog.Filter = "Html Files|*.html";
            if (saveFileDialog.ShowDialog() == true) {
                File.WriteAllText(saveFileDialog.FileName, ShowReportText);
            }
        }

        private void BtnClose_Click (object sender, RoutedEventArgs e) {
            this.Close();
            
        }

    }
}
