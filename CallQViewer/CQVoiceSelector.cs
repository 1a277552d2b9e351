/*
 * Picks an installed speech voice for a two-letter language code and maps the codes it knows to
 * English language names for messages.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Speech.Synthesis;

namespace CallQViewer
{
    class CQVoiceSelector
    {
        string language;
        Dictionary<string, string> langCodes = new Dictionary<string, string>
        {
            {"en", "English"},
            {"es", "Spanish"}
        };


        public CQVoiceSelector(string language)
        {
            this.language = language;
        }

        
        /// <summary>
        /// The lookup is case-sensitive, and a null or unknown code returns null.
        /// </summary>
        public string GetLanguageName(string langCode) {
            if (langCode == null) {
                return null;
            }
            if (langCodes.ContainsKey(langCode)) {
                return (langCodes[langCode]);
            } else { 
                return (null);
            }
        }

        // Returns null if no voice is found
        public string SelectVoice () {
            // Codes missing from langCodes return null before any synthesizer is created.
            if (GetLanguageName(language) == null) {
                return null;
            }

            using SpeechSynthesizer speechSynth = new SpeechSynthesizer();

            // Choose a female voice wiith a preference for language
            speechSynth.SelectVoiceByHints(
                VoiceGender.Female,
                VoiceAge.Adult,
                0,
                new CultureInfo(language));

            // Hints are only preferences, so the selected voice may belong to another culture. A
            // voice is accepted only when its two-letter language matches, trying an adult female
            // voice first and then an adult male one.
            VoiceInfo voice = speechSynth.Voice;
            if (voice.Culture.TwoLetterISOLanguageName.Equals(language))
            {
                return voice.Name;
            }

            // Choos  a male voice wiith a preference for language
            speechSynth.SelectVoiceByHints(
                VoiceGender.Male,
                VoiceAge.Adult,
                0,
                new CultureInfo(language));

            VoiceInfo maleVoice = speechSynth.Voice;
            if (maleVoice.Culture.TwoLetterISOLanguageName.Equals(language))
            {
                return maleVoice.Name;
            }
            // Null leads the show caller to warn and keep the default voice.
            return null;
        }
    }
}
