/*
 * Represents the dynamicdecorator configuration section and exposes its objectTemplates child as
 * an AspectObjectsCollection.
 */
#region using

using System.Configuration;
using System.Runtime.Serialization.Formatters.Binary;

#endregion

namespace DynamicDecoratorAOP.Configuration
{
    /// <summary>
    /// dynamicdecorator configuration section
    /// </summary>
    public class DynamicDecoratorSection : ConfigurationSection
    {
        /// <summary>
        /// Defines aspect objects in section
        /// </summary>
        [ConfigurationProperty("objectTemplates", IsDefaultCollection = false)]
        public AspectObjectsCollection objectTemplates
        {
            get
            {
                // The section reads this from the base property bag and casts it to the declared
                // collection type.
                return (AspectObjectsCollection)base["objectTemplates"];
            }
        }
    }
}
