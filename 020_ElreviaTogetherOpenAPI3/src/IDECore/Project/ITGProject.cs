namespace Elrevia.Together.OpenAPI3.IDECore.Project
{
	/// <summary>The modelling settings of a project.</summary>
	public interface ITGProject
	{
		UMLVersion UMLVersion { get; }
	}
}
