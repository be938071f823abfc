/*
 * Shows a print preview of diagrams and prints them through one PrintDocument. Its PrintPage
 * handler, updatePreview, draws both the on-screen preview pages and the real printout. A
 * PageBreaker is built on the first page request of a run from the options helper's bounds, the
 * chosen scope, the fit-to-page flag and the zoom, and then hands out pages one at a time. Any
 * control change that affects pagination drops the breaker with resetBreaker and calls
 * InvalidatePreview, so the next page request rebuilds it. BeginPrint creates the brushes and pen
 * that updatePreview draws with, and EndPrint clears them. The form switches between a compact
 * layout and one that shows the preview pane, and remembers a size for each.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using Elrevia.Studio.ToolsAPI;
using Elrevia.Together.Diagram.Basics.Util;
using Elrevia.Together.DrawingSurface;
using Elrevia.Together.DrawingSurface.Util;
using Elrevia.Together.InternalAPI.Diagnostics;
using Elrevia.Together.InternalAPI.IDEInterop;
using Elrevia.Together.OpenAPI3.Resources;
using static Elrevia.Together.OpenAPI3.Resources.ResourcesAccess;

namespace Elrevia.Together.DiagramExtensions.Export.Printer
{
    /// <summary>
    /// Presents Print preview dialog
    /// 
    /// To invoke it one should create the instance and call ShowDialog method of its superclass. 
    /// </summary>
    public class TgPrintPreviewDialog : Form
    {
        #region UI elements

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.TrackBar scaleBar;
        private System.Windows.Forms.Button cancelBt;
        private System.Windows.Forms.Button helpBt;
        private System.Windows.Forms.Button printBt;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.ImageList showPrBtImgList;
        private System.Windows.Forms.Label scaleLabel;
        private PrintPreviewBox previewBox;
        private System.Windows.Forms.Button pageSetupBt;
        private System.Windows.Forms.CheckBox autoScaleCheck;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ComboBox scopeBox;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.TextBox printZoomBox;
        private System.Windows.Forms.CheckBox fitToPageCheck;
        private System.Windows.Forms.ContextMenu pdBtCM;
        private System.Windows.Forms.MenuItem menuItem1;
        private System.Windows.Forms.MenuItem menuItem2;

        #endregion UI

        /// <summary>
        /// Null until the first PrintPage of a run. It is set back to null whenever scope, zoom,
        /// fit-to-page or page settings change, so updatePreview paginates again with the new
        /// values.
        /// </summary>
        private PageBreaker breaker;
        /// <summary>
        /// Index selected in scopeBox. It is handed to the options helper at construction and to
        /// every new PageBreaker.
        /// </summary>
        private int scope;
        /// <summary>
        /// Print zoom typed by the user, kept between minLocalZoom and maxLocalZoom by the
        /// constructor and both zoom box handlers.
        /// </summary>
        private float localZoom;
        /// <summary>
        /// Ratio of the target Graphics' horizontal DPI to Win32Drawing.DpiX, recomputed each time
        /// the breaker is rebuilt; for example 600 over 96 gives 6.25.
        /// </summary>
        private float additionalZoom;
        /// <summary>
        /// One paint options object reused for every page. updatePreview only ORs flags into
        /// PaintMode, so a flag set once stays set for later pages.
        /// </summary>
        private PaintOptions dpo = new PaintOptions(1.0f, PaintOptions.TRANSFORM_IMAGE | PaintOptions.INIT_CLIP);
        /// <summary>
        /// Set to true just before Document.Print. It tells updatePreview and the breaker that a
        /// real printout is running rather than a preview render.
        /// </summary>
        private bool printing;
        /// <summary>
        /// Last seen window state; the Resize handler compares against it to tell a maximize or
        /// restore apart from a user drag.
        /// </summary>
        private FormWindowState prevWindowState;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button showPrBt;
        private System.Windows.Forms.CheckBox pdBt;
        private System.Windows.Forms.Panel panel2;
        /// <summary>
        /// Upper limit applied to typed zoom values; for example 20 becomes 15.
        /// </summary>
        public const float maxLocalZoom = 15.0f;
        /// <summary>
        /// Lower limit applied to typed zoom values; for example 0.1 becomes 0.25.
        /// </summary>
        public const float minLocalZoom = 0.25f;

        private PrintOptionsHelper myOptionsHelper;
        /// <summary>
        /// Remembered sizes for the layouts with and without the preview. The Resize handler
        /// updates the one for the current layout, so toggling the preview restores the last size
        /// the user chose.
        /// </summary>
        private Size pShownSize, pHiddenSize;
        private Size pShownMinSize, pHiddenMinSize;

        public TgPrintPreviewDialog()
        {
            IdeService.Instance.InitLocale();    // this method performs localization

            // changeScale reads autoScaleCheck, scaleBar and previewBox, so it can only run after
            // the controls exist. autoScaleCheck starts checked, so this call switches the preview
            // to auto zoom.
            this.InitializeComponent();
            changeScale();

            previewBox.Document = new PrintDocument();
            previewBox.Document.DocumentName = IdeService.Instance.GetSolutionName();
            // The same handler serves the preview control's rendering and the real Print call.
            previewBox.Document.PrintPage += new PrintPageEventHandler(this.updatePreview);
            previewBox.Document.BeginPrint += new System.Drawing.Printing.PrintEventHandler(this.Document_BeginPrint);
            previewBox.Document.EndPrint += new System.Drawing.Printing.PrintEventHandler(this.Document_EndPrint);
            // The helper holds the document's page settings and print options, and it is created
            // after the document exists. checkOptionsFailure then resets the margins and warns the
            // user if the stored settings were invalid.
            myOptionsHelper = new PrintOptionsHelper(previewBox.Document, scope);
            checkOptionsFailure();

            // Init dialog
            scopeBox.SelectedIndex = 0;
            // This shows the unclamped helper zoom. The LocalZoom setter below overwrites the text
            // with the clamped value.
            this.printZoomBox.Text = "" + myOptionsHelper.Zoom;
            this.fitToPageCheck.Checked = myOptionsHelper.FitToPage;
            this.printZoomBox.Enabled = !this.fitToPageCheck.Checked;
            // Clamps the helper zoom into range in two steps; for example 0.1 first stays 0.1,
            // then becomes 0.25.
            LocalZoom = myOptionsHelper.Zoom > maxLocalZoom ? maxLocalZoom : myOptionsHelper.Zoom;
            LocalZoom = LocalZoom < minLocalZoom ? minLocalZoom : LocalZoom;
            // calcSizes must run before hidePreview, because hidePreview applies pHiddenSize and
            // pHiddenMinSize.
            calcSizes();
            hidePreview();
            prevWindowState = WindowState;
        }

        /// <summary>
        /// Derives the layout sizes from the designed controls. The width fits groupBox1 and
        /// groupBox4 side by side with 8-pixel gaps. The hidden height stacks groupBox1 over
        /// showPrBt and printBt. The minimum shown height adds the preview's top offset, 100 pixels
        /// and the scale bar. Each size is widened by the window frame so it applies to Size rather
        /// than ClientSize.
        /// </summary>
        private void calcSizes()
        {
            int leftBorder = Size.Width - ClientSize.Width;
            int topBorder = Size.Height - ClientSize.Height;
            int possWidth = 8 + groupBox1.Width + 8 + groupBox4.Width + 8;
            int possHeight =
               8 + groupBox1.Height + 8 +
               showPrBt.Height + printBt.Height + 8;
            int possImageHeight =
               possHeight + previewBox.Location.Y
               + 100 + scaleBar.Height;

            // Default window size used the first time the preview is shown.
            pShownSize = new Size(704, 528);
            pHiddenSize = new Size(possWidth + leftBorder, possHeight + topBorder);
            pShownMinSize = new Size(possWidth + leftBorder, possImageHeight + topBorder);
            pHiddenMinSize = new Size(possWidth + leftBorder, possHeight + topBorder);
        }

        private bool LocalFitToPage
        {
            get { return fitToPageCheck.Checked; }
        }

        /// <summary>
        /// The setter also writes the value into printZoomBox, so the box always shows the value
        /// that is actually used.
        /// </summary>
        private float LocalZoom
        {
            get { return localZoom; }
            set
            {
                localZoom = value;
                printZoomBox.Text = "" + value;
            }
        }

        private float AdditionalZoom
        {
            get { return additionalZoom; }
            set { additionalZoom = value; }
        }

        private void resetBreaker()
        {
            breaker = null;
        }

        private void checkOptionsFailure()
        {
            if (myOptionsHelper.SettingsFailure)
            {
                myOptionsHelper.initMargins();

                IResProvider cs = ResManager.CallerResourceProvider();
                String message = cs.GetString("PrintDialog.PaperSizeAndMarginsDefault");
                MessageBox.Show(message, cs.GetString("PrintDialog.IncorrectSettings.Caption"));
            }
        }

        /// <summary>
        /// Called once per page, both while the preview control renders and while the document
        /// really prints. On the first call of a run it builds the breaker. If the options helper
        /// reports bad settings, it retries startHelp with true. If that also fails, it shows a
        /// message and cancels the run. Otherwise it warns that defaults were used and goes on.
        /// After building the breaker it sizes the preview's page grid from the breaker's matrix.
        /// </summary>
        private void updatePreview(object sender, PrintPageEventArgs e)
        {
            // Bounds, origins and clip rectangles below are all given in pixels of the target
            // device.
            e.Graphics.PageUnit = GraphicsUnit.Pixel;

            if (breaker == null)
            {
                AdditionalZoom = e.Graphics.DpiX / Win32Drawing.DpiX;
                myOptionsHelper.startHelp(e.Graphics);
                if (myOptionsHelper.SettingsFailure)
                {
                    IResProvider cs = ResManager.CallerResourceProvider();

                    myOptionsHelper.startHelp(e.Graphics, true);
                    if (myOptionsHelper.SettingsFailure)
                    {
                        String message = printing ? cs.GetString("PrintDialog.PaperSizeAndMargins.Print")
                           : cs.GetString("PrintDialog.PaperSizeAndMarginsDefault");
                        MessageBox.Show(message, cs.GetString("PrintDialog.IncorrectSettings.Caption"));
                        e.Cancel = true;
                        return;
                    }

                    String m = cs.GetString("PrintDialog.PaperSizeAndMarginsDefault");
                    MessageBox.Show(m, cs.GetString("PrintDialog.IncorrectSettings.Caption"));
                }

                breaker = new PageBreaker(myOptionsHelper.Bounds, scope, myOptionsHelper.PrintEmpty,
                   LocalFitToPage, LocalZoom, AdditionalZoom);

                previewBox.Rows = breaker.PreviewMatrixSize.Height;
                previewBox.Columns = breaker.PreviewMatrixSize.Width;
            }

            // The flag is copied on every page, not only when the breaker is built, so it follows
            // the current value of printing.
            breaker.Printing = printing;

            // Ends the run at once without drawing anything.
            if (breaker.NothingToPrint)
            {
                e.HasMorePages = false;
                return;
            }

            // A null page means the grid has a slot with no page. It is filled with the
            // workspace-coloured brush.
            PageBreaker.Page pg = breaker.NextPage;
            if (pg != null)
            {
                // Empty pages are shaded with the lighter brush unless the options ask for empty
                // pages to be printed.
                if (pg.IsEmpty && !myOptionsHelper.PrintEmpty)
                {
                    e.Graphics.FillRectangle(this.emptyPageBrush, e.Graphics.ClipBounds);
                }
                else
                {
                    if (myOptionsHelper.PrintNumbers)
                    {
                        e.Graphics.DrawString(pg.DiagramPage, myOptionsHelper.PrintFont,
                           this.textBrush, myOptionsHelper.PageNumberPosition);
                    }

                    if (myOptionsHelper.PrintHeader)
                    {
                        e.Graphics.DrawString(myOptionsHelper.getHeader(pg.Diagram), myOptionsHelper.PrintFont,
                           this.textBrush, myOptionsHelper.getHeaderPosition(e.Graphics, pg.Diagram));
                    }

                    if (myOptionsHelper.PrintFooter)
                    {
                        e.Graphics.DrawString(myOptionsHelper.getFooter(pg.Diagram), myOptionsHelper.PrintFont,
                           this.textBrush, myOptionsHelper.getFooterPosition(e.Graphics, pg.Diagram));
                    }

                    if (myOptionsHelper.PrintBorder)
                    {
                        // The border lies one pixel outside the printable bounds on each side, so
                        // it does not overlap the diagram.
                        e.Graphics.DrawRectangle(this.borderPen, myOptionsHelper.Bounds.X - 1,
                           myOptionsHelper.Bounds.Y - 1, myOptionsHelper.Bounds.Width + 2, myOptionsHelper.Bounds.Height + 2);
                    }

                    dpo.Zoom = pg.PageZoom;
                    // Shifts drawing so the page's top-left corner lands on the printable area's
                    // top-left. For example, a page at X 1000 with bounds at X 50 gives origin X
                    // -950.
                    dpo.GraphicsOrigin = new Point((int)(-pg.PageBounds.X + myOptionsHelper.Bounds.X),
                       (int)(-pg.PageBounds.Y + myOptionsHelper.Bounds.Y));
                    if (LocalFitToPage)
                    {
                        Point loc = ZoomHelper.roundScale(pg.Diagram.getBounds().Location, pg.PageZoom);
                        dpo.GraphicsOrigin.Offset(new Point(-loc.X, -loc.Y));
                    }

                    // The clip matches the border rectangle, one pixel larger than the bounds on
                    // every side.
                    dpo.ClipBounds = new Rectangle((int)myOptionsHelper.Bounds.X - 1, (int)myOptionsHelper.Bounds.Y - 1,
                       (int)myOptionsHelper.Bounds.Width + 2, (int)myOptionsHelper.Bounds.Height + 2);
                    if (breaker.Printing)
                    {
                        // USE_ZOOM is added only while really printing.
                        dpo.PaintMode |= (int)PaintOptions.PaintFlag.USE_ZOOM;
                    }

                    if (myOptionsHelper.CompartmentAsLine)
                    {
                        dpo.PaintMode |= (int)PaintOptions.PaintFlag.COMPARTMENTS_AS_LINES;
                    }

                    if (!myOptionsHelper.PrintShadows)
                    {
                        dpo.PaintMode |= (int)PaintOptions.PaintFlag.NO_SHADOWS;
                    }

                    if (!breaker.Printing)
                    {
                        // The preview render turns off the visible-clip test.
                        dpo.UseVisibleClip = false;
                    }
                    pg.Diagram.paint(e.Graphics, this, dpo, null);
                }
            }
            else
            {
                e.Graphics.FillRectangle(this.noPageBrush, e.Graphics.ClipBounds);
            }

            // Lets the print controller ask for the next page or stop.
            e.HasMorePages = breaker.HasMorePages;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null) components.Dispose();

            base.Dispose(disposing);
        }

        /// <summary>
        /// In manual mode the slider value v gives a preview scale of 1 to 2 to the power v. The
        /// slider maximum is 4, so the scales run 1:1, 1:2, 1:4, 1:8 and 1:16; for example v = 2
        /// shows "(1:4)" and sets Zoom to 0.25. In auto mode the preview control picks the zoom
        /// itself.
        /// </summary>
        private void changeScale()
        {
            if (!autoScaleCheck.Checked)
            {
                int zoom = (int)Math.Pow(2, scaleBar.Value);
                scaleLabel.Text = ResManager.CallerResourceProvider().GetString("TgPrintPreviewDialog.zoom1")
                   + " (1:" + zoom + ")";
                previewBox.AutoZoom = false;
                previewBox.Zoom = 1.0 / (double)zoom;
            }
            else
            {
                scaleLabel.Text = ResManager.CallerResourceProvider().GetString("TgPrintPreviewDialog.zoom2");
                previewBox.AutoZoom = true;
            }
        }

        /// <summary>
        /// Creates the controls, applies localized texts and layout from resources, and connects
        /// every event handler. The constructor requires this to run before any control is touched.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Elrevia.Together.DiagramExtensions.Export.Printer.TgPrintPreviewDialog));
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.scopeBox = new System.Windows.Forms.ComboBox();
            this.cancelBt = new System.Windows.Forms.Button();
            this.helpBt = new System.Windows.Forms.Button();
            this.printBt = new System.Windows.Forms.Button();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.scaleLabel = new System.Windows.Forms.Label();
            this.scaleBar = new System.Windows.Forms.TrackBar();
            this.autoScaleCheck = new System.Windows.Forms.CheckBox();
            this.previewBox = new TgPrintPreviewDialog.PrintPreviewBox();
            this.showPrBtImgList = new System.Windows.Forms.ImageList(this.components);
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.pageSetupBt = new System.Windows.Forms.Button();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.printZoomBox = new System.Windows.Forms.TextBox();
            this.fitToPageCheck = new System.Windows.Forms.CheckBox();
            this.pdBtCM = new System.Windows.Forms.ContextMenu();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.menuItem2 = new System.Windows.Forms.MenuItem();
            this.panel1 = new System.Windows.Forms.Panel();
            this.showPrBt = new System.Windows.Forms.Button();
            this.pdBt = new System.Windows.Forms.CheckBox();
            this.panel2 = new System.Windows.Forms.Panel();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.scaleBar)).BeginInit();
            this.groupBox4.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.scopeBox);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // scopeBox
            // 
            this.scopeBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.scopeBox.FormattingEnabled = true;
            resources.ApplyResources(this.scopeBox, "scopeBox");
            this.scopeBox.Items.AddRange(new object[] {
            resources.GetString("scopeBox.Items"),
            resources.GetString("scopeBox.Items1"),
            resources.GetString("scopeBox.Items2"),
            resources.GetString("scopeBox.Items3")});
            this.scopeBox.Name = "scopeBox";
            this.scopeBox.SelectedIndexChanged += new System.EventHandler(this.modeCombo_SelectedIndexChanged);
            // 
            // cancelBt
            // 
            resources.ApplyResources(this.cancelBt, "cancelBt");
            this.cancelBt.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelBt.Name = "cancelBt";
            // 
            // helpBt
            // 
            resources.ApplyResources(this.helpBt, "helpBt");
            this.helpBt.Name = "helpBt";
            this.helpBt.Click += new System.EventHandler(this.helpBt_Click);
            // 
            // printBt
            // 
            resources.ApplyResources(this.printBt, "printBt");
            this.printBt.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.printBt.Name = "printBt";
            this.printBt.Click += new System.EventHandler(this.printBt_Click);
            // 
            // groupBox2
            // 
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Controls.Add(this.scaleLabel);
            this.groupBox2.Controls.Add(this.scaleBar);
            this.groupBox2.Controls.Add(this.autoScaleCheck);
            this.groupBox2.Controls.Add(this.previewBox);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // scaleLabel
            // 
            resources.ApplyResources(this.scaleLabel, "scaleLabel");
            this.scaleLabel.Name = "scaleLabel";
            // 
            // scaleBar
            // 
            resources.ApplyResources(this.scaleBar, "scaleBar");
            this.scaleBar.LargeChange = 4;
            this.scaleBar.Maximum = 4;
            this.scaleBar.Name = "scaleBar";
            this.scaleBar.ValueChanged += new System.EventHandler(this.scaleBar_ValueChanged);
            // 
            // autoScaleCheck
            // 
            resources.ApplyResources(this.autoScaleCheck, "autoScaleCheck");
            this.autoScaleCheck.Checked = true;
            this.autoScaleCheck.CheckState = System.Windows.Forms.CheckState.Checked;
            this.autoScaleCheck.Name = "autoScaleCheck";
            this.autoScaleCheck.CheckedChanged += new System.EventHandler(this.autoScaleCheck_CheckedChanged);
            // 
            // previewBox
            // 
            resources.ApplyResources(this.previewBox, "previewBox");
            this.previewBox.AutoZoom = false;
            this.previewBox.Name = "previewBox";
            this.previewBox.UseAntiAlias = true;
            this.previewBox.Invalidated += new System.Windows.Forms.InvalidateEventHandler(this.previewBoxUpdated);
            // 
            // showPrBtImgList
            // 
            this.showPrBtImgList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("showPrBtImgList.ImageStream")));
            this.showPrBtImgList.Images.SetKeyName(0, "");
            this.showPrBtImgList.Images.SetKeyName(1, "");
            this.showPrBtImgList.Images.SetKeyName(2, "");
            this.showPrBtImgList.Images.SetKeyName(3, "");
            this.showPrBtImgList.Images.SetKeyName(4, "");
            // 
            // groupBox3
            // 
            resources.ApplyResources(this.groupBox3, "groupBox3");
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.TabStop = false;
            // 
            // pageSetupBt
            // 
            resources.ApplyResources(this.pageSetupBt, "pageSetupBt");
            this.pageSetupBt.Name = "pageSetupBt";
            this.pageSetupBt.TabStop = false;
            this.pageSetupBt.Click += new System.EventHandler(this.pageSetupBt_Click);
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.printZoomBox);
            this.groupBox4.Controls.Add(this.fitToPageCheck);
            resources.ApplyResources(this.groupBox4, "groupBox4");
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.TabStop = false;
            // 
            // printZoomBox
            // 
            this.printZoomBox.AcceptsReturn = true;
            resources.ApplyResources(this.printZoomBox, "printZoomBox");
            this.printZoomBox.Name = "printZoomBox";
            this.printZoomBox.Leave += new System.EventHandler(this.printZoomBox_Leave);
            this.printZoomBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.printZoomBox_KeyDown);
            // 
            // fitToPageCheck
            // 
            resources.ApplyResources(this.fitToPageCheck, "fitToPageCheck");
            this.fitToPageCheck.Name = "fitToPageCheck";
            this.fitToPageCheck.CheckedChanged += new System.EventHandler(this.fitToPageCheck_CheckedChanged);
            // 
            // pdBtCM
            // 
            this.pdBtCM.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItem1,
            this.menuItem2});
            // 
            // menuItem1
            // 
            this.menuItem1.Index = 0;
            resources.ApplyResources(this.menuItem1, "menuItem1");
            this.menuItem1.Click += new System.EventHandler(this.menuItem1_Click);
            // 
            // menuItem2
            // 
            this.menuItem2.Index = 1;
            resources.ApplyResources(this.menuItem2, "menuItem2");
            this.menuItem2.Click += new System.EventHandler(this.menuItem2_Click);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.showPrBt);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            this.panel1.TabStop = true;
            // 
            // showPrBt
            // 
            this.showPrBt.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.showPrBt, "showPrBt");
            this.showPrBt.ImageList = this.showPrBtImgList;
            this.showPrBt.Name = "showPrBt";
            this.showPrBt.UseVisualStyleBackColor = false;
            this.showPrBt.Click += new System.EventHandler(this.button1_Click);
            // 
            // pdBt
            // 
            resources.ApplyResources(this.pdBt, "pdBt");
            this.pdBt.ContextMenu = this.pdBtCM;
            this.pdBt.ImageList = this.showPrBtImgList;
            this.pdBt.Name = "pdBt";
            this.pdBt.TabStop = false;
            this.pdBt.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pdBt_MouseUp);
            // 
            // panel2
            // 
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // this
            // 
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.cancelBt;
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.helpBt);
            this.Controls.Add(this.cancelBt);
            this.Controls.Add(this.pageSetupBt);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.groupBox4);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.printBt);
            this.Controls.Add(this.pdBt);
            this.Controls.Add(this.groupBox3);
            this.KeyPreview = true;
            this.MinimizeBox = false;
            this.Name = "TgPrintPreviewDialog";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Resize += new System.EventHandler(this.PrintDialog_Resize);
            this.groupBox1.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.scaleBar)).EndInit();
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
            ldr.f.load_resources(this);
        }

        /// <summary>
        /// True while showPreview or hidePreview change Size or MinimumSize, so the Resize handler
        /// does not record those sizes as user sizes.
        /// </summary>
        private bool stateChanging;

        /// <summary>
        /// Sets MinimumSize before Size, so the larger minimum is already in place when the form
        /// grows to the shown size.
        /// </summary>
        private void showPreview()
        {
            stateChanging = true;
            groupBox2.Visible = true;
            MinimumSize = pShownMinSize;
            Size = pShownSize;
            showPrBt.ImageIndex = 4;
            stateChanging = false;
           
            // After the resize, fits the preview to its group box and leaves room for the scale
            // bar plus 10 pixels.
            int h = groupBox2.Height;
            previewBox.Height = h - previewBox.Location.Y - scaleBar.Height - 10;
        }

        private void hidePreview()
        {
            stateChanging = true;
            // Lowers MinimumSize first; otherwise the old, larger minimum would stop the form from
            // shrinking to pHiddenSize.
            MinimumSize = pHiddenMinSize;
            Size = pHiddenSize;
            groupBox2.Visible = false;
            showPrBt.ImageIndex = 3;
            stateChanging = false;
        }

        private void turnPreview()
        {
            if (previewIsVisible())
            {
                hidePreview();
            }
            else
            {
                showPreview();
            }
        }

        /// <summary>
        /// The visibility of groupBox2 is the only record of which layout is active.
        /// </summary>
        private bool previewIsVisible()
        {
            return groupBox2.Visible;
        }

        /// <summary>
        /// When the window state has not changed, the resize came from the user. The size is raised
        /// to the current layout's minimum if needed and then remembered; for example, a drag to
        /// 450 wide with a minimum of 500 snaps back to 500 and stores 500. When the state changed,
        /// through maximize or restore, only the new state is stored and the preview scale is
        /// applied again.
        /// </summary>
        private void PrintDialog_Resize(object sender, System.EventArgs e)
        {
            if (stateChanging) return;
            if (prevWindowState == WindowState)
            {
                if (previewIsVisible())
                {
                    bool adjustSize = false;
                    Size newSize = Size;
                    if (Size.Width < pShownMinSize.Width)
                    {
                        newSize.Width = pShownMinSize.Width;
                        adjustSize = true;
                    }

                    if (Size.Height < pShownMinSize.Height)
                    {
                        newSize.Height = pShownMinSize.Height;
                        adjustSize = true;
                    }

                    if (adjustSize)
                    {
                        Size = newSize;
                    }
                    pShownSize = Size;
                }
                else
                {
                    bool adjustSize = false;
                    Size newSize = Size;
                    if (Size.Width < pHiddenMinSize.Width)
                    {
                        newSize.Width = pHiddenMinSize.Width;
                        adjustSize = true;
                    }

                    if (Size.Height < pHiddenMinSize.Height)
                    {
                        newSize.Height = pHiddenMinSize.Height;
                        adjustSize = true;
                    }

                    if (adjustSize)
                    {
                        Size = newSize;
                    }
                    pHiddenSize = Size;
                }
            }
            else
            {
                prevWindowState = WindowState;
                if (previewIsVisible())
                {
                    changeScale();
                }
            }
        }

        private void button1_Click(object sender, System.EventArgs e)
        {
            turnPreview();
        }

        /// <summary>
        /// Moving the slider turns auto scale off, so the slider value takes effect.
        /// </summary>
        private void scaleBar_ValueChanged(object sender, System.EventArgs e)
        {
            autoScaleCheck.Checked = false;
            changeScale();
        }

        /// <summary>
        /// The print zoom is used as LineZoom only while Print runs, and LineZoom is set back to
        /// Zoom afterwards. StandardPrintController prints without the preview controller, and the
        /// dialog closes after printing.
        /// </summary>
        private void printBt_Click(object sender, System.EventArgs e)
        {
            printing = true;
            dpo.LineZoom = LocalZoom;
            previewBox.Document.PrintController = new StandardPrintController();
            previewBox.Document.Print();
            dpo.LineZoom = dpo.Zoom;
            this.Close();
        }

        private void ShowHelp()
        {
            // If the IDE has no help service, nothing happens.
            IOTAHelpServices helpServices = ElreviaIDE.GetService(typeof(IOTAHelpServices)) as IOTAHelpServices;
            if (helpServices != null)
            {
                helpServices.ShowContextHelp(15036);
            }
        }

        /// <summary>
        /// Routes F1 help to the same IDE help topic as the Help button and marks the event
        /// handled.
        /// </summary>
        protected override void OnHelpRequested(HelpEventArgs hevent)
        {
            ShowHelp();
            hevent.Handled = true;
        }

        private void helpBt_Click(object sender, System.EventArgs e)
        {
            ShowHelp();
        }

        /// <summary>
        /// On OK, the helper reloads the edited page settings and the preview is paginated again;
        /// Cancel leaves everything unchanged.
        /// </summary>
        private void pageSetupBt_Click(object sender, System.EventArgs e)
        {
            PageSetupDialog pageSetupDialog = new PageSetupDialog();
            pageSetupDialog.Document = previewBox.Document;
            if (pageSetupDialog.ShowDialog(this)
               == DialogResult.OK)
            {
                myOptionsHelper.updateFromPageSettings();
                resetBreaker();
                previewBox.InvalidatePreview();
            }
        }

        private void modeCombo_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            scope = scopeBox.SelectedIndex;
            resetBreaker();
            previewBox.InvalidatePreview();
        }

        private void autoScaleCheck_CheckedChanged(object sender, System.EventArgs e)
        {
            changeScale();
        }

        private void fitToPageCheck_CheckedChanged(object sender, System.EventArgs e)
        {
            this.printZoomBox.Enabled = !this.fitToPageCheck.Checked;
            resetBreaker();
            previewBox.InvalidatePreview();
        }

        /// <summary>
        /// On Return, parses the box into LocalZoom and clamps it. Bad text puts back the last
        /// valid value. Only the Return key is marked handled.
        /// </summary>
        private void printZoomBox_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                try
                {
                    LocalZoom = Convert.ToSingle(correctFloat(printZoomBox.Text));
                    if (LocalZoom > maxLocalZoom)
                    {
                        LocalZoom = maxLocalZoom;
                    }

                    if (LocalZoom < minLocalZoom)
                    {
                        LocalZoom = minLocalZoom;
                    }
                    resetBreaker();
                    previewBox.InvalidatePreview();
                }
                catch (Exception)
                {
                    DebugMonitor.Trace(this, DebugMonitor.TraceCategory.ERROR, "TgPrintPreviewDialog",
                       "Invalid float value");
                    printZoomBox.Text = "" + LocalZoom;
                }
            }
            e.Handled = e.KeyCode == Keys.Return;
        }

        /// <summary>
        /// Leaving the box applies the same parse, clamp and rebuild as pressing Return.
        /// </summary>
        private void printZoomBox_Leave(object sender, System.EventArgs e)
        {
            try
            {
                LocalZoom = Convert.ToSingle(correctFloat(printZoomBox.Text));
                if (LocalZoom > maxLocalZoom)
                {
                    LocalZoom = maxLocalZoom;
                }

                if (LocalZoom < minLocalZoom)
                {
                    LocalZoom = minLocalZoom;
                }
                resetBreaker();
                previewBox.InvalidatePreview();
            }
            catch (Exception)
            {
                DebugMonitor.Trace(this, DebugMonitor.TraceCategory.ERROR, "TgPrintPreviewDialog",
                   "Invalid float value");
                printZoomBox.Text = "" + LocalZoom;
            }
        }

        /// <summary>
        /// Maps both '.' and ',' to the current culture's decimal separator; for example "1.5"
        /// becomes "1,5" under a comma culture. Because commas are also mapped, grouped input such
        /// as "1,000.5" turns into two separators and is rejected by the callers' catch.
        /// </summary>
        private string correctFloat(string text)
        {
            char sep = System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator[0];
            return text.Replace('.', sep).Replace(',', sep);
        }

        /// <summary>
        /// First context menu entry: prints at once, the same way as the Print button.
        /// </summary>
        private void menuItem1_Click(object sender, System.EventArgs e)
        {
            printing = true;
            dpo.LineZoom = LocalZoom;
            previewBox.Document.PrintController = new StandardPrintController();
            previewBox.Document.Print();
            dpo.LineZoom = dpo.Zoom;
            this.Close();
        }

        /// <summary>
        /// Second entry: lets the user pick a printer first. On OK it reloads the page settings and
        /// drops the breaker before printing, since the chosen printer may change the bounds. On
        /// cancel nothing is printed.
        /// </summary>
        private void menuItem2_Click(object sender, System.EventArgs e)
        {
            PrintDialog printDialog = new PrintDialog();
            printDialog.Document = previewBox.Document;
            if (printDialog.ShowDialog() == DialogResult.OK)
            {
                printing = true;
                myOptionsHelper.updateFromPageSettings();
                resetBreaker();
                dpo.LineZoom = LocalZoom;
                previewBox.Document.PrintController = new StandardPrintController();
                previewBox.Document.Print();
                dpo.LineZoom = dpo.Zoom;
                this.Close();
            }
        }

        /// <summary>
        /// Brings the dialog back to the front whenever the preview is invalidated.
        /// </summary>
        private void previewBoxUpdated(object sender, System.Windows.Forms.InvalidateEventArgs e)
        {
            this.Activate();
        }

        /// <summary>
        /// The check box acts as a drop-down arrow. A click checks it and opens the menu under the
        /// Print button, offset left by that button's width. The box is then unchecked again and
        /// focus returns to Print.
        /// </summary>
        private void pdBt_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (pdBt.Checked)
            {
                pdBt.ContextMenu.Show(pdBt, new Point(-printBt.Width, printBt.Height));
            }
            pdBt.Checked = false;
            printBt.Focus();
        }

        /// <summary>
        /// Preview control with double buffering. If painting throws an ExternalException, it draws
        /// an error message instead and remembers the zoom that failed.
        /// </summary>
        internal class PrintPreviewBox : PrintPreviewControl
        {
            public PrintPreviewBox()
            {
                this.SetStyle(System.Windows.Forms.ControlStyles.OptimizedDoubleBuffer, true);
            }

            /// <summary>
            /// Largest zoom whose paint threw; 0 means no failure is recorded. Any zoom at or below
            /// it still paints but is covered by the error message. A successful paint above it
            /// resets it to 0.
            /// </summary>
            private double badZoom;

            protected override void OnPaint(PaintEventArgs e)
            {
                try
                {
                    if (Zoom <= badZoom)
                    {
                        base.OnPaint(e);
                        showError(e);

                    }
                    else
                    {
                        base.OnPaint(e);
                        badZoom = 0;
                    }
                }
                catch (System.Runtime.InteropServices.ExternalException)
                {
                    showError(e);
                    badZoom = (Zoom > badZoom) ? (Zoom) : (badZoom);
                }
            }

            /// <summary>
            /// Fills the visible area with the workspace colour and centers the localized error
            /// text in it.
            /// </summary>
            private void showError(PaintEventArgs e)
            {
                Graphics g = e.Graphics;
                String message = ResManager.CallerResourceProvider().GetString("PrintDialog.error.display.preview.text");
                float w = g.MeasureString(message, this.Font).Width;
                float h = g.MeasureString(message, this.Font).Height;
                RectangleF rect = e.Graphics.VisibleClipBounds;
                float left = rect.Left + (rect.Width - w) / 2;
                float top = rect.Top + (rect.Height - h) / 2;
                g.FillRectangle(SystemBrushes.AppWorkspace, rect);
                g.DrawString(message, this.Font, SystemBrushes.Window, left, top);
            }

            /// <summary>
            /// Clears the failure record so the next paint tries the real preview again at any
            /// zoom.
            /// </summary>
            public new void InvalidatePreview()
            {
                badZoom = 0;
                base.InvalidatePreview();
            }
        }

        /// <summary>
        /// Exist only between BeginPrint and EndPrint; updatePreview draws with them, so page
        /// drawing needs an active print run.
        /// </summary>
        private Brush textBrush = null, emptyPageBrush = null, noPageBrush = null;
        private Pen borderPen = null;

        /// <summary>
        /// A breaker left from an earlier pass is prepared for reuse, and the run is cancelled if
        /// it has no pages. The empty-page brush is the workspace colour lightened by 65 per
        /// channel and capped at 255; for example (128,128,128) becomes (193,193,193).
        /// </summary>
        private void Document_BeginPrint(object sender, PrintEventArgs e)
        {
            if (breaker != null)
            {
                breaker.prepareForUsing();
                e.Cancel = !breaker.HasMorePages;
            }

            if (!e.Cancel)
            {
                textBrush = new SolidBrush(Color.Black);
                borderPen = new Pen(Color.Black);
                Color color = SystemColors.AppWorkspace;
                noPageBrush = new SolidBrush(color);
                emptyPageBrush = new SolidBrush(Color.FromArgb(Math.Min(color.R + 65, 255), Math.Min(color.G + 65, 255), Math.Min(color.B + 65, 255)));
            }
        }

        /// <summary>
        /// Drops the drawing objects created in BeginPrint once the run ends.
        /// </summary>
        private void Document_EndPrint(object sender, PrintEventArgs e)
        {
            textBrush = null;
            emptyPageBrush = null;
            noPageBrush = null;
            borderPen = null;
        }
    }
}
