/*
 * Shows a show's event list in a WPF DataGrid and passes the user's grid actions on to an
 * EditorController. CueGridInit must run before any selection or menu handler fires, because those
 * handlers read CurrentShow and call Controller. The OperatorMode setter enables the grid only
 * when the operator is stopped. A new selection first sets up the selected row's sequence
 * drop-down menu and then tells the controller. Each context-menu click hands the currently
 * selected event to the matching controller handler.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Collections.ObjectModel;

using WelraRo;
using WelraRo.Cues;

namespace CallQEditor
{
    public partial class EditorCueGrid : UserControl
    {
        CQShow CurrentShow;
        /// <summary>
        /// Backing flag for IsActive, whose setter writes the same value to IsEnabled so the two
        /// stay in step.
        /// </summary>
        bool active = true;
        public bool IsActive { get { return active; } set { active = value; this.IsEnabled = value; } }

        public EditorCueGrid()
        {
	    InitializeComponent();
	    // The grid starts enabled, and OperatorMode changes this later.
	    IsActive = true;
        }

        EditorController Controller;
        /// <summary>
        /// Binds the grid to the show's event collection, so Events and every handler depend on
        /// this call having been made.
        /// </summary>
        public void CueGridInit(CQShow show, EditorController controller)
        {
	    CurrentShow = show;
    	    Controller = controller;
	    CueGrid.ItemsSource = Events;
        }

        public CQOperatorMode OperatorMode
        {
            set
            {
                // Only STOPPED enables the grid; RECORDING, PLAYBACK and both paused modes disable
                // it, and RECORDING also clears the selection first. Any other value leaves
                // IsActive as it was, but Refresh still runs.
                switch (value)
                {
                    case CQOperatorMode.RECORDING:                        
                        DeselectAll();
                        IsActive = false;
                        break;

                    case CQOperatorMode.PLAYBACK:
                        IsActive = false;
                        break;

                    case CQOperatorMode.PAUSED_PLAYBACK:
                        IsActive = false;
                        break;

                    case CQOperatorMode.PAUSED_RECORD:
                        IsActive = false;
                        break;

                    case CQOperatorMode.STOPPED:
                        IsActive = true;
                        break;
                }

                Refresh();
            }
        }

        /// <summary>
        /// Throws a NullReferenceException if read before CueGridInit has set CurrentShow.
        /// </summary>
        ObservableCollection<CQEvent> Events { get => CurrentShow.Events; }

        private void DataGrid_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // e.Delta / 3 is integer division, so a wheel step with Delta 120 moves the offset up
            // by 40, and Delta -120 moves it down by 40.
            CueGridScroller.ScrollToVerticalOffset(CueGridScroller.VerticalOffset - e.Delta / 3);
        }
        public DataGrid CueDataGrid {  get { return CueGrid; } }
        public int SelectedRowIndex { get { return CueGrid.SelectedIndex; } }
        /// <summary>
        /// Maps the selected row index to an event through CurrentShow.GetEvent, which assumes the
        /// row order matches the show's event order. An index of -1, meaning no selection, gives
        /// null.
        /// </summary>
        public CQEvent SelectedEvent { get {
                if (SelectedRowIndex == -1) { return null; }
                return CurrentShow.GetEvent(SelectedRowIndex);
            }
        }

        public void DeselectAll() { CueGrid.SelectedItem = null; }

        public void SelectEvent(CQEvent evt) { CueGrid.SelectedItem = evt; }

        private void CueGridDoubleClick(object sender, MouseButtonEventArgs e)
        {

        }

        private void CueGridSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Changes while the grid is disabled, and changes that only remove items (such as
            // DeselectAll), never reach the controller.
            if (!IsActive) { return; }
            if (e.AddedItems.Count == 0) { return; }
           
            SetSequenceMenuOptions(SelectedEvent);
            
            Controller.HandleCueGridSelectionChanged();


        }
        public void UnselectAll() { CueGrid.UnselectAll(); }

        /// <summary>
        /// Finds the drop-down in column 6 of the event's row and shows or hides its edit, delete,
        /// insert-before and insert-after items according to the event's kind. If any piece is
        /// missing, for example a row that has not been generated (ContainerFromIndex returns
        /// null), it returns without changing anything.
        /// </summary>
        public void SetSequenceMenuOptions(CQEvent evt)
        {
            if (evt == null) { return; }
            var selectedIndex = CurrentShow.Events.IndexOf(evt);
            if (selectedIndex == -1) { return; }

            // True when GetEvent yields null for the following index or the next event is a STOP.
            // For example, a single cue directly before a STOP gets no Delete item.
            bool nextIsStandby = false;
            int nextIndex = selectedIndex + 1;
            CQEvent nextEvent = CurrentShow.GetEvent(nextIndex);
            if (nextEvent == null) { nextIsStandby = true; }
            else
            {
                if (nextEvent.EventType == CQEventType.STOP) { nextIsStandby = true; }
            }
                


            // Depends on the DataGrid's row containers being generated in the same order as
            // CurrentShow.Events.
            DataGridRow row = (DataGridRow)CueGrid.ItemContainerGenerator.ContainerFromIndex(selectedIndex);
            if (row == null) { return; }
            var cell = CueGrid.Columns[6].GetCellContent(row).Parent as DataGridCell;
            if (cell == null) { return; }

            var content = cell.Content;
            if (content == null) { return; }
            if(!(content is ContentPresenter)) { return; }
            ContentPresenter presenter = content as ContentPresenter;
            DataTemplate dataTemplate = presenter.ContentTemplate;
            if (dataTemplate == null) { return; }
            // FindName needs the presenter as the templated parent to locate the named button
            // inside the cell template.
            EditorDropDownButton seqDropDown = dataTemplate.FindName("SeqDropDown", presenter) as EditorDropDownButton;
            if (seqDropDown == null) { return; }

            var contextMenu = seqDropDown.DropDown;
            if (contextMenu == null) { return; }
            // The menu must hold exactly four items in the order edit, delete, insert before,
            // insert after; any other menu is left untouched.
            if (contextMenu.Items.Count != 4) { return; }
            var editItem = contextMenu.Items[0] as MenuItem;
            var deleteItem = contextMenu.Items[1] as MenuItem;
            var insertBeforeItem = contextMenu.Items[2] as MenuItem;
            var insertAfterItem = contextMenu.Items[3] as MenuItem;


            // Standby events have no edit-options.
            if (evt.EventType == CQEventType.STOP)
            {
                editItem.Visibility = Visibility.Visible;
                deleteItem.Visibility = Visibility.Collapsed;
                insertBeforeItem.Visibility = Visibility.Collapsed;
                insertAfterItem.Visibility = Visibility.Collapsed;
                // Each branch closes the menu after setting the items, and the branches are tested
                // in order, so an event matching several flags takes the first match.
                contextMenu.IsOpen = false;
                return;
            }


            // Cues have no edit-options (for now)
            if (evt.EventType == CQEventType.CHECKPOINT)
            {
                editItem.Visibility = Visibility.Collapsed;
                deleteItem.Visibility = Visibility.Collapsed;
                insertBeforeItem.Visibility = Visibility.Collapsed;
                insertAfterItem.Visibility = Visibility.Collapsed;
                contextMenu.IsOpen = false;
                return;
            }

            // Single events (not a sequence)
            if(evt.IsSingleCue)
            {
                // A single cue offers edit, plus delete unless the next event is a standby.
                insertBeforeItem.Visibility = Visibility.Collapsed;
                insertAfterItem.Visibility = Visibility.Collapsed;

                editItem.Visibility = Visibility.Visible;


                deleteItem.Visibility = nextIsStandby ? Visibility.Collapsed : Visibility.Visible;
                contextMenu.IsOpen = false;
                return;
            }

            if (evt.IsSequenceStart)
            {
                // A sequence start offers edit and insert after.
                editItem.Visibility = Visibility.Visible;
                deleteItem.Visibility = Visibility.Collapsed;
                insertBeforeItem.Visibility = Visibility.Collapsed;
                insertAfterItem.Visibility = Visibility.Visible;
                contextMenu.IsOpen = false;
                return;
            }

            if (evt.IsSequenceEnd)
            {
                editItem.Visibility = Visibility.Collapsed;
                // A sequence end offers insert before, plus delete unless the next event is a
                // standby.
                deleteItem.Visibility = nextIsStandby ? Visibility.Collapsed : Visibility.Visible;
                insertBeforeItem.Visibility = Visibility.Visible;
                insertAfterItem.Visibility = Visibility.Collapsed;
                contextMenu.IsOpen = false;
                return;
            }

            if(evt.IsSimpleCue)
            {
                // For IsSimpleCue, only the two insert items are shown.
                editItem.Visibility = Visibility.Collapsed;
                deleteItem.Visibility = Visibility.Collapsed;
                insertBeforeItem.Visibility = Visibility.Visible;
                insertAfterItem.Visibility = Visibility.Visible;
                contextMenu.IsOpen = false;
                return;
            }
        }
        // ITEMS DATA GRID CONTEXT MENU
        private void CueGridItemEditClick(object sender, RoutedEventArgs e)
        {
            if(SelectedEvent == null) { return; }

            // Exceptions from the edit handler are logged through CQLogger; the other menu
            // handlers let exceptions propagate.
            try
            {
                Controller.HandleCueGridItemEdit(SelectedEvent);
            }
            catch (Exception exc) { CQLogger.ApplicationException(exc); }
        }


        private void CueGridItemDeleteClick(object sender, RoutedEventArgs e)
        {
            if (SelectedEvent == null) { return; }
            Controller.HandleCueGridItemDelete(SelectedEvent);
        }
        private void CueGridItemInsertBeforeClick(object sender, RoutedEventArgs e)
        {
            if (SelectedEvent == null) { return; }
            Controller.HandleCueGridItemInsertBefore(SelectedEvent);
        }
        private void CueGridItemInsertAfterClick(object sender, RoutedEventArgs e)
        {
            if (SelectedEvent == null) { return; }
            Controller.HandleCueGridItemInsertAfter(SelectedEvent);
        }
        private void SeqStartBtnClick(object sender, RoutedEventArgs e)
        {
            // Takes the event from the clicked button's DataContext rather than from the grid
            // selection.
            if (!(e.Source is Button)) { return; }
            Button button = e.Source as Button;
            if (!(button.DataContext is CQEvent)) { return;  }
            CQEvent evt = button.DataContext as CQEvent;

            Controller.DisplayStandbyDetails(evt);
        }

        private void CueGridItemMergePreviousClick(object sender, RoutedEventArgs e)
        {
            if (SelectedEvent == null) { return; }
            // Merging with the previous sequence only applies to a sequence start, and merging
            // with the next only to a sequence end; any other event is ignored.
            if (!SelectedEvent.IsSequenceStart) { return; }
            Controller.HandleSeqMergePrevious(SelectedEvent);
        }
        private void CueGridItemMergeNextClick(object sender, RoutedEventArgs e)
        {

            if (SelectedEvent == null) { return; }
            if (!SelectedEvent.IsSequenceEnd) { return; }
            Controller.HandleSeqMergeNext(SelectedEvent);
        }

        private void CueGridItemSplitBeforeClick(object sender, RoutedEventArgs e)
        {
            if (SelectedEvent == null) { return; }
            Controller.HandleSeqSplitBefore(SelectedEvent);
        }
        private void CueGridItemSplitAfterClick(object sender, RoutedEventArgs e)
        {
            if (SelectedEvent == null) { return; }
            Controller.HandleSeqSplitAfter(SelectedEvent);
        }

        // PUBLIC
        public void Refresh()
        {
            CueGrid.Items.Refresh();
        }

        /// <summary>
        /// Refreshes the items and scrolls the last one into view. An empty grid is refreshed and
        /// then left as it is.
        /// </summary>
        public void ScrollToEnd()
        {
            Refresh();
            var count = CueGrid.Items.Count;
            CueGrid.Items.Refresh();
            if (count == 0) { return; }
            CueGrid.ScrollIntoView(CueGrid.Items[count - 1]);
        }
        
    }
}
