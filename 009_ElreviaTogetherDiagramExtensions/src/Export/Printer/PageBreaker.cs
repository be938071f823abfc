/*
 * Splits one or more diagrams into a grid of printer pages for preview and printing. The
 * constructor fetches the diagrams for a scope. collectInfo sizes a shared grid, breakToPages
 * fills it with Page objects and trims empty rows and columns, and the page cursors are then
 * reset. That order matters because breakToPages indexes the grid that collectInfo sized. Diagrams
 * sit side by side across the grid, each starting at its top row. The Zoom field is shared state:
 * with FitToPage it is recomputed for each diagram just before that diagram is measured or paged,
 * and callers read pages through NextPage, with Printing choosing the full preview grid or the
 * filtered print list.
 */
using System;
using System.Drawing;
using System.Collections;
using Elrevia.Together.Diagram.Basics;
using Elrevia.Together.Diagram.Layout;
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.DrawingSurface;
using Elrevia.Together.DrawingSurface.Util;

namespace Elrevia.Together.DiagramExtensions.Export.Printer
{
#region PageBreaker
/// <summary>
/// Break the full diagram into pages
/// </summary>
public class PageBreaker
{
  #region Parameters for Breaking
  /// <summary>
  /// Diagrams returned for the scope; when null, no grid and no page lists are built.
  /// </summary>
  private IDiagramDrawing[] diagramList;
  private bool printEmpty = false;
  private bool fitToPage = false;
  private float zoom = 1.0f;
  /// <summary>
  /// User zoom alone; a zoom fitted by FitToPage is never allowed to exceed it.
  /// </summary>
  private float addZoom = 1.0f;
  /// <summary>
  /// Page size in diagram format
  /// </summary>
  private RectangleF myPageBounds;
  //
  private Page[] previewPages;
  /// <summary>
  /// Non-null pages in column-by-column order, minus empty ones unless PrintEmpty is set.
  /// </summary>
  private Page[] printPages;
  private int currentPreviewPage;
  private int currentPrintPage;
  /// <summary>
  /// Grid after dropEmptyLines, indexed [column, row].
  /// </summary>
  private Page[,] pages;
  #endregion


  #region Creation
  /// <summary>
  /// Constructor
  /// </summary>
  /// <param name="pageBounds">Page size</param>
  /// <param name="scope">Diagram scope to print</param>
  /// <param name="prEmpty">If set to false, empty pages won't appear in the preview page list</param>
  /// <param name="zm">Zoom to use in printing</param>
  /// <param name="adzm">User zoom to use in printing</param>
  public PageBreaker(RectangleF pageBounds, int scope, bool prEmpty, bool fitTP, float zm, float adzm)
  {
    myPageBounds = pageBounds;
    diagramList = DiagramDrawingManagerAccess.Manager.getDiagrams(scope);
    PrintEmpty = prEmpty;
    FitToPage = fitTP;
    // Example: zm 2 and adzm 0.5 give a working zoom of 1, while addZoom keeps 0.5 as the ceiling
    // for fitted zooms.
    this.Zoom = zm * adzm;
    //
    this.addZoom = adzm;
    // collectInfo must run before breakToPages, which allocates its grid from the size collectInfo
    // sums.
    collectInfo();
    breakToPages();
    prepareForUsing();
  }
  #endregion


  #region Parameters
  public bool FitToPage
  {
    get{ return fitToPage; }
    set{ this.fitToPage = value; }
  }
  //
  public float Zoom
  {
    get{ return this.zoom; }
    set{ this.zoom = value; }
  }
  //
  public bool PrintEmpty
  {
    get{ return this.printEmpty; }
    set{ this.printEmpty = value; }
  }
  //
  private bool printing = false;
  public bool Printing
  {
    get{ return this.printing; }
    set{ this.printing = value; }
  }
  #endregion


  #region Access to pages in correct mode
  /// <summary>
  /// System.Drawing.Printing asks us for pages one by one, thus property NextPage 
  /// So, we can give the same method for both mode: preview and print.
  /// </summary>
  public PageBreaker.Page NextPage
  {
    // Post-increments the active list's cursor, so HasMorePages must be checked first; reading
    // past the end throws an index exception.
    get{ return Printing ? printPages[currentPrintPage++] : previewPages[currentPreviewPage++]; }
  }
  //
  public Boolean HasMorePages
  {
    get{
      return Printing ? currentPrintPage < printPages.Length : currentPreviewPage < previewPages.Length; 
    }
  }
  //
  public bool NothingToPrint
  {
    get{
      // True when no diagrams were found (lists null) or when no page survived trimming and
      // filtering.
      return Printing ? ((printPages == null) || (1 > printPages.Length))  : ((previewPages == null) || (1 > previewPages.Length));
    }
  }
  #endregion


  #region Preview Matrix size
  private Size previewMatrixSize = Size.Empty;
  //
  public Size PreviewMatrixSize
  {
    get{ return previewMatrixSize; }
  }
  #endregion


  #region Collect information
  /// <summary>
  /// Number of pages a diagram takes across (Width) and down (Height); without FitToPage a
  /// positive origin adds its offset, so the pages reach from 0.
  /// </summary>
  private Size getPagesCount(Rectangle diagramBounds)
  {
    // Example: width 1000 at X 300 with 800-wide pages gives ceil(1300 / 800) = 2 pages across; a
    // negative X adds nothing because getCorrectedDiagramBounds has already widened the bounds.
    int pagesHor = (int)Math.Ceiling((double)((double)(diagramBounds.Width + (FitToPage ? 0 : Math.Max(diagramBounds.X, 0))) / (double)myPageBounds.Width));
    int pagesVer = (int)Math.Ceiling((double)((double)(diagramBounds.Height + (FitToPage ? 0 : Math.Max(diagramBounds.Y, 0))) / (double)myPageBounds.Height));
    return new Size(pagesHor, pagesVer);
  }
  //
  /// <summary>
  /// Collect information about pages number in diagram matrix
  /// </summary>
  private void collectInfo()
  {
    if(diagramList == null)
      return;
    //
    for(int i = 0; i < diagramList.Length; i++)
    {
      IDiagramDrawing dService =  diagramList[i];
      //
      Rectangle diagramBounds = getCorrectedDiagramBounds(dService);
      //
      Size pagesCount = getPagesCount(diagramBounds);
      //
      previewMatrixSize.Width += pagesCount.Width;
      // Diagrams lie side by side, so widths add while the height is the tallest diagram's;
      // shorter diagrams leave null cells below them.
      if(previewMatrixSize.Height < pagesCount.Height)
        previewMatrixSize.Height = pagesCount.Height;
    }
  }


  #region isLineEmpty
  private bool isLineEmpty(Page[] src)
  {
    // Null cells count as empty, so a band made only of gaps below shorter diagrams is dropped
    // too.
    for (int i = 0; i < src.Length; ++i)
      if (src[i] != null && src[i].IsEmpty == false)
        return false;

    return true;
  }

  private void dropEmptyLines(Page[,] all)
  {
    if (all == null) 
      return;

    int width = all.GetLength(0);
    int height = all.GetLength(1);

    ArrayList alWithoutEmpty = new ArrayList();
    //Searching VERTICAL empty lines
    for(int i = 0; i <height; ++i) {

      // The outer loop walks the second index, so each col array holds one horizontal band of
      // pages across every diagram.
      Page[] col = new Page[width];
      for (int j = 0; j <width; ++j)
        col[j] = all[j,i];

      if (isLineEmpty(col) == false)
        alWithoutEmpty.Add(col);
    }

    Page[,] pages1 = null;
    // A new, smaller grid is built only when some band was dropped; otherwise the input grid is
    // reused as is.
    if (alWithoutEmpty.Count != height) {
      pages1 = new Page[width, alWithoutEmpty.Count];

      IEnumerator ie = alWithoutEmpty.GetEnumerator();
      int j = 0;
      while (ie.MoveNext()) { 
        Page[] p = (Page[])ie.Current;
        for (int i = 0; i < width; ++i)
          pages1[i,j] = p[i];
        j++;
      }
    }
    else
      pages1 = all;

    //Searching HORIZONTAL empty lines
    width = pages1.GetLength(0);
    height = pages1.GetLength(1);
    alWithoutEmpty.Clear();
    // Second pass on the band-trimmed grid: each row array holds one column top to bottom, and
    // all-empty columns are dropped.
    for (int i = 0; i < width; ++i) {
      Page[] row = new Page[height];
      for (int j = 0; j < height; ++j)
        row[j] = pages1[i,j];

      if (isLineEmpty(row) == false)
        alWithoutEmpty.Add(row);
    }

    if (alWithoutEmpty.Count != width) {
      pages = new Page[alWithoutEmpty.Count, height];

      IEnumerator ie = alWithoutEmpty.GetEnumerator();
      int j = 0;
      while (ie.MoveNext()) { 
        Page[] p = (Page[])ie.Current;
        for (int i = 0; i < height; ++i)
          pages[j,i] = p[i];
        j++;
      }
    }
    else
      pages = pages1;

    // The preview size now follows the trimmed grid; if every page was empty, the first pass
    // leaves width by 0 and the second drops every column, giving 0 by 0.
    previewMatrixSize.Width = pages.GetLength(0);
    previewMatrixSize.Height = pages.GetLength(1);
  }
  #endregion
  #endregion


  #region Break everything to pages
  /// <summary>
  /// Break everything to pages
  /// </summary>
  private void breakToPages()
  {
    if(diagramList == null)
      return;
    //
    Page[,] allPages = new Page[previewMatrixSize.Width, previewMatrixSize.Height];
    //
    int previewMatrixHor = 0;
    // Running number across all diagrams, stored as each page's CrossDiagramPage.
    int page = 1;
    //
    for(int i = 0; i < diagramList.Length; i++)
    {
      IDiagramDrawing dService = diagramList[i];
      // Must come before the loops because with FitToPage it sets Zoom for this diagram, which the
      // page zoom and the 1/Zoom scaling below use.
      Rectangle diagramBounds = getCorrectedDiagramBounds(dService);
      //
      Point topLeftCorner = getTopLeftCorner(diagramBounds, myPageBounds.Size);
      //
      Size pagesCount = getPagesCount(diagramBounds);
      //
      for(int vert = topLeftCorner.Y, verCnt = 1; vert < topLeftCorner.Y + pagesCount.Height; vert++, verCnt++)
      {
        // Labels read row.column within the diagram, 1-based; a 2-row by 3-column diagram yields
        // 1.1 to 1.3 then 2.1 to 2.3, and the next diagram continues the cross-diagram number from
        // 7.
        for(int hor = topLeftCorner.X, horCnt = 1; hor < topLeftCorner.X + pagesCount.Width; hor++, horCnt++)
        {
          // topLeftCorner may be negative, so subtracting it makes both indices start at 0; the
          // column also skips the columns taken by earlier diagrams.
          int pageHor = hor - topLeftCorner.X + previewMatrixHor;
          int pageVer = vert - topLeftCorner.Y;
          //
          RectangleF pageBounds = new RectangleF(
            myPageBounds.Width * hor,
            myPageBounds.Height * vert,
            myPageBounds.Width,
            myPageBounds.Height);
          // Scales the page rectangle by 1/Zoom back into unscaled diagram coordinates for the
          // emptiness test.
          Rectangle zoomed = ZoomHelper.roundScale(pageBounds, 1.0f/Zoom);
          //
          if(FitToPage){
            // With FitToPage the pages start at 0 rather than at the diagram's corner, so the
            // tested area is shifted by the diagram's own location.
            Point offloc = dService.getBounds().Location;
            zoomed.Offset(offloc);
          }
          // The result becomes the page's IsEmpty flag.
          bool visited = dService.isEmptyArea(zoomed, false);
          //
          allPages[pageHor, pageVer] = new Page(dService, pageBounds, Zoom, 
            verCnt + "." + horCnt, (page++).ToString(), visited);    
        }
      }
      previewMatrixHor+= pagesCount.Width;
    }
    // Replaces pages and previewMatrixSize with the trimmed grid, so everything below uses the
    // trimmed sizes.
    dropEmptyLines(allPages);
    //
    // Full matrix for PreviewController
    //
    previewPages = new Page[previewMatrixSize.Width * previewMatrixSize.Height];
    //
    // List of used pages for printing
    //
    ArrayList usePages = new ArrayList();
    //
    for(int i = 0; i < pages.GetLength(0); i++)
      for(int j = 0; j < pages.GetLength(1); j++)
      {
        // The preview list is row-major: with a width of 3, column 2 of row 1 lands at index 5.
        // Print order instead follows the loops, column by column, top to bottom.
        previewPages[i + previewMatrixSize.Width * j] = pages[i, j];
        if(pages[i, j] != null)
          if(PrintEmpty || !pages[i, j].IsEmpty)
            usePages.Add(pages[i, j]);
      }
    //
    printPages = new Page[usePages.Count];
    printPages = (Page[])usePages.ToArray(typeof(Page));
  }
  #endregion


  #region Correct diagram bounds
  private Point getTopLeftCorner(Rectangle db, SizeF ps)
  {
    // With FitToPage every diagram starts at grid cell 0,0.
    if(FitToPage)
      return Point.Empty;
    //
    RectangleF dbounds = db;
    //
    float corX, corY;
    // Example: a corrected X of -1100 on 800-wide pages gives -1.375, truncated toward zero to -1;
    // positive origins are clamped to 0 because getPagesCount counts their offset instead.
    corX = dbounds.Location.X / ps.Width;
    corY = dbounds.Location.Y / ps.Height;
    //
    if(corX > 0)
      corX = 0;
    if(corY > 0)
      corY = 0;
    //
    return new Point((int)corX, (int)corY);
  }
  //
  private PointF zoomDiagramLocation(Rectangle db)
  {
    return ZoomHelper.scale(db, Zoom).Location;
  }
  //
  private void fitDiagramSizeToPage(Size ds, Size ps)
  {
    // Uses the unscaled diagram size. Example: 1600 by 1000 on an 800 by 1000 page gives 0.5 and
    // 1.0, and the smaller 0.5 keeps the whole diagram on one page; a small diagram that would
    // need more than addZoom is held at addZoom.
    float proportX = (float)ps.Width / (float)ds.Width;
    float proportY = (float)ps.Height / (float)ds.Height;
    //
    float newZ = Math.Min(proportX, proportY);
    // not scaling up more than 100% of original Zoom
    if(newZ > addZoom)
      newZ = addZoom;
    //
    this.Zoom = newZ;
  }
  //
  private Size zoomDiagramSize(Size ds)
  {
    // Like zoomDiagramBounds, with FitToPage this overwrites the shared Zoom before scaling.
    if(FitToPage)
      fitDiagramSizeToPage(ds, myPageBounds.Size.ToSize());
    //
    return ZoomHelper.roundScale(ds, Zoom);
  }
  //
  private Rectangle zoomDiagramBounds(Rectangle bounds)
  {
    if(FitToPage)
      fitDiagramSizeToPage(bounds.Size, myPageBounds.Size.ToSize());
    //
    return ZoomHelper.roundScale(bounds, Zoom);
  }
  //
  /// <summary>
  /// We need this correction because
  /// from left-top side of a diagram some objects may be invisible 
  /// </summary>
  /// <param name="dService">Diagram</param>
  /// <returns>Corrected</returns>
  private Rectangle getCorrectedDiagramBounds(IDiagramDrawing dService)
  {
    // Scaling first, and with FitToPage refitting Zoom, puts the bounds in the same scaled space
    // as myPageBounds.
    Rectangle diagramBounds = zoomDiagramBounds(dService.getBounds());
    //
    if(!FitToPage)
    {
      if(diagramBounds.X < 0)
      {
        // Moves X left by |X| rounded up to whole page widths and widens by the same amount, so
        // the right edge stays put; X -300 with 800-wide pages becomes -1100, with the width grown
        // by 800.
        int newX = (int)(Math.Ceiling(Math.Abs((double)diagramBounds.X) / myPageBounds.Width) * myPageBounds.Width);
        diagramBounds.X -= newX;
        diagramBounds.Width += newX;
      }
      //
      if(diagramBounds.Y < 0)
      {
        int newY = (int)(Math.Ceiling(Math.Abs((double)diagramBounds.Y) / myPageBounds.Height) * myPageBounds.Height);
        diagramBounds.Y -= newY;
        diagramBounds.Height += newY;
      }
    }
    return diagramBounds;
  }
  #endregion


  #region Preparation for using
  /// <summary>
  /// Resets both cursors so each list can be walked again from its start.
  /// </summary>
  public void prepareForUsing()
  {
    currentPrintPage = 0;
    currentPreviewPage = 0;
  }
  #endregion
  

  #region Page structure
  /// <summary>
  /// Class to hold page parameters
  /// </summary>
  public class Page
  {
    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="ds">Diagram</param>
    /// <param name="pb">Page bounds in diagram coordinates</param>
    /// <param name="zoom">Zoom to print</param>
    /// <param name="dp">Diagram page string</param>
    /// <param name="cdp">Page string the while diagram</param>
    public Page(IDiagramDrawing ds, RectangleF pb, float zoom, string dp, string cdp, bool isEmpty)
    {
      this.myDiagram = ds;
      this.myPageBounds = pb;
      this.myPageZoom = zoom;
      this.myDiagramPage = dp;
      this.myCrossDiagramPage = cdp;
      myIsEmpty = isEmpty;
    }
    //
    private IDiagramDrawing myDiagram;
    public IDiagramDrawing Diagram
    {
      get{ return myDiagram; }
    }
    //
    private RectangleF myPageBounds;
    /// <summary>
    /// Page-sized cell at its grid index in the scaled space; dividing by PageZoom gives the
    /// diagram area that was tested for emptiness.
    /// </summary>
    public RectangleF PageBounds
    {
      get{ return myPageBounds; }
    }
    //
    private float myPageZoom;
    /// <summary>
    /// Zoom in force when the page was built, which with FitToPage can differ between diagrams.
    /// </summary>
    public float PageZoom
    {
      get{ return myPageZoom; }
    }
    //
    private string myDiagramPage;
    public string DiagramPage
    {
      get{ return myDiagramPage; }
    }
    //
    private string myCrossDiagramPage;
    public string CrossDiagramPage
    {
      get{ return myCrossDiagramPage; }
    }

    /// <summary>
    /// Set when the diagram reported the page's area empty; such pages stay in the preview grid but
    /// leave the print list unless PrintEmpty is set.
    /// </summary>
    private bool myIsEmpty;
    public bool IsEmpty {
      get {return myIsEmpty;}
    }
  }
  #endregion
}
#endregion
}
