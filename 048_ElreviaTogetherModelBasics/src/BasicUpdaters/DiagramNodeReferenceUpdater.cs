namespace Elrevia.Together.ModelBasics.BasicUpdaters
{
	using ReferenceCollection = Elrevia.Together.OpenAPI3.Model.Elements.ReferenceCollection;
	using Reference = Elrevia.Together.OpenAPI3.Model.Elements.Reference;	
	using Entity = Elrevia.Together.OpenAPI3.Model.Elements.Entity;

	using PropertyMap = Elrevia.Together.OpenAPI3.Model.Elements.PropertyMap;


	/// <summary>
	/// This node reference updater doesn't allow to make an
	/// addition of the node to the Diagram.
	/// </summary>
	public class DiagramNodeReferenceUpdater : NodeReferenceUpdater
	{

		public override bool isValidParentReference(Entity in_origin, ReferenceCollection refColl, Reference parentRef, Reference template)
		{
			 // Only default diagrams are refused; every other origin is accepted whatever the
			 // parent.
			 return !((PropertyMap) in_origin).hasProperty("$defaultDiagram");
		}
	}

}
