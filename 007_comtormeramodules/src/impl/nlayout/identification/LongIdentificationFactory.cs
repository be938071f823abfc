/*
 * Each createIdGenerator call returns a new LongIdGenerator with the default starts, white from 0
 * upward and gray from -1 downward, sharing no cursor with earlier generators.
 */
using IdentificationFactory = com.tormera.modules.nlayout.identification.IdentificationFactory;
using IdGenerator = com.tormera.modules.nlayout.identification.IdGenerator;

namespace com.tormera.modules.impl.nlayout.identification
{
	
	public class LongIdentificationFactory : IdentificationFactory
	{
		public LongIdentificationFactory()
		{
		}
		
		public virtual IdGenerator createIdGenerator()
		{
			return new LongIdGenerator();
		}
	}
}
