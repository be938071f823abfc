/*
 * Reconciles an existing diagram link with its model link: it looks up the model's source and
 * destination on the diagram and then removes the link, recreates it, or refreshes its view in
 * place. A lazily created singleton, handed out by UpdaterAccess for links that are not property
 * references and called by DiagramUpdater.updateLinks.
 */
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.Diagram.Basics.Diagram;

namespace Elrevia.Together.Diagram.Core.Update
{
	///	 Summary
	///		Update this link element within the diagram node hierarchy.
	internal class LinkUpdater : ElementUpdater
	{
		///	 Summary
		///		Get (an build, if not available) the singleton instance.
		internal static LinkUpdater Instance
		{
			get
			{
				if(myInstance == null)
                {
                    myInstance = new LinkUpdater();
                }
				return myInstance;
			}
		}

		private LinkUpdater() {}
		
		///	 Summary
		///		Update the referenced element.
		internal override void updateElement(IDiagramElement diagel) {
			Diagram diagram = (Diagram)diagel.Diagram;
			IDiagramLink diagramLink = diagel as IDiagramLink;
			Reference reference = ((IDiagramElement)diagramLink).ElementReference;

			bool endpointsChanged = false;
			bool couldNotBeFound = false;

			Element sourceElement = ((Elrevia.Together.OpenAPI3.Model.Elements.Link)reference).Source;
			// The destination is only checked once the source is a Reference found on the diagram.
			if(!(sourceElement is Reference))
				couldNotBeFound = true;
			else
			{
				IDiagramElement foundSource = findElement(sourceElement, ((IDiagramElement)diagramLink).Diagram);

				if(foundSource == null)
					couldNotBeFound = true;
				else 
				{
					// Endpoints are compared by identity, so an endpoint element that was rebuilt
					// also counts as changed.
					if(foundSource != diagramLink.Source)
						endpointsChanged = true;

					Element destinationElement = ((Elrevia.Together.OpenAPI3.Model.Elements.Link)reference).Destination;
					
					if(!(destinationElement is Reference))
						couldNotBeFound = true;
					else 

					{
						IDiagramElement foundDestination = findElement(destinationElement, ((IDiagramElement)diagramLink).Diagram);
					
						if(foundDestination == null)
							couldNotBeFound = true;
						else if(foundDestination != diagramLink.Destination)
							endpointsChanged = true;
					}
				}
			}

			if(couldNotBeFound)
			{
				// A link with a missing endpoint is removed through its parent's updater.
				UpdaterAccess.Instance.getUpdater(((IDiagramElement)diagramLink).Parent).removeElement(diagramLink);
			}
			else if(endpointsChanged) {
				UpdaterAccess.Instance.getUpdater(((IDiagramElement)diagramLink).Parent).removeElement(diagramLink);
				// A link whose endpoints changed is removed and created anew, so it attaches to
				// the current endpoints.
				addNewElement(reference);
			}
			else {
				// Unchanged endpoints only need a non-recursive view update.
				updateViewmap(diagramLink, false, false);
			}
		}

		///	 Summary
		///		The singleton instance.
		private static LinkUpdater myInstance = null;
	}
}
