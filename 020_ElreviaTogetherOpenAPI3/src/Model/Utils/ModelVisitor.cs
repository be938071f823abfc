/*
 * Walks the model tree depth-first and calls the visitor on every element it reaches. The
 * element's kind decides which children are followed: collections go into child entities and
 * contained references, entities into child entities and reference collections, and plain
 * references into nested references.
 */
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;

namespace Elrevia.Together.OpenAPI3.Model.Utils
{
	/// <summary>
	/// Walks the model tree and passes every element to a visitor.
	/// </summary>
	public class ModelVisitor
	{
		#region Extension points

		/// <summary>
		/// Visits the given element and, recursively, all its children.
		/// </summary>
		/// <param name="rootElement"></param>
		/// <param name="visitor"></param>
		public static void visitModelTree(Element rootElement, IElementVisitor visitor)
		{
			// The visitor sees each parent before any of its children, so it can rely on every
			// ancestor having already been visited.
			visitor.visit(rootElement);
			// ReferenceCollection is tested before Entity because a collection is also an Entity.
			// If the Entity branch took it, the collection's own references, reached through the
			// cast below, would be skipped.
			if (rootElement is ReferenceCollection)
			{
				ReferenceCollection rootRefCol = rootElement as ReferenceCollection;
				EntityEnumeration eEnum = rootRefCol.childEntities();
				while (eEnum.hasMoreElements())
				{
					visitModelTree(eEnum.next(), visitor);
				}
				ReferenceEnumeration eChildRef = ((Reference) rootRefCol).references();
				while (eChildRef.hasMoreElements())
				{
					visitModelTree(eChildRef.next(), visitor);
				}
			}
			else if (rootElement is Entity)
			{
				Entity rootEnt = rootElement as Entity;
				EntityEnumeration eEnum = rootEnt.childEntities();
				while (eEnum.hasMoreElements())
				{
					visitModelTree(eEnum.next(), visitor);
				}
				ReferenceCollectionEnumeration refColEnum = rootEnt.childReferenceCollections();
				while (refColEnum.hasMoreElements())
				{
					visitModelTree(refColEnum.next(), visitor);
				}
			}
			else if (rootElement is Reference)
			{
				Reference rootRef = rootElement as Reference;
				ReferenceEnumeration refEnum = rootRef.references();
				while (refEnum.hasMoreElements())
				{
					visitModelTree(refEnum.next(), visitor);
				}
			}
		}
		#endregion
	}
}
