using UnityEngine;
using System.Xml.Serialization;
using System.Xml; 
using System; 
using System.IO; 

[Serializable()]
[System.CodeDom.Compiler.GeneratedCode("xsd", "4.0.30319.1")]
[System.Diagnostics.DebuggerStepThrough()]
[System.ComponentModel.DesignerCategory("code")]
[System.Xml.Serialization.XmlType(AnonymousType = true)]
[System.Xml.Serialization.XmlRoot(Namespace = "", IsNullable = false)]
public class ConfigMl {

  [XmlElement("key", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
  public keysKey[] Items { get; set; }

	public string getSetting(string label) {

		foreach (keysKey k in Items) {
			if (k.name == label) return k.value; 
		}
		
		return null; 
	}
}

[Serializable()]
[System.CodeDom.Compiler.GeneratedCode("xsd", "4.0.30319.1")]
[System.Diagnostics.DebuggerStepThrough()]
[System.ComponentModel.DesignerCategory("code")]
[System.Xml.Serialization.XmlType(AnonymousType = true)]
public class keysKey {
  [System.Xml.Serialization.XmlAttribute()]
  public string name { get; set; }
  [System.Xml.Serialization.XmlAttribute()]
  public string value { get; set; }

}



public class ConfigurationManager : ScriptableObject {

  public static ConfigMl currentConfig;
  public static bool loaded; 

  public static void Load() {
	loaded = true; 
  XmlReaderSettings settings = new XmlReaderSettings();
  settings.IgnoreWhitespace = true;
  settings.IgnoreProcessingInstructions = true;

  XmlSerializer mySerializer = new XmlSerializer(typeof(ConfigMl));
  XmlReader configReader = XmlReader.Create(("./Assets/Resources/Config.xml"), settings);

      try
      {
        currentConfig = (ConfigMl)mySerializer.Deserialize( configReader);
      }
      catch (Exception e) { 
        currentConfig = null;
        Debug.Log(e);
      }
      configReader.Close();
  }
    

}
