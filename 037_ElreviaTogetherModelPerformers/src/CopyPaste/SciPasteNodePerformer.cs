/*
 * Supplies node defaults for pasting: the descriptor is built from the code element alone, and
 * binding registers that element as a node under the model element's ID. After a move, if the
 * default class diagram of the moved entity differs from the target's, each child "Dependency
 * Link" is moved into the target's diagram. Its diagram element's source is then set to the uid
 * from the new descriptor's uin.
 */
using System;

using Elrevia.SCI;
using Elrevia.Together.ModelPerformers.Basics;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Utils;
using static Elrevia.Together.OpenAPI3.SCI.SciHelperAccess;
using Elrevia.Together.DesignModel.DSModel;
using Elrevia.Together.ModelBasics.DesignPerformers;
using static Elrevia.Together.DesignModel.DSModel.DSUtils;

namespace Elrevia.Together.ModelPerformers.CopyPaste
{

	/// <include file='Doc/C#/SciPasteNodePerformer.cs.xml' path='SciPasteNodePerformerExplain/SciPasteNodePerformer/Class[@name="SciPasteNodePerformer"]/ClassExplain/*'/>
	public class SciPasteNodePerformer : SciPastePerformer
	{
		/// <include file='Doc/C#/SciPasteNodePerformer.cs.xml' path='SciPasteNodePerformerExplain/SciPasteNodePerformer/Method[@name="CreateUniqueNameDescriptor(SciElement,Element,Entity)"]/MethodExplain/*'/>
		protected override UniqueNameDescriptor CreateUniqueNameDescriptor(SciElement sciElement, Element element, Entity container)
		{
			return SciUtils.CreateUNDescriptor(sciElement);
		}

		/// <include file='Doc/C#/SciPasteNodePerformer.cs.xml' path='SciPasteNodePerformerExplain/SciPasteNodePerformer/Method[@name="BindSciObject(Element,SciElement)"]/MethodExplain/*'/>
		protected override void BindSciObject(Element element, SciElement sciElement)
		{
			SciHelper.BindSciObjectAsNode(sciElement, element.getUniqueName().getID());
		}

		protected override void PostMoveElement(Element element, Entity entity, Entity container, Entity target, Entity template, UniqueNameDescriptor descriptor)
		{
			ReferenceCollection currentDiagram = ModelSearchHelper.FindDefaultClassDiagram(entity);
			ReferenceCollection diagram = ModelSearchHelper.FindDefaultClassDiagram(container);
			// Nothing is moved when either side has no default class diagram or both share the
			// same one.
			if (currentDiagram != null && diagram != null && !currentDiagram.Equals(diagram))
			{
				ModelSearchHelper.FindDefaultClassDiagram((Entity)container);

				EntityEnumeration children = entity.childEntities();
				while (children.hasMoreElements())
				{
					Entity child = children.next();
					// Only children whose metaclass is "Dependency Link" are carried over; other
					// children stay where they are.
					if (child.getUniqueName().getMetaclass() == "Dependency Link")
					{
						DMPerformerUtil.MoveElement(child, (Element)diagram, template);
						IDSDiagramElement ds = DMPerformerUtil.FindDSElement(child) as IDSDiagramElement;
						if (ds != null)
						{
							// Points the diagram element at the moved node through the uid taken
							// from the descriptor built during the move.
							ds.setSource(UinHelper.getUid(descriptor.getUin()));
						}
					}
				}
			}
		}
	}
}
