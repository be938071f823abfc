namespace com.elrevia.sapient.core
{
	/**
	 *  This interface represents a list parameter: an ordered registry of
	 *  nested parameters that is itself a parameter.
	 */
	public interface IListParameter : IParameter, IParameterRegistry
	{
	}
}
