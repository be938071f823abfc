/*
 * Creates the concrete descriptor for each option kind from a name and returns it through the
 * module's descriptor interfaces. Every call yields a new object with that type's initial bounds
 * and defaults, which the caller then sets.
 */
namespace com.tormera.modules.impl.nlayout.adjustment.property
{
	public class PropertyDescriptorFactoryImpl : com.tormera.modules.nlayout.adjustment.PropertyDescriptorFactory
	{
		public virtual com.tormera.modules.nlayout.adjustment.IntPropertyDescriptor createIntPropertyDescriptor(string name)
		{
			return new IntPropertyDescriptorImpl(name);
		}
		
		public virtual com.tormera.modules.nlayout.adjustment.DoublePropertyDescriptor createDoublePropertyDescriptor(string name)
		{
			return new DoublePropertyDescriptorImpl(name);
		}
		
		public virtual com.tormera.modules.nlayout.adjustment.BooleanPropertyDescriptor createBooleanPropertyDescriptor(string name)
		{
			return new BooleanPropertyDescriptorImpl(name);
		}

        /// <summary>
        /// Values must be assigned on the returned descriptor before any index or value is accepted
        /// as valid.
        /// </summary>
        public virtual com.tormera.modules.nlayout.adjustment.SelectPropertyDescriptor createSelectPropertyDescriptor(string name)
        {
            return new SelectPropertyDescriptorImpl(name);
        }
	}
}
