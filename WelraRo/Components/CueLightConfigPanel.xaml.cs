/*
 * Holds ten fixed cue-light editor rows, channels "01" to "10", and gathers them into a
 * CQShowCueLightsConfig or spreads one back out. The getter adds only the rows with a name. The
 * setter fills rows by each config's CueLightNumber and locks their names.
 */
using System.Windows;
using System.Windows.Controls;
using WelraRo.Operators;

namespace WelraRo.Components
{
    /// <summary>
    /// Interaction logic for CueLightConfigPanel.xaml
    /// </summary>
    public partial class CueLightConfigPanel : UserControl
    {
        /// <summary>
        /// Index i holds the row for channel i+1, so index 0 is "01". The constructor fills this
        /// array in the same order as the channel numbers.
        /// </summary>
        private CueLightConfigControl[] configControls = new CueLightConfigControl[10];

        public CueLightConfigPanel()
        {
            CQLogger.Debug("==> CueLightConfigPanel 1", CQLogger.CueLights);
            InitializeComponent();

            // Each row stamps its channel string into the CueLightConfig it builds.
            cueLightConfig01.ChannelNumber = "01";
            cueLightConfig02.ChannelNumber = "02";
            cueLightConfig03.ChannelNumber = "03";
            cueLightConfig04.ChannelNumber = "04";
            cueLightConfig05.ChannelNumber = "05";
            cueLightConfig06.ChannelNumber = "06";
            cueLightConfig07.ChannelNumber = "07";
            cueLightConfig08.ChannelNumber = "08";
            cueLightConfig09.ChannelNumber = "09";
            cueLightConfig10.ChannelNumber = "10";

            configControls[0] = cueLightConfig01;
            configControls[1] = cueLightConfig02;
            configControls[2] = cueLightConfig03;
            configControls[3] = cueLightConfig04;
            configControls[4] = cueLightConfig05;
            configControls[5] = cueLightConfig06;
            configControls[6] = cueLightConfig07;
            configControls[7] = cueLightConfig08;
            configControls[8] = cueLightConfig09;
            configControls[9] = cueLightConfig10;
        }

        public CQShowCueLightsConfig CueLightsConfig
        {
            get
            {
                CQShowCueLightsConfig newList = new CQShowCueLightsConfig();
                // The loop bound of 10 matches the array length. Each row's getter runs twice here
                // and builds a new object each time, and the second object is the one added.
                for (int i = 0; i < 10; i++)
                {
                    if (configControls[i].CueLightConfig != null)
                    {
                        newList.AddCueLightConfig(configControls[i].CueLightConfig);
                    }
                }
                return newList;
            }
            set
            {
                // CueLightNumber is used directly as the array index, so it must lie between 0 and
                // 9 or an IndexOutOfRangeException is thrown. Rows not listed keep their current
                // fields and stay editable.
                foreach (CueLightConfig clc in value.CueLightConfigs)
                {
                    configControls[clc.CueLightNumber].CueLightConfig = clc;
                    configControls[clc.CueLightNumber].SetNonModifiable();
                }
            }
        }
    }
}
