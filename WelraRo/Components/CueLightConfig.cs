/*
 * Holds one cue light's channel, display name and operator, built either directly or from the
 * attributes of an XML node. GetXmlNode writes the same three attribute names, so a config read
 * from XML can be written back in the same form. The channel is stored as the original string and
 * parsed each time it is read.
 */
using System;
using System.Xml;
namespace WelraRo.Components
{
  public class CueLightConfig
  {

    private string channelNumber;
    public int ChannelNumber
    {
      // Parsed on every read: Convert.ToInt32 gives 0 for a null string and throws FormatException
      // for non-numeric text.
      get { return System.Convert.ToInt32(channelNumber); }
    }
    public int CueLightNumber
    {
      // A zero-based index from the one-based channel, so channel 1 gives 0.
      get { return ChannelNumber - 1; }

    }
    public string CueLightName { get; set; }
    public string OperatorName { get; set; }

    public CueLightConfig(string channelNumber, string cueLightName, string operatorName)
    {
      this.channelNumber = channelNumber;
      this.CueLightName = cueLightName;
      this.OperatorName = operatorName;
    }

    public CueLightConfig(XmlNode configNode)
    {
      // These attribute names must match the ones GetXmlNode writes for a saved config to load
      // again.
      channelNumber = CQXmlUtils.GetAttributeValue(configNode, "channelNumber");
      CueLightName = CQXmlUtils.GetAttributeValue(configNode, "cueLightName");
      OperatorName = CQXmlUtils.GetAttributeValue(configNode, "operatorName");
    }

    public XmlNode GetXmlNode(XmlDocument xmlDoc)
    {
      XmlNode CueLightConfigNode = xmlDoc.CreateElement("cueLightConfig");
      CQXmlUtils.AddAttribute(xmlDoc, CueLightConfigNode, "channelNumber", channelNumber);
      CQXmlUtils.AddAttribute(xmlDoc, CueLightConfigNode, "cueLightName", CueLightName);
      CQXmlUtils.AddAttribute(xmlDoc, CueLightConfigNode, "operatorName", OperatorName);

      return CueLightConfigNode;
    }

    public string DebugString()
    {
      return "CueLightConfig ChNo:" + channelNumber + " CueLightName:" + CueLightName + " OperatorName:" + OperatorName + " ";
    }

    public void LogDebug()
    {
      CQLogger.Debug(this.DebugString(), CQLogger.Data);
    }

    public CueLightConfig Clone()
    {
      // String.Clone returns the same instance, which is fine for immutable strings. A null
      // channel or name throws here, while OperatorName is copied as it is and may be null.
      String newChannelNumber = (String)this.channelNumber.Clone();
      String newCueLightName = (String)this.CueLightName.Clone();
      String newOperatorName = this.OperatorName;

      return new CueLightConfig(newChannelNumber, newCueLightName, newOperatorName);
    }
  }
}
