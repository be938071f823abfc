namespace Elrevia.Together.ModelBasics.BasicUpdaters
{

	using Entity = Elrevia.Together.OpenAPI3.Model.Elements.Entity;
	using Reference = Elrevia.Together.OpenAPI3.Model.Elements.Reference;
	using ReferenceCollection = Elrevia.Together.OpenAPI3.Model.Elements.ReferenceCollection;



	/// <summary>
	/// Implementation of the <code>INodeReferenceUpdater</code> interface,
	/// which implements all methods, necessary for initialization of the
	/// element inside a DiagramView. To use this updater in a <code>ReferenceCollection</code>,
	/// associate it with the property <code>Constants.NODE_REFERENCE_UPDATER</code> .
	/// 
	/// <para>The entire updating process is left for realization in successor
	/// classes.</para>
	/// </summary>
	public class EmptyNodeReferenceUpdater : NodeReferenceUpdater
	{
		/// <summary>
		/// Returns null, that means lack of the parent reference entity.
		/// </summary>
		public override Entity getParentReferenceEntity(Entity origin, ReferenceCollection refColl)
		{
			// With no parent entity, no node reference is created for the origin.
			return null;
		}

		/// <summary>
		/// Checks if new node specified by either one of its unique
		/// name or element value or callback may be placed (or relocated) under the
		/// parent reference node specified.
		/// @returns <code>false</code>
		/// </summary>
		public override bool isValidParentReference(Entity in_origin, ReferenceCollection refColl, Reference parentRef, Reference template)
		{
			// Every placement is refused, so subclasses must override this to allow any.
			return false;
		}
		/// <summary>
		/// Resets the parent reference. The process of updating should be done in successors.
		/// </summary>
		public override void resolveParentReference(Entity origin, ReferenceCollection refColl, ref Reference draftParent, Reference template)
		{
			// Always clears the parent, whatever the draft was.
			draftParent = null;
		}
	}

}
