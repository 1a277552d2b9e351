/*
 * Turns three sliders into volume changes: each slider's change handler passes the new value to
 * its own channel on the handler, when a handler is set. ConfigureInitialLevels detaches the
 * handler while it positions the sliders, so setting them raises no volume change.
 */
using System.Windows;
using System.Windows.Controls;
using WelraRo.Handlers;

namespace MiroVia
{
    /// <summary>
    /// Three volume sliders, each handed to its channel of a CQVolumeControlHandler.
    /// </summary>
    public partial class CQVolumeControls : UserControl
    {
        /// <summary>
        /// Null until SetVolumeControlsHandler is called, and slider changes before then are
        /// dropped.
        /// </summary>
        private CQVolumeControlHandler handler;

        public CQVolumeControls()
        {
            InitializeComponent();
        }

        public void SetVolumeControlsHandler(CQVolumeControlHandler volumeControlHandler)
        {
            handler = volumeControlHandler;
        }

        public void ConfigureChannelLabels(string channel1, string channel2, string channel3)
        {
            Channel1Label.Content = channel1;
            Channel2Label.Content = channel2;
            Channel3Label.Content = channel3;
        }

        // Sets the sliders without handing the levels on: the players start at their own initial levels.
        public void ConfigureInitialLevels(double channel1, double channel2, double channel3)
        {
            CQVolumeControlHandler volumeControlHandler = handler;
            // Setting a slider's Value fires ValueChanged, so without clearing the handler each
            // initial level would be sent on as a change.
            handler = null;
            Channel1Slider.Value = channel1;
            Channel2Slider.Value = channel2;
            Channel3Slider.Value = channel3;
            // Restored afterwards so that later moves by the user reach the handler again.
            handler = volumeControlHandler;
        }

        private void Channel1_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (handler != null) handler.channel1VolumeChanged(e.NewValue);
        }

        private void Channel2_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (handler != null) handler.channel2VolumeChanged(e.NewValue);
        }

        private void Channel3_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (handler != null) handler.channel3VolumeChanged(e.NewValue);
        }
    }
}
