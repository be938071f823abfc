using System;
using System.Drawing;
using Elrevia.Together.DrawingSurface;
using Elrevia.Together.DrawingSurface.Util;

namespace Elrevia.Together.Diagram.Export
{
	/// <summary>
	/// Summary description for PageBreaker.
	/// </summary>
	public class PageBreaker {
		private bool printEmpty = false;
		private bool fitToPage = false;
		private bool printing = false;

		/// <summary>
		/// Represent zoom value
		/// </summary>
		private float zoom = 1;
		/// <summary>
		/// Represent ad-on zoom value
		/// </summary>
		private float adZoom = 1;

		/// <summary>
		/// Represent pages array
		/// </summary>
		private Page[] pages = null;
		/// <summary>
		/// Represent pages array for printing (excludes an empty pages)
		/// </summary>
		private Page[] pagesForPrinting = null;

		/// <summary>
		/// Last acessed index for usual array
		/// </summary>
		private int lastAccessIndex = 0;
		/// <summary>
		/// Last acessed index for printing array
		/// </summary>
		private int lastAccessIndexPr = 0;

		/// <summary>
		/// Represent matrix of pages according to page breaker settings
		/// </summary>
		private Page[,] pagesMatrix = null;
		
		/// <summary>
		/// Represent a number of pages
		/// </summary>
		private Size pageMatrixSize = Size.Empty;
		
		/// <summary>
		/// Represent diagram
		/// </summary>
		private IDDrawing diagram = null;

		/// <summary>
		/// Represents bounds of a page defined by current printer settings
		/// </summary>
		private RectangleF pageBounds;

		/// <summary>
		/// Create a new instance of PageBreaker
		/// </summary>
		/// <param name="diagram">diagram to break</param>
		/// <param name="pageBounds">page bounds to use</param>
		/// <param name="prEmpty">true if empty pages will be printed too otherwise false</param>
		/// <param name="fitTP">true if diagram size will be changed to fit printer page bounds</param>
		public PageBreaker(IDDrawing diagram, RectangleF pageBounds, bool prEmpty, bool fitTP, float zm, float adzm) {
			this.diagram = diagram;
			this.pageBounds = pageBounds;
			this.PrintEmpty = prEmpty;
			this.FitToPage = fitTP;
			// Zoom holds the product of both factors; adZoom is kept apart because calcScaleToFit
			// caps a fitted scale at it.
			this.Zoom = zm * adzm;
			this.adZoom = adzm;

			//Calculate size of matrix pages according to printing settings 
			calcMatrixSize();

			//Create left.up pages on the base of calculated size
			createPages();

			prepareForUsing();
		}

		/// <summary>
		/// Indicates whether the diagram size will be changed to fit printer page bounds
		/// </summary>
		public bool FitToPage {
			get { return fitToPage; }
			set { fitToPage = value; }
		}

		/// <summary>
		/// Indicates and changes zoom value
		/// </summary>
		public float Zoom {
			get { return zoom; }
			set { zoom = value; }
		}

		/// <summary>
		/// Indicates whether empty pages will be printed
		/// </summary>
		public bool PrintEmpty {
			get { return printEmpty; }
			set { printEmpty = value; }
		}

		/// <summary>
		/// Indicates breaker view - is breaker has to print or to show a preview of pages
		/// </summary>
		public bool Printing {
			get { return printing; }
			set { printing = value; }
		}

		/// <summary>
		/// Return next page
		/// </summary>
		public Page NextPage {
			// Advances the cursor of the active list, so Printing must not change mid-iteration.
			// Reading past the end throws, so check HasMorePages first.
			get { return (Printing) ? pagesForPrinting[lastAccessIndexPr++] : pages[lastAccessIndex++]; }
		}

		/// <summary>
		/// Indicates whether there are more pages available
		/// </summary>
		public bool HasMorePages {
			// If the diagram was null, the page arrays stay null, so this throws. Check
			// NothingToPrint before iterating.
			get { return (Printing) ? (lastAccessIndexPr < pagesForPrinting.Length) : (lastAccessIndex < pages.Length); }
		}

		/// <summary>
		/// Return true when nothing to print
		/// </summary>
		public bool NothingToPrint {
			get { return (Printing) ? (pagesForPrinting == null || pagesForPrinting.Length == 0) : (pages == null || pages.Length == 0); }
		}

		/// <summary>
		/// Returns size of a matrix consists of pages
		/// </summary>
		public Size PreviewMatrixSize {
			get { return pageMatrixSize; }
		}

		/// <summary>
		/// Calculate matrix size accoding to printer page settings
		/// </summary>
		private void calcMatrixSize() {
			
			if (diagram == null)
				return;
			
			// With fitToPage on, fixBounds also rewrites Zoom through calcScaleToFit, so every
			// later page uses the fitted scale.
			Rectangle bounds = fixBounds(diagram);
			
			//Calculate a number of pages for horizonal axis and a vertical axis
			int pageNumberForW = (int)(Math.Ceiling(bounds.Width / (double)pageBounds.Width));
			int pageNumberForH = (int)(Math.Ceiling(bounds.Height / (double)pageBounds.Height));

			//Set matrix size
			this.pageMatrixSize.Width += pageNumberForW;
			if (this.pageMatrixSize.Height < pageNumberForH)
				this.pageMatrixSize.Height = pageNumberForH;
		}

		/// <summary>
		/// Check if columns (page bounds - row number) are empty. 
		/// </summary>
		private bool isColumnEmpty(Page[] pgs) {
			// Null cells count as empty, so a row or column made only of nulls is dropped too.
			for (int i = 0; i < pgs.Length; i++)
				if (pgs[i] != null)
					if (!pgs[i].IsEmpty)
						return false;
			return true;
		}

		/// <summary>
		/// Fix matrix - remove empty columns and rows
		/// </summary>
		private void fixMatrix(Page[,] pms) {
			
			if (pms == null)
				return;

			int width = pms.GetLength(0);
			int height = pms.GetLength(1);
			
			System.Collections.ArrayList notEmptyList = new System.Collections.ArrayList();
			
			//scan every row and collect page bounds which are not empty
			for (int h = 0; h < height; h++) {

				//get row page bounds
				Page[] pages = new Page[width];
				for (int i = 0; i < width; i++)
					pages[i] = pms[i, h];
				
				if (!isColumnEmpty(pages))
					notEmptyList.Add(pages);
			}
			
			//if all pages are empty then return pagesMatix else delete empty rows 
			Page[,] newPagesMatrix = null;
			// Rows are removed first and columns second. Each pass copies into a new array only
			// when something was dropped; otherwise it reuses the input.
			if (notEmptyList.Count != height) {
				// If every row is empty, this yields a width x 0 matrix, and the column pass then
				// keeps no columns either.
				newPagesMatrix = new Page[width, notEmptyList.Count];
				System.Collections.IEnumerator enm = notEmptyList.GetEnumerator();
				int j = 0;
				while (enm.MoveNext()) {
					Page[] pgcolumn = (Page[])enm.Current;
					for (int i = 0; i < width; i++)
						newPagesMatrix[i, j] = pgcolumn[i];
					j++;
				}
			}
			else
				newPagesMatrix = pms;

			//fix Width
			width = newPagesMatrix.GetLength(0);
			height = newPagesMatrix.GetLength(1);
			
			//----------------------------------------------
			//then do the same for columns

			notEmptyList.Clear();

			//scan every column and collect only page bounds, which are not empty
			for (int w = 0; w < width; w++) {
				
				//get column page bounds
				Page[] pages = new Page[height];
				for (int i = 0; i < height; i++)
					pages[i] = newPagesMatrix[w, i];

				if (!isColumnEmpty(pages))
					notEmptyList.Add(pages);
			}
			
			//if all pages are empty then return pagesMatix else delete empty columns 
			if (notEmptyList.Count != width) {
				this.pagesMatrix = new Page[notEmptyList.Count, height];
				System.Collections.IEnumerator enm = notEmptyList.GetEnumerator();
				int j = 0;
				while (enm.MoveNext()) {
					Page[] pgcolumn = (Page[])enm.Current;
					for (int i = 0; i < height; i++)
						this.pagesMatrix[j, i] = pgcolumn[i];
					j++;
				}
			}
			else
				this.pagesMatrix = newPagesMatrix;
			
			//reasign pageMatrixSize
			this.pageMatrixSize.Width = pagesMatrix.GetLength(0);
			this.pageMatrixSize.Height = pagesMatrix.GetLength(1);
		}

		/// <summary>
		/// Create pages matrix
		/// </summary>
		private void createPages() {
			
			if (diagram == null)
				return;

			//Create pages array
			Page[,] pagesMatr = new Page[pageMatrixSize.Width, pageMatrixSize.Height];
			
			// offsetW is read before its single increment, so in this loop it stays 0 and ix runs
			// from 0.
			int offsetW = 0;
			int cdiagramPage = 1;

			//Calculate diagram bounds
			Rectangle diagramBounds = fixBounds(diagram);
			//Calculate an offset of the diagram bounds regarding the first page left.up point
			Point offset = calcOffset(diagramBounds, pageBounds.Size);

			//Calculate a number of pages for printing for horizonal axis and a vertical axis
			int pageNumberForW = (int)(Math.Ceiling(diagramBounds.Width / (double)pageBounds.Width));
			int pageNumberForH = (int)(Math.Ceiling(diagramBounds.Height / (double)pageBounds.Height));

			// i and j are absolute page indices from the offset. The loops then shift them so that
			// matrix cells start at 0,0.
			for (int i = offset.Y, diagramPage = 1; i < (offset.Y + pageNumberForH); i++, diagramPage++) {
				for (int j = offset.X, cpage = 1; j < (offset.X + pageNumberForW); j++, cpage++) {
					//j - is a horizontal offset, offsetW is a shift which depends on number of possible pages
					int ix = (j - offset.X) + offsetW;
					int iy = i - offset.Y;
					//Calculate bounds of a page
					RectangleF bounds = new RectangleF(pageBounds.Width * j, pageBounds.Height * i, pageBounds.Width, pageBounds.Height);
					Rectangle curBounds = ZoomHelper.roundScale(bounds, 1 / Zoom);

					if (fitToPage) {
						Point fromPoint = diagram.getBounds().Location;
						curBounds.Offset(fromPoint);
					}

					//Find out if page is empty
					bool isEmpty = diagram.isEmptyArea(curBounds, false);
					// Labels are "row.column" and a running count from 1 that follows creation
					// order, before empty rows and columns are removed.
					pagesMatr[ix, iy] = new Page(diagram, bounds, Zoom, diagramPage + "." + cpage, "" + (cdiagramPage++), isEmpty);
				}
			}
			//Increase offset of a horizontal axis
			offsetW += pageNumberForW;

			fixMatrix(pagesMatr);

			//Fill array of pages by rows
			pages = new Page[pageMatrixSize.Width * pageMatrixSize.Height];
			System.Collections.ArrayList pagesForPrintingAL = new System.Collections.ArrayList();
			for (int i = 0; i < pagesMatrix.GetLength(0); i++)
				for (int j = 0; j < pagesMatrix.GetLength(1); j++) {
					pages[i + pageMatrixSize.Width * j] = pagesMatrix[i, j];
					if (pagesMatrix[i, j] != null)
						if (PrintEmpty || (!pagesMatrix[i, j].IsEmpty))
							pagesForPrintingAL.Add(pagesMatrix[i, j]);
				}

			this.pagesForPrinting = new Page[pagesForPrintingAL.Count];
			// This replaces the array allocated on the line above; ToArray gives the correctly
			// sized typed array.
			this.pagesForPrinting = (Page[])pagesForPrintingAL.ToArray(typeof(Page));
		}

		/// <summary>
		/// Returns first-left point of a diagram
		/// </summary>
		private Point calcOffset(Rectangle diagRect, SizeF size) {
			//if to fit diagram to page bounds then offset is zero (pages start at the left-up corner of the diagram
			if (FitToPage)
				return Point.Empty;
			RectangleF diagramBounds = diagRect;
			float x, y;
				// Gives the page index of a negative origin. Example: X = -1500 with 1000-wide
				// pages gives -1.5, which truncates to -1. Positive origins clamp to 0.
				x = diagramBounds.Location.X / size.Width;
				y = diagramBounds.Location.Y / size.Height;
			if (x > 0) 
				x = 0;
			if (y > 0)
				y = 0;
			return new Point((int)x, (int)y);
		}

		/// <summary>
		/// Returns location of a diagram
		/// </summary>
		private PointF fixLocation(Rectangle r) {
			return ZoomHelper.scale(r, Zoom).Location;
		}

		/// <summary>
		/// Scale diagram size to fit to printer page bounds
		/// </summary>
		private void calcScaleToFit(Size szFrom, Size szTo) {
			// This is the largest uniform scale that fits both axes, capped at adZoom so fitting
			// never enlarges beyond the requested zoom. An empty source size divides by zero.
			float xScale = Math.Min((float)szTo.Width / (float)szFrom.Width, (float)szTo.Height / (float)szFrom.Height);
			if (xScale > adZoom)
				xScale = adZoom;
			Zoom = xScale;
		}
		
		/// <summary>
		/// Adapt size according to printing settings
		/// </summary>
		private Size fixSize(Size sz) {
			if (fitToPage)
				calcScaleToFit(sz, pageBounds.Size.ToSize());
			return ZoomHelper.roundScale(sz, Zoom);
		}

		/// <summary>
		/// Adapt bounds according to printing settings
		/// </summary>
		private Rectangle fixBounds(Rectangle r) {
			
			//if drawing should be fitted to page then calc page zoom factor
			if (fitToPage)
				calcScaleToFit(r.Size, pageBounds.Size.ToSize());

			//get bounds
			return ZoomHelper.roundScale(r, Zoom);
		}

		/// <summary>
		/// Adapt bounds according to printing settings
		/// </summary>
		private Rectangle fixBounds(IDDrawing d) {
			
			//Calc bounds of diagram
			Rectangle bounds = fixBounds(d.getBounds());

			//calc horizontal and vertical shitf if necessary
			//right and down rifted dagrams don't need it
			if (!fitToPage) {
				// A negative origin is extended to whole page widths, so page columns line up with
				// page index 0. Example: X = -300 with 1000-wide pages shifts by 1000, giving X =
				// -1300 and 1000 more width.
				if (bounds.X < 0) {
					//hor shitf
					int xshitf = (int)(Math.Ceiling(Math.Abs((double)bounds.X) / pageBounds.Width) * pageBounds.Width);
					bounds.X -= xshitf;
					bounds.Width += xshitf;
				}

				if (bounds.Y < 0) {
					//ver shitf
					int yshitf = (int)(Math.Ceiling(Math.Abs((double)bounds.Y) / pageBounds.Height) * pageBounds.Height);
					bounds.Y -= yshitf;
					bounds.Height += yshitf;
				}
			}
				
			return bounds;
		}

		/// <summary>
		/// Prepare pabe breaker for using
		/// </summary>
		public void prepareForUsing() {
			// Rewinds both cursors so NextPage can be iterated again for preview or print.
			lastAccessIndexPr = 0;
			lastAccessIndex = 0;
		}

		/// <summary>
		/// Represents page
		/// </summary>
		public class Page {
			/// <summary>
			/// Print diagram
			/// </summary>
			private IDDrawing diagram;
			
			/// <summary>
			/// Page bounds
			/// </summary>
			private RectangleF pageBounds;

			/// <summary>
			/// Page zoom
			/// </summary>
			private float pageZoom;
			
			/// <summary>
			/// Curent printing page
			/// </summary>
			private string diagramPage;
			
			/// <summary>
			/// Curent actual printing page
			/// </summary>
			private string crossDiagramPage;
			
			/// <summary>
			/// Poins to empty or not-empty page
			/// </summary>
			private bool isEmpty;

			/// <summary>
			/// Create a new instance of PageBreaker.Page
			/// </summary>
			public Page(IDDrawing ds, RectangleF pb, float zoom, string dp, string cdp, bool isEmpty) {
				this.diagram = ds;
				this.pageBounds = pb;
				this.pageZoom = zoom;
				this.diagramPage = dp;
				this.crossDiagramPage = cdp;
				this.isEmpty = isEmpty;
			}

			/// <summary>
			/// Return a diagram
			/// </summary>
			public IDDrawing Diagram {	get { return diagram; } }

			/// <summary>
			/// Return page bounds
			/// </summary>
			public RectangleF PageBounds {get { return pageBounds; } }

			/// <summary>
			/// Return page zoom
			/// </summary>
			public float PageZoom {get { return pageZoom; } }

			/// <summary>
			/// Return printing page
			/// </summary>
			public string DiagramPage {get { return diagramPage; } }

			/// <summary>
			/// Return actual printing page
			/// </summary>
			public string CrossDiagramPage {get { return crossDiagramPage; } }

			/// <summary>
			/// Return true if page is empty else false
			/// </summary>
			public bool IsEmpty { get { return isEmpty; } }
		}
	}
}
