/*
 * Deserializes an object of type T from an XML file or string using XmlSerializer. Both methods
 * read through an XmlReader that ignores DTDs and has no resolver, so document type declarations
 * are skipped and external references are not fetched.
 */
using System.IO;
using System.Xml;
using System.Xml.Serialization;

// to be able to load the xml value in c# objects

// e.g :
// ItemsContainer ic = XmlLoader<ItemsContainer>.Load("Assets/Items.xml");
public class XmlLoader<T> where T : class
{
	public static T Load(string path)
	{
		var ser = new XmlSerializer(typeof(T));
		// FileMode.Open throws if the file does not exist. The using blocks close the stream and
		// reader even when deserialization throws.
		using (var stream = new FileStream(path, FileMode.Open))
		using (var reader = XmlReader.Create(stream, SafeSettings()))
		{
			return ser.Deserialize(reader) as T;
		}
	}
	
	public static T LoadFromText(string text)
	{
		var ser = new XmlSerializer(typeof(T));
		using (var reader = XmlReader.Create(new StringReader(text), SafeSettings()))
		{
			return ser.Deserialize(reader) as T;
		}
	}

	static XmlReaderSettings SafeSettings()
	{
		var settings = new XmlReaderSettings();
		settings.DtdProcessing = DtdProcessing.Ignore;
		settings.XmlResolver = null;
		return settings;
	}
}
