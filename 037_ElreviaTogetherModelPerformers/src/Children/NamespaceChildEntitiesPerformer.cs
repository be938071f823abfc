/*
 * Gives a namespace entity its children. Nodes come from the base namespace scans over the
 * entity's SCI namespace. Links are only the dependency links drawn on the namespace package's
 * default diagram whose source is that diagram itself.
 */
using System;
using System.Collections;
using Elrevia.Together.ModelBasics.DesignPerformers;
using Elrevia.Together.ModelPerformers.Basics;
using Elrevia.SCI;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.DesignModel.DSModel;

namespace Elrevia.Together.ModelPerformers.Children
{
	/// <summary>
	/// Summary description for NamespaceChildEntitiesPerformer.
	/// </summary>
	public class NamespaceChildEntitiesPerformer : BasicNamespaceChildEntitiesPerformer
	{
		protected override SciNamespace GetSciNamespace(Entity parent)
		{
			return SciUtils.FindCodeElement(parent) as SciNamespace;
		}

		protected override ICollection GetChildLinks(Entity parent, bool onlyNew)
		{
			ArrayList undSet = new ArrayList();
			LinksFan links = new LinksFan();
			DetectDesignDependencies(parent, undSet, links, onlyNew);
			return undSet;
		}

		protected override void DetectDesignDependencies(
			Entity entity, ArrayList undSet, LinksFan links, bool onlyNew)
		{
			// Without a default diagram, the namespace has no drawn dependencies to report.
			IDSDiagram defaultDiagram = GetDefaultDiagram(entity);
			if (defaultDiagram == null)
			{
				return;
			}
			foreach (IDSDiagramElement dsElement in defaultDiagram.GetChildElements())
			{
				if ("Dependency Link".Equals(
					dsElement.getProperty("$metaclass")))
				{
					// Participants are resolved first, so that the source and destination read
					// next are filled in.
					this.ResolveLinkParticipants(dsElement);
					String src = dsElement.getSource();
					String dst = dsElement.getDestination();
					// Keeps only links whose source is the diagram itself, so dependencies drawn
					// from elements on the diagram are left out; links with an unresolved end are
					// dropped too.
					if (src != defaultDiagram.Uid ||
						src == null || dst == null)
					{
						continue;
					}
					undSet.Add(
						new DesignUniqueNameDescriptorAdapter(dsElement));
				}
			}
		}

		private IDSDiagram GetDefaultDiagram(Entity parent)
		{
			IDSDiagram dsDiagram = null;
			String lists = DMPerformerUtil.GetProjectPackagePath(parent);
			IDSModel dsModel = DesignModelAccess.Model;
			IDSPackage dsPackage = 
				dsModel.FindByUid(parent.getUniqueName().getUin())
				as IDSPackage;
			if (dsPackage != null)
			{
				foreach (IDSElement dsElement in dsPackage.GetChildElements())
				{
					// The first child carrying any $defaultDiagram value is taken as the diagram;
					// null is returned if the package is missing or has no such child.
					if (dsElement.getProperty(
						"$defaultDiagram") == null)
					{
						continue;
					}
					dsDiagram = (IDSDiagram) dsElement;
					break;
				}
			}
			return dsDiagram;
		}
	}
}
