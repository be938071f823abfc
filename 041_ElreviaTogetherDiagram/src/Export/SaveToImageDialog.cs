namespace Elrevia.Together.Diagram.Export
{
	using System;
	using System.Drawing;
	using System.Resources;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Drawing.Imaging;
	using Elrevia.Together.DrawingSurface;
	using Elrevia.Together.DrawingSurface.Util;

	/// <summary>
	/// Representszs a form for preview and saving to an image
	/// </summary>
	public class SaveToImageDialog:System.Windows.Forms.Form
	{
	    /// <summary>
	    /// Represents a group box with preview pane
	    /// </summary>
		private System.Windows.Forms.GroupBox groupBox2;

		/// <summary>
		/// Represents a track bar for changing an image scale
		/// </summary>
		private System.Windows.Forms.TrackBar scaleBar;

		/// <summary>
		/// Represents cancel button
		/// </summary>
		private System.Windows.Forms.Button cancelBt;

		/// <summary>
		/// Represents group box with settings
		/// </summary>
		private System.Windows.Forms.GroupBox groupBox3;

		/// <summary>
		/// Represents setting panel
		/// </summary>
		private System.Windows.Forms.Panel panel2;

		/// <summary>
		/// Represents button switching visibility of the preview
		/// </summary>
		private System.Windows.Forms.Button showPrBt;

		/// <summary>
		/// Used for changing layout
		/// </summary>
		private System.Windows.Forms.ImageList showPrBtImgList;

		/// <summary>
		/// Represents panel with UI controls for image scaling
		/// </summary>
		private System.Windows.Forms.Panel panel3;

		/// <summary>
		/// Represent label with information about scaling
		/// </summary>
		private System.Windows.Forms.Label scaleLabel;

		/// <summary>
		/// Represents check box used for auto-scaling and manual scaling
		/// </summary>
		private System.Windows.Forms.CheckBox autoScaleCheck;
	
	    /// <summary> 
		/// Required designer variable.
	    /// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Represents group box with size settings
		/// </summary>
		private System.Windows.Forms.GroupBox groupBox4;

		/// <summary>
		/// Represents panel with image according to settings
		/// </summary>
		private System.Windows.Forms.Panel clientPanel;

		/// <summary>
		/// Specifies a save button
		/// </summary>
		private Button saveBt;

		/// <summary>
		/// Specifies width control
		/// </summary>
		private TextBox widthBox;

		/// <summary>
		/// Specifies height control
		/// </summary>
		private TextBox heightBox;

		/// <summary>
		/// Specifies scale control
		/// </summary>
		private TextBox zoomBox;

		/// <summary>
		/// Specifies label denoting width
		/// </summary>
		private Label label4;
		
		/// <summary>
		/// Specifies label denoting height
		/// </summary>
		private Label label3;

		/// <summary>
		/// Specifies label denoting scale
		/// </summary>
		private Label label1;

		/// <summary>
		/// Specifies drawing for saving
		/// </summary>
		private IDDrawing drw;
		
		/// <summary>
		/// Specifies max available value of scale
		/// </summary>
		private float zoomLim = 50f;
		
		/// <summary>
		/// Represents current scale
		/// </summary>
		private float curZoom = 1f;
		
		/// <summary>
		/// Represenst current width
		/// </summary>
		private int curW = 0;

		/// <summary>
		/// Represents image pane
		/// </summary>
		private MyImagePane imagePane;
		
		/// <summary>
		/// Represent current height
		/// </summary>
		private int curH = 0;
		
		/// <summary>
		/// Represent maximun dimensions see GDI+ spec.
		/// </summary>
		private int maxDimension = 9000;
		
		/// <summary>
		/// Represent current windows state
		/// </summary>
		private FormWindowState curWindowState;
		
		/// <summary>
		/// Represent caption of image generating error message
		/// </summary>
		private string caption;
		
		/// <summary>
		/// Represent text of image generating error message
		/// </summary>
		private string message;
		
		/// <summary>
		/// Specifies that preview generation error message is shown
		/// </summary>
		private bool errMessageShown = false;
		
		/// <summary>
		/// represents an inner image
		/// </summary>
		private Image curImage = null;

		/// <summary>
		/// Specifies a left exterior label
		/// </summary>
		private Label label5;

		/// <summary>
		/// Specifies whether zoom may be decreased when an image can't be created
		/// </summary>
		private bool deczoomval = true;
		
		/// <summary>
		/// Specifies size of form when options are visible
		/// </summary>
		private Size optSetSize = new Size(724, 548);
		
		/// <summary>
		/// Specifies size of form when options are invisible
		/// </summary>
		private Size optRoSize = new Size(428, 164);

		/// <summary>
		/// Specifies minimum size of a form when options are visible
		/// </summary>
		private Size optSetMinSize = new Size(524, 276);
		
		/// <summary>
		/// Specifies minimum size of a form when options are invisible
		/// </summary>
		private Size optRoMinSize = new Size(428, 164);
		
		/// <summary>
		/// Specifies that form manages resizing
		/// </summary>
		private bool internalResize = false;
		
		/// <summary>
		/// Create a new instance of SaveToImageDialog
		/// </summary>
		/// <param name="drawing">drawing for saving</param>
		public SaveToImageDialog(IDDrawing drawing)
		{
			InitializeComponent();
			
			drw = drawing;
			// drw must be assigned before initImage and fillSizeBoxes, since both read its size.
			caption = Strings.SaveToImageDialog_Title;
			message = Strings.SaveToImageDialog_saveImage;

			initImage();
			setScaleBarValue();
			fillSizeBoxes();
			// The form starts collapsed, and this resize is flagged internal so formResize does
			// not record it as the user's size.
			initRollOutState();

			curWindowState = WindowState;
	    
		}
		
    	/// <summary>
    	/// Release resources of the form
	    /// </summary>
	    protected override void  Dispose(bool disposing) {
		    if (disposing) {
			    //Cleanup
			    if (components != null) {
				    components.Dispose();
				    // The image is disposed only when components is non-null. InitializeComponent
				    // always creates it, so in practice this always runs.
				    disposeImage();
			    }
		    }
		    base.Dispose(disposing);
	    }

		/// <summary>
		/// Dispose image
		/// </summary>
		private void disposeImage() {
			
			if (curImage == null) return;
			
			curImage.Dispose();
			curImage = null;
		}
		
		/// <summary>
		/// Reset scale to default values
		/// </summary>
		private void resetScale() {
			curZoom = 1f;
			zoomBox.Text = "" + curZoom;
			autoScaleCheck.Checked = true;
			setScaleBarValue();
			fillSizeBoxes();
		}
	
		/// <summary>
		/// Enable or disable main controls
		/// </summary>
		/// <param name="v"></param>
		private void setEnabledStatesForControls(bool v) {
			saveBt.Enabled = v;
			scaleBar.Enabled = v;
			autoScaleCheck.Enabled = v;
		}

		/// <summary>
		/// Convert menu item index into GDI image format
		/// </summary>
		private ImageFormat menuItemIndexToImageFormat(int i) {
			// The cases follow the order of createFilterString, because SaveFileDialog.FilterIndex
			// is 1-based. Unknown indexes return null.
			int idx = i;
			switch(idx) {
				case 1: return System.Drawing.Imaging.ImageFormat.Bmp;
				case 2: return System.Drawing.Imaging.ImageFormat.Emf;
				case 3: return System.Drawing.Imaging.ImageFormat.Gif;
				case 4: return System.Drawing.Imaging.ImageFormat.Jpeg;
				case 5: return System.Drawing.Imaging.ImageFormat.Png;
				case 6: return System.Drawing.Imaging.ImageFormat.Tiff;
				case 7: return System.Drawing.Imaging.ImageFormat.Wmf;
			}
			return null;
		}
		
		/// <summary>
		/// Create a filter string
		/// </summary>
		private string createFilterString() {
			System.Text.StringBuilder filter = new System.Text.StringBuilder();
			
			filter.Append(Strings.SaveToImageDialog_Filter_BMP);
			filter.Append(Strings.SaveToImageDialog_Filter_EMF);
			filter.Append(Strings.SaveToImageDialog_Filter_GIF);
			filter.Append(Strings.SaveToImageDialog_Filter_JPG);
			filter.Append(Strings.SaveToImageDialog_Filter_PNG);
			filter.Append(Strings.SaveToImageDialog_Filter_TIFF);
			filter.Append(Strings.SaveToImageDialog_Filter_WMF);
			
			return filter.ToString();
		}

		/// <summary>
		/// Save drawing
		/// </summary>
		private bool saveDrawing() {
			//Create save image dialoign
			SaveFileDialog sdlg = new SaveFileDialog();
			sdlg.Title = Strings.SaveToImageDialog_TitleD;
			sdlg.Filter = createFilterString();
			sdlg.FileName = "diagramImage";
			if (sdlg.ShowDialog() == DialogResult.OK) {
				try {
					//Save file
					ImageFormat format = menuItemIndexToImageFormat(sdlg.FilterIndex);
					DrawingUtil.SaveImage(sdlg.FileName, format, curImage, g => drw.paint(g, null, new PaintOptions(curZoom, 1), null));
					return true;
				}
				catch (Exception) {
					MessageBox.Show(Strings.SaveToImageDialog_ErrorOnSaving);
					setEnabledStatesForControls(false);
					resetScale();
					initImage();
					return false;
				}
			}
			else return false;
		}

		/// <summary>
		/// Return a decimal value
		/// </summary>
		private float valueFromZoomText() {
			
			//Check for for box
			float val = 1f;
			try	{
				// Both '.' and ',' are accepted as decimals by mapping them to the culture's
				// separator, so "1.5" and "1,5" parse alike. This also means digit-group commas
				// are not supported.
				val = Convert.ToSingle(parsePointString(zoomBox.Text));
			}
			catch (Exception) {
				zoomBox.Text = "" + curZoom;
				// -1 means the entry was invalid and the box has been restored. Callers act only
				// on values > 0, so 0 is ignored as well.
				return -1;
			}
			if (val < 0) {
				zoomBox.Text = "" + curZoom;
				return -1;
			}
			
			return val;

		}
		/// <summary>
		/// Represent scale in cultural-dependent point
		/// </summary>
		private string parsePointString(string s) {
			char a = System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator[0];
			return s.Replace('.', a).Replace(',', a);
		}
		
		/// <summary>
		/// Generate integer from width box
		/// </summary>
		private int valueFromWidthText() {
			//Check for for box
			int val = 0;
			try	{
				val = Convert.ToInt32(widthBox.Text);
			}
			catch (Exception) {
				widthBox.Text = "" + curW;
				return -1;
			}
			if (val < 0) {
				widthBox.Text = "" + curW;
				return -1;
			}
			return val;
		}

		/// <summary>
		/// Generate integer from height box
		/// </summary>
		private int valueFromHeightText() {
			//Check for for box
			int val = 0;
			try	{
				val = Convert.ToInt32(heightBox.Text);
			}
			catch(Exception) {
				heightBox.Text = "" + curH;
				return -1;
			}
			if (val < 0) {
				heightBox.Text = "" + curH;
				return -1;
			}

			return val;
		}

		/// <summary>
		/// Set value of scale bar according to current UI state
		/// </summary>
		private void setScaleBarValue() {
			//If manual scale
			if (!autoScaleCheck.Checked) {
				
				//calc value for track bar
				int val = (int)Math.Pow(2.0, scaleBar.Value);
				
				//update UI
				scaleLabel.Text = Strings.SaveToImageDialog_AScale + " (1:" + val + ")";

				//update image
				updateImage();
			}
			//other case just update state of scale bar
			else {
				scaleLabel.Text = Strings.SaveToImageDialog_AutoScale;
				updateScaleBarData();
			}
		}

		/// <summary>
		/// Update a scale bar according auto-scale check box
		/// </summary>
		private void updateScaleBarData() {
			Size sz = ZoomHelper.roundScale(drw.getSize(), curZoom);

			//get client size of the pane
			Size workSize = this.clientPanel.ClientSize;
			workSize.Width -= clientPanel.AutoScrollMargin.Width*2;
			workSize.Height -= clientPanel.AutoScrollMargin.Height*2;

			//calc zoom value
			float zv = (float)Math.Min((float)workSize.Width / (float)sz.Width,
				(float)workSize.Height / (float)sz.Height);

			//never enlarge the image
			if (zv > 1) zv = 1;

			//rescale
			Size szr = ZoomHelper.roundScale(sz, zv);
			imagePane.Size = szr;

			//move the pane
			int left = (int)(this.clientPanel.Width / 2f - szr.Width / 2f);
			int top = (int)(this.clientPanel.Height / 2f - szr.Height / 2f);
			imagePane.Location = new System.Drawing.Point(left, top); 	
		}
		
		/// <summary>
		/// Update image according to current UI state
		/// </summary>
		private void updateImage() {

			//re-init image
			Size sz = ZoomHelper.roundScale(drw.getSize(), curZoom);

			// The preview is shown at 1/2^bar of the zoomed size. Example: a 20000 px side at bar
			// 1 gives 10000, which is still over maxDimension, so the bar steps up.
			float cfz = (float)(1.0 / Math.Pow(2, scaleBar.Value));
			Size iS = ZoomHelper.roundScale(sz, cfz);

			bool spec = false;
			while (Math.Max(iS.Width, iS.Height) > maxDimension && scaleBar.Value < scaleBar.Maximum) {
				// Setting Value raises scaleValueChanged, which re-enters setScaleBarValue and
				// updateImage. The loop stops once Value reaches Maximum.
				scaleBar.Value = Math.Min(scaleBar.Value + scaleBar.TickFrequency, scaleBar.Maximum);

				cfz = (float)(1.0 / Math.Pow(2, scaleBar.Value));
				iS = ZoomHelper.roundScale(sz, cfz);
				spec = true;
			}

			if (spec) {
				int val = (int)Math.Pow(2, scaleBar.Value);
				scaleLabel.Text = Strings.SaveToImageDialog_AScale + " (1:" + val + ")";
			}

			//calc offset
			imagePane.Size = iS;
			imagePane.Location = new Point(10, 10); 	
		}

		/// <summary>
		/// Init image for automatic mode
		/// </summary>
		private void initImage() {
			
			try	{
				Size sz = new Size();
				// Each failed Bitmap allocation halves curZoom until it drops to 0.01 or below. If
				// nothing was allocated by then, curImage is null and FromImage throws into the
				// outer catch.
				while (curZoom > 0.01) {
					try	{
						sz = ZoomHelper.roundScale(drw.getSize(), curZoom);
						disposeImage();
						// Collecting before allocating frees the previous large bitmap first,
						// which gives the new allocation a better chance to succeed.
						System.GC.Collect();
						curImage = new Bitmap(sz.Width + 10, sz.Height + 10);
						break;
					}
					catch (Exception) {
						// Within the loop, deczoomval blocks halving only for the first attempt,
						// because finally sets it back to true after each try. The key handlers
						// clear it first.
						if (!deczoomval) throw new Exception("decrease zoom");
						curZoom *= 0.5f;
						zoomBox.Text = "" + curZoom;
						fillSizeBoxes();
						curImage = null;
						System.GC.Collect();
					}
					finally {
						deczoomval = true;
					}
				}
				// The Graphics and brush here are not disposed.
				Graphics g = Graphics.FromImage(curImage);

				PaintOptions opt = new PaintOptions(curZoom, 1);

				g.FillRectangle(new SolidBrush(Color.White), 0, 0, curImage.Width, curImage.Height);
				drw.paint(g, null, opt, null);

				imagePane.Invalidate();
				setEnabledStatesForControls(true);
				errMessageShown = false;

			}
			catch (Exception) {
				// errMessageShown limits the recursive reset-and-retry to one level. A second
				// failure only disables the controls.
				if (!errMessageShown) {
					errMessageShown = true;
					if (curZoom > 1)
						MessageBox.Show(caption);
					else
						MessageBox.Show(caption);
					setEnabledStatesForControls(false);
					resetScale();
					initImage();
				}
				else {
					setEnabledStatesForControls(false);
				}
			}
		}

		/// <summary>
		/// Fill size boxes according to current scale
		/// </summary>
		private void fillSizeBoxes() {

			//check scale
			Size sz = ZoomHelper.roundScale(drw.getSize(), curZoom);

			//Fill boxes
			widthBox.Text = "" + sz.Width;
			heightBox.Text = "" + sz.Height;

			curW = sz.Width;
			curH = sz.Height;
		}
		
		/// <summary>
		/// Updates size boxes according to width box value
		/// </summary>
		private void widthChanged() {
			
			Size sz = drw.getSize();

			//And correct a scale
			curZoom = (float)curW / (float)sz.Width;

			if (curZoom > zoomLim) {
				curZoom = zoomLim;
				zoomBox.Text = "" + curZoom;
				fillSizeBoxes();
				return;
			}

			zoomBox.Text = "" + curZoom;
			curH = (int)(sz.Height * curZoom);
			heightBox.Text = "" + curH;

		}

		/// <summary>
		/// Updates size boxes according to height box value
		/// </summary>
		private void heightChanged() {
			
			Size sz = drw.getSize();

			curZoom = (float)curH / (float)sz.Height;

			if (curZoom > zoomLim) {
				curZoom = zoomLim;
				zoomBox.Text = "" + curZoom;
				fillSizeBoxes();
				return;
			}

			zoomBox.Text = "" + curZoom;
			curW = (int)(sz.Width * curZoom);
			widthBox.Text = "" + curW;

		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SaveToImageDialog));
			this.cancelBt = new System.Windows.Forms.Button();
			this.saveBt = new System.Windows.Forms.Button();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.clientPanel = new System.Windows.Forms.Panel();
			this.imagePane = new Elrevia.Together.Diagram.Export.MyImagePane();
			this.autoScaleCheck = new System.Windows.Forms.CheckBox();
			this.scaleLabel = new System.Windows.Forms.Label();
			this.scaleBar = new System.Windows.Forms.TrackBar();
			this.showPrBt = new System.Windows.Forms.Button();
			this.showPrBtImgList = new System.Windows.Forms.ImageList(this.components);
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
			this.label5 = new System.Windows.Forms.Label();
			this.groupBox2.SuspendLayout();
			this.clientPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.scaleBar)).BeginInit();
			this.groupBox4.SuspendLayout();
			this.SuspendLayout();
			// 
			// cancelBt
			// 
			resources.ApplyResources(this.cancelBt, "cancelBt");
			this.cancelBt.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelBt.Name = "cancelBt";
			// 
			// saveBt
			// 
			resources.ApplyResources(this.saveBt, "saveBt");
			this.saveBt.DialogResult = System.Windows.Forms.DialogResult.None;
			this.saveBt.Name = "saveBt";
			this.saveBt.Click += new System.EventHandler(this.saveClick);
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
			this.imagePane.BackColor = System.Drawing.Color.White;
			resources.ApplyResources(this.imagePane, "imagePane");
			this.imagePane.Name = "imagePane";
			this.imagePane.LocationChanged += new System.EventHandler(this.imagePanelLocationChanged);
			this.imagePane.Paint += new System.Windows.Forms.PaintEventHandler(this.imagePanelPaint);
			this.imagePane.SizeChanged += new System.EventHandler(this.imagePanelSizeChanged);
			// 
			// autoScaleCheck
			// 
			resources.ApplyResources(this.autoScaleCheck, "autoScaleCheck");
			this.autoScaleCheck.Checked = true;
			this.autoScaleCheck.CheckState = System.Windows.Forms.CheckState.Checked;
			this.autoScaleCheck.Name = "autoScaleCheck";
			this.autoScaleCheck.CheckedChanged += new System.EventHandler(this.scaleCheckboxChanged);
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
			this.scaleBar.ValueChanged += new System.EventHandler(this.scaleValueChanged);
			// 
			// showPrBt
			// 
			this.showPrBt.BackColor = System.Drawing.SystemColors.Control;
			resources.ApplyResources(this.showPrBt, "showPrBt");
			this.showPrBt.ImageList = this.showPrBtImgList;
			this.showPrBt.Name = "showPrBt";
			this.showPrBt.UseVisualStyleBackColor = false;
			this.showPrBt.Click += new System.EventHandler(this.switchVisibilityClick);
			// 
			// showPrBtImgList
			// 
			this.showPrBtImgList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("showPrBtImgList.ImageStream")));
			this.showPrBtImgList.TransparentColor = System.Drawing.Color.Transparent;
			this.showPrBtImgList.Images.SetKeyName(0, "");
			this.showPrBtImgList.Images.SetKeyName(1, "");
			this.showPrBtImgList.Images.SetKeyName(2, "");
			this.showPrBtImgList.Images.SetKeyName(3, "");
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
			this.groupBox4.Controls.Add(this.label5);
			this.groupBox4.Controls.Add(this.heightBox);
			this.groupBox4.Controls.Add(this.widthBox);
			this.groupBox4.Controls.Add(this.label4);
			this.groupBox4.Controls.Add(this.label3);
			this.groupBox4.Controls.Add(this.label1);
			this.groupBox4.Controls.Add(this.zoomBox);
			resources.ApplyResources(this.groupBox4, "groupBox4");
			this.groupBox4.Name = "groupBox4";
			this.groupBox4.TabStop = false;
			// 
			// heightBox
			// 
			resources.ApplyResources(this.heightBox, "heightBox");
			this.heightBox.Name = "heightBox";
			this.heightBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.heightKeyDown);
			// 
			// widthBox
			// 
			resources.ApplyResources(this.widthBox, "widthBox");
			this.widthBox.Name = "widthBox";
			this.widthBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.widthKeyDown);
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
			this.zoomBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.zoomKeyDown);
			// 
			// label5
			// 
			resources.ApplyResources(this.label5, "label5");
			this.label5.Name = "label5";

			resources.ApplyResources(this, "$this");
			this.CancelButton = this.cancelBt;
			this.Controls.Add(this.groupBox4);
			this.Controls.Add(this.showPrBt);
			this.Controls.Add(this.panel3);
			this.Controls.Add(this.panel2);
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.saveBt);
			this.Controls.Add(this.cancelBt);
			this.Controls.Add(this.groupBox3);
			this.MinimizeBox = false;
			this.Name = "SaveToImageDialog";
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.Resize += new System.EventHandler(this.formResize);
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			this.clientPanel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.scaleBar)).EndInit();
			this.groupBox4.ResumeLayout(false);
			this.groupBox4.PerformLayout();
			this.ResumeLayout(false);

		}

		/// <summary>
		/// change internal state on show
		/// </summary>
		private void initPrievewState() {
			// internalResize stops formResize from saving these programmatic sizes as the user's
			// sizes.
			internalResize = true;
			groupBox2.Visible = true;
			MinimumSize = optSetMinSize;
			Size = optSetSize;
			showPrBt.ImageIndex = 3;
			internalResize = false;

			setScaleBarValue();

		}

		/// <summary>
		/// init internal state on hide
		/// </summary>
		private void initRollOutState() {
			internalResize = true;
			groupBox2.Visible = false;
			MinimumSize = optRoMinSize;
			Size = optRoSize;
			showPrBt.ImageIndex = 2;
			internalResize = false;
		}

		/// <summary>
		/// switch visiblity of options
		/// </summary>
		private void switchVisibilityState() {
			if (panelVisible()) {
				initRollOutState();
				return;
			}
			initPrievewState();
		}

		/// <summary>
		/// return true when panel is visible
		/// </summary>
		private bool panelVisible() {
			return groupBox2.Visible;
		}

		/// <summary>
		/// change form upon resize event
		/// </summary>
		private void formResize(object sender, EventArgs e) {
			
			//if ignore current event
			if (internalResize) return;

			//check if state of window has been changed
			if (WindowState == curWindowState) {
				
				//if panel is visible save current bounds as normal size
				if (panelVisible()) {
					
					//save current size
					optSetSize = Size;

					//set preview pane at its own scale
					setScaleBarValue();

				}
				//if panel isn't visible save current bounds as small size
				else
					optRoSize = Size;
				
			}
			else {
				curWindowState = WindowState;
				if (panelVisible())	{
					setScaleBarValue();
				}
			}
			
		}

		/// <summary>
		/// change internal state to show panel
		/// </summary>
		private void switchVisibilityClick(object sender, System.EventArgs e) {
			deczoomval = true;
			switchVisibilityState();
		}

		/// <summary>
		/// update scale upon change of the auto-scale check box
		/// </summary>
		private void scaleCheckboxChanged(object sender, System.EventArgs e) {
			setScaleBarValue();
		}

		/// <summary>
		/// change image size upon change a track bar
		/// </summary>
		private void scaleValueChanged(object sender, System.EventArgs e) {
			autoScaleCheck.Checked = false;
			setScaleBarValue();
		}
		
		/// <summary>
		/// change drawing zoom to specified value changing corresponding size values
		/// </summary>
		private void zoomKeyDown(object sender, System.Windows.Forms.KeyEventArgs e) {
			//only on Return key
			if (e.KeyCode == Keys.Return) {

				//get value from a text box
				float v = valueFromZoomText();

				//verify if a value less then limit
				if (v > zoomLim) {
					v = zoomLim;
					zoomBox.Text = "" + v;
				}

				//set value to the drawing
				if (v > 0) {
					curZoom = v;
					fillSizeBoxes();
					setScaleBarValue();
					// Clearing deczoomval makes initImage refuse to shrink zoom on the first
					// failure, so a typed value is not silently changed. Unlike the width and
					// height handlers, this one leaves it false afterwards.
					deczoomval = false;
					initImage();
					deczoomval = false;
				}

			}
		}

		/// <summary>
		/// change drawing zoom to specified value changing corresponding size values
		/// </summary>
		private void widthKeyDown(object sender, System.Windows.Forms.KeyEventArgs e)	{
			//only on Return key
			if (e.KeyCode == Keys.Return) {
				int v = valueFromWidthText();
				if (v > 0) {
					curW = v;
					widthChanged();
					setScaleBarValue();
					deczoomval = false;
					initImage();
					deczoomval = true;
	
				}
			}
		}

		/// <summary>
		/// change drawing zoom to specified value changing corresponding size values
		/// </summary>
		private void heightKeyDown(object sender, System.Windows.Forms.KeyEventArgs e) {
			//only on Return key
			if (e.KeyCode == Keys.Return) {
				int v = valueFromHeightText();
				if (v > 0) {
					curH = v;
					heightChanged();
					setScaleBarValue();
					deczoomval = false;
					initImage();
					deczoomval = true;
				}
			}
		}

		/// <summary>
		/// execute zoom change scenario when save button was pressed
		/// </summary>
		private void saveClick(object sender, System.EventArgs e)
		{
			float v = valueFromZoomText();
			if (v > 0) {
				curZoom = v;
				fillSizeBoxes();
				setScaleBarValue();

				//assign new zoom and repeat image generating
				initImage();
				// The dialog closes only after a successful write. Cancelling or failing keeps it
				// open.
				if (saveDrawing()) Close();
			}
		}

		/// <summary>
		/// draw image on image pane
		/// </summary>
		private void imagePanelPaint(object sender, PaintEventArgs e) {
			try	{
				if (curImage != null)
					e.Graphics.DrawImage(curImage, 0, 0, imagePane.Width, imagePane.Height);

			}
			catch (Exception) {
				// A paint failure resets to scale 1 and regenerates. The message is shown only
				// when deczoomval is false.
				if (!deczoomval) {
					if (curZoom > 1)
						MessageBox.Show(caption);
					else
						MessageBox.Show(caption);
				}
				setEnabledStatesForControls(false);
				resetScale();
				initImage();
			}
		}
		private void imagePanelLocationChanged(object sender, System.EventArgs e)
		{

		}

		/// <summary>
		/// change image pane upon resize event
		/// </summary>
		private void imagePanelSizeChanged(object sender, EventArgs e) {
			imagePane.Invalidate();
		}

	}

	#region private class MyImagePane
	/// <summary>
	/// Represent image pane - a place for drawing a diagram
	/// </summary>
	internal class MyImagePane:Panel
	{
		/// <summary>
		/// Create a new instance of ImagePane
		/// </summary>
		public MyImagePane():base()	{
			//optimize double buffering
			this.SetStyle(ControlStyles.UserPaint|ControlStyles.OptimizedDoubleBuffer, true);
		}
	}
	#endregion
}
