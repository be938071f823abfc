namespace com.elrevia.sapient.core
{
	/**
	 *  This interface defines the basic methods of any object which implements an extension.
	 *  It should be implemented for any extension of Sapient
	 *
	 */
	public interface IExtension
	{
		/**
		 * Extensuion may have some parameters, which need to be fed in them.
		 * They are typically configured using UI, or command line flags,
		 */
		IParameterRegistry Parameters { set; }
	}
}
