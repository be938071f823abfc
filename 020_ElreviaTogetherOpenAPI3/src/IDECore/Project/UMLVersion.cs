namespace Elrevia.Together.OpenAPI3.IDECore.Project
{
	/// <summary>The UML version a project models in.</summary>
	public enum UMLVersion
	{
		VERSION_UNSPECIFIED,
		UML15,
		UML1 = UML15,
		UML20,
	}
}
