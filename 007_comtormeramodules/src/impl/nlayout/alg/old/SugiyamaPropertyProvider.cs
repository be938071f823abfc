/*
 * Exposes the Sugiyama options as module properties through one lazily created static
 * SugiyamaOptionsContainer that all instances share. getPropertyValue looks up a descriptor and
 * reads the value from the static PropertyManager when one is set, else it takes the descriptor's
 * default string. It then parses that string with the same descriptor.
 */
using com.tormera.modules.nlayout.adjustment;

namespace com.tormera.modules.impl.nlayout.alg.old
{
    public class SugiyamaPropertyProvider : ModuleProperties
    {
        private static SugiyamaOptionsContainer myProperties;
        public static PropertyManager PropertyManager
        {
            set
            {
                myPropertyManager = value;
            }

        }

        /**
        * returns module name, for which these properties do was intended.
        */
        public virtual string ModuleName
        {
            get { return MODULE_NAME; }
        }

        public virtual System.Collections.IEnumerator properties()
        {
            checkProperties();
            return myProperties.PropertyDescriptors;
        }

        public virtual PropertyDescriptor getPropertyDescriptor(string propertyName)
        {
            return getPropertyDescriptorInner(propertyName);
        }

        public static object getPropertyValue(string propertyName)
        {
            checkProperties();
            PropertyDescriptor descriptor = myProperties.getPropertyDescriptor(propertyName);
            if (descriptor == null)
            {
                // An unknown property name returns the string constant OOPS, not null and not a
                // parsed value.
                return OOPS;
            }
            string defaultValue = descriptor.DefaultValueString;
            string value;
            // Without a PropertyManager set, the descriptor's default string is parsed instead.
            if (myPropertyManager != null)
            {
                value = myPropertyManager.getValue(descriptor.Name, descriptor.DefaultValueString);
            }
            else
            {
                value = defaultValue;
            }
            return descriptor.parseValue(value);
        }

        private static PropertyDescriptor getPropertyDescriptorInner(string propertyName)
        {
            checkProperties();
            return myProperties.getPropertyDescriptor(propertyName);
        }

        private static void checkProperties()
        {
            // Every static entry point calls this first, so the container exists before any
            // lookup.
            if (myProperties == null)
            {
                myProperties = new SugiyamaOptionsContainer();
            }
        }

        private const string OOPS = "oops";
        public const string MODULE_NAME = "com.tormera.modules.impl.nlayout.alg.sugiyama";
        private static PropertyManager myPropertyManager;
    }
}
