/*
 * A ToggleButton that opens its ContextMenu directly below itself when clicked. IsChecked is bound
 * to DropDown.IsOpen, so the button shows as checked while the menu is open and unchecks when the
 * menu closes.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

namespace WelraRo.Components
{
    /* To use: 
     * <components:DropDownButton
     *      Content="Show me!"
     *      Margin="0,2,0,0"
     *      HorizontalAlignment="Center" >
     *       <components:DropDownButton.DropDown>
     *       <ContextMenu>
     *         <MenuItem Header="Item 1" />
     *         <MenuItem Header="Item 2"  />
     *         <MenuItem Header="Item 3"  />
     *       </ContextMenu>
     *     </components:DropDownButton.DropDown>
     *     </components:DropDownButton>
     */
    public class DropDownButton : ToggleButton
    {
        public static readonly DependencyProperty DropDownProperty =
            DependencyProperty.Register("DropDown", typeof(ContextMenu),
                typeof(DropDownButton), new UIPropertyMetadata(null));

        public DropDownButton()
        {
            //for intial state
            Binding b = new Binding("DropDown.IsOpen");
            // Binding to this control means the path DropDown.IsOpen follows whichever ContextMenu
            // is assigned later. While DropDown is null, the binding resolves to nothing.
            b.Source = this;
            SetBinding(IsCheckedProperty, b);
        }

        public ContextMenu DropDown
        {
            get => (ContextMenu)GetValue(DropDownProperty);
            set => SetValue(DropDownProperty, value);
        }

        /// <summary>
        /// base.OnClick is not called, so the button neither toggles itself nor raises Click. Its
        /// checked state comes only from the binding. With no DropDown, a click does nothing.
        /// </summary>
        protected override void OnClick()
        {
            if (DropDown != null)
            {
                DropDown.PlacementTarget = this;
                DropDown.Placement = PlacementMode.Bottom;

                DropDown.IsOpen = true;
            }
        }
    }
}
