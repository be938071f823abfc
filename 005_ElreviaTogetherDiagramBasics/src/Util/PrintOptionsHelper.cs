/*
 * Works out printing layout for diagrams: paper size, margins, orientation, the
 * header/footer/page-number bands and the printable rectangle. A helper is built from a
 * PrintDocument plus a diagram scope or model entity; it picks a designer config, copies its
 * Print.* items into fields and writes paper size, margins and orientation back into the
 * document's DefaultPageSettings. startHelp must then be called with the target Graphics so that
 * Bounds, PageNumberPosition and the header and footer positions are computed. The static methods
 * instead read options straight from an IDiagramDrawing and return page or margin sizes in inches
 * or pixels. TgPaperSize holds named paper sizes in points (1/72 inch) and looks them up by name,
 * 1-based index or approximate size.
 */
using System;
using System.Text;
using System.Drawing;
using System.Drawing.Printing;
using Elrevia.Together.Diagram.Basics;
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Util;
using Elrevia.Together.OpenAPI3.Config;
using Elrevia.Together.DrawingSurface;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;

namespace Elrevia.Together.Diagram.Basics.Util {
  public class PrintOptionsHelper {
    private bool myPrintEmptyPages = false;
    private bool myFitToPage = false;
    private float myPrintZoom = 1.0f;
    private Font myPrintFont = new Font("Microsoft Sans Serif", 9.75f);
    private bool myPrintBorder = true;
    private int myOrientation = (int)PrintOrientation.Portrait;
    /// <summary>
    /// A 1-based index into TgPaperSize.ITEMS; the default 6 picks ITEMS[5], which is A4.
    /// </summary>
    private int myPaperSize = 6;
    /// <summary>
    /// Custom page width and height in inches, used only when the chosen paper size is the
    /// empty-sized CUSTOM entry.
    /// </summary>
    private float myCustomWidth = 8.4f;
    private float myCustomHeight = 11.88f;
    private bool myPrintPageNumbers = true;
    private int myPageNumbersAlign = (int)PrintAlignment.Left;
    private bool myPrintHeader = true;
    private string myHeader = "%PROJECT%, %DiAgraM%";
    private int myHeaderAlign = (int)PrintAlignment.Left;
    private bool myPrintFooter = true;
    private string myFooter = "%user% (%longdate%)";
    private int myFooterAlign = (int)PrintAlignment.Left;
    private float myMarginLeft = 1.0f;
    private float myMarginRight = 1.0f;
    private float myMarginTop = 1.0f;
    private float myMarginBottom = 1.0f;
    private bool myCompartmentAsLine = true;
    private bool myPrintShadows = true;
    /// <summary>
    /// Printable area in device pixels, set by initHelpItems; it stays an all-zero rectangle until
    /// startHelp has run.
    /// </summary>
    private RectangleF myBounds;
    /// <summary>
    /// Height of one text row in device pixels, measured in initHelpItems; header, footer and
    /// page-number rows each take this much.
    /// </summary>
    private float myTextHeight;
    private IDesignerConfig myConfig;
    private PrintDocument myDocument;
    /// <summary>
    /// Set by checkMargins or initHelpItems when margins and text rows leave no room on the page;
    /// startHelp clears it before recomputing.
    /// </summary>
    private bool mySettingsFailure = false;
    /// <summary>
    /// Only set in initHelpItems, and only when page numbers are enabled; otherwise it keeps its
    /// earlier value.
    /// </summary>
    private PointF myPageNumberPosition = System.Drawing.PointF.Empty;
    private PointF myHeaderPosition = System.Drawing.PointF.Empty;
    private PointF myFooterPosition = System.Drawing.PointF.Empty;

    /// <summary>
    /// The scope picks the config through getConfigLevel(int); loadConfig must run before
    /// patchDocumentProperties, because the patch writes the values loaded into the fields.
    /// </summary>
    public PrintOptionsHelper(PrintDocument document, int scope) {
      myDocument = document;
      myConfig = getConfigLevel(scope);
      loadConfig();
      patchDocumentProperties();
    }

    /// <summary>
    /// Same sequence as the scope constructor, but the config comes from the entity's enclosing
    /// project, or the default config when there is none.
    /// </summary>
    public PrintOptionsHelper(PrintDocument document, Entity entity) {
      myDocument = document;
      myConfig = getConfigLevel(entity);
      loadConfig();
      patchDocumentProperties();
    }

    /// <summary>
    /// Keeps the margins currently held in the fields and lays out the page for the given Graphics.
    /// </summary>
    public void startHelp(Graphics g) {
      mySettingsFailure = false;
      initHelpItems(g, true);
    }

    /// <summary>
    /// Passes false to initHelpItems, so margins are reset to 1 inch on every side before the
    /// layout is computed.
    /// </summary>
    public void startHelp(Graphics g, bool forceOptions) {
      mySettingsFailure = false;
      initHelpItems(g, false);
    }

    /// <summary>
    /// PageSettings margins are in hundredths of an inch, so a Left of 75 becomes 0.75 inches;
    /// paper size is not read back here.
    /// </summary>
    public void updateFromPageSettings() {
      myMarginLeft = myDocument.DefaultPageSettings.Margins.Left / 100f;
      myMarginTop = myDocument.DefaultPageSettings.Margins.Top / 100f;
      myMarginRight = myDocument.DefaultPageSettings.Margins.Right / 100f;
      myMarginBottom = myDocument.DefaultPageSettings.Margins.Bottom / 100f;
      myOrientation = (myDocument.DefaultPageSettings.Landscape) ? (int)PrintOrientation.Landscape : (int)PrintOrientation.Portrait;
    }

    /// <summary>
    /// Pushes the loaded paper size, margins and orientation into the document so that printing and
    /// checkMargins see them.
    /// </summary>
    private void patchDocumentProperties() {
      TgPaperSize size = TgPaperSize.getPaperSize(myPaperSize);
      // CUSTOM has an empty size, so the custom inch values are scaled to hundredths: 8.4 becomes
      // 840 and 11.88 becomes 1188.
      if (size.Size.IsEmpty) {
        myDocument.DefaultPageSettings.PaperSize = new PaperSize(size.Name, (int)(myCustomWidth * 100), (int)(myCustomHeight * 100));
      } else {
        // InchWidth and InchHeight turn points into hundredths of an inch; A4 595 by 841 points
        // gives 826 by 1168.
        myDocument.DefaultPageSettings.PaperSize = new PaperSize(size.Name, size.InchWidth, size.InchHeight);
      }
      // Margins takes left, right, top, bottom in hundredths of an inch; 1.0 inch becomes 100.
      myDocument.DefaultPageSettings.Margins = new Margins((int)(myMarginLeft * 100), (int)(myMarginRight * 100), (int)(myMarginTop * 100), (int)(myMarginBottom * 100));
      myDocument.DefaultPageSettings.Landscape = myOrientation == (int)PrintOrientation.Landscape;
    }

    /// <summary>
    /// A null entity, or one with no Project ancestor, falls back to the default config; otherwise
    /// the config is looked up by the project's $name property.
    /// </summary>
    private static IDesignerConfig getConfigLevel(Entity entity) {
      if (entity == null) {
        return Elrevia.Together.OpenAPI3.Config.TogetherConfigManagerAccess.Instance.GetDefaultConfig();
      }
      IDesignerConfig config = null;
      Element par = ModelSearchHelper.FindParentByMetaclass(entity, "Project");
      if (par != null) {
        config = Elrevia.Together.OpenAPI3.Config.TogetherConfigManagerAccess.Instance.GetConfigForProject(par.getPropertyValue("$name"));
      } else {
        config = Elrevia.Together.OpenAPI3.Config.TogetherConfigManagerAccess.Instance.GetDefaultConfig();
      }
      return config;
    }

    /// <summary>
    /// Only the first drawing returned for the scope is used; an empty or null result yields the
    /// default config.
    /// </summary>
    private static IDesignerConfig getConfigLevel(int scope) {
      IDiagramDrawing [] dss = DiagramDrawingManagerAccess.Manager.getDiagrams(scope);
      if (dss == null || dss.Length == 0) {
        return Elrevia.Together.OpenAPI3.Config.TogetherConfigManagerAccess.Instance.GetDefaultConfig();
      }
      IDiagramDrawing ds = dss[0];
      IDesignerConfig config = null;
      // Scope 0 takes the config of that diagram by its unique id; any other scope takes the
      // config of the project enclosing the diagram.
      if (scope == 0) {
        config = Elrevia.Together.OpenAPI3.Config.TogetherConfigManagerAccess.Instance.GetConfigForDiagram(ds.DiagramReference.getUniqueName().getUin());
      } else {
        Element par = ModelSearchHelper.FindParentByMetaclass((Entity)ds.DiagramReference, "Project");
        if (par != null) {
          config = Elrevia.Together.OpenAPI3.Config.TogetherConfigManagerAccess.Instance.GetConfigForProject(par.getPropertyValue("$name"));
        } else {
          config = Elrevia.Together.OpenAPI3.Config.TogetherConfigManagerAccess.Instance.GetDefaultConfig();
        }
      }
      return config;
    }
    
    /// <summary>
    /// Each Print.* item overrides its field only when present; values are cast directly, so an
    /// item holding the wrong type throws, except Font, which is type-checked, and Header/Footer,
    /// which become null when not strings.
    /// </summary>
    private void loadConfig() {
      IDesignerConfigItem item = myConfig.Items["Print.EmptyPages"];
      if (item != null) {
        myPrintEmptyPages = (bool)item.Value;
      }
      item = myConfig.Items["Print.FitToPage"];
      if (item != null) {
        myFitToPage = (bool)item.Value;
      }
      item = myConfig.Items["Print.Zoom"];
      if (item != null) {
        myPrintZoom = (float)item.Value;
      }
      item = myConfig.Items["Print.Font"];
      if (item != null && item.Value is Font) {
        myPrintFont = (Font)item.Value;
      }
      item = myConfig.Items["Print.PrintBorder"];
      if (item != null) {
        myPrintBorder = (bool)item.Value;
      }
      item = myConfig.Items["Print.Orientation"];
      if (item != null) {
        myOrientation = (int) item.Value;
      }
      item = myConfig.Items["Print.PaperSize"];
      if (item != null) {
        myPaperSize = (int)item.Value;
      }
      item = myConfig.Items["Print.CustomWidth"];
      // Custom width and height must be strictly positive; zero or negative values keep the
      // current value.
      if (item != null && ((float)item.Value) > 0) {
        myCustomWidth = (float)item.Value;
      }
      item = myConfig.Items["Print.CustomHeight"];
      if (item != null && ((float)item.Value) > 0) {
        myCustomHeight = (float)item.Value;
      }
      item = myConfig.Items["Print.PrintPageNumbers"];
      if (item != null) {
        myPrintPageNumbers = (bool)item.Value;
      }
      item = myConfig.Items["Print.PageNumbersAlign"];
      if (item != null) {
        myPageNumbersAlign = (int) item.Value;
      }
      item = myConfig.Items["Print.PrintHeader"];
      if (item != null) {
        myPrintHeader = (bool)item.Value;
      }
      item = myConfig.Items["Print.Header"];
      // With as, a non-string value sets the template to null, which parseParams would then fail
      // to split.
      if (item != null) {
        myHeader = item.Value as string;
      }
      item = myConfig.Items["Print.HeaderAlign"];
      if (item != null) {
        myHeaderAlign = (int) item.Value;
      }
      item = myConfig.Items["Print.PrintFooter"];
      if (item != null) {
        myPrintFooter = (bool)item.Value;
      }
      item = myConfig.Items["Print.Footer"];
      if (item != null) {
        myFooter = item.Value as string;
      }
      item = myConfig.Items["Print.FooterAlign"];
      if (item != null) {
        myFooterAlign = (int) item.Value;
      }
      item = myConfig.Items["Print.MarginLeft"];
      // Margins accept zero but not negative values, so a negative config value keeps the 1-inch
      // default.
      if (item != null && (float)item.Value >= 0) {
        myMarginLeft = (float)item.Value;
      }
      item = myConfig.Items["Print.MarginRight"];
      if (item != null && (float)item.Value >= 0) {
        myMarginRight = (float)item.Value;
      }
      item = myConfig.Items["Print.MarginTop"];
      if (item != null && (float)item.Value >= 0) {
        myMarginTop = (float)item.Value;
      }
      item = myConfig.Items["Print.MarginBottom"];
      if (item != null && (float)item.Value >= 0) {
        myMarginBottom = (float)item.Value;
      }
      // Runs after all four margins are loaded; the header, footer and page-number flags it reads
      // are loaded earlier in this method too.
      checkMargins();
      item = myConfig.Items["Print.CompartmentAsLine"];
      if (item != null) {
        myCompartmentAsLine = (bool)item.Value;
      }
      item = myConfig.Items["Print.Shadows"];
      if (item != null) {
        myPrintShadows = (bool)item.Value;
      }
    }

    /// <summary>
    /// Checks that the margins plus the text rows fit on the document's current paper size, all
    /// compared in inches.
    /// </summary>
    private void checkMargins() {
      mySettingsFailure = false;
      float mx = myMarginLeft + myMarginRight;
      float my = myMarginBottom + myMarginTop;
      // GetHeight with a resolution of 1 dpi gives the font's line spacing in inches.
      float textH = myPrintFont.GetHeight(1f);
      // Page numbers reserve two text rows here, while header and footer reserve one row each.
      if (PrintNumbers) {
        my += textH * 2;
      }
      if (PrintHeader) {
        my += textH;
      }
      if (PrintFooter) {
        my += textH;
      }
      // PaperSize is in hundredths of an inch, so dividing by 100 gives inches; width is compared
      // with the horizontal margins and height with the vertical total.
      if ((myDocument.DefaultPageSettings.PaperSize.Width / 100f < mx) || (myDocument.DefaultPageSettings.PaperSize.Height / 100f) < my) {
        mySettingsFailure = true;
      }
    }

    /// <summary>
    /// Resets all four margins to 1 inch and re-runs the fit check, which may set the failure flag.
    /// </summary>
    public void initMargins() {
      myMarginLeft = 1.0f;
      myMarginTop = 1.0f;
      myMarginRight = 1.0f;
      myMarginBottom = 1.0f;
      checkMargins();
    }

    /// <summary>
    /// Converts paper size from hundredths of an inch to device pixels, subtracts margins, then
    /// carves rows off the top for page numbers and header and off the bottom for the footer.
    /// </summary>
    private void initHelpItems(Graphics g, bool useDocumentMargin) {
      if (!useDocumentMargin) {
        initMargins();
      }
      // The document's PaperSize is stored unrotated, so landscape swaps width and height here.
      if (myOrientation == (int)PrintOrientation.Portrait) {
        myBounds = new RectangleF(0, 0, myDocument.DefaultPageSettings.PaperSize.Width / 100f * g.DpiX, myDocument.DefaultPageSettings.PaperSize.Height / 100f * g.DpiY);
      } else {
        myBounds = new RectangleF(0, 0, myDocument.DefaultPageSettings.PaperSize.Height / 100f * g.DpiX, myDocument.DefaultPageSettings.PaperSize.Width / 100f * g.DpiY);
      }
      // Example at 100 dpi for A4 portrait (826 by 1168) with 1-inch margins: X=100, Width=626,
      // Y=100, Height=968.
      myBounds.X += myMarginLeft * g.DpiX;
      myBounds.Width -= (myMarginLeft + myMarginRight) * g.DpiX;
      myBounds.Y += myMarginTop * g.DpiY;
      myBounds.Height -= (myMarginTop + myMarginBottom) * g.DpiY;
      // A sample string of digits and capital letters gives a row height that fits typical header
      // and footer text.
      myTextHeight = g.MeasureString("1234567890ABCDEF", myPrintFont).Height;
      // The page-number row comes first, right under the top margin, so its Y is the old bounds
      // top; the header row follows below it.
      if (PrintNumbers) {
        myBounds.Y += myTextHeight;
        myBounds.Height -= myTextHeight;
        // Alignment is measured on "9.99" as a sample page number width, so the x position does
        // not depend on the actual number printed.
        myPageNumberPosition = new PointF(getStringX(g, "9.99", myBounds, myPageNumbersAlign), myBounds.Y - myTextHeight);
      }
      // The header row sits directly above the content, which is where getHeaderPosition puts it:
      // Bounds.Y minus one row.
      if (PrintHeader) {
        myBounds.Y += myTextHeight;
        myBounds.Height -= myTextHeight;
      }
      // The footer row is taken from the bottom only, and getFooterPosition places the footer at
      // Bounds.Bottom, just below the content.
      if (PrintFooter) {
        myBounds.Height -= myTextHeight;
      }
      // A negative origin or a non-positive size means the margins and rows do not fit the page.
      if (myBounds.X < 0 || myBounds.Y < 0 || myBounds.Width <= 0 || myBounds.Height <= 0) {
        mySettingsFailure = true;
      }
    }

    /// <summary>
    /// Splitting on % yields every other segment as a token, so "%user% (%longdate%)" gives "",
    /// "user", " (", "longdate", ")"; known tokens are matched case-insensitively and replaced, all
    /// other segments are appended without the % signs.
    /// </summary>
    private string parseParams(string str, Entity entity) { 
      StringBuilder sb = new StringBuilder();
      // Every segment is checked against the token names, so literal text that equals a token
      // name, such as " Time" without spaces, is also replaced.
      string [] items = str.Split('%');
      for (int i = 0; i < items.Length; i++) {
        string up = items[i].ToUpper();
        if ("TIME".Equals(up)) {
          sb.Append(DateTime.Now.ToShortTimeString());
        } else if ("LONGTIME".Equals(up)) {
          sb.Append(DateTime.Now.ToLongTimeString());
        } else if ("DATE".Equals(up)) {
          sb.Append(DateTime.Today.ToShortDateString());
        } else if ("LONGDATE".Equals(up)) {
          sb.Append(DateTime.Today.ToLongDateString());
        } else if ("PROJECT".Equals(up)) {
          // PROJECT and NAME resolve only when an entity is given; with null they append nothing.
          if (entity != null) {
            Element par = ModelSearchHelper.FindParentByMetaclass(entity, "Project");
            if (par != null) {
              sb.Append(par.getPropertyValue("$name"));
            }
          }
        } else if ("NAME".Equals(up)) {
          if (entity != null) {
            sb.Append(entity.getPropertyValue("$name"));
          }
        } else if ("USER".Equals(up)) {
          sb.Append(System.Windows.Forms.SystemInformation.UserName);
        } else if ("COMP".Equals(up)) {
          sb.Append(System.Windows.Forms.SystemInformation.ComputerName);
        } else {
          // Tokens with no branch in this overload, such as DIAGRAM, are appended as their bare
          // text.
          sb.Append(items[i]);
        }
      }
      return sb.ToString(); 
    }

    /// <summary>
    /// Same expansion as the Entity overload, but PROJECT and DIAGRAM resolve from the drawing's
    /// diagram reference, and NAME is not handled here; ds must not be null.
    /// </summary>
    private string parseParams(string str, IDiagramDrawing ds) { 
      StringBuilder sb = new StringBuilder();
      string [] items = str.Split('%');
      for (int i = 0; i < items.Length; i++) {
        string up = items[i].ToUpper();
        if ("TIME".Equals(up)) {
          sb.Append(DateTime.Now.ToShortTimeString());
        } else if ("LONGTIME".Equals(up)) {
          sb.Append(DateTime.Now.ToLongTimeString());
        } else if ("DATE".Equals(up)) {
          sb.Append(DateTime.Today.ToShortDateString());
        } else if ("LONGDATE".Equals(up)) {
          sb.Append(DateTime.Today.ToLongDateString());
        } else if("PROJECT".Equals(up)) {
          Element par = ModelSearchHelper.FindParentByMetaclass((Entity)ds.DiagramReference, "Project");
          if (par != null) {
            sb.Append(par.getPropertyValue("$name"));
          }
        } else if ("DIAGRAM".Equals(up)) {
          sb.Append(ds.DiagramReference.getPropertyValue("$name"));
        } else if ("USER".Equals(up)) {
          sb.Append(System.Windows.Forms.SystemInformation.UserName);
        } else if ("COMP".Equals(up)) {
          sb.Append(System.Windows.Forms.SystemInformation.ComputerName);
        } else {
          sb.Append(items[i]);
        }
      }
      return sb.ToString(); 
    }

    /// <summary>
    /// Left and any value other than Center or Right keep the bounds' left edge; Center with X=100,
    /// Width=626 and text 80 wide gives 100+313-40=373.
    /// </summary>
    private float getStringX(Graphics g, string s, RectangleF bounds, int alignment) {
      float x = bounds.X;
      switch (alignment) {
        case (int)PrintAlignment.Center:
          SizeF size = g.MeasureString(s, myPrintFont);
          float width = size.Width;
          x = bounds.X + bounds.Width / 2f - width / 2f;
          break;
        case (int)PrintAlignment.Right:
          float w = g.MeasureString(s, myPrintFont).Width;
          x = bounds.Right - w;
          break;
      }
      return x;
    }

    /// <summary>
    /// The template is expanded with no entity, and its width drives alignment; Y is the header row
    /// just above Bounds.
    /// </summary>
    public PointF getHeaderPosition(Graphics g, string s) {
      return new PointF(getStringX(g, parseParams(s, (Entity)null), myBounds, myHeaderAlign), myBounds.Y - myTextHeight);
    }

    public PointF getHeaderPosition(Graphics g, Entity entity) {
      return new PointF(getStringX(g, getHeader(entity), myBounds, myHeaderAlign), myBounds.Y - myTextHeight);
    }

    public PointF getHeaderPosition(Graphics g, IDiagramDrawing ds) {
      return new PointF(getStringX(g, getHeader(ds), myBounds, myHeaderAlign), myBounds.Y - myTextHeight);
    }

    public string getHeader(Entity entity) {
      return parseParams(myHeader, entity);
    }

    public string getHeader(IDiagramDrawing ds) {
      return parseParams(myHeader, ds);
    }

    /// <summary>
    /// Footer text is placed at Bounds.Bottom, inside the row that initHelpItems removed from the
    /// bounds height.
    /// </summary>
    public PointF getFooterPosition(Graphics g, string s) {
      return new PointF(getStringX(g, parseParams(s, (Entity)null), myBounds, myFooterAlign), myBounds.Bottom);
    }

    public PointF getFooterPosition(Graphics g, Entity entity) {
      return new PointF(getStringX(g, getFooter(entity), myBounds, myFooterAlign), myBounds.Bottom);
    }

    public PointF getFooterPosition(Graphics g, IDiagramDrawing ds) {
      return new PointF(getStringX(g, getFooter(ds), myBounds, myFooterAlign), myBounds.Bottom);
    }

    public string getFooter(Entity entity) {
      return parseParams(myFooter, entity);
    }

    public string getFooter(IDiagramDrawing ds) {
      return parseParams(myFooter, ds);
    }

    /// <summary>
    /// TgPaperSize values are in points, so dividing by 72 gives inches.
    /// </summary>
    public static float DPIX => 72f;

    public static float DPIY => 72f;

    /// <summary>
    /// Converts the printable page size from inches into device pixels using the graphics
    /// resolution.
    /// </summary>
    public static SizeF getPageSizeInPixels(IDiagramDrawing ds, IDrawingGraphics g) {
      SizeF size = getPageSize(ds, g);
      return new SizeF(size.Width * g.DpiX, size.Height * g.DpiY);
    }

    public static SizeF getMarginSizeInPixels(IDiagramDrawing ds, IDrawingGraphics g) {
      SizeF size = getMarginSize(ds, g);
      return new SizeF(size.Width * g.DpiX, size.Height * g.DpiY);
    }

    /// <summary>
    /// Reads paper options from the drawing rather than from a config, with the same defaults as
    /// the instance fields, and returns the printable area in inches after margins and text rows
    /// are removed.
    /// </summary>
    public static SizeF getPageSize(IDiagramDrawing ds, IDrawingGraphics g) {
      int size = 6;
      float width = 8.4f;
      float height = 11.88f;
      PrintOrientation orientation = PrintOrientation.Portrait;
      object os = ds.getOption("Print.PaperSize");
      if (os != null) {
        size = (int)os;
      }
      os = ds.getOption("Print.CustomWidth");
      if (os != null && ((float)os) > 0) {
        width = (float)os;
      }
      os = ds.getOption("Print.CustomHeight");
      if (os != null && ((float)os) > 0) {
        height = (float)os;
      }
      os = ds.getOption("Print.Orientation");
      // Only orientation values 1 and 2 are accepted; anything else leaves Portrait.
      if (os != null && (int)os > 0 && (int)os <= 2) {
        orientation = (PrintOrientation)os;
      }
      SizeF result = SizeF.Empty;
      TgPaperSize paper = TgPaperSize.getPaperSize(size);
      // A CUSTOM size uses the inch values directly, swapped for landscape.
      if (paper.Size.IsEmpty) { 
        if (PrintOrientation.Landscape == orientation) {
          result = new SizeF(height, width);
        } else {
          result = new SizeF(width, height);
        }
      } else if (PrintOrientation.Landscape == orientation) {
        // Standard sizes go from points to inches; A4 portrait gives about 8.26 by 11.68 inches
        // before margins.
        result = new SizeF(paper.Height / DPIX, paper.Width / DPIY);
      } else {
        result = new SizeF(paper.Width / DPIX, paper.Height / DPIY);
      }
      // The result can become negative when margins and text rows exceed the page; it is not
      // clamped.
      result = getCorrectedSize(ds, result, g);
      return result;
    }

    /// <summary>
    /// Returns the total horizontal and vertical margin in inches, each enabled page-number, header
    /// or footer band adding one measured text row to the vertical total.
    /// </summary>
    static private SizeF getMarginSize(IDiagramDrawing ds, IDrawingGraphics g) {
      Font font = new Font("Microsoft Sans Serif", 9.75f);
      bool numbers = true;
      bool header = true;
      bool footer = true;
      float ml = 1.0f;
      float mr = 1.0f;
      float mt = 1.0f;
      float mb = 1.0f;
      object os = ds.getOption("Print.Font");
      if (os != null) {
        font = (Font)os;
      }
      os = ds.getOption("Print.PrintPageNumbers");
      if (os != null) {
        numbers = (bool)os;
      }
      os = ds.getOption("Print.PrintHeader");
      if (os != null) {
        header = (bool)os;
      }
      os = ds.getOption("Print.PrintFooter");
      if (os != null) {
        footer = (bool)os;
      }
      os = ds.getOption("Print.MarginLeft");
      if (os != null && ((float)os) >= 0) {
        ml = (float)os;
      }
      os = ds.getOption("Print.MarginRight");
      if (os != null && ((float)os) >= 0) {
        mr = (float)os;
      }
      os = ds.getOption("Print.MarginTop");
      if (os != null && ((float)os) >= 0) {
        mt = (float)os;
      }
      os = ds.getOption("Print.MarginBottom");
      if (os != null && ((float)os) >= 0) {
        mb = (float)os;
      }
      float mx = ml + mr;
      float my = mt + mb;
      // The measured height is in device pixels, so dividing by DpiY turns it into inches to match
      // the margins.
      float strH = g.MeasureString("0123456789", font).Height / g.DpiY;
      if (numbers) {
        my += strH;
      }
      if (header) {
        my += strH;
      }
      if (footer) {
        my += strH;
      }
      return new SizeF(mx, my);
    }

    /// <summary>
    /// Subtracts the total margin size from a page size; both are in inches.
    /// </summary>
    static private SizeF getCorrectedSize(IDiagramDrawing ds, SizeF size, IDrawingGraphics g) {
      SizeF margins = getMarginSize(ds, g);
      size.Width -= margins.Width;
      size.Height -= margins.Height;
      return size;
    }

    public bool PrintHeader => myPrintHeader;

    public bool PrintFooter => myPrintFooter;

    public bool PrintBorder => myPrintBorder;

    public bool PrintNumbers => myPrintPageNumbers;

    public bool PrintEmpty => myPrintEmptyPages;
  
    public Font PrintFont   => myPrintFont;

    public bool FitToPage => myFitToPage;

    public float Zoom => myPrintZoom;

    /// <summary>
    /// Valid only after the constructor's margin check or the latest startHelp call.
    /// </summary>
    public bool SettingsFailure => mySettingsFailure;

    public PointF PageNumberPosition => myPageNumberPosition;

    public bool CompartmentAsLine => myCompartmentAsLine;

    public bool PrintShadows => myPrintShadows;
    
    /// <summary>
    /// In device pixels of the Graphics last passed to startHelp.
    /// </summary>
    public RectangleF Bounds => myBounds;

  }

  /// <summary>
  /// Named paper sizes in points; each instance is immutable after construction.
  /// </summary>
  public class TgPaperSize {
    public static TgPaperSize LETTER = new TgPaperSize("letter", 612, 792);
    public static TgPaperSize LEGAL = new TgPaperSize("legal", 612, 1008);
    public static TgPaperSize EXECUTIVE = new TgPaperSize("executive", 522, 756);

    public static TgPaperSize A0 = new TgPaperSize("A0", 2382, 3368);
    public static TgPaperSize A1 = new TgPaperSize("A1", 1684, 2382);
    public static TgPaperSize A2 = new TgPaperSize("A2", 1191, 1684);
    public static TgPaperSize A3 = new TgPaperSize("A3", 841, 1191);
    public static TgPaperSize A4 = new TgPaperSize("A4", 595, 841);
    public static TgPaperSize A5 = new TgPaperSize("A5", 421, 595);
    public static TgPaperSize A = new TgPaperSize("A", 612, 792);
    public static TgPaperSize B = new TgPaperSize("B", 792, 1224);
    public static TgPaperSize C = new TgPaperSize("C", 1224, 1584);
    public static TgPaperSize D = new TgPaperSize("D", 1584, 2448);
    public static TgPaperSize E = new TgPaperSize("E", 2448, 3168);

    public static TgPaperSize B5 = new TgPaperSize("B5", 516, 726);
    public static TgPaperSize ENV_DL  = new TgPaperSize("envDL", 296, 684);
    public static TgPaperSize SUPER_B  = new TgPaperSize("superB", 936, 1368);
  
    /// <summary>
    /// Negative dimensions mark the entry as custom, stored with an empty size, which callers test
    /// to use custom inch values instead.
    /// </summary>
    public static TgPaperSize CUSTOM = new TgPaperSize("custom", -1, -1);
  
    /// <summary>
    /// The order defines the 1-based index used by the Print.PaperSize option: 1 is CUSTOM, 6 is
    /// A4, 9 is LETTER, 12 is ENV_DL; A to E and SUPER_B are not in the list, so no lookup returns
    /// them.
    /// </summary>
    public static TgPaperSize[] ITEMS = new TgPaperSize[] { CUSTOM, A0, A1, A2, A3, A4, A5, B5, 
                                                            LETTER, LEGAL, EXECUTIVE, ENV_DL};
    
    private string myName;
    private SizeF mySize;
    
    /// <summary>
    /// Any negative width or height makes the size empty; the int Size converts implicitly to
    /// SizeF.
    /// </summary>
    private TgPaperSize(string name, int width, int height) { 
      myName = name;
      if (width < 0 || height < 0) {   
        mySize = SizeF.Empty;
      } else {
        mySize = new Size(width, height);
      }
    }

    public string Name => myName;

    public SizeF Size => mySize;

    public float Width => mySize.Width;

    public float Height => mySize.Height;

    /// <summary>
    /// Points to hundredths of an inch, truncated: LETTER's 612 by 792 gives 850 by 1100.
    /// </summary>
    public int InchWidth => (int)(mySize.Width / 72 * 100); 

    public int InchHeight => (int)(mySize.Height / 72 * 100); 

    /// <summary>
    /// Exact, case-sensitive name match against ITEMS; an unknown name falls back to LETTER.
    /// </summary>
    static public TgPaperSize getPaperSize(string name) {
      for (int i = 0; i < ITEMS.Length; i++) {
        if (ITEMS[i].Name.Equals(name)) {
          return ITEMS[i];
        }
      }
      return LETTER;
    }

    /// <summary>
    /// The size must be in points; an empty size matches CUSTOM first, and any size without a match
    /// also returns CUSTOM.
    /// </summary>
    static public TgPaperSize getPaperSize(Size size) {
      for (int i = 0; i < ITEMS.Length; i++) {
        if (isEqual(ITEMS[i].Size, size)) {
          return ITEMS[i];
        }
      }
      return CUSTOM;
    }

    /// <summary>
    /// Index 1 maps to ITEMS[0]; 0 or anything above 12 throws IndexOutOfRangeException.
    /// </summary>
    static public TgPaperSize getPaperSize(int idx) {
      return ITEMS[idx - 1];
    }

    /// <summary>
    /// Equal sizes, including two empty ones, match at once; otherwise an empty size never matches.
    /// </summary>
    static private bool isEqual(SizeF d1, SizeF d2) {
      if (d1 == d2) {
        return true;
      }
      if (d1.IsEmpty || d2.IsEmpty) {
        return false;
      }
      // && binds tighter than ||, so sizes match within 2 points either as given or rotated; 842
      // by 595 matches A4 (595 by 841) in the rotated form.
      return (Math.Abs(d1.Height - d2.Height) <= 2 && Math.Abs(d1.Width - d2.Width) <= 2 || Math.Abs(d1.Height - d2.Width) <= 2 && Math.Abs(d1.Width - d2.Height) <= 2);
    }

  }
}
