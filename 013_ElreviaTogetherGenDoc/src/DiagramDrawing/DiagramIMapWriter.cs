/*
 * Writes one HTML page per diagram that shows the diagram's GIF with a clickable image map over
 * it. The constructor opens the output file at once. CreateImageMap then writes the head,
 * including a script that drives a navigator applet in a sibling frame. It walks the diagram's
 * node tree to collect each node's rectangle into MapInfo entries, sorts them with
 * MapInfoComparer, and emits an AREA for every entry that passes the option and library filters.
 * The listener, when present, is polled for cancellation between steps.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Text;
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.GenDoc.Util;
using Elrevia.Together.InternalAPI.Diagnostics;
using Elrevia.Together.XMLExport;
using Elrevia.Together.OpenAPI3.Model.Enums;

namespace Elrevia.Together.GenDoc.DiagramDrawing
{
	/// <summary>
	/// Writes the HTML image map file for a diagram image.
	/// </summary>
	public class DiagramIMapWriter
	{
		/// <summary>
		/// The IMG USEMAP reference and the MAP NAME both use this value, so the two stay equal.
		/// </summary>
		private const string mapName = "Beauty";
		private string myOutputFolder;
		private string myDiagramName;
		private string myDiagramMapFileName;
		/// <summary>
		/// This is the map file's path relative to the output root; link, image and stylesheet
		/// paths are made relative to it.
		/// </summary>
		private string myRelativeMapFilePath;
		private string myGifFileName;
		private ReferenceCollection myDiagram;
		private StreamWriter myWriter;
		private ArrayList myMapInfo;
		private IDiagramDrawing myDesignDiagram;
		/// <summary>
		/// These are the drawing's bounds, subtracted from each node's display box so that areas
		/// are in image coordinates.
		/// </summary>
		private Rectangle myDiagramBounds;
		private GenDocOptioner myOptioner;
		private ExportListener myListener;


		public DiagramIMapWriter(GenDocOptioner optioner, IDiagramDrawing diagDrawing, string name, string outDir, ExportListener listener)
		{
			this.myDiagram = diagDrawing.DiagramReference;
			this.myDiagramName = name;
			this.myOutputFolder = outDir;
			this.myDiagramMapFileName = Path.Combine(outDir, DocPathResolver.getFilename(myDiagram));
			// The substring drops optioner.OutputFolder plus one separator, so outDir must start
			// with that folder followed by a separator. For example, OutputFolder C:\doc and
			// outDir C:\doc\pkg\doc-files give pkg\doc-files\ plus the diagram's file name before
			// processBackSlashes runs.
			this.myRelativeMapFilePath = StringUtility.processBackSlashes(outDir.Substring(optioner.OutputFolder.Length + 1) + "\\" + DocPathResolver.getFilename(myDiagram));
			this.myGifFileName = DocPathResolver.getFilename(myDiagram) + ".gif";
			this.myDesignDiagram = diagDrawing;
			// The file is created or overwritten here, before any content exists. CreateImageMap
			// closes it in its finally block, so it must be called for each writer.
			this.myWriter = new StreamWriter(myDiagramMapFileName, false, Encoding.UTF8);
			this.myMapInfo = new ArrayList();
			myOptioner = optioner;
			myListener = listener;
		}

		/// <summary>
		/// Cancellation passes up to the caller. Any other exception is only traced, which leaves a
		/// partially written file. The file is closed either way.
		/// </summary>
		public void CreateImageMap()
		{
			try
			{
				if (myListener != null)
				{
					myListener.checkCanceled();
				}
				generatePreContents();
				generatePostContents();
				if (myListener != null)
				{
					myListener.checkCanceled();
				}
			}
			catch (CancelException ex)
			{
				throw ex;
			}
			catch (Exception ex)
			{
				DebugMonitor.TraceException(this, ex);
			}
			finally
			{
				myWriter.Close();
			}
		}

		/// <summary>
		/// Order matters: the head and script come first, the IMG tag precedes the MAP it refers
		/// to, and buildMapInfo fills myMapInfo before it is sorted and written.
		/// </summary>
		private void generatePreContents()
		{
			startDocument();
			startHead();
			heading();
			styleimport();
			startTitle();
			title();
			endTitle();
			putHeadBlock();
			endHead();
			bodyStart();
			startImageMap();
			buildMapInfo();
			startMap(mapName);
			
			// Sorting before writing makes AREA order depend on position, not on walk order.
			this.myMapInfo.Sort(new MapInfoComparer());

			foreach (MapInfo mi in this.myMapInfo)
			{
				startAreaRect(mi.getElement(), mi.getRectangle());
				if (myListener != null)
				{
					myListener.checkCanceled();
				}
			}

			endMap();
		}

		/// <summary>
		/// Writes one AREA element, or nothing when the element fails the options, is special or an
		/// activation, is a library import, sits in a library-imported package, or has no
		/// resolvable anchor path. The element must be a Reference or an Entity, since anything
		/// else fails the cast.
		/// </summary>
		private void startAreaRect(Element element, Rectangle rect)
		{
			// filter out elements based on options
			Entity elemEntity = null;
			if (element is Reference)
			{
				elemEntity = ((Reference)element).getEntity();
			}
			else
			{
				elemEntity = (Entity)element;
			}

			if (!myOptioner.isSatisfy(elemEntity))
				return;
			
			// skip creation of anchors for Special elements
			if (MetaInfoResolver.isSpecial(elemEntity) || MetaInfoResolver.isActivation(elemEntity))
				return;

			// filter out elements from library references, that are not actually in the package
			// the anchor creation will be filtered out
			if (elemEntity.getPropertyValue("$libraryImport") != null)
				return;

			Entity modelElem = elemEntity;
			Element containingPackage = ModelSearchHelper.FindParentByMetaclass(modelElem, "Package");
			if (containingPackage != null)
			{
				if (containingPackage.getPropertyValue("$libraryImport") != null)
					return;
			}

			string anchorFilename = getAnchorFilename(element);

			if (anchorFilename != null)
			{
				// RECT coordinates are left, top, right, bottom; a rect at (10,20) sized 30x40
				// becomes COORDS="10,20,40,60".
				int endHorz = rect.X + rect.Width;
				int endVert = rect.Y + rect.Height;

				string startAreaString = "<AREA SHAPE = \"RECT\" COORDS=\"";
				startAreaString = startAreaString + rect.X + "," + rect.Y + "," + endHorz + "," + endVert;
				startAreaString += "\" HREF = \"" + anchorFilename;

				string gifFileName = getElementImageFileName(element);
				// Only diagrams and namespaces have an image, so only they get a doClick handler
				// that loads it into the image frame; other elements get just the link.
				if (gifFileName != null)
					startAreaString += "\" onClick=\"doClick('" + gifFileName + "')";

				startAreaString += "\">";

				myWriter.WriteLine(startAreaString);
			}
		}

		/// <summary>
		/// A diagram's image sits in its parent package's doc-files folder. A namespace uses its
		/// package diagram or default diagram in its own folder. Other elements return null, and so
		/// does a diagram that fails the options.
		/// </summary>
		private string getElementImageFileName(Element element)
		{
			string packageInFilename = null;
			string diagramInFilename = null;
			string elementPath = null;

			if (MetaInfoResolver.isDigram(element))
			{
				// diagrams wont be exported for specific elements, so wont have a gif file
				if (!myOptioner.isSatisfy((Entity)element))
					return null;

				diagramInFilename = DocPathResolver.getFilename((ReferenceCollection)element);
				packageInFilename = DocPathResolver.getPackageFolder(element.getParent());
				packageInFilename = StringUtility.processPackageName(packageInFilename);
			}
			else if (MetaInfoResolver.isNamespace(element))
			{
				packageInFilename = DocPathResolver.getPackageFolder(element);
				packageInFilename = StringUtility.processPackageName(packageInFilename);

				ReferenceCollectionEnumeration enumeration = ((Entity) element).childReferenceCollections();
				while (enumeration.hasMoreElements())
				{
					ReferenceCollection entity = enumeration.next();

					// Takes the first child collection that is a Package Diagram or whose
					// $defaultDiagram property reads true in any letter case. If none matches,
					// diagramInFilename stays null and the path ends at the doc-files folder.
					if ("Package Diagram".Equals(entity.getUniqueName().getMetaclass()) ||
						(entity.hasProperty("$defaultDiagram") && true.ToString().ToLower().Equals(entity.getPropertyValue("$defaultDiagram").ToString().ToLower())))
					{
						// filter out package diagrams not belonging to specific elements
						if (!myOptioner.isSatisfy(entity))
							return null;

						diagramInFilename = DocPathResolver.getFilename(entity);
						break;
					}
				}
			}
			else
			{
				return null;
			}
			
			elementPath = packageInFilename + "\\doc-files\\" + diagramInFilename;
			elementPath = StringUtility.processBackSlashes(elementPath);

			// The result is relative to the map file, so it resolves from the page's own location.
			return StringUtility.getRelativePath(elementPath, myRelativeMapFilePath);			
		}

		private string getAnchorFilename(Element element)
		{
			DocPathResolver resolver = new DocPathResolver(element, myOptioner.OutputFolder, myDiagram, myOptioner.NavViewType);
			return resolver.getElementDocPath(myRelativeMapFilePath);
		}

		/// <summary>
		/// Keeps the diagram's doc path up to its last slash and appends doc-files/; for example,
		/// pkg/sub/Diagram1.html gives pkg/sub/doc-files/. With no slash past the first character,
		/// only doc-files/ remains.
		/// </summary>
		private string getGifFilepath()
		{
			DocPathResolver resolver = new DocPathResolver(myDiagram, myOptioner.OutputFolder, myDiagram, myOptioner.NavViewType);
			string path = resolver.getElementDocPath();
			int index = path.LastIndexOf("/");
			if (index > 0)
				path = path.Substring(0, index + 1);
			else
				path = "";

			path += "doc-files/";

			return path;
		}

		private void generatePostContents()
		{
			endBody();
			endDocument();
		}

		private void buildMapInfo()
		{
			myDiagramBounds = myDesignDiagram.getBounds();
			this.walkChildNodes(myDesignDiagram.RootDiagramNode);
		}

		/// <summary>
		/// Recursion descends only into diagram nodes that pass the options and are not links, so
		/// children of a skipped node are never visited.
		/// </summary>
		private void walkChildNodes(IDiagramElement root)
		{
			if (root.ElementContainer != null)
			{
				foreach (IDiagramElement diagNode in root.ElementContainer.getDiagramElements())
				{
					if (myListener != null)
					{
						myListener.checkCanceled();
					}

					if ((diagNode is IDiagramNode) && myOptioner.isSatisfy(diagNode.ElementEntity))
					{
						// link checks added because of JavaDoc
						if (!MetaInfoResolver.isLink(diagNode.ElementEntity))
						{
							this.handleNode(diagNode);
							this.walkChildNodes(diagNode);
						}
					}
				}
			}
		}

		/// <summary>
		/// Nodes without an element, invisible nodes and activations add no entry, but
		/// walkChildNodes still descends into their children.
		/// </summary>
		private void handleNode(IDiagramElement node)
		{
			Element element = node.ElementEntity;
			// element can be null
			if (element != null && node.Visible && !MetaInfoResolver.isActivation(element))
			{
				Rectangle rect = node.DisplayBox;
				// This shifts the box into image space: with bounds at (-40,20), a display box at
				// (100,50) moves to (140,30).
				rect.Offset(-myDiagramBounds.X, -myDiagramBounds.Y);
				MapInfo mapInfo = new MapInfo(element, rect);
				myMapInfo.Add(mapInfo);
			}
		}

		private void startImageMap()
		{
			string startImgString = "<IMG SRC = \"";
			startImgString = startImgString + myGifFileName + "\" USEMAP = \"#" + mapName + "\">";

			myWriter.Write(startImgString);
		}

		protected void putHeadBlock()
		{
			// Declares UTF-8 to match the StreamWriter's encoding.
			myWriter.Write("<META HTTP-EQUIV=\"Content-Type\" CONTENT=\"text/html; charset=UTF-8\">");
			// Links in this page open in the classFrame frame.
			startBaseTarget("classFrame");
			startScript("JavaScript");
			putDoClickFunction();

			// loadImage skips its first call while parent.isAppletFirstTime is true. After that it
			// hands the GIF path and page size to the applet in packageListFrame and syncs the
			// spot's size and position. All three script functions swallow script errors.
			myWriter.WriteLine("function loadImage() {");
			myWriter.WriteLine( "try { ");
			myWriter.WriteLine(	"  if (parent.isAppletFirstTime == true) {");
			myWriter.WriteLine(	"     parent.isAppletFirstTime = false;");
			myWriter.WriteLine(	"     return;");
			myWriter.WriteLine(	"  }");

			// if the diagram navigator applet is not available, nothing to do
			myWriter.WriteLine(	"  if (parent.packageListFrame.document.navigApplet == null) { return; }");
			myWriter.WriteLine( "  var imageFileName = \"" + getGifFilepath() + myGifFileName + "\";");
			myWriter.WriteLine( "  var myWidth = document.body.scrollWidth;");
			// When the page does not scroll horizontally, the width falls back to the image width
			// plus 25; the height does the same two lines below.
			myWriter.WriteLine("  if (myWidth <= document.body.clientWidth) myWidth = document.images[0].width+25;");
			myWriter.WriteLine( "  var myHeight = document.body.scrollHeight;");
			myWriter.WriteLine("  if (myHeight <= document.body.clientHeight) myHeight = document.images[0].height+25;");


			myWriter.WriteLine("    parent.packageListFrame.document.navigApplet.loadView(imageFileName, myWidth, myHeight);");
			myWriter.WriteLine("  resizeSpot();");
			myWriter.WriteLine("  moveSpot();");
			myWriter.WriteLine( " }catch(Exception){}");
			myWriter.WriteLine("}");

			myWriter.WriteLine("function resizeSpot() {");
			myWriter.WriteLine("try{");
			myWriter.WriteLine("   if (parent.packageListFrame.document.navigApplet == null) { return; }");
			myWriter.WriteLine("    parent.packageListFrame.document.navigApplet.setSpotSize(document.body.clientWidth, document.body.clientHeight);");
			myWriter.WriteLine("    parent.packageListFrame.document.navigApplet.repaint();");
			myWriter.WriteLine( " }catch(Exception){}");
			myWriter.WriteLine("}");

			myWriter.WriteLine("function moveSpot() {");
			myWriter.WriteLine("try{");
			myWriter.WriteLine("   if (parent.packageListFrame.document.navigApplet == null) { return; }");
			myWriter.WriteLine("    parent.packageListFrame.document.navigApplet.moveSpot(document.body.scrollLeft, document.body.scrollTop);");
			myWriter.WriteLine( " }catch(Exception){}");
			myWriter.WriteLine("}");
			endScript();			
		}

		/// <summary>
		/// Emits doClick(imageHref), which sends parent.imageFrame to the given href when that
		/// frame exists; AREA onClick handlers call it.
		/// </summary>
		protected void putDoClickFunction()
		{
			myWriter.Write("function ");
			myWriter.WriteLine("doClick");
			myWriter.WriteLine("(imageHref) {");
			myWriter.Write("if (parent.");
			myWriter.Write("imageFrame");
			myWriter.WriteLine(" != null)");
			myWriter.Write("   parent.");
			myWriter.Write("imageFrame");
			myWriter.Write(".location.href = imageHref;");
			myWriter.WriteLine("}");
		}

		private void startMap(string name)
		{
			string startMapString = "<MAP NAME = \"";
			startMapString = startMapString + name + "\">";

			myWriter.Write(startMapString);
		}

		private void endMap()
		{
			myWriter.WriteLine("</MAP>");
		}

		protected void startScript(string language)
		{
			string scriptString = "<SCRIPT LANGUAGE = \"";
			scriptString = scriptString + language + "\">";

			myWriter.WriteLine(scriptString);
		}

		protected void endScript()
		{
			myWriter.WriteLine("</SCRIPT>");
		}

		protected void startBaseTarget(string target)
		{
			string baseString = "<BASE TARGET=";
			baseString = baseString + target + ">";

			myWriter.Write(baseString);
		}

		private void startDocument()
		{
			myWriter.WriteLine("<HTML>");
		}

		private void heading()
		{
			// The comment records the generation time from the local clock, in the current
			// culture's format.
			string headingString = "Generated by ZalveTor RAD Studio on ";
			headingString += getDate();
			myWriter.WriteLine("<!-- " + headingString + " -->");
		}

		private void styleimport()
		{
			// The stylesheet lives at the output root, and its path is made relative to the map
			// file's location.
			string fromTheRootStyleSheetFilePath = StringUtility.getRelativePath("stylesheet.css", myRelativeMapFilePath);
			myWriter.WriteLine("<STYLE TYPE=\"text/css\">@import \"" + fromTheRootStyleSheetFilePath + "\";</STYLE>");
		}

		private void endDocument()
		{
			myWriter.WriteLine("</HTML>");
		}

		private void startBody()
		{
			myWriter.Write("<BODY BGCOLOR=\"white\">");
		}

		private void startBodyParam(string param)
		{
			string startBodyString = "<BODY " + param + ">";

			myWriter.Write(startBodyString);
		}

		private void bodyStart()
		{
			myWriter.WriteLine("");
			// Wires load, resize and scroll to the script functions written by putHeadBlock.
			startBodyParam("onLoad=\"loadImage()\" onResize=\"resizeSpot()\" onScroll=\"moveSpot()\"");
		}

		private void endBody()
		{
			myWriter.WriteLine("</BODY>");
		}

		private void startCenter()
		{
			myWriter.WriteLine("<CENTER>");
		}

		private void endCenter()
		{
			myWriter.WriteLine("</CENTER>");
		}

		private void startHead()
		{
			myWriter.WriteLine("<HEAD>");
		}

		private void endHead()
		{
			myWriter.WriteLine("</HEAD>");
		}

		private void startTitle()
		{
			myWriter.Write("<TITLE>");
		}

		private void title()
		{
			myWriter.Write("Map file for " + myDiagramName);
		}

		private void endTitle()
		{
			myWriter.WriteLine("</TITLE>");
		}

		private string getDate()
		{
			return DateTime.Now.ToString();
		}

	}

	/// <summary>
	/// Pairs a model element with its rectangle, already shifted into image coordinates.
	/// </summary>
	public class MapInfo
	{
		private Element element;
		private Rectangle rectangle;

		public MapInfo(Element element, Rectangle rect)
		{
			this.element = element;
			rectangle = rect;
		}

		public Rectangle getRectangle()
		{
			return rectangle;
		}

		public Element getElement()
		{
			return this.element;
		}
	}

	/// <summary>
	/// Orders MapInfo entries by the left edge of their rectangles, largest first. Returning 1 when
	/// the first X is smaller puts larger X values earlier, and only X is compared.
	/// </summary>
	public class MapInfoComparer : IComparer
	{
		public int Compare(object first, object second)
		{
			MapInfo firstMI = (MapInfo)first;
			MapInfo secondMI = (MapInfo)second;
			Rectangle firstRect = firstMI.getRectangle();

			// Ties return 0, so elements sharing an X compare as equal.
			if (firstRect.X == secondMI.getRectangle().X)
				return 0;
			if (firstRect.X < secondMI.getRectangle().X)
				return 1;
			else
				return -1;
		}
	}
}
