/*
 * Turns cue data into the phrases the show caller speaks. The phrases are in Spanish when the
 * language code is exactly "es" and in English otherwise. Cue light and operator names are
 * uppercased and looked up in the chosen phrase table; a name that is not found is spoken as
 * written. Each name is then joined with its cue numbers and the standby, through, and, go or
 * thank-you word for the language. The language is fixed at construction, so one instance serves
 * one language.
 */
using WelraRo.Cues;
using System.Collections.Generic;

namespace CallQViewer
{
    class CQOperatorSpeech
    {
        /// <summary>
        /// Keys are uppercase, so a name such as "lx" or "Lx" still finds "El Ex".
        /// </summary>
        Dictionary<string, string> englishSpeechDictionary = new Dictionary<string, string>()
        {
            {"LX","El Ex"},
            {"SQ","Sound Cue"},
            {"SND","Sound Cue"},
            {"SL","Stage Left"},
            {"SR","Stage Right"},
            {"VID","Video"},
            {"FLYS","Flies"},
            {"MD","Em Dee"},
            {"TABS","Tabs"},
            {"FSPOT","Follow Spot"},
            {"HL","House Lights"},
            {"SM","Stage Management"},
            {"MIC","Mike"}
        };

        /// <summary>
        /// Only three names have Spanish phrases, so every other cue light name falls through and
        /// is spoken exactly as written.
        /// </summary>
        Dictionary<string, string> spanishSpeechDictionary = new Dictionary<string, string>()
        {
            {"LX","ele equis "},
            {"SQ","ese q "},
            {"SND","ese q "}
        };

        /// <summary>
        /// Points at one of the two tables above and is set once in the constructor.
        /// </summary>
        readonly Dictionary<string, string> cueLightDictionary;
        string language;

        /// <summary>
        /// The comparison is exact and case-sensitive: "es" selects Spanish, while "ES", "en" or
        /// any other value selects English.
        /// </summary>
        public CQOperatorSpeech(string language)
        {
            this.language = language;
            if (language.Equals("es"))
            {
                cueLightDictionary = spanishSpeechDictionary;
            }
            else
            {
                cueLightDictionary = englishSpeechDictionary;
            }
        }

        string GetStandbyWord()
        {
            if (this.language.Equals("es"))
            {
                return ("Prevenido ");
            }
            else
            {
                return ("Standby ");
            }
        }

        string GetGoWord()
        {
            if (this.language.Equals("es"))
            {
                return ("Va! ");
            }
            else
            {
                return ("Go! ");
            }
        }

        string GetThankYouWord()
        {
            if (this.language.Equals("es"))
            {
                return ("Gracias ");
            }
            else
            {
                return ("Thank You ");
            }
        }

        string GetAndWord()
        {
            if (this.language.Equals("es"))
            {
                return ("Y ");
            }
            else
            {
                return ("AND ");
            }
        }

        string GetThroughWord()
        {
            if (this.language.Equals("es"))
            {
                return ("AL ");
            }
            else
            {
                return ("THRU ");
            }
        }

        public string GetIndividualStandbySpeech(CQStandby standby)
        {
            return GetStandbyWord() + GetStandbyText(standby);
        }


        /// <summary>
        /// Returns null for events that do not start a sequence. Otherwise it builds one phrase
        /// listing every standby, with the and word before the last of two or more. For example,
        /// the English standbys LX 5 and SQ 3 give "Standby El Ex 5 AND Sound Cue 3".
        /// </summary>
        public string GetStandbySpeech(CQEvent evt)
        {
            if (!evt.IsSequenceStart)
            {
                return null;
            }
            string speech = GetStandbyWord();

            int numberOfCues = evt.Standbys.Count;
            int count = 1;
            foreach (CQStandby standby in evt.Standbys)
            {
                if (count > 1)
                {
                    speech += " ";
                }
                // Holds only on the last entry of a list longer than one, so a single standby gets
                // no and word.
                if (count == numberOfCues && numberOfCues > 1)
                {
                    speech += GetAndWord();
                }
                speech += GetStandbyText(standby);
                count++;
            }
            return speech;
        }


        string GetStandbyText(CQStandby standby)
        {
            string speech = "";
            string cueLightName;
            // Falls back to the original, un-uppercased name when the table has no entry.
            if (!cueLightDictionary.TryGetValue(standby.CueLightName.ToUpper(), out cueLightName))
            {
                cueLightName = standby.CueLightName;
            }
            // Equal first and last cues are spoken as one cue number; otherwise they are spoken as
            // a range using the through word.
            if (standby.FirstCue.Equals(standby.LastCue))
            {
                speech = cueLightName + " " + standby.FirstCue;
            }
            else
            {
                speech = cueLightName + " " + standby.FirstCue + " " + GetThroughWord() + " " + standby.LastCue;
            }
            return speech;
        }

        string GetGoText(CQCue cue)
        {
            string speech = "";
            string cueLightName;
            if (!cueLightDictionary.TryGetValue(cue.OperatorName.ToUpper(), out cueLightName))
            {
                cueLightName = cue.OperatorName;
            }
            speech += cueLightName + " " + cue.CueSpeechText;
            return speech;
        }

        /// <summary>
        /// Speaks the operator name, translated when the table knows it, followed by the cue's own
        /// speech text.
        /// </summary>
        public string getSpeechForCue(CQCue cue)
        {
            string cueLightName;
            if (!cueLightDictionary.TryGetValue(cue.OperatorName.ToUpper(), out cueLightName))
            {
                cueLightName = cue.OperatorName;
            }
            string cueText = cue.CueSpeechText;

            return cueLightName + " " + cueText;
        }

        public string getGogoSpeech()
        {
            return GetGoWord();
        }

        public string getThankYouSpeech()
        {
            return GetThankYouWord();
        }
    }
}
