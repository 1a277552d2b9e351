/*
 * Helpers for reading and writing XML attributes with defaults, plus a reversible character
 * transform applied to text files and XML documents. Reading an encoded file reads the text, runs
 * the transform and parses the result. Writing serialises with four-space indentation, runs the
 * same transform and writes the output. One function serves both directions because the transform
 * is its own inverse.
 */
using System;
using System.IO;
using System.Xml;
using System.Windows;

namespace WelraRo
{	
	public class CQXmlUtils
	{
		/// <summary>
		/// The attribute is created by xmlDoc, which must be the document that owns node, or Append
		/// throws.
		/// </summary>
		public static void AddAttribute(XmlDocument xmlDoc, XmlNode node, string attributeName, string attributeValue)
		{
			XmlAttribute a = xmlDoc.CreateAttribute(attributeName);
			a.Value = attributeValue;
			node.Attributes.Append(a);
		}
		
		public static string GetAttributeValue(XmlNode node, string attributeName)
		{
			if (node == null) return null;
			if (node.Attributes == null) return null;
			if (node.Attributes[attributeName] != null)
			    return node.Attributes[attributeName].Value;

			return null;
		}
		
		public static bool GetAttributeValueAsBool(XmlNode node, string attributeName, bool defaultValue)
		{
            string str = GetAttributeValue(node, attributeName);
            if (str == null)
                return defaultValue;

            // The comparison ignores case and only "true" counts; "yes" or "1" give false rather
            // than the default.
            return str.ToUpper().Equals("TRUE");			
		}
		
		public static int GetAttributeValueAsInteger(System.Xml.XmlNode node, string attributeName)
		{
			// Unlike the overload below, this does not check node for null, and it returns -1 both
			// for a missing attribute and for an unparsable one.
			if (node.Attributes[attributeName] != null)
			{
				  return convertStringToInteger(node.Attributes[attributeName].Value);
			}
			return -1;
		}
		
		public static int GetAttributeValueAsInteger(System.Xml.XmlNode node, string attributeName, int defaultValue)
		{
			// A present but unparsable value still gives -1 rather than defaultValue; for example,
			// "abc" returns -1.
			if (GetAttributeValue(node, attributeName) != null)
			{
				  return convertStringToInteger(node.Attributes[attributeName].Value);
			}
			return defaultValue;
		}
		
		public static int convertStringToInteger(string str)
		{
			int retValue;
			
			try
			{
			   // Non-numeric text and values outside Int32, such as "3000000000", both fall back
			   // to -1, so a failure cannot be told apart from a stored -1.
			   retValue = Convert.ToInt32(str);
			}
			catch (FormatException)
			{
				return -1;
			}
			catch (OverflowException)
			{
				return -1;
			}
			return retValue;
		}
		
        public static void EncodeDecodeFile(string inFilename, string outFilename)
        {
        	String str = EncodeDecodeString(ReadFileAsString(inFilename));
        	WriteStringToFile(outFilename, str);
        }
        
        public static string ReadEncodedFileAsString(string filename)
		{
			return EncodeDecodeString(File.ReadAllText(filename));
		}
		
		static string ReadFileAsString(string filename)
		{
			return File.ReadAllText(filename);
		}
		
		public static void WriteStringToFile(string filename, string data)
		{
			using (StreamWriter writer = new StreamWriter(filename))
            {
                // Write to the file using StreamWriter class
                writer.Write(data);
            }
		}
		
		/// <summary>
		/// XORs each character at or below 127 with the next key character, cycling through five.
		/// Other characters pass through unchanged but still advance the key, so the key position
		/// always matches the character index. An ASCII character XORed with an ASCII key stays at
		/// or below 127, so a second pass takes the same branch and restores the original: applying
		/// the function twice returns the input.
		/// </summary>
		public static string EncodeDecodeString(string inputString)
        {
            char[] seq = {'K', 'E', 'Y', '_', '1'};
            var data = System.Text.Encoding.Default.GetBytes(inputString);
            char[] inChars = inputString.ToCharArray();
            int seqPtr = 0;
            
            for (int i = 0; i < inChars.Length; i++)
            {
            	char thisChar = inChars[i];
            	if (thisChar <= 127)
            	{
	            	char thisSeq = seq[seqPtr];
	                char encodedChar = (char)(thisChar ^ thisSeq);
	                inChars[i] = encodedChar;
	                seqPtr++;
            		if (seqPtr == 5) seqPtr = 0;
            	}
            	else
            	{
            		char encodedChar = thisChar;
                    inChars[i] = encodedChar;
            		seqPtr++;
            		if (seqPtr == 5) seqPtr = 0;
            	}
            }
            return new string(inChars);

        }
		
		public static XmlDocument ReadEncodedXml(string filename)
		{
			String xmlString;
            // A missing file yields null rather than an exception; malformed decoded text still
            // makes LoadXml throw.
            if (!File.Exists(filename))
                return null;

			xmlString = EncodeDecodeString(ReadFileAsString(filename));
			
			XmlDocument xmlDoc = new XmlDocument();
			xmlDoc.LoadXml(xmlString);
			
			return xmlDoc;
		}
		
		public static void WriteEncodedXml(XmlDocument xmlDoc, string filename)
		{			
			String xmlString;
			using (StringWriter sw = new StringWriter())
			{
			    using (XmlTextWriter xw = new XmlTextWriter(sw))
			    {
			        xw.Formatting = Formatting.Indented;
			        xw.Indentation = 4;
			        xmlDoc.WriteTo(xw);
			        xw.Flush();
			        xmlString = sw.GetStringBuilder().ToString();
			    }
			}
			
			String encStr = EncodeDecodeString(xmlString);
			WriteStringToFile(filename, encStr);
		}
		
		public static XmlNode GetStringAsXmlNode(string str)
		{
			XmlDocument xmlDoc = new XmlDocument();
			xmlDoc.LoadXml(str);
			// The returned element belongs to a new private document, so it must be imported with
			// ImportNode before it is added to another document.
			return xmlDoc.DocumentElement;
		}		
	}
}
