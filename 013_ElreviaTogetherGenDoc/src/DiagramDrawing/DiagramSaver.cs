/*
 * Renders diagrams to GIF files and writes an image map page for each. SaveDiagramImages either
 * handles one given diagram or walks the root's children, recursing into packages when asked and
 * visiting every nested reference collection. Each diagram that passes the options gets a
 * doc-files folder under its package, an image, and a map from DiagramIMapWriter. Its drawing is
 * then disposed and released from the model optimizer.
 */
using System.IO;
using System;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.GenDoc.Util;
using Elrevia.Together.GenDoc.DiagramDrawing;
using Elrevia.Together.XMLExport;
using System.Drawing;
using Elrevia.Together.Diagram.Basics.Diagram;

namespace Elrevia.Together.GenDoc.DiagramDrawing
{
	/// <summary>
	/// Saves diagram images and their image maps.
	/// </summary>
	public class DiagramSaver
	{
		private Entity myRootObject;
		private string myOutputFolder;
		private GenDocTracer myTracer;
		private	GenDocOptioner	myOptioner;
		private ExportListener myListener;

		public DiagramSaver(Entity root, string dir, GenDocOptioner optioner, GenDocTracer tracer)
			: this(root, dir, optioner, tracer, null)
		{
		}

		public DiagramSaver(Entity root, string dir, GenDocOptioner optioner, GenDocTracer tracer, ExportListener listener)
		{
			this.myRootObject = root;
			this.myOutputFolder = dir;
			this.myTracer = tracer;
			this.myOptioner = optioner;
			myListener = listener;
		}

		/// <summary>
		/// Saves the image of the given diagram, or of all diagrams under the root element.
		/// </summary>
		/// <param name="recurseSubpackages">when true, sub packages are processed as well</param>
		/// <param name="diagramEntity">the diagram to be processed, or null for all diagrams</param>
		public void SaveDiagramImages(bool recurseSubpackages, Entity diagramEntity)
		{
			// A given diagram is drawn directly, without the options check or any traversal.
			if (diagramEntity != null)
			{
				ReferenceCollection diagram = (ReferenceCollection)diagramEntity;
				processDiagramDrawing(diagram);
			}
			else
			{
				walkChildEnities(myRootObject, recurseSubpackages);
			}
		}

		private void walkChildEnities(Entity element, bool recurseSubpackages)
		{
			EntityEnumeration enumeration = element.childEntities();
			while (enumeration.hasMoreElements())
			{
				Entity currentElement = enumeration.next();

				// Only Package children are descended into, and only when recurseSubpackages is
				// set; other child entities are passed over here.
				if ("Package".Equals(currentElement.getUniqueName().getMetaclass()))
				{
					if (recurseSubpackages)
					{
						walkChildEnities(currentElement, recurseSubpackages);
					}
				}

				if (myListener != null)
				{
					myListener.checkCanceled();
				}
			}

			// An element's own diagrams are handled after its sub packages.
			walkChildReferenceCollections(element);
		}

		private void walkChildReferenceCollections(Entity element)
		{
			ReferenceCollectionEnumeration enumeration = element.childReferenceCollections();
			while (enumeration.hasMoreElements())
			{
				ReferenceCollection diag = enumeration.next();
				if (myOptioner.isSatisfy(diag))
				{
					processDiagramDrawing(diag);
				}
				// Nested collections are walked even when their parent failed the options check.
				walkChildReferenceCollections(diag);
			}
		}

		private void processDiagramDrawing(ReferenceCollection diagram)
		{
			string diagramName = DocPathResolver.getFilename(diagram);
			string outputPath = CreateOutputPath(diagram);

			IDiagramDrawing idd = DiagramDrawingManagerAccess.Manager.createDiagram(diagram);
			// The option is set before SaveImage paints the drawing and before the map writer
			// reads it.
			idd.setOption("NoHyperlinksToShow", true);
			SaveImage(idd, diagramName, outputPath);

			myTracer.traceTabbedKey("create_image_map");

			// The writer reads nodes and bounds from idd, so the drawing is disposed only after
			// CreateImageMap returns.
			DiagramIMapWriter writer = new DiagramIMapWriter(myOptioner, idd, diagramName, outputPath, myListener);
			writer.CreateImageMap();
			idd.dispose();

			ModelAccess.getInstance().getOptimizer().Release(GenDocDialog.GENDOC_PROCESS_ID, diagram);
			myTracer.traceTabbedKey("image_map_done");
		}

		private string CreateOutputPath(ReferenceCollection diagram)
		{
			string packageName = DocPathResolver.getPackageFolder(diagram.getParent());
			packageName = StringUtility.processPackageName(packageName);
			// The package folder is appended to myOutputFolder without a separator.
			// DiagramIMapWriter later cuts optioner.OutputFolder plus one character off this path,
			// so the result must start with that folder and a separator.
			packageName = Path.Combine(myOutputFolder + packageName, "doc-files");
			
			System.IO.DirectoryInfo diF = System.IO.Directory.CreateDirectory(packageName);
			
			if (!diF.Exists)
			{
				diF.Create();
			}
			
			return packageName;
		}

		private void SaveImage(IDiagramDrawing diagram, string name, string path)
		{
			if (myListener != null)
				myListener.exportMessage(name + ".gif");

			string filePath = Path.Combine(path, name + ".gif");
			myTracer.traceString(filePath);

			try
			{
				Size size = diagram.getSize();
				// The bitmap is 10 pixels wider and taller than the drawing and is filled white,
				// so the margin beyond the painted drawing stays white.
				Image img = new Bitmap(size.Width + 10, size.Height + 10);
				Graphics g = Graphics.FromImage(img);
				g.FillRectangle(new SolidBrush(Color.White), 0, 0, img.Width, img.Height);

				diagram.paint(g, null, null, null);
				// Saved through a file stream, whose path the runtime maps like every other file
				// path here (GDI+ on Mono takes a backslash path as one file name).
				using (System.IO.FileStream imageFile = new System.IO.FileStream(filePath, System.IO.FileMode.Create))
				{
					img.Save(imageFile, System.Drawing.Imaging.ImageFormat.Gif);
				}
			}
			catch (Exception ex)
			{
				// A failed image is only traced, and processDiagramDrawing still writes the map
				// for it.
				myTracer.traceError(ex.Message);
			}
		}

	}
}
