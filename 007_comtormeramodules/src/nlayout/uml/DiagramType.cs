namespace com.tormera.modules.nlayout.uml 
{
	///	<summary>
	///	Describes a UML diagram type by its name and its constraints.
	///	</summary>
	public interface DiagramType 
	{
		string Name
		{
			get;
		}

		Constraints getConstraints();
	}
}
