/*
 * Keeps cue-light configurations in a list sorted by channel, with at most one entry per channel.
 * It fills that list from every cueLightConfig element of a show document, writes it back as a
 * cueLightsConfiguration element in the same order, and compares lights by channel. Each addition
 * from XML goes through AddCueLightConfig, which keeps the order, so a later element for a channel
 * replaces an earlier one.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using WelraRo.Components;

namespace WelraRo
{
    // The show's cue-light table: one CueLightConfig per configured channel.

    public class CQShowCueLightsConfig
    {
        public CQShowCueLightsConfig()
        {
            CueLightConfigs = new List<CueLightConfig>();
        }

        public CQShowCueLightsConfig(XmlDocument xmlDoc)
        {
            CueLightConfigs = new List<CueLightConfig>();

            if (xmlDoc == null)
            {
                return; // empty, unmodified Show Document
            }

            // GetElementsByTagName searches the whole document, not one parent element.
            foreach (XmlNode node in xmlDoc.GetElementsByTagName("cueLightConfig"))
            {
                AddCueLightConfig(new CueLightConfig(node));
            }
        }

        public List<CueLightConfig> CueLightConfigs { get; private set; }

        // Adds the config, replacing any config already held for its channel, in channel order.

        public void AddCueLightConfig(CueLightConfig config)
        {
            CueLightConfigs.RemoveAll(c => c.ChannelNumber == config.ChannelNumber);
            // Example: with channels 1, 3, 5, a new 4 gets index 2 and the list becomes 1, 3, 4,
            // 5; when no channel is higher, -1 means append at the end.
            int i = CueLightConfigs.FindIndex(c => c.ChannelNumber > config.ChannelNumber);
            CueLightConfigs.Insert(i < 0 ? CueLightConfigs.Count : i, config);
        }

        // True when cue light a comes after cue light b in channel order.

        public bool IsAfter(string a, string b)
        {
            CueLightConfig configA = GetCueLightConfig(a);
            CueLightConfig configB = GetCueLightConfig(b);
            if (configA == null || configB == null)
            {
                return false;
            }
            return configA.ChannelNumber > configB.ChannelNumber;
        }

        private CueLightConfig GetCueLightConfig(string name)
        {
            // A cue-light name match wins over an operator name match; no match gives null, which
            // makes IsAfter return false.
            return CueLightConfigs.Find(c => c.CueLightName == name) ?? CueLightConfigs.Find(c => c.OperatorName == name);
        }

        public XmlNode GetXmlNode(XmlDocument xmlDoc)
        {
            XmlNode cueLightsConfigNode = xmlDoc.CreateElement("cueLightsConfiguration");
            foreach (CueLightConfig config in CueLightConfigs)
            {
                cueLightsConfigNode.AppendChild(config.GetXmlNode(xmlDoc));
            }
            return cueLightsConfigNode;
        }

        public CQShowCueLightsConfig Clone()
        {
            CQShowCueLightsConfig clone = new CQShowCueLightsConfig();
            foreach (CueLightConfig config in CueLightConfigs)
            {
                // Copies entries in their existing order, so the clone stays sorted without
                // re-inserting.
                clone.CueLightConfigs.Add(config.Clone());
            }
            return clone;
        }
    }
}
