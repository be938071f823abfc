/*
 * Factory that creates IdGenerator instances.
 */
namespace com.tormera.modules.nlayout.identification 
{
	public interface IdentificationFactory 
	{
		IdGenerator createIdGenerator();
	}
}
