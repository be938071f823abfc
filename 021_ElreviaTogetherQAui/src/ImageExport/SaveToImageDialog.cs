/*
 * Dialog that exports a MetricView DeviceContext diagram to an image file, letting the user choose
 * an export zoom or a target width or height and preview the result. When the user presses Enter
 * in the zoom, width or height box, the shared localZoom, localWidth and localHeight are updated;
 * changeScale then sizes the preview pane, and setPictureBoxImage repaints the diagram into a
 * bitmap that the pane's Paint handler stretches to fit. The preview is either fitted to its panel
 * or shown at a power-of-two reduction picked on the track bar. It can be collapsed, and the
 * dialog remembers a separate size for the shown and hidden states. Saving re-reads the zoom,
 * re-renders, then writes the file through DrawingUtil.SaveImage in the format picked in the save
 * dialog.
 */
using System;
using Elrevia.Together.DrawingSurface.Util;
using System.Windows.Forms;


namespace Elrevia.Together.QAui.ImageExport
{
    /// <summary>
    /// Summary description for SaveToImageDialog.
    /// </summary>
    internal class SaveToImageDialog : Form
    {
        private GroupBox groupBox2;
        private Panel clientPanel;
        /// <summary>
        /// Preview reduction control: a value of n shows the image at 1:2^n, and the designer caps
        /// it at 4, so the smallest ratio is 1:16.
        /// </summary>
        private TrackBar scaleBar;
        private CheckBox autoScaleCheck;
        private Button cancelBt;
        private Button helpBt;
        private Label label2;
        private GroupBox groupBox3;
        private Panel panel2;
        private Panel panel3;
        private Button showPrBt;
        private ImageList showPrBtImgList;
        private Label scaleLabel;
        private GroupBox groupBox4;
        /// <summary>
        /// Holds the export zoom; it is only applied when Enter is pressed or Save is clicked, and
        /// invalid text is reset to the current localZoom.
        /// </summary>
        private TextBox zoomBox;
        private Label label1;
        private Label label3;
        private Label label4;
        /// <summary>
        /// Preview surface; changeScale sets its size and position, and imagePane_Paint stretches
        /// myImage over it.
        /// </summary>
        private MyImagePane imagePane;
        private TextBox widthBox;
        private TextBox heightBox;
        private Button saveBt;

        private System.ComponentModel.IContainer components;

        // diagram that will be exported to image
        private Elrevia.Together.QAui.MetricView.DeviceContext myDiagram;

        /// <summary>
        /// Zoom applied to the diagram for both preview rendering and saving; 1 means the diagram's
        /// own size.
        /// </summary>
        private float localZoom = 1.0f;
        /// <summary>
        /// Last accepted export width in pixels; used to restore widthBox after invalid input and
        /// to derive the zoom in setZoomHeight.
        /// </summary>
        private int localWidth;
        /// <summary>
        /// Last accepted export height in pixels; the counterpart of localWidth for heightBox and
        /// setZoomWidth.
        /// </summary>
        private int localHeight;
        /// <summary>
        /// Upper bound for localZoom, enforced when the zoom comes from the zoom box or is derived
        /// from a typed width or height.
        /// </summary>
        private float maxZoom = 50.0f;
        /// <summary>
        /// Dialog size while the preview is shown; PrintDialog_Resize overwrites it when the user
        /// resizes in that state, so showPreview restores the last size.
        /// </summary>
        private System.Drawing.Size pShownSize = new System.Drawing.Size(704, 528);
        /// <summary>
        /// Dialog size while the preview is hidden, updated the same way by PrintDialog_Resize.
        /// </summary>
        private System.Drawing.Size pHiddenSize = new System.Drawing.Size(408, 144);
        /// <summary>
        /// Minimum sizes applied per state so the preview panel cannot be squeezed below a usable
        /// size while visible.
        /// </summary>
        private System.Drawing.Size pShownMinSize = new System.Drawing.Size(504, 256);
        private System.Drawing.Size pHiddenMinSize = new System.Drawing.Size(408, 144);

        // Max width / height of the image pane.
        private int maxImagePaneSize = 9000;

        // used when showing / hiding the preview
        private bool stateChanging;

        // warnings
        private string reduceImageWarning;
        /// <summary>
        /// Shown when rendering fails at a zoom of 1 or less; reduceImageWarning is used when the
        /// zoom is above 1.
        /// </summary>
        private string increaseImageWarning;

        // help keyword
        private string helpKeyword = "Help.Topic.ExportToImageDialog";

        // used when changing zoom
        private bool failed;

        // the image that will be shown
        private System.Drawing.Image myImage;

        public SaveToImageDialog(Elrevia.Together.QAui.MetricView.DeviceContext diagram)
        {
            // The locale is initialised before the controls are built and their resources applied.
            Elrevia.Together.InternalAPI.IDEInterop.IdeService.Instance.InitLocale();
            InitializeComponent();
            this.myDiagram = diagram;

            // Dimensions the diagram cannot set are locked; doZoom keeps them at the diagram's
            // native size whatever the zoom.
            if (!this.myDiagram.CanSetHeight)
            {
                this.heightBox.Enabled = false;
            }
            if (!this.myDiagram.CanSetWidth)
            {
                this.widthBox.Enabled = false;
            }

            // get warnings from resources
            this.reduceImageWarning = Elrevia.Together.OpenAPI3.Resources.ResourcesAccess.ResManager.CallerResourceProvider().GetString("SaveToImageDialog.ErrorOnPreviewR");
            // Both warnings are read once here and reused by setPictureBoxImage and
            // imagePane_Paint when rendering fails.
            this.increaseImageWarning = Elrevia.Together.OpenAPI3.Resources.ResourcesAccess.ResManager.CallerResourceProvider().GetString("SaveToImageDialog.ErrorOnPreviewI");

            // Order matters: the bitmap is rendered first, the pane is sized from localZoom, the
            // boxes are filled, and the dialog then collapses to its hidden-preview size.
            this.setPictureBoxImage();
            this.changeScale();
            this.setWidthHeight();
            this.hidePreview();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The preview bitmap is released together with the designer components and only on an
            // explicit dispose.
            if (disposing && components != null)
            {
                components.Dispose();
                disposeImage();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Disposes and clears myImage so that a new bitmap can replace it and the Paint handler
        /// skips drawing while none exists.
        /// </summary>
        private void disposeImage()
        {
            if (this.myImage != null)
            {
                this.myImage.Dispose();
                this.myImage = null;
            }
        }

        private void restoreInitialState()
        {
            this.localZoom = 1;
            zoomBox.Text = localZoom.ToString();
            autoScaleCheck.Checked = true;
            changeScale();
            setWidthHeight();
        }

        private void enableControls(bool enabled)
        {
            saveBt.Enabled = enabled;
            scaleBar.Enabled = enabled;
            autoScaleCheck.Enabled = enabled;
        }

        /// <summary>
        /// Maps the 1-based FilterIndex of the save dialog to a format; the case order must match
        /// the filter order built in getFilterDescr, e.g. index 5 is the fifth filter, PNG. Any
        /// other index yields null.
        /// </summary>
        private System.Drawing.Imaging.ImageFormat getImageFormat(int idx)
        {
            switch (idx)
            {
                case 1:
                    return System.Drawing.Imaging.ImageFormat.Bmp;
                case 2:
                    return System.Drawing.Imaging.ImageFormat.Emf;
                case 3:
                    return System.Drawing.Imaging.ImageFormat.Gif;
                case 4:
                    return System.Drawing.Imaging.ImageFormat.Jpeg;
                case 5:
                    return System.Drawing.Imaging.ImageFormat.Png;
                case 6:
                    return System.Drawing.Imaging.ImageFormat.Tiff;
                case 7:
                    return System.Drawing.Imaging.ImageFormat.Wmf;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Concatenates the seven localized filter entries into one SaveFileDialog filter string;
        /// their order defines the FilterIndex values that getImageFormat decodes.
        /// </summary>
        private string getFilterDescr()
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();

            Elrevia.Together.OpenAPI3.Resources.IResProvider res = Elrevia.Together.OpenAPI3.Resources.ResourcesAccess.ResManager.CallerResourceProvider();
            sb.Append(res.GetString("SaveToImageDialog.Filter.BMP"));
            sb.Append(res.GetString("SaveToImageDialog.Filter.EMF"));
            sb.Append(res.GetString("SaveToImageDialog.Filter.GIF"));
            sb.Append(res.GetString("SaveToImageDialog.Filter.JPG"));
            sb.Append(res.GetString("SaveToImageDialog.Filter.PNG"));
            sb.Append(res.GetString("SaveToImageDialog.Filter.TIFF"));
            sb.Append(res.GetString("SaveToImageDialog.Filter.WMF"));
            return sb.ToString();
        }

        /// <summary>
        /// Do the work
        /// </summary>
        private bool saveImage()
        {
            // The suggested file name is the diagram's name; the chosen filter selects the image
            // format.
            using (SaveFileDialog sfd = new SaveFileDialog())
            {
                sfd.Title = Elrevia.Together.OpenAPI3.Resources.ResourcesAccess.ResManager.CallerResourceProvider().GetString("SaveToImageDialog.saveImage");
                sfd.Filter = this.getFilterDescr();
                sfd.FileName = myDiagram.Name;

                if (sfd.ShowDialog() == DialogResult.OK)
                {
                    try
                    {
                        System.Drawing.Imaging.ImageFormat format = this.getImageFormat(sfd.FilterIndex);
                        // SaveImage gets the preview bitmap and a callback that paints the diagram
                        // with the same zoom-based PaintOptions the preview uses.
                        DrawingUtil.SaveImage(sfd.FileName, format, myImage, g => this.myDiagram.paint(g, new Elrevia.Together.DrawingSurface.PaintOptions(localZoom, 1)));
                        return true;
                    }
                    catch (Exception ex)
                    {
                        if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.ERROR)
                        {
                            Tracer.Trace(Tracer.ERROR, "Image not saved!", ex);
                        }
                        // After a failed save, the user is told, the zoom is reset to 1 and the
                        // preview is rebuilt; the method then reports false, so the dialog stays
                        // open.
                        MessageBox.Show(Elrevia.Together.OpenAPI3.Resources.ResourcesAccess.ResManager.CallerResourceProvider().GetString("SaveToImageDialog.ErrorOnSaving"));
                        enableControls(false);
                        restoreInitialState();
                        setPictureBoxImage();
                        return false;
                    }
                }
                else
                {
                    // A cancelled file dialog also returns false and leaves the dialog open.
                    return false;
                }
            }
        }

        /// <summary>
        /// Parses zoomBox and returns the zoom, or -1 after resetting the box to localZoom when the
        /// text is not a number or is negative. Zero passes through as 0, and callers ignore it
        /// because they only act on values above 0.
        /// </summary>
        private float zoomIsValid()
        {
            float newZoom = 1.0f;
            try
            {
                // The separator is normalised first, so "1,5" and "1.5" both parse as 1.5 whatever
                // the current culture.
                newZoom = Convert.ToSingle(correctFloat(this.zoomBox.Text));
            }
            catch (Exception)
            {
                if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.DEBUG)
                {
                    Tracer.Trace(Tracer.DEBUG, "Invalid zoom value");
                }
                this.zoomBox.Text = "" + this.localZoom;
                return -1;
            }

            if (newZoom < 0.0f)
            {
                if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.DEBUG)
                {
                    Tracer.Trace(Tracer.DEBUG, "Invalid zoom value. Zoom value must be greater than 0.");
                }
                this.zoomBox.Text = "" + this.localZoom;
                return -1;
            }

            return newZoom;
        }

        /// <summary>
        /// Replaces both '.' and ',' with the culture's decimal separator, so text containing both
        /// characters, such as "1,000.5", becomes two separators and fails to parse.
        /// </summary>
        private string correctFloat(string text)
        {
            char sep = System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator[0];
            return text.Replace('.', sep).Replace(',', sep);
        }

        /// <summary>
        /// Same contract as zoomIsValid for widthBox: -1 with the box reset to localWidth on bad or
        /// negative input, otherwise the parsed value, including 0.
        /// </summary>
        private int widthIsValid()
        {
            int newWidth = 0;
            try
            {
                newWidth = Convert.ToInt32(this.widthBox.Text);
            }
            catch (Exception)
            {
                if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.DEBUG)
                {
                    Tracer.Trace(Tracer.DEBUG, "Invalid width value");
                }
                this.widthBox.Text = "" + this.localWidth;
                return -1;
            }

            if (newWidth < 0)
            {
                if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.DEBUG)
                {
                    Tracer.Trace(Tracer.DEBUG, "Invalid width value. Width value must be greater than 0.");
                }
                this.widthBox.Text = "" + this.localWidth;
                return -1;
            }

            return newWidth;
        }

        /// <summary>
        /// Mirror of widthIsValid for heightBox, falling back to localHeight.
        /// </summary>
        private int heightIsValid()
        {
            int newHeight = 0;
            try
            {
                newHeight = Convert.ToInt32(this.heightBox.Text);
            }
            catch (Exception)
            {
                if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.DEBUG)
                {
                    Tracer.Trace(Tracer.DEBUG, "Invalid height value");
                }
                this.heightBox.Text = "" + this.localHeight;
                return -1;
            }

            if (newHeight < 0)
            {
                if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.DEBUG)
                {
                    Tracer.Trace(Tracer.DEBUG, "Invalid height value. Height value must be greater than 0.");
                }
                this.heightBox.Text = "" + this.localHeight;
                return -1;
            }

            return newHeight;
        }

        /// <summary>
        /// Chooses between fitting the preview to the panel and a fixed 1:2^n reduction; in the
        /// second case, a bar value of 3 gives the label suffix "(1:8)".
        /// </summary>
        private void changeScale()
        {
            if (this.autoScaleCheck.Checked)
            {
                this.scaleLabel.Text = Elrevia.Together.OpenAPI3.Resources.ResourcesAccess.ResManager.CallerResourceProvider().GetString("SaveToImageDialog.zoom2");
                this.setAutoScale();
            }
            else
            {
                int diag = (int)System.Math.Pow(2.0, this.scaleBar.Value);
                this.scaleLabel.Text = Elrevia.Together.OpenAPI3.Resources.ResourcesAccess.ResManager.CallerResourceProvider().GetString("SaveToImageDialog.zoom1") + " (1:" + diag + ")";
                this.unsetAutoScale();
            }
        }

        /// <summary>
        /// Fits the zoomed image inside the panel minus its scroll margins and centres it. For
        /// example, an image of 2000x1000 in an inner area of 500x400 gives min(0.25, 0.4) = 0.25,
        /// so the pane becomes 500x250.
        /// </summary>
        private void setAutoScale()
        {
            //to be sure the image will be shown by pixels
            System.Drawing.Size imageSize = ZoomHelper.roundScale(this.myDiagram.Size, this.localZoom);

            System.Drawing.Size inSize = this.clientPanel.ClientSize;
            inSize.Width = inSize.Width - this.clientPanel.AutoScrollMargin.Width * 2;
            inSize.Height = inSize.Height - this.clientPanel.AutoScrollMargin.Height * 2;

            float scale;
            scale = (float)System.Math.Min((float)inSize.Width / (float)imageSize.Width, (float)inSize.Height / (float)imageSize.Height);
            // The fit is capped at 1, so a small image is never enlarged beyond its export size.
            if (scale > 1)
            {
                scale = 1;
            }
            System.Drawing.Size newSize = ZoomHelper.roundScale(imageSize, scale);

            //image pane
            this.imagePane.Size = newSize;
            // Centring uses the panel's outer Width and Height, so the pane is centred on the
            // panel as a whole, not on the margin-reduced area.
            int locX = (int)((float)this.clientPanel.Width / 2f - (float)newSize.Width / 2f);
            int locY = (int)((float)this.clientPanel.Height / 2f - (float)newSize.Height / 2f);
            this.imagePane.Location = new System.Drawing.Point(locX, locY);
        }

        /// <summary>
        /// Sizes the pane to the export size divided by 2^n from the track bar and pins it near the
        /// top-left corner instead of centring it.
        /// </summary>
        private void unsetAutoScale()
        {
            //zoom applied to the diagram
            System.Drawing.Size doZoom = this.doZoom(this.localZoom);

            //bar zoom
            float barZoom = (float)(1.0 / System.Math.Pow(2.0, this.scaleBar.Value));

            //to pint it in the window
            System.Drawing.Size size = ZoomHelper.roundScale(doZoom, barZoom);
            bool changed = false;
            // Raises the reduction step by step until the pane's larger side fits within
            // maxImagePaneSize or the bar reaches its maximum. If each step adds one, a
            // 20000-pixel side goes to 10000 and then 5000, where the loop stops. Assigning Value
            // raises ValueChanged, which re-enters changeScale.
            while (System.Math.Max(size.Width, size.Height) > this.maxImagePaneSize && this.scaleBar.Value < this.scaleBar.Maximum)
            {
                this.scaleBar.Value = System.Math.Min(this.scaleBar.Value + this.scaleBar.TickFrequency, this.scaleBar.Maximum);
                barZoom = (float)(1.0 / System.Math.Pow(2.0, this.scaleBar.Value));
                size = ZoomHelper.roundScale(doZoom, barZoom);
                changed = true;
            }
            // changeScale already wrote the label for the old bar value, so it is only rewritten
            // when the loop moved the bar.
            if (changed)
            {
                int diag = (int)System.Math.Pow(2.0, this.scaleBar.Value);
                this.scaleLabel.Text = Elrevia.Together.OpenAPI3.Resources.ResourcesAccess.ResManager.CallerResourceProvider().GetString("SaveToImageDialog.zoom1") + " (1:" + diag + ")";
            }
            this.imagePane.Size = size;
            this.imagePane.Location = new System.Drawing.Point(10, 10);
        }

        /// <summary>
        /// Applies the zoom only to the dimensions the diagram allows to be set. For example, an
        /// 800x600 diagram at zoom 2 with only the width settable becomes 1600x600.
        /// </summary>
        private System.Drawing.Size doZoom(float zoom)
        {
            int width, height;
            System.Drawing.Size size = myDiagram.Size;
            width = size.Width;
            height = myDiagram.Size.Height;
            if (myDiagram.CanSetHeight)
            {
                height = ZoomHelper.roundScale(height, zoom);
            }
            if (myDiagram.CanSetWidth)
            {
                width = ZoomHelper.roundScale(width, zoom);
            }
            return new System.Drawing.Size(width, height);
        }

        private void setPictureBoxImage()
        {
            try
            {
                System.Drawing.Size doZoom = this.doZoom(localZoom);
                disposeImage();
                // The bitmap is 10 pixels larger than the zoomed size in each dimension, and it is
                // filled white before the diagram is painted so that unpainted areas are not
                // transparent.
                this.myImage = new System.Drawing.Bitmap(doZoom.Width + 10, doZoom.Height + 10);
                System.Drawing.Graphics graph = System.Drawing.Graphics.FromImage(myImage);
                Elrevia.Together.DrawingSurface.PaintOptions popts = new Elrevia.Together.DrawingSurface.PaintOptions(localZoom, 1);
                graph.FillRectangle(new System.Drawing.SolidBrush(System.Drawing.Color.White), 0, 0, myImage.Width, myImage.Height);
                this.myDiagram.paint(graph, popts);
                // Repaints the pane with the new bitmap; enabling the controls and clearing failed
                // marks a successful render.
                imagePane.Invalidate();
                enableControls(true);
                failed = false;
            }
            catch (Exception)
            {
                // failed limits recovery to one retry. On a first failure the user is warned, the
                // zoom is reset to 1 and the render is retried; if that retry also throws, the
                // controls are simply left disabled.
                if (failed)
                {
                    enableControls(false);
                }
                else
                {
                    failed = true;
                    // A zoom above 1 suggests the image is too large, so the reduce warning is
                    // chosen; otherwise the increase warning is shown.
                    if (this.localZoom > 1)
                    {
                        MessageBox.Show(reduceImageWarning);
                    }
                    else
                    {
                        MessageBox.Show(increaseImageWarning);
                    }
                    enableControls(false);
                    restoreInitialState();
                    setPictureBoxImage();
                }
            }
        }

        /// <summary>
        /// Writes the current zoomed size into both text boxes and records it as the last accepted
        /// width and height.
        /// </summary>
        private void setWidthHeight()
        {
            System.Drawing.Size doZoom = this.doZoom(this.localZoom);
            this.widthBox.Text = "" + doZoom.Width;
            this.heightBox.Text = "" + doZoom.Height;
            this.localWidth = doZoom.Width;
            this.localHeight = doZoom.Height;
        }

        /// <summary>
        /// Derives the zoom from a typed width and updates the height to match. For example, a
        /// 400x300 diagram with width 800 gets zoom 2 and height 600.
        /// </summary>
        private void setZoomHeight()
        {
            System.Drawing.Size size = myDiagram.Size;
            localZoom = (float)this.localWidth / (float)size.Width;
            // A width that implies more than maxZoom clamps the zoom; setWidthHeight then rewrites
            // both boxes from the clamped zoom, replacing the typed width.
            if (localZoom > maxZoom)
            {
                localZoom = maxZoom;
                zoomBox.Text = "" + localZoom;
                setWidthHeight();
            }
            else
            {
                zoomBox.Text = "" + localZoom;
                if (myDiagram.CanSetHeight)
                {
                    // The cast truncates toward zero, so a fractional height is rounded down.
                    localHeight = (int)(size.Height * localZoom);
                    this.heightBox.Text = "" + localHeight;
                }
            }
        }

        /// <summary>
        /// Mirror of setZoomHeight: the zoom comes from the typed height, and the width follows
        /// when it is settable.
        /// </summary>
        private void setZoomWidth()
        {
            System.Drawing.Size size = myDiagram.Size;
            localZoom = (float)this.localHeight / (float)size.Height;
            if (localZoom > maxZoom)
            {
                localZoom = maxZoom;
                zoomBox.Text = "" + localZoom;
                setWidthHeight();
            }
            else
            {
                zoomBox.Text = "" + localZoom;
                if (myDiagram.CanSetWidth)
                {
                    localWidth = (int)(size.Width * localZoom);
                    this.widthBox.Text = "" + localWidth;
                }
            }
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SaveToImageDialog));
            this.cancelBt = new System.Windows.Forms.Button();
            this.helpBt = new System.Windows.Forms.Button();
            this.saveBt = new System.Windows.Forms.Button();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.clientPanel = new System.Windows.Forms.Panel();
            this.imagePane = new MyImagePane();
            this.autoScaleCheck = new System.Windows.Forms.CheckBox();
            this.scaleLabel = new System.Windows.Forms.Label();
            this.scaleBar = new System.Windows.Forms.TrackBar();
            this.showPrBt = new System.Windows.Forms.Button();
            this.showPrBtImgList = new System.Windows.Forms.ImageList(this.components);
            this.label2 = new System.Windows.Forms.Label();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.panel2 = new System.Windows.Forms.Panel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.heightBox = new System.Windows.Forms.TextBox();
            this.widthBox = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.zoomBox = new System.Windows.Forms.TextBox();
            this.groupBox2.SuspendLayout();
            this.clientPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.scaleBar)).BeginInit();
            this.groupBox4.SuspendLayout();
            this.SuspendLayout();
            // 
            // cancelBt
            // 
            resources.ApplyResources(this.cancelBt, "cancelBt");
            this.cancelBt.DialogResult = DialogResult.Cancel;
            this.cancelBt.Name = "cancelBt";
            // 
            // helpBt
            // 
            resources.ApplyResources(this.helpBt, "helpBt");
            this.helpBt.Name = "helpBt";
            this.helpBt.Click += new System.EventHandler(this.helpBt_Click);
            // 
            // saveBt
            // 
            resources.ApplyResources(this.saveBt, "saveBt");
            this.saveBt.DialogResult = DialogResult.None;
            this.saveBt.Name = "saveBt";
            this.saveBt.Click += new System.EventHandler(this.saveBt_Click);
            // 
            // groupBox2
            // 
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Controls.Add(this.clientPanel);
            this.groupBox2.Controls.Add(this.autoScaleCheck);
            this.groupBox2.Controls.Add(this.scaleLabel);
            this.groupBox2.Controls.Add(this.scaleBar);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // clientPanel
            // 
            resources.ApplyResources(this.clientPanel, "clientPanel");
            this.clientPanel.BackColor = System.Drawing.SystemColors.AppWorkspace;
            this.clientPanel.Controls.Add(this.imagePane);
            this.clientPanel.Name = "clientPanel";
            // 
            // imagePane
            // 
            resources.ApplyResources(this.imagePane, "imagePane");
            this.imagePane.BackColor = System.Drawing.Color.White;
            this.imagePane.Name = "imagePane";
            this.imagePane.SizeChanged += new System.EventHandler(this.imagePane_SizeChanged);
            this.imagePane.Paint += new System.Windows.Forms.PaintEventHandler(this.imagePane_Paint);
            // 
            // autoScaleCheck
            // 
            resources.ApplyResources(this.autoScaleCheck, "autoScaleCheck");
            this.autoScaleCheck.Checked = true;
            this.autoScaleCheck.CheckState = System.Windows.Forms.CheckState.Checked;
            this.autoScaleCheck.Name = "autoScaleCheck";
            this.autoScaleCheck.CheckedChanged += new System.EventHandler(this.autoScaleCheck_CheckedChanged);
            // 
            // scaleLabel
            // 
            resources.ApplyResources(this.scaleLabel, "scaleLabel");
            this.scaleLabel.Name = "scaleLabel";
            // 
            // scaleBar
            // 
            resources.ApplyResources(this.scaleBar, "scaleBar");
            this.scaleBar.AutoSize = false;
            this.scaleBar.LargeChange = 4;
            this.scaleBar.Maximum = 4;
            this.scaleBar.Name = "scaleBar";
            this.scaleBar.ValueChanged += new System.EventHandler(this.scaleBar_ValueChanged);
            // 
            // showPrBt
            // 
            resources.ApplyResources(this.showPrBt, "showPrBt");
            this.showPrBt.BackColor = System.Drawing.Color.LightBlue;
            this.showPrBt.ImageList = this.showPrBtImgList;
            this.showPrBt.Name = "showPrBt";
            this.showPrBt.Click += new System.EventHandler(this.button1_Click);
            // 
            // showPrBtImgList
            // 
            this.showPrBtImgList.ImageSize = ((System.Drawing.Size)(resources.GetObject("showPrBtImgList.ImageSize")));
            this.showPrBtImgList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("showPrBtImgList.ImageStream")));
            this.showPrBtImgList.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // groupBox3
            // 
            resources.ApplyResources(this.groupBox3, "groupBox3");
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.TabStop = false;
            // 
            // panel2
            // 
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // panel3
            // 
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.Name = "panel3";
            // 
            // groupBox4
            // 
            resources.ApplyResources(this.groupBox4, "groupBox4");
            this.groupBox4.Controls.Add(this.heightBox);
            this.groupBox4.Controls.Add(this.widthBox);
            this.groupBox4.Controls.Add(this.label4);
            this.groupBox4.Controls.Add(this.label3);
            this.groupBox4.Controls.Add(this.label1);
            this.groupBox4.Controls.Add(this.zoomBox);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.TabStop = false;
            // 
            // heightBox
            // 
            resources.ApplyResources(this.heightBox, "heightBox");
            this.heightBox.Name = "heightBox";
            this.heightBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.heightBox_KeyDown);
            // 
            // widthBox
            // 
            resources.ApplyResources(this.widthBox, "widthBox");
            this.widthBox.Name = "widthBox";
            this.widthBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.widthBox_KeyDown);
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // zoomBox
            // 
            this.zoomBox.AcceptsReturn = true;
            resources.ApplyResources(this.zoomBox, "zoomBox");
            this.zoomBox.Name = "zoomBox";
            this.zoomBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.zoomBox_KeyDown);
            // 
            // SaveToImageDialog
            // 
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.cancelBt;
            this.ControlBox = false;
            this.Controls.Add(this.groupBox4);
            this.Controls.Add(this.showPrBt);
            this.Controls.Add(this.panel3);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.saveBt);
            this.Controls.Add(this.helpBt);
            this.Controls.Add(this.cancelBt);
            this.Controls.Add(this.groupBox3);
            this.MinimizeBox = false;
            this.Name = "SaveToImageDialog";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Resize += new System.EventHandler(this.PrintDialog_Resize);
            this.groupBox2.ResumeLayout(false);
            this.clientPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.scaleBar)).EndInit();
            this.groupBox4.ResumeLayout(false);
            this.ResumeLayout(false);
            ldr.ResourceLoader.load_resources(this);

        }
        #endregion

        #region show / hide preview

        /// <summary>
        /// stateChanging is set while the sizes are assigned so that PrintDialog_Resize does not
        /// record these programmatic sizes as user choices.
        /// </summary>
        private void showPreview()
        {
            this.stateChanging = true;
            groupBox2.Visible = true;
            this.MinimumSize = this.pShownMinSize;
            this.Size = this.pShownSize;
            showPrBt.ImageIndex = 0;
            this.stateChanging = false;
            // Rescaling runs after the state flag is cleared because the pane size depends on the
            // panel, which has only now become visible at its final size.
            changeScale();
        }

        private void hidePreview()
        {
            this.stateChanging = true;
            groupBox2.Visible = false;
            this.MinimumSize = this.pHiddenMinSize;
            this.Size = this.pHiddenSize;
            showPrBt.ImageIndex = 1;
            this.stateChanging = false;
        }

        /// <summary>
        /// The visibility of groupBox2 is the only record of whether the preview is shown.
        /// </summary>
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

        private bool previewIsVisible()
        {
            return groupBox2.Visible;
        }
        #endregion

        /// <summary>
        /// Remembers the user's size for the current state, and refits the preview when it is
        /// visible.
        /// </summary>
        private void PrintDialog_Resize(object sender, System.EventArgs e)
        {
            try
            {
                // Resizes made by showPreview or hidePreview are ignored here.
                if (this.stateChanging)
                {
                    return;
                }
                if (this.previewIsVisible())
                {
                    this.pShownSize = this.Size;
                    this.changeScale();
                }
                else
                {
                    this.pHiddenSize = this.Size;
                }
            }
            catch (Exception ex)
            {
                if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.ERROR)
                {
                    Tracer.Trace(Tracer.ERROR, ex);
                }
            }
        }

        /// <summary>
        /// Show or hide the preview
        /// </summary>
        private void button1_Click(object sender, System.EventArgs e)
        {
            try
            {
                this.turnPreview();
            }
            catch (Exception ex)
            {
                if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.ERROR)
                {
                    Tracer.Trace(Tracer.ERROR, ex);
                }
            }
        }

        /// <summary>
        /// Moving the bar turns auto-scale off. Unchecking the box raises CheckedChanged, which
        /// also calls changeScale, so the scale can be recomputed twice.
        /// </summary>
        private void scaleBar_ValueChanged(object sender, System.EventArgs e)
        {
            try
            {
                this.autoScaleCheck.Checked = false;
                this.changeScale();
            }
            catch (Exception ex)
            {
                if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.ERROR)
                {
                    Tracer.Trace(Tracer.ERROR, ex);
                }
            }
        }

        /// <summary>
        /// Looks up the IDE service through the service provider and opens the dialog's help topic
        /// by its keyword.
        /// </summary>
        private void ShowHelp()
        {
            Elrevia.Together.InternalAPI.IDEInterop.IIdeService ideService = Elrevia.Together.OpenAPI3.ServiceProvider.ServiceProvider.Instance.GetService(typeof(Elrevia.Together.InternalAPI.IDEInterop.IIdeService)) as Elrevia.Together.InternalAPI.IDEInterop.IIdeService;
            ideService.ShowHelpTopicFromKeyword(helpKeyword);
        }

        protected override void OnHelpRequested(HelpEventArgs hevent)
        {
            ShowHelp();
            // Marking the event as handled stops further processing of the F1 request.
            hevent.Handled = true;
        }

        private void helpBt_Click(object sender, System.EventArgs e)
        {
            this.ShowHelp();
        }

        private void autoScaleCheck_CheckedChanged(object sender, System.EventArgs e)
        {
            this.changeScale();
        }

        /// <summary>
        /// Changes are applied only when Enter is pressed. The order matters: the zoom is stored
        /// first, then the boxes, pane size and bitmap are derived from it.
        /// </summary>
        private void zoomBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                float newZoom = this.zoomIsValid();
                // A value of -1 from an invalid entry is never above maxZoom, so only real values
                // are clamped; the following check then rejects -1 and 0.
                if (newZoom > this.maxZoom)
                {
                    newZoom = this.maxZoom;
                    zoomBox.Text = "" + newZoom;
                }
                if (newZoom > 0)
                {
                    this.localZoom = newZoom;
                    this.setWidthHeight();
                    this.changeScale();
                    this.setPictureBoxImage();
                }
            }
        }

        private void widthBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                int newWidth = this.widthIsValid();
                // A width of 0 is ignored, and the box keeps its text.
                if (newWidth > 0)
                {
                    this.localWidth = newWidth;
                    this.setZoomHeight();
                    this.changeScale();
                    this.setPictureBoxImage();
                }
            }
        }

        private void heightBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                int newHeight = this.heightIsValid();
                if (newHeight > 0)
                {
                    this.localHeight = newHeight;
                    this.setZoomWidth();
                    this.changeScale();
                    this.setPictureBoxImage();
                }
            }
        }

        private void saveBt_Click(object sender, System.EventArgs e)
        {
            try
            {
                // The zoom box is re-read so that a zoom typed without pressing Enter still takes
                // effect. Width or height text not confirmed with Enter is overwritten by
                // setWidthHeight.
                float newZoom = this.zoomIsValid();
                if (newZoom > 0)
                {
                    this.localZoom = newZoom;
                    setWidthHeight();
                    this.changeScale();
                    this.setPictureBoxImage();
                    // The dialog closes with OK only after a successful write; a cancelled or
                    // failed save keeps it open.
                    if (this.saveImage())
                    {
                        this.DialogResult = DialogResult.OK;
                        this.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.ERROR)
                {
                    Tracer.Trace(Tracer.ERROR, ex);
                }
            }
        }

        #region imagePane's events

        private void imagePane_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            try
            {
                if (this.myImage != null)
                {
                    // The bitmap, including its 10-pixel margin, is stretched to the pane's
                    // current size, which is how the scale modes shrink the preview.
                    e.Graphics.DrawImage(this.myImage, 0, 0, this.imagePane.Width, this.imagePane.Height);
                }
            }
            catch (Exception)
            {
                // A drawing failure is handled like a rendering failure: the user is warned, the
                // controls are disabled, the zoom is reset to 1 and the image is rebuilt.
                if (this.localZoom > 1)
                {
                    MessageBox.Show(reduceImageWarning);
                }
                else
                {
                    MessageBox.Show(increaseImageWarning);
                }
                enableControls(false);
                restoreInitialState();
                setPictureBoxImage();
            }
        }

        private void imagePane_SizeChanged(object sender, System.EventArgs e)
        {
            try
            {
                // The pane is invalidated so the bitmap is stretched again to the new size.
                this.imagePane.Invalidate();
            }
            catch (Exception ex)
            {
                if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.ERROR)
                {
                    Tracer.Trace(Tracer.ERROR, ex);
                }
            }
        }
        #endregion
    }
}
