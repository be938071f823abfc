using System;
using System.IO;
using System.Text;
using Elrevia.Together.OpenAPI3.Config;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.GenDoc.Util;
using Elrevia.Together.XMLExport;

namespace Elrevia.Together.GenDoc.Navigation
{
	/// <summary>
	/// Writes the navigation tree of the documented model (navigation.html in the output folder):
	/// one nested list entry per element in scope, linked to its documentation page.
	/// </summary>
	public class NavigationBuilder
	{
		private const string NAVIGATION_FILE = "navigation.html";

		private Entity myRootObject;
		private GenDocTracer myTracer;
		private ExportListener myListener;
		private GenDocOptioner myOptioner;
		private bool myRecurseSubpackages;
		private StreamWriter myWriter;

		public NavigationBuilder(Entity root, GenDocTracer tracer, ExportListener listener)
		{
			myRootObject = root;
			myTracer = tracer;
			myListener = listener;
		}

		/// <summary>
		/// With a diagram given, only that diagram and its elements are listed; otherwise the root,
		/// its diagrams and its contents, subpackages only when recursing.
		/// </summary>
		public void createNavigationApplet(GenDocOptioner optioner, bool recurseSubpackages, Entity diagramEntity)
		{
			myOptioner = optioner;
			myRecurseSubpackages = recurseSubpackages;
			myWriter = new StreamWriter(Path.Combine(optioner.OutputFolder, NAVIGATION_FILE), false, Encoding.UTF8);
			try
			{
				myWriter.WriteLine("<HTML>");
				myWriter.WriteLine("<HEAD><TITLE>" + myRootObject.getPropertyValue("$name") + "</TITLE>");
				myWriter.WriteLine("<STYLE TYPE=\"text/css\">@import \"stylesheet.css\";</STYLE>");
				myWriter.WriteLine("<BASE TARGET=\"classFrame\"></HEAD>");
				myWriter.WriteLine("<BODY>");
				if (diagramEntity != null)
				{
					myWriter.WriteLine("<UL>");
					writeDiagram((ReferenceCollection)diagramEntity);
					myWriter.WriteLine("</UL>");
				}
				else
				{
					writeTree(myRootObject, true);
				}
				myWriter.WriteLine("</BODY>");
				myWriter.WriteLine("</HTML>");
			}
			finally
			{
				myWriter.Close();
			}
			myTracer.traceTabbedKey("done");
		}

		private void writeTree(Entity element, bool root)
		{
			if (!root && !myOptioner.isSatisfy(element))
				return;
			myWriter.WriteLine("<UL>");
			writeEntry(element, null);

			ReferenceCollectionEnumeration diagrams = element.childReferenceCollections();
			while (diagrams.hasMoreElements())
			{
				ReferenceCollection diagram = diagrams.next();
				if (myOptioner.isSatisfy(diagram))
				{
					writeDiagram(diagram);
				}
			}

			EntityEnumeration children = element.childEntities();
			while (children.hasMoreElements())
			{
				Entity child = children.next();
				if (MetaInfoResolver.isLink(child) || MetaInfoResolver.isSpecial(child))
					continue;
				if (MetaInfoResolver.isNamespace(child) && !myRecurseSubpackages)
					continue;
				// In the diagram view a node that is neither source code nor a classifier is an anchor on its diagram's page, listed under that diagram's entry.
				if (myOptioner.NavViewType == NavigationViewType.Diagram && MetaInfoResolver.isNode(child) && !MetaInfoResolver.isNamespace(child) && !MetaInfoResolver.isClassifier(child) && !child.hasProperty("$isSourceCode"))
					continue;
				writeTree(child, false);
			}
			myWriter.WriteLine("</UL>");
		}

		private void writeDiagram(ReferenceCollection diagram)
		{
			myWriter.WriteLine("<UL>");
			writeEntry(diagram, diagram);
			ReferenceEnumeration references = diagram.references();
			while (references.hasMoreElements())
			{
				Reference reference = references.next();
				Entity entity = reference.getEntity();
				if (entity != null && myOptioner.isSatisfy(entity) && !MetaInfoResolver.isLink(entity) && !MetaInfoResolver.isSpecial(entity))
				{
					myWriter.WriteLine("<UL>");
					writeEntry(entity, diagram);
					myWriter.WriteLine("</UL>");
				}
			}
			myWriter.WriteLine("</UL>");
		}

		private void writeEntry(Entity element, Entity diagram)
		{
			if (myListener != null)
			{
				myListener.exportEntity(element);
			}
			DocPathResolver resolver = new DocPathResolver(element, myOptioner.OutputFolder, diagram, myOptioner.NavViewType);
			myWriter.WriteLine("<LI><A HREF=\"" + resolver.getElementDocPath() + "\">" + element.getPropertyValue("$name") + "</A></LI>");
		}
	}
}
