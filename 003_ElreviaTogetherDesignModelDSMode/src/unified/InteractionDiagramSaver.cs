/*
 * Writes diagram references for interaction diagrams. References are gathered by a level-by-level
 * walk from the diagram through interaction elements and written after the walk ends, while the
 * per-element override returns early for interaction elements. An element counts as interaction if
 * it, or the origin it references, is an interaction diagram or container or sits under a
 * container.
 */
namespace Elrevia.Together.DesignModel.DSModel.Impl.unified
{

	using System;
	using System.Collections;
	using System.Xml;
	using static Elrevia.Together.DesignModel.DSModel.DSUtils;

	using Elrevia.Together.DesignModel.DSModel;

	internal class InteractionDiagramSaver : UnifiedDiagramDataSaver
	{

		/// <summary>
		/// DSDiagramImpl may have same element twice on diagram. It should
		/// be exported only one time.
		/// </summary>
		protected override void  createDiagramReferences(XmlNode root, IDSDiagramElement diagramElement)
		{
			if (IsInteractionElement(diagramElement))
				return; //should be already handled while interaction container is scanned
			base.createDiagramReferences(root, diagramElement);
		}

		protected override void  createDiagramReferences(XmlNode root, IDSStorage diagram)
		{
			ArrayList currentPass = new ArrayList();
			ArrayList nextPass = new ArrayList();
			ArrayList referenceCreationPass = new ArrayList();
			currentPass.Add(diagram);

			// Only reference children of interaction elements are queued, so the walk descends
			// only through references; the diagram itself is collected only if it is a reference.
			while (currentPass.Count > 0)
			{
				foreach (IDSElement curr in currentPass)
				{
					if (curr.IsReference)
					{
						referenceCreationPass.Add(curr);
					}

					if (IsInteractionElement(curr))
					{
						foreach (IDSDiagramElement child in curr.GetChildElements())
						{
							if (child != null && child.IsReference)
							{
								nextPass.Add(child);
							}
						}
					}
				}
				currentPass.Clear();
				currentPass.AddRange(nextPass);
				nextPass.Clear();
			}
			// Writing waits until the walk is done, and IsReference is checked again before each
			// write.
			foreach (IDSDiagramElement refer in referenceCreationPass)
			{
				if (refer.IsReference)
				{
					createDiagramReference(root, refer);
				}
			}

		}

		protected override System.String getExternalReferencedUin(IDSDiagramElement reference)
		{
            // Property references use their origin uid; every other reference is resolved by
            // UinHelper.
            if (reference.getReferencedEntityType() == "property-reference")
            {
                return reference.OriginUid;
            }
            else
            {
                return UinHelper.getReferencedUin(reference);
            }
		}

		private bool IsInteractionElement(IDSElement dsElement)
		{
			// A reference is judged by its origin, found by uid; if no origin is found, it is not
			// an interaction element.
			IDSElement element = dsElement.IsReference ? CacheManager.DoubleCache.findByUid(dsElement.OriginUid) : dsElement;
			if (element == null)
				return false;

			String metaclass = element.getProperty("$metaclass");
			switch (metaclass)
			{
				case "Interaction Diagram":
				case "Interaction Container":
					return true;
			}
			return InteractionContainerIsParent(element);
		}

		private bool InteractionContainerIsParent(IDSElement origin)
		{
			// Only ancestors are checked, not the element itself, so a root element gives false.
			while (origin.Parent != null)
			{
				origin = origin.Parent;
				String metaclass = origin.getProperty("$metaclass");
				if (metaclass == "Interaction Container")
					return true;
			}
			return false;
		}

		public InteractionDiagramSaver(IDSStorage dsDiagram, String filePath) : base(dsDiagram, filePath)
		{
		}

	}
}
