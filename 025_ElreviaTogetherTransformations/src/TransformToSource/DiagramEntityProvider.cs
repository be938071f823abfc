using Elrevia.Together.OpenAPI3.Model.Elements;
using GlobalLog = Elrevia.Together.InternalAPI.Diagnostics.GlobalLog;

namespace Elrevia.Together.Transformations.TransformToSource
{
	/// <summary>
	/// Copies a design diagram as a new diagram of the given kind under the source parent, named
	/// and propertied after the design diagram; its references (the shapes) are queued and made by
	/// createReferences once every element has its copy.
	/// </summary>
	internal class DiagramEntityProvider : SimpleEntityProvider
	{
		public DiagramEntityProvider(string creationType)
			: base(creationType, true)
		{
		}

		protected override Entity createSingleEntity(Entity designEntity, ISCICreator creator)
		{
			Entity sciParent = creator.getSCIParent(designEntity);
			if (sciParent == null)
			{
				GlobalLog.Instance.Trace(5, "Info", MessageId.Log_Subsystem, this, "Parent was not created.", null);
				return null;
			}
			Entity diagram = creator.createSCIChildReferenceCollection(myCreationType, sciParent, designEntity,
				designEntity.getPropertyValue("$name"));
			if (diagram != null)
			{
				creator.addDesignReferenceCollection(designEntity as ReferenceCollection);
			}
			return diagram;
		}
	}
}
