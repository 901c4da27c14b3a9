/*
 * Defines one configurable aspect object as an XML configuration element. Its string attributes
 * name a target type, an interface, a method list and pre- and post-decoration entries. Every
 * property reads and writes the ConfigurationElement base property bag by attribute name, so
 * values set in code and values parsed from XML share one store. The serialization and
 * modification overrides pass straight to the base class.
 */
#region using

using System;
using System.Configuration;
using System.Xml;
using System.Runtime.Serialization.Formatters.Binary;

#endregion

namespace DynamicDecoratorAOP.Configuration
{
    ///<summary>
    /// The AspectObject to configure objects calls
    ///</summary>
	public class AspectObjectConfigElement : ConfigurationElement
	{
		/// <summary>
		/// Each value goes through its property setter, so it is stored exactly as a parsed
		/// attribute would be.
		/// </summary>
		public AspectObjectConfigElement(String newName, String newType, String newInterface,
			String newMethods, String newPreDecoration, String newPostDecoration)
		{
			Name = newName;
			TargetType = newType;
			Interface = newInterface;
			Methods = newMethods;
			PreDecoration = newPreDecoration;
			PostDecoration = newPostDecoration;
		}
		/// <summary>
		/// Leaves the property bag empty, so reads return declared defaults: Name gives "0",
		/// TargetType and Interface give "object".
		/// </summary>
		public AspectObjectConfigElement()
		{
		}
		public AspectObjectConfigElement(String elementName)
		{
			Name = elementName;
		}
     
		/// <summary>
		/// IsKey makes name identify this element when it is held in a collection.
		/// </summary>
		[ConfigurationProperty("name", DefaultValue="0", IsRequired = true, IsKey=true)]
		public String Name
		{
			get
			{
				// The cast holds because the property is declared as String.
				return ((String)( base["name"] ));
			}
			set
			{
				base["name"] = value;
			}
		}
		[ConfigurationProperty("type", DefaultValue="object", IsRequired = true, IsKey=false)]
		public String TargetType
		{
			get
            {
                return ((String)(base["type"]));
            }
			set
			{
				base["type"] = value;
			}
		}

		[ConfigurationProperty("interface", DefaultValue = "object", IsRequired = true, IsKey=false)]
		public String Interface
		{
			get
            {
                return ((String)(base["interface"]));
            }
			set
			{
				base["interface"] = value;
			}
		}

		/// <summary>
		/// With a null default, an omitted attribute reads back as null, not an empty string.
		/// </summary>
		[ConfigurationProperty("methods", DefaultValue=null, IsRequired = false)]
		public String Methods
		{
			get
            {
                return ((String)(base["methods"]));
            }
			set
			{
				base["methods"] = value;
			}
		}

		/// <summary>
		/// Like methods, this is optional and reads as null when absent.
		/// </summary>
		[ConfigurationProperty("predecoration", DefaultValue=null, IsRequired = false)]
		public String PreDecoration
		{
			get
            {
                return ((String)(base["predecoration"]));
            }
			set
			{
				base["predecoration"] = value;
			}
		}

		[ConfigurationProperty("postdecoration", DefaultValue = null, IsRequired = false)]
		public String PostDecoration
		{
			get
			{
				return ((String)(base["postdecoration"]));
			}
			set
			{
				base["postdecoration"] = value;
			}
		}


		/// <summary>
		/// Parsing XML into the property bag is left entirely to ConfigurationElement.
		/// </summary>
		protected override void DeserializeElement(
            System.Xml.XmlReader reader, bool serializeCollectionKey)
		{
			base.DeserializeElement(reader, serializeCollectionKey);
		}

		protected override bool SerializeElement(
            System.Xml.XmlWriter writer, bool serializeCollectionKey)
		{
			return base.SerializeElement(writer, serializeCollectionKey);
		}

		protected override bool IsModified()
		{
			return base.IsModified();
		}
    }
}
