using System;
using System.Collections.Generic;
using System.Windows.Input;

namespace MiroVia {
    class PlayerKeyboardHandler {
        private static readonly int KEY_REPEAT_THRESHOLD = 800;

        private Dictionary<Key, bool> keyStates;

        private Key lastKeyPressed = Key.U;
        private DateTime lastKeyTime;

        public PlayerKeyboardHandler () {
            keyStates = new Dictionary<Key, bool>();
            keyStates.Add(Key.A, false);
            keyStates.Add(Key.S, false);
            keyStates.Add(Key.D, false);
            keyStates.Add(Key.F, false);
            keyStates.Add(Key.G, false);
            keyStates.Add(Key.H, false);
            keyStates.Add(Key.J, false);
            keyStates.Add(Key.K, false);
            keyStates.Add(Key.L, false);
            keyStates.Add(Key.Oem1, false);
            keyStates.Add(Key.Q, false);
            keyStates.Add(Key.W, false);
            keyStates.Add(Key.E, false);
            keyStates.Add(Key.R, false);
            keyStates.Add(Key.T, false);
            keyStates.Add(Key.Y, false);
            keyStates.Add(Key.U, false);
            keyStates.Add(Key.I, false);
            keyStates.Add(Key.O, false);
            keyStates.Add(Key.P, false);
        }
        public virtual void HandleKeyUp (KeyEventArgs e) {
            if (keyStates.ContainsKey(e.Key)) {
                keyStates[e.Key] = false;
            }
        }

        public void Reset () {
            keyStates[Key.Q] = false;
            keyStates[Key.W] = false;
            keyStates[Key.E] = false;
            keyStates[Key.R] = false;
            keyStates[Key.T] = false;
            keyStates[Key.Y] = false;
            keyStates[Key.U] = false;
            keyStates[Key.I] = false;
            keyStates[Key.O] = false;
            keyStates[Key.P] = false;
            keyStates[Key.A] = false;
            keyStates[Key.S] = false;
            keyStates[Key.D] = false;
            keyStates[Key.F] = false;
            keyStates[Key.G] = false;
            keyStates[Key.H] = false;
            keyStates[Key.J] = false;
            keyStates[Key.K] = false;
            keyStates[Key.L] = false;
            keyStates[Key.Oem1] = false;
        }

        public Key HandleKeyPress (KeyEventArgs e) {
            if (e.IsRepeat) {
                return Key.None;
            }
            if (!keyStates.ContainsKey(e.Key)) {
                return Key.None; ;
            }
            if (keyStates[e.Key]) {
                return Key.None;
            }
            keyStates[e.Key] = true;

            // IgnoreRepeats is not working, so...this code will attempt to delay any repeated keys
            DateTime now = DateTime.UtcNow;
            if (e.Key == lastKeyPressed) {
                if (now.Subtract(lastKeyTime).TotalMilliseconds < KEY_REPEAT_THRESHOLD) {
                    return Key.None;
                } 
            }
            lastKeyPressed = e.Key;
            lastKeyTime = now;
            return e.Key;
        }


    }
}
