/*
 * Turns raw keyboard events into cue actions, with one action per physical press. The top letter
 * row maps to standbys, the home row to GOs, and Z and X control the timer. A press is dropped if
 * it is an OS repeat, an unmapped key, or a key still held from an earlier press. It is also
 * dropped if it is the same key as the last accepted press within the repeat threshold. Key-up
 * clears a key's held flag so it can fire again, and Reset clears every flag at once.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;

namespace WelraRo.Handlers {
    public class CQIntKeyboardHandler {
        /// <summary>
        /// The threshold is in milliseconds. It is compared with the time since the last accepted
        /// press of the same key.
        /// </summary>
        private static readonly int KEY_REPEAT_THRESHOLD = 800;

        /// <summary>
        /// Holds true while a mapped key is held down since its last accepted press. It has the
        /// same 22 keys as keyMap, which the key-press lookup relies on.
        /// </summary>
        private Dictionary<Key, bool> keyStates;

        // top row gives the standbys, the home row the GOs beneath them
        private static readonly Dictionary<Key, CQKey> keyMap = new Dictionary<Key, CQKey> {
            { Key.Q, CQKey.SB01 }, { Key.W, CQKey.SB02 }, { Key.E, CQKey.SB03 }, { Key.R, CQKey.SB04 }, { Key.T, CQKey.SB05 },
            { Key.Y, CQKey.SB06 }, { Key.U, CQKey.SB07 }, { Key.I, CQKey.SB08 }, { Key.O, CQKey.SB09 }, { Key.P, CQKey.SB10 },
            { Key.A, CQKey.GO01 }, { Key.S, CQKey.GO02 }, { Key.D, CQKey.GO03 }, { Key.F, CQKey.GO04 }, { Key.G, CQKey.GO05 },
            { Key.H, CQKey.GO06 }, { Key.J, CQKey.GO07 }, { Key.K, CQKey.GO08 }, { Key.L, CQKey.GO09 }, { Key.Oem1, CQKey.GO10 },
            { Key.Z, CQKey.TIMER_START }, { Key.X, CQKey.TIMER_RESET }
        };

        /// <summary>
        /// lastKeyTime starts at its default, far in the past, so the first press of U is not taken
        /// for a repeat.
        /// </summary>
        private Key lastKeyPressed = Key.U;
        private DateTime lastKeyTime;

        public CQIntKeyboardHandler () {
            keyStates = new Dictionary<Key, bool>();
            keyStates.Add(Key.Z, false);
            keyStates.Add(Key.X, false);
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
        /// <summary>
        /// Keys that are not tracked are ignored.
        /// </summary>
        public virtual void HandleKeyUp (KeyEventArgs e) {
            if (keyStates.ContainsKey(e.Key)) {
                keyStates[e.Key] = false;
            }
        }

        /// <summary>
        /// Only the held flags are cleared. The last key and its time are kept, so the repeat-time
        /// rule still applies to the next press.
        /// </summary>
        public void Reset () {
            keyStates[Key.Z] = false;
            keyStates[Key.X] = false;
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

        public CQKey HandleKeyPress (KeyEventArgs e) {
            if (e.IsRepeat) {
                return CQKey.NONE;
            }
            if (!keyStates.ContainsKey(e.Key)) {
                return CQKey.NONE;
            }
            if (keyStates[e.Key]) {
                return CQKey.NONE;
            }
            // The key is marked held before the time check. A press rejected as too quick still
            // blocks the key until it is released.
            keyStates[e.Key] = true;

            // IgnoreRepeats is not working, so...this code will attempt to delay any repeated keys
            DateTime now = DateTime.UtcNow;
            // For example, pressing A, releasing it and pressing it again 500 ms later returns
            // NONE. A press 900 ms later returns GO01. A different key in between resets the
            // comparison.
            if (e.Key == lastKeyPressed) {
                if (now.Subtract(lastKeyTime).TotalMilliseconds < KEY_REPEAT_THRESHOLD) {
                    return CQKey.NONE;
                } 
            }
            // Only accepted presses update the last key and its time.
            lastKeyPressed = e.Key;
            lastKeyTime = now;
            return keyMap[e.Key];
        }


    }
}
