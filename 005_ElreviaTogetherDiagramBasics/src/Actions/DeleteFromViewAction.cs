/*
 * Removes the selected references from a diagram view as a single model batch. IsApplicable
 * screens every subject against rules that depend on the kind of diagram holding it. CanApply only
 * requires that each reference belongs to a reference collection. Apply passes the subject
 * enumerator to the model's transaction helper, which calls deleteReferences with it as the only
 * batch argument. deleteReference then deletes each reference, first removing the connector or
 * link aspect pieces that belong to association classes.
 */
using System;


using Elrevia.Together.OpenAPI3.Actions;

using Elrevia.Together.OpenAPI3.Actions.Utils;

using Elrevia.Together.OpenAPI3.Model.Elements;

using Elrevia.Together.OpenAPI3.Model.Enums;

using Elrevia.Together.OpenAPI3.Model.Utils;

using Elrevia.Together.OpenAPI3.Model.Utils.Batch;

using Elrevia.Together.OpenAPI3.Config;



namespace Elrevia.Together.Diagram.Basics.Actions

{
	/// <summary>

	/// Action for deleting an element from diagram view

	/// References for attributes, operations and some stereotypes in elementContainer 

	/// need to be canceled by deleting the elements

	/// </summary>

	public class DeleteFromViewAction : BaseDiagramAction

	{

		public DeleteFromViewAction(Elrevia.Together.OpenAPI3.Actions.Utils.AbstractAction.ActionInitializer initializer) : base(initializer)

		{

		}



		public override bool IsApplicable(IActionContext context)

		{

			bool isOk = false;

						

			// Stays false when there are no subjects; otherwise every subject must pass each check
			// below, and the first one that fails ends the loop.
			if(base.IsApplicable(context) && context.SubjectCount > 0)

			{

				isOk = true;

                IElementEnumerator iter = context.GetSubjects();



				while (iter.MoveNext() && isOk != false)

				{

					Reference reff = iter.CurrentElement as Reference;



					if (reff == null)

					{

						isOk = false;

						break;

					}



					if (reff.IsPropertyReference)

					{

						isOk = false;

						break;

					}



					// A selected collection, such as a whole diagram, is rejected; only references
					// held inside a collection pass.
					if (reff is ReferenceCollection)

					{

						isOk = false;

						break;

					}



					ReferenceCollection refColl = reff.getParentReference() as ReferenceCollection;

					if (refColl != null)

					{

						// On a default diagram, imported references are accepted and diagram
						// references are rejected. Any other reference is accepted only when the
						// collection's meta info cannot have its registration class as a child
						// node.
						if(refColl.getMetaInfo().TheMetaFamily == "mf:defaultDiagram")

						{

							// Aditional properties verification

							if(reff.hasProperty("$imported"))

							{

								continue;

							}

							else if(reff.getMetaInfo().TheMetaCategory == "Category_Diagram")

							{

                                isOk = false;

								break;

							}

							else if(!isAutoReference(refColl, reff.getMetaInfo().TheRegistrationClass))

							{

								continue;

							}

							else

							{

								isOk = false;

								break;

							}

						}

						else if(isOk && "Object".Equals(reff.getMetaInfo().TheRegistrationClass))

						{

							// On other diagrams, an Object reference is rejected when it belongs
							// to the interaction shown by the diagram; a false result ends the
							// loop through the while condition.
							isOk = !isAutoReferenceOnInteraction(refColl, reff);

						}

					}

					else

					{

						isOk = false;

						break;

					}

				}

			}

			return isOk;

		}

		

		public override bool CanApply(IActionContext context)

		{

			bool isOk = false;

			// Returns false with zero subjects. Subjects that are not references are skipped, and
			// any reference without a reference collection makes the action unavailable.
			if(context.SubjectCount > 0)

			{

				isOk = true;

                IElementEnumerator iter = context.GetSubjects();



                while (iter.MoveNext() )

                {

                    Reference reff = iter.Current as Reference;

                    if (reff != null)

                    {

                        ReferenceCollection refColl = reff.getReferenceCollection();
                        if (refColl == null)

                        {

                            isOk = false;

                            break;

                        }

                    }

				}

			}

			return isOk;

		}



		public override bool Apply(IActionContext context)

		{
            // Access the ModelAccess singleton and get the transaction helper.
            ModelAccess.getInstance().getTransactionHelper().ExecuteBatchProcess(
					new ModelBatch(deleteReferences), context.GetSubjects());

			// Returns true even when deleteReference swallowed a veto for some subject.
			return true;

		}

		

		public override bool CanProcessSeveralSubjects

		{

			get

			{

				return true;

			}

		}



		private bool isAutoReferenceOnInteraction(ReferenceCollection rc, Reference reff)

		{

			string regClass = rc.getMetaInfo().TheRegistrationClass;



			// Only sequence and collaboration diagrams are checked. A reference counts as
			// automatic when its entity's parent is the destination of the diagram's first
			// "Interaction Container Link" child.
			if("rc:Sequence Diagram".Equals(regClass) ||

				"rc:Collaboration Diagram".Equals(regClass))

			{

				// get the interaction container link

				Entity link = ModelSearchHelper.FindFirstChildEntityByMetaclass(

												(Entity) rc, "Interaction Container Link");



				if (link != null)

				{

					Entity rco = ((Link) link).Destination as Entity;

					if(rco == reff.getEntity().getParent())

					{

						return true;

					}

				}

			}

			return false;

		}



		private bool isAutoReference(ReferenceCollection rc, String regClass)

		{

			return rc.getMetaInfo().canHaveChildNode(regClass);

		}

		

		/// <summary>
		/// Batch callback: data[0] is the subject enumerator that Apply passes to
		/// ExecuteBatchProcess.
		/// </summary>
		private Object deleteReferences(params Object[] data)

		{

			deleteReferences(data[0] as IElementEnumerator);

			return true;

		}

		

		private void deleteReferences(IElementEnumerator elemEnum)

		{

			// Subjects that are not references are skipped.
			while(elemEnum.MoveNext())

			{

				Reference reference = elemEnum.Current as Reference;

				if(reference != null)

				{

					deleteReference(reference);

				}

			}

		}



		/// <summary>

		/// Subclasses can overwrite this method to delete the element on some specific way

		/// </summary>

		/// <param name="subject"></param>

		protected virtual void deleteReference(Reference subject)

		{

			try 

			{

				// For an association class shape, the destinations of its
				// AssociationClassConnectorAspect links are deleted before the shape itself.
				if (subject.getUniqueName().getMetaclass() == "AssociationClass")

				{

					ReferenceEnumeration refEnumer = subject.references();

					while (refEnumer.hasMoreElements())

					{

						Reference r = refEnumer.next();

						if (r.getUniqueName().getMetaclass() == "AssociationClassConnectorAspect" && ((Link)r).Destination != null)

						{

							//delete the connector aspect

							((Link)r).Destination.delete();

						}

					}

				}

				else if (subject.getUniqueName().getMetaclass() == "AssociationClassLinkAspect")

				{

					// For the link part of an association class, the class entity named by the
					// @associationAsClass property is looked up. Every sibling reference in the
					// same parent that shows that entity is deleted along with the link.
					Entity ac = ModelAccess.getInstance().findElement(subject.getEntity().getPropertyValue("@associationAsClass"))

						as Entity;

					if (ac != null)

					{

						ReferenceEnumeration parentRef = subject.getParentReference().references();

						while (parentRef.hasMoreElements())

						{

							Reference r = parentRef.next();

							if (ac.Equals(r.getEntity()))

							{

								r.delete();

							}

						}

					}

				}

				// Runs on every branch. A VetoException from this or any earlier delete is
				// swallowed, so deletions already made in this call stay done and the subject may
				// remain.
				subject.delete();

			} 

			catch (VetoException) 

			{

			}

		}

	}

}
