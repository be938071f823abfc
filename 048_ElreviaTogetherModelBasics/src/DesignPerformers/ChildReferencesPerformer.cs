using System.Collections;
using Elrevia.Together.DesignModel.DSModel;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Extension.Performers;

namespace Elrevia.Together.ModelBasics.DesignPerformers
{
	/// <summary>
	/// Performs creation of unbound child references.
	/// Used to provide all diagram elements in a diagram to the BrowserModel
	/// The diagram elements are represented as unbound References
	/// </summary>
	public class ChildReferencesPerformer : IPerformer
	{
		#region Performable actions

		/// <summary>
		/// Core method of each performer
		/// </summary>
		/// <param name="nAction">The PerformerAction to be performed. This enummerator value is used to decide which method of the class should be invoked.</param>
		/// <param name="data">Depending on the action, this array can contain different values. In most cases a reference on the concerned/target element</param>
		/// <returns>Returns an objects which result depends on the invoked action.</returns>
		public virtual object Perform(PerformerAction nAction, params object[] data)
		{
			ICollection retCollection = null;
            switch (nAction)
            {
                case PerformerAction.GET_CHILD_REFERENCES:
                    retCollection = GetChildReferences(data[0] as Reference, data[1] as ReferenceCollection);
                    break;
                case PerformerAction.GET_CHILD_PROPERTY_REFS:
                    retCollection = GetChildPropertyReferences(data[0] as Reference, data[1] as ReferenceCollection);
                    break;
                case PerformerAction.ABOUT_TO_COMMIT:
                    BeforeCommit(data[0] as Reference, data[1] as Reference);
                    break;
            }
			// As in the collections performer, ABOUT_TO_COMMIT and unknown actions return null.
			return retCollection != null ? new UniqueNameDescriptorEnumerator(retCollection) : null;
		}

		/// <summary>
		/// Gets a collection of UniqueNameDescriptors for children of a diagram.
		/// </summary>
		/// <param name="parent">The parent whose children must be retrieved.</param>
		/// <param name="refCollection">The ReferenceCollection instance for whom the method was invoked, may be null.</param>
		/// <returns>A collection of UniqueNameDescriptors.</returns>
		protected virtual ICollection GetChildReferences(Reference parent, ReferenceCollection refCollection)
		{
			return getChildReferences(parent, refCollection, ChildType.All);
        }

        protected virtual ICollection GetChildPropertyReferences(Reference parent, ReferenceCollection refCollection)
        {
            return getChildReferences(parent, refCollection, ChildType.PropertyReference);     
        }

        protected virtual ICollection getChildReferences(Reference parent, ReferenceCollection refCollection, ChildType type)
        {
            // Only ChildType.All yields entries; property-reference requests get an empty list,
            // not null.
            if (type != ChildType.All)
            {
                // No unbound children based on the type required.
                return new ArrayList();
            }

            ArrayList allChildren = new ArrayList();
            IDSElement diagram = DMPerformerUtil.FindDSElement(parent);
            // Null, not an empty list, signals that the parent has no design element.
            if (diagram == null)
            {
                return null;
            }
            // Iterates over a copy, since OriginUid is assigned on children inside the loop.
            foreach (IDSDiagramElement dsChild in new ArrayList(diagram.GetChildElements()))
            {
                // Only unbound references, with Id -1, are listed; bound ones are skipped.
                if (dsChild.IsReference && dsChild.Id == -1)
                {
                    string referencedUin = DSUtils.UinHelper.getReferencedUin(dsChild);
                    Element reference = ModelAccess.getInstance().findElement(referencedUin);
                    if (reference != null)
                    {
                        // A reference to a default diagram is redirected to the diagram's parent,
                        // so the browser points at the owning package rather than the auto-created
                        // diagram.
                        if (reference is ReferenceCollection && reference.hasProperty("$defaultDiagram"))
                        {
                            reference = reference.getParent();
                            dsChild.OriginUid = DSUtils.UinHelper.getUid(reference.getUniqueName().getUin());
                        }
                        else // When a diagram is opened the references are already bound to their correct model elements
                            if (referencedUin != reference.getUniqueName().getUin())
                            {
                                // When the model resolved the uin to an element with a different
                                // uin, the child's origin is updated to the resolved element's
                                // uid.
                                dsChild.OriginUid = DSUtils.UinHelper.getUid(reference.getUniqueName().getUin());
                            }

                        if (approveChildReference(dsChild, parent, refCollection))
                        {
                            ReferenceUinDescriptorAdapter ruinDesc = new ReferenceUinDescriptorAdapter(dsChild);
                            allChildren.Add(ruinDesc);
                        }
                    }
                }
            }
            return allChildren;
        }

		/// <summary>
		/// Determines if an unbound child reference should be included in the results.
		/// </summary>
		/// <param name="dsReference">The DSElement of the reference.</param>
		/// <param name="parent">The parent reference, null if the reference is a root reference in a diagram.</param>
		/// <param name="refColl">The ReferenceCollection whose child references are trying to be retrieved. May be null.</param>
		/// <returns>true if the reference should be included.</returns>
		protected virtual bool approveChildReference(IDSDiagramElement dsReference, Reference parent, ReferenceCollection refColl)
		{
			// Property references are left out of the general child list.
			return dsReference.getReferencedEntityType() != "property-reference";
		}

		/// <summary>
		/// The method notifies that a new model element is about to be committed.
		/// </summary>
		/// <param name="newReference">The newly created reference instance which will be committed.</param>
		/// <param name="template">A Reference used as a template for the new reference, may be null.</param>
		protected virtual void BeforeCommit(Reference newReference, Reference template)
		{
            DMPerformerUtil.BindWithModel(newReference);
			// Binding comes first so that template properties are copied onto an element already
			// tied to its design element.
			DMPerformerUtil.setPropertiesFromTemplate(newReference, template);
		}
        #endregion Performable actions

        /// <summary>
        /// Specification of the child types.
        /// </summary>
        protected enum ChildType
        {
            /// <summary>
            /// All children.
            /// </summary>
            All = 0x01,

            /// <summary>
            /// Only property-references children.
            /// </summary>
            PropertyReference = 0x02
        }

    }
}
