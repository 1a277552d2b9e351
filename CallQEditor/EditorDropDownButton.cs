/*
 * A toggle button that, when clicked, opens its attached ContextMenu just below itself.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

namespace CallQEditor
{
    public class EditorDropDownButton : ToggleButton
    {
        public static readonly DependencyProperty DropDownProperty =
            DependencyProperty.Register("DropDown", typeof(ContextMenu), typeof(EditorDropDownButton), new UIPropertyMetadata(null));

        public EditorDropDownButton()
        {
            // Binding IsChecked to the menu's IsOpen makes the button look pressed exactly while
            // the menu is open and unpressed once it closes.
            var binding = new Binding("DropDown.IsOpen") { Source = this };
            this.SetBinding(IsCheckedProperty, binding);
        }

        public ContextMenu DropDown
        {
            get
            {
                return (ContextMenu)GetValue(DropDownProperty);
            }
            set
            {
                this.SetValue(DropDownProperty, value);
            }
        }

        /// <summary>
        /// The base OnClick is not called, so the button neither toggles itself nor raises Click.
        /// Its checked state comes only from the binding.
        /// </summary>
        protected override void OnClick()
        {
            // if there is a drop down, display it
            if (DropDown != null)
            {
                // place the menu under the button
                DropDown.PlacementTarget = this;
                DropDown.Placement = PlacementMode.Bottom;
                DropDown.IsOpen = true;
            }
        }
    }
}
