using System.Configuration;

namespace DynamicDecoratorAOP.Configuration
{
    /// <summary>
    /// The aspect object templates of the section, keyed by their name
    /// </summary>
    public class AspectObjectsCollection : ConfigurationElementCollection
    {
        protected override ConfigurationElement CreateNewElement()
        {
            return new AspectObjectConfigElement();
        }

        protected override object GetElementKey(ConfigurationElement element)
        {
            return ((AspectObjectConfigElement)element).Name;
        }
    }
}
