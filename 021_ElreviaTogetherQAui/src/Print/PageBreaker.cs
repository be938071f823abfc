/*
 * Splits a flattened two-level audit list into a grid of pages and draws each page as a boxed
 * table. The constructor picks rows by scope, and collectInfo measures every column with the print
 * font, rescales that font for zoom or fit-to-page, assigns columns to horizontal pages and rows
 * to vertical pages, then builds Page objects in row-major order. Callers read NextPage while
 * HasMorePages holds, with Printing choosing the print or preview sequence. A Page gets its grid
 * position from the breaker's cursor, so paintPage must follow the NextPage call that returned
 * that page.
 */
using System;
using System.Drawing;
using System.Collections;
using Elrevia.Together.QAui.Core.ListModel;

namespace Elrevia.Together.QAui.Print
{
	internal class PageBreaker
	{
		private float zoom = 1f;
		private int nRows = 1;
		/// <summary>
		/// Width of the widest header or cell text for each column index; column 0 also includes
		/// room for the tree sign.
		/// </summary>
		private ArrayList columns = new ArrayList();
		/// <summary>
		/// Horizontal page index of each column, parallel to columns; it stays all zeros until
		/// BreakColumn runs.
		/// </summary>
		private ArrayList columnList = new ArrayList();
		private Size previewMatrixSize = Size.Empty;
		private RowsCollection m_objRoot;
		private Graphics m_objGraphics;
		private Font m_objPrintFont;
		private bool printEmpty;
		private bool fitToPage;
		private bool printing;
		private Page[] previewPages;
		private Page[] printPages;
		private int currentPreviewPage;
		private int currentPrintPage;

		/// <summary>
		/// Indexed [horizontal, vertical].
		/// </summary>
		private Page[,] pages;

		private RectangleF myPageBounds;
		internal PageBreaker(Graphics g, Elrevia.Together.QAui.AuditView.AuditViewTable table, Font font, RectangleF pageBounds, 
			int scope, bool prEmpty, bool fitTP, float zm)
		{	
			// Only family and size are copied, so the passed font's style is not kept; collectInfo
			// replaces this copy each time it rescales.
			m_objPrintFont = new Font(font.FontFamily,font.Size);
			this.m_objGraphics = g;
			if(table != null)
			{
				// Scope 2 takes the current view, 0 all rows and 1 the selected rows. Any other
				// value, or a null table, leaves m_objRoot null, so collectInfo builds no pages
				// and NothingToPrint returns true.
				switch(scope)
				{
					case 2:
						m_objRoot = new RowsCollection(table.CurrentListView);
						break;
					case 0:
						m_objRoot = new RowsCollection(table.AllListView);
						break;
					case 1:
						m_objRoot = new RowsCollection(table.SelectedRows);
						break;
				}
			}
			this.myPageBounds = pageBounds;
			PrintEmpty = prEmpty;
			FitToPage = fitTP;
			Zoom = zm;
			collectInfo();
			// Must come after collectInfo, because filling previewPages advances
			// currentPreviewPage.
			prepareForUsing();
		}

		public bool FitToPage
		{
			get
			{
				return fitToPage;
			}
			set
			{
				fitToPage = value;
			}
		}

		public float Zoom
		{
			get
			{
				return zoom;
			}
			set
			{
				zoom = value;
			}
		}

		public bool PrintEmpty
		{
			get
			{
				return printEmpty;
			}
			set
			{
				printEmpty = value;
			}
		}
		
		public bool Printing
		{
			get
			{
				return printing;
			}
			set
			{
				printing = value;
			}
		}
		public Page NextPage
		{
			get
			{
				// Returns the page at the active cursor and then advances it; check HasMorePages
				// before calling.
				return (Printing) ? printPages[currentPrintPage++] : previewPages[currentPreviewPage++];
			}
		}
		public bool HasMorePages
		{
			get
			{
				return (Printing) ? currentPrintPage < printPages.Length : currentPreviewPage < previewPages.Length;
			}
		}
		public bool NothingToPrint
		{
			get
			{		
				return (Printing) ? (printPages == null || printPages.Length == 0) : (previewPages == null || previewPages.Length == 0);
			}
		}

		public Size PreviewMatrixSize
		{
			get
			{
				return previewMatrixSize;
			}
		}

		public int RowsOnPage
		{
			get
			{
				return nRows;
			}
		}
			
		public ArrayList Columns
		{
			get
			{
				return columns;
			}
		}

		public int GetColumnList(int i)
		{
			return (int)columnList[i];
		}

		public Size CurentPage
		{
			get
			{
				// Grid position of the page last returned by NextPage, taken from its row-major
				// index. With 2 pages across, index 3 gives x 1, y 1.
				int i = 0;
				if(Printing)
					i = currentPrintPage -1;
				else
					i = currentPreviewPage - 1;
				int y = i /previewMatrixSize.Width;
				int x = i- y*previewMatrixSize.Width;
				return new Size(x,y);
			}
		}	
		
		public RowsCollection Audits
		{
			get
			{
				return m_objRoot;
			}
		}

		public Font Font
		{
			get
			{
				return m_objPrintFont;
			}
		}
		/// <summary>
		/// Flattens a two-level list into rows, with each top item followed by its children. State
		/// is "+" for an item with children and " " for one without, "-" for a child that is not
		/// last and "_" for the last child.
		/// </summary>
		internal class RowsCollection
		{
			private AuditListItems m_objRoot;
			private ArrayList rows;
			private ArrayList state;

			internal RowsCollection(AuditListItems root)
			{
				m_objRoot = root;
				rows = new ArrayList();
				state = new ArrayList();
				// For item A with children a1 and a2, rows become A, a1, a2 and states become "+",
				// "-", "_".
				for(int i=0;i<m_objRoot.Count;i++)
				{
					AuditListItem obj = m_objRoot[i];
					rows.Add(obj);
					if(obj.Count>0)
					{
						state.Add("+");
					}
					else
					{
						state.Add(" ");
					}
					for(int j=0;j<obj.Count;j++)
					{
						rows.Add(obj[j]);
						if(j==obj.Count-1)
							state.Add("_");
						else
							state.Add("-");
					}
				}
			}
			public int Count
			{
				get
				{
					return rows.Count;
				}
			}

			public AuditListItem this[int i]
			{
				get
				{
					return rows[i] as AuditListItem;
				}
			}

			public string GetState(int i)
			{
				return state[i] as string;
			}

			public AuditListModel Model
			{
				get
				{
					return m_objRoot.Model;
				}
			}
		}
		/// <summary>
		/// Rebuilds columns from the header widths, then widens each entry to fit the widest cell;
		/// it returns the total width of all columns.
		/// </summary>
		private float GetMaxWidht()
		{
			columns = new ArrayList();
			for(int i=0;i< m_objRoot.Model.ColumnModel.Count;i++)
			{
				string s = m_objRoot.Model.ColumnModel[i].Header;
				SizeF m = m_objGraphics.MeasureString(s,m_objPrintFont);
				float j = m.Width;
				if(columns.Count<= i)
				{
					columns.Add(j);
				}
				else
				{
					columns[i] = Math.Max(j,(float)columns[i]); 
				}
			}


			for(int i=0;i< m_objRoot.Count;i++)
			{
				AuditListItem l = m_objRoot[i];
				for(int j=0;j<l.Columns;j++ )
				{
					string s = l.GetColumn(j);
					float f = m_objGraphics.MeasureString(s,m_objPrintFont).Width;
					// A row can have more cells than there are headers, and its extra columns are
					// appended here.
					if(columns.Count <= j)
					{
						columns.Add(f);
					}
					else
					{
						columns[j] = Math.Max(f,(float)columns[j]); 
					}
				}
			}
			// Leaves room before the first column's text for the child connector drawn in
			// paintPage.
			columns[0] = (float)columns[0] + GetSignWidth(m_objGraphics);
			// This resets every column to page 0, so BreakColumn has to run after the last call to
			// this method.
			columnList = new ArrayList();
			float y = 0;
			for(int i=0;i<columns.Count;i++)
			{
				float x = (float)columns[i];
				y =  y+x;
				columnList.Add(0);
			}
			return y;
		}
		public float GetSignWidth(Graphics g)
		{
			return g.MeasureString("s", m_objPrintFont).Width;
		}
		/// <summary>
		/// Greedily packs columns into page-wide strips. With page width 500 and widths 120, 300,
		/// 200, the first two columns total 420 and stay on page 0; adding the third gives 620, so
		/// it moves to page 1.
		/// </summary>
		private void BreakColumn()
		{
			int n = 0;
			float total = 0;
			for(int i=0;i<columns.Count;i++)
			{
				float m = (float)columns[i];
				// The total > 0 check keeps a column wider than the page on a strip of its own
				// instead of opening an empty strip.
				if(total + m > myPageBounds.Width && total > 0)
				{
					n++;
					total = 0;
				}
				columnList[i] = n;
				total += m;
			}
		}
		/// <summary>
		/// Clamps any single column to the page width minus the 2-pixel margin, so its cells are
		/// drawn no wider than one page.
		/// </summary>
		private void AdjustColumn()
		{
			for(int i=0;i<columns.Count;i++)
			{
				float j = (float)columns[i];
				if(j > myPageBounds.Width-2)
				{
					columns[i] = (float)(myPageBounds.Width -2) ;
				}
			}
		}
		private void collectInfo()
		{
			
			if(m_objRoot == null)
				return;
			int nPages = 0;
			
			// Zoom applies only without fit-to-page; fitting computes its own scale below.
			if(!FitToPage)
			{
				m_objPrintFont = new Font(m_objPrintFont.FontFamily, m_objPrintFont.Size * Zoom);
			}

			float maxWidth = GetMaxWidht();
			
			if(FitToPage)
			{
				// Scales the font so all columns fit on one page width. For example, a 10pt font,
				// page width 500 and total width 996 give 10 × 498 / 996 = 5pt.
				m_objPrintFont = new Font(m_objPrintFont.FontFamily, m_objPrintFont.Size * (myPageBounds.Width -2)/maxWidth);
				maxWidth = GetMaxWidht();
			}
			else
			{
				if(maxWidth > myPageBounds.Width -2)
				{
					float maxf = 0f;
					for(int i=0;i<columns.Count;i++)
					{
						maxf = Math.Max((float)columns[i], maxf);
					}
					// If even the widest column exceeds the page, the font is shrunk until that
					// column fits, and the widths are measured again.
					if(maxf > myPageBounds.Width)
					{
						m_objPrintFont = new Font(m_objPrintFont.FontFamily, m_objPrintFont.Size * (myPageBounds.Width -2)/maxf);
						maxWidth = GetMaxWidht();
					}
					BreakColumn();							
				}
			}
			AdjustColumn();
			// Each row takes the font height plus 2 pixels for its border lines.
			float height = m_objPrintFont.GetHeight(m_objGraphics)+2;
			int xPages = 0;
			
			// Fit-to-page uses a single strip; otherwise the last column's strip index plus one
			// gives the number of strips.
			xPages = (FitToPage) ? 1 : GetColumnList(columns.Count-1) + 1;

			// One row height is reserved for the header. A page height of 1000 with a row height
			// of 20 gives 49 rows, so 100 rows need ceil(100/49) = 3 vertical pages; at least one
			// row per page is kept.
			nRows = (int)((myPageBounds.Height - height)/height);
			if(nRows == 0)
				nRows = 1;
			int yPages = (int)Math.Ceiling((double)m_objRoot.Count/(double)nRows);
			nPages = xPages * yPages;
			previewMatrixSize.Width = xPages;
			previewMatrixSize.Height = yPages;

			printPages = new Page[nPages];
			previewPages = new Page[previewMatrixSize.Width*previewMatrixSize.Height];

			ArrayList list = new ArrayList();
			pages = new Page[previewMatrixSize.Width,previewMatrixSize.Height];
			int z = 0;
			int y=1;
			while(z< yPages)
			{
				int x = 0;
				int j = 1;
				while(x< xPages)
				{
					// Each page's bounds are offset by whole page sizes according to its grid
					// cell.
					RectangleF b = new RectangleF(myPageBounds.Width*x,myPageBounds.Height*z,myPageBounds.Width,myPageBounds.Height);
					// Labels are 1-based "vertical.horizontal", so the second strip of the first
					// band is "1.2".
					pages[x,z] = new Page(this, b, Zoom, y +"."+ j);
					list.Add(pages[x,z]);
					x++;
					j++;
				}
				z++;
				y ++;
			}
			// Print order is row-major: every horizontal strip of a band comes before the next
			// band down.
			printPages = (Page[])list.ToArray(typeof(Page));
			for(int i=0;i<previewMatrixSize.Height;i++)
			{
				for(int j=0;j<previewMatrixSize.Width;j++)
				{
					previewPages[currentPreviewPage++] = pages[j,i];
				}
			}
		}

		private void prepareForUsing()
		{
			currentPrintPage = 0;
			currentPreviewPage = 0;
		}

		internal class Page
		{
			private RectangleF myPageBounds;
			private float myPageZoom;
			private string myDiagramPage;
			private PageBreaker m_objBreaker;

			internal Page(PageBreaker breaker, RectangleF pb, float zoom, string dp)
			{
				this.myPageBounds = pb;
				this.myPageZoom = zoom;
				this.myDiagramPage = dp;
				this.m_objBreaker = breaker;
			}

			public RectangleF PageBounds
			{
				get
				{
					return myPageBounds;
				}
			}

			public string DiagramPage
			{
				get
				{
					return myDiagramPage;
				}
			}
			
			public void paintPage(Graphics g)
			{
				// Derives the column strip and row band from the breaker's cursor, not from this
				// page's bounds.
				int signW = (int)m_objBreaker.GetSignWidth(g);
				int ind = (int)(m_objBreaker.Font.GetHeight(g)+2);
				Size m = m_objBreaker.CurentPage;
				int l = m.Width;
				int f = 0;
				// Draws the header cell and its four-sided box for each column that belongs to
				// this page's strip, placed left to right.
				for(int j=0;j<m_objBreaker.m_objRoot.Model.ColumnModel.Count;j++ )
				{
					if(m_objBreaker.GetColumnList(j) == l)
					{
						string s = m_objBreaker.m_objRoot.Model.ColumnModel[j].Header;
						Point p = new Point((int)PageBounds.X+1,(int)PageBounds.Y+1);
						p.X += f;
						float width = (float)m_objBreaker.Columns[j];
						g.DrawString(s, m_objBreaker.Font,Brushes.Black, p);
						f +=(int) width;
						Point bottomLeft = new Point(p.X, p.Y + (int)m_objBreaker.Font.GetHeight(g) + 1);
						Point bottomRight = new Point(p.X + (int)width, p.Y + (int)m_objBreaker.Font.GetHeight(g) + 1);
						Point topLeft = new Point(p.X, p.Y);
						Point topRight = new Point(p.X + (int)width, p.Y);
						g.DrawLine(Pens.Black, bottomLeft, bottomRight);
						g.DrawLine(Pens.Black, bottomLeft, topLeft);
						g.DrawLine(Pens.Black, topLeft, topRight);
						g.DrawLine(Pens.Black, bottomRight, topRight);					
					}
				}

				// Rows on this page start at band index × rows per page.
				int yStart =  m_objBreaker.CurentPage.Height*m_objBreaker.RowsOnPage;
				for(int i=yStart;i<m_objBreaker.m_objRoot.Count && i<yStart + m_objBreaker.RowsOnPage;i++)
				{
					AuditListItem o = m_objBreaker.m_objRoot[i];
					f=0;
					for(int j=0;j<o.Columns;j++ )
					{
						if(m_objBreaker.GetColumnList(j) == l)
						{
							Point p = new Point((int)PageBounds.X+1,(int)PageBounds.Y+1);
							// The +1 shifts each row below the header line.
							p.Y += (((int)m_objBreaker.Font.GetHeight(g)+2)*(i-yStart+1));
							p.X += f;
							string s = o.GetColumn(j);
							float width = (float)m_objBreaker.Columns[j];
							if(j==0)
							{
								string sign = m_objBreaker.m_objRoot.GetState(i);
								// Child rows indent their text by the sign width and draw a tree
								// connector in the gap; parent rows get no mark.
								if("-".Equals(sign) || "_".Equals(sign))
								{
									g.DrawString(s, m_objBreaker.Font,Brushes.Black, p.X +signW, p.Y);
									if("-".Equals(sign))
									{
										Point signChl = new Point(p.X + signW/2, p.Y);
										Point signChl1 = new Point(p.X + signW/2, p.Y + ind);
										Point signChl2 = new Point(p.X + signW/2, p.Y + ind/2);
										Point signChl3 = new Point(p.X + signW, p.Y + ind/2);
										g.DrawLine(Pens.Black, signChl, signChl1);
										g.DrawLine(Pens.Black, signChl2, signChl3);
									}
									else if("_".Equals(sign))
									{
										Point signChl = new Point(p.X + signW/2, p.Y);
										Point signChl1 = new Point(p.X + signW/2, p.Y + ind/2);
										Point signChl2 = new Point(p.X + signW, p.Y + ind/2);
										g.DrawLine(Pens.Black, signChl, signChl1);
										g.DrawLine(Pens.Black, signChl1, signChl2);
									}
								}
								else
								{
									g.DrawString(s, m_objBreaker.Font, Brushes.Black, p.X, p.Y);
								}
							}
							else
							{
								g.DrawString(s, m_objBreaker.Font,Brushes.Black, p);
							}
							f +=(int) width;
							Point bottomLeft = new Point(p.X, p.Y + (int)m_objBreaker.Font.GetHeight(g) + 1);
							Point bottomRight = new Point(p.X + (int)width, p.Y + (int)m_objBreaker.Font.GetHeight(g) + 1);
							Point topLeft = new Point(p.X, p.Y);
							Point topRight = new Point(p.X + (int)width, p.Y);
							// No top edge is drawn, because the bottom edge of the row or header
							// above closes the box.
							g.DrawLine(Pens.Black, topLeft, bottomLeft);
							g.DrawLine(Pens.Black, bottomLeft, bottomRight);
							g.DrawLine(Pens.Black, bottomRight, topRight);
						}
					}
				}
			}
		}
	}
}
