/*
 * Declares an empty class with only a parameterless constructor.
 */
using WelraRo.Components;
using WelraRo;
using WelraRo.Cues;
using System.Windows;

namespace MiroVia
{
    class PlayerCueingOptions
    { 
        public PlayerCueingOptions() { }



    }
}
