/*
 * Lets the user export a diagram drawing to an image file, with an optional scaled preview. The
 * constructor resolves the diagram and setPictureBoxImage renders it into an off-screen bitmap at
 * localZoom. The image pane paints that bitmap stretched to its own size. When the zoom, width or
 * height box is committed with Return, setWidthHeight, setZoomHeight and setZoomWidth keep
 * localZoom, localWidth and localHeight consistent, and valid entries re-render the bitmap.
 * changeScale sizes the preview pane, either fitted to the viewer or by a power-of-two ratio from
 * the track bar. Saving asks for a path and passes the bitmap and a paint callback to
 * DrawingUtil.SaveImage.
 */
using System;
using System.Text;
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;

using Elrevia.Studio.ToolsAPI;

using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.Diagram.Basics.Diagram;

using Elrevia.Together.InternalAPI.Diagnostics;
using Elrevia.Together.InternalAPI.IDEInterop;

using Elrevia.Together.DrawingSurface.Util;
using Elrevia.Together.DrawingSurface;

using Elrevia.Together.OpenAPI3.Resources;


namespace Elrevia.Together.DiagramExtensions.Export.File
{
	public class SaveToImageDialog : Form
	{
		/// <summary>
		/// Upper limit for a typed zoom and for a zoom derived from width or height; larger values
		/// are clamped to it.
		/// </summary>
		private float	   maxZoom   = 50.0f;
		/// <summary>
		/// Scale applied to the diagram's getSize() and passed to paint; 1.0 renders at the
		/// diagram's own size.
		/// </summary>
		private float 	   localZoom = 1.0f;
		/// <summary>
		/// Last accepted pixel size, written back into the boxes when an entry is rejected.
		/// </summary>
		private int		   localWidth, localHeight;
		/// <summary>
		/// In manual scale mode, unsetAutoScale raises the track bar until the larger side of the
		/// preview pane is at most this many pixels.
		/// </summary>
		private int		   maxImagePaneSize = 9000;

		/// <summary>
		/// When true, setPictureBoxImage halves localZoom and retries after a failed bitmap
		/// allocation; when false, the first failure is reported instead.
		/// </summary>
		private bool   setAutoZoom = true;

		/// <summary>
		/// Remembered window sizes with the preview shown or hidden; PrintDialog_Resize stores the
		/// user's resizes into the one for the current mode.
		/// </summary>
		private Size pShownSize	   = new Size(724, 548);
		private Size pHiddenSize   = new Size(428, 164);
		private Size pShownMinSize = new Size(524, 276);
		private Size pHiddenMinSize= new Size(428, 164);
		/// <summary>
		/// Lets PrintDialog_Resize tell a drag resize from a maximize or restore.
		/// </summary>
		private FormWindowState prevWindowState;

		private string reduceImageWarning;
		private string increaseImageWarning;

		/// <summary>
		/// Set after a failed render so the recovery call inside setPictureBoxImage recurses at
		/// most once.
		/// </summary>
		private bool	 failed;
		private GroupBox groupBox2;
		private TrackBar scaleBar;
		private Button cancelBt;
		private Button helpBt;
		private GroupBox groupBox3;
		private Panel panel2;
		private Panel panel3;
		private Button showPrBt;
		private Label scaleLabel;
		private CheckBox autoScaleCheck;
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Rendering of the diagram at localZoom, 10 pixels larger on each axis; the form owns it
		/// and releases it through disposeImage.
		/// </summary>
		private Image  myImage;
		private GroupBox groupBox4;
		private Button saveBt;
		private Panel clientPanel;
		private Label label1;
		private Label label3;
		private TextBox zoomBox;
		private Label label4;
		private TextBox widthBox;
		private TextBox heightBox;
		private IDiagramDrawing myDiagram;
		private MyImagePane imagePane;
		private Label label5;
		private ImageList showPrBtImgList;
		/// <summary>
		/// True while showPreview or hidePreview set Size, so PrintDialog_Resize does not record
		/// those sizes as user choices.
		/// </summary>
		private bool stateChanging;

		public SaveToImageDialog() : this(null)
		{			
		}

		/// <summary>
		/// A null reference selects the first drawing from getDiagrams(0); otherwise an existing
		/// drawing is looked up and created if none exists. The diagram must be resolved before
		/// setPictureBoxImage and changeScale read its size.
		/// </summary>
		public SaveToImageDialog(ReferenceCollection diagram)
		{
			// Runs before InitializeComponent, which applies the form's resources to the controls.
			IdeService.Instance.InitLocale();

			InitializeComponent();

			if ( diagram != null )
			{
				myDiagram =	DiagramDrawingManagerAccess.Manager.getDiagram(diagram);

				if ( myDiagram == null )
				{
					myDiagram =	DiagramDrawingManagerAccess.Manager.createDiagram(diagram);
				}
			} else
			{
				myDiagram =	DiagramDrawingManagerAccess.Manager.getDiagrams(0)[0];
			}

			reduceImageWarning =   ResourcesAccess.ResManager.CallerResourceProvider().GetString("SaveToImageDialog.ErrorOnPreviewR");
			increaseImageWarning = ResourcesAccess.ResManager.CallerResourceProvider().GetString("SaveToImageDialog.ErrorOnPreviewI");

			setPictureBoxImage();
			changeScale();

			setWidthHeight();
			
			hidePreview();
			// Captured after hidePreview, so the first user resize is compared with the state the
			// dialog opened in.
			prevWindowState = this.WindowState;
		}


		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();

					disposeImage();
				}
			}

			base.Dispose( disposing );
		}


		private void disposeImage()
		{
			if ( myImage != null )
			{ 
				myImage.Dispose();
				myImage = null;
			}
		}


	    /// <summary>
	    /// Returns to zoom 1 with auto-fit. If the box was unchecked, setting Checked also raises
	    /// CheckedChanged, which calls changeScale as well.
	    /// </summary>
	    private	void restoreInitialState()
        {
			localZoom = 1.0f;
			zoomBox.Text = localZoom.ToString();
			autoScaleCheck.Checked = true;

			changeScale();
			setWidthHeight();				
		}


		/// <summary>
		/// The zoom, width and height boxes stay enabled, so a smaller size can still be entered
		/// after a failure.
		/// </summary>
		private void enableControls(bool enabled)
		{
			saveBt.Enabled        = enabled;
			scaleBar.Enabled      = enabled;
			autoScaleCheck.Enabled = enabled;
		}



		/// <summary>
		/// Maps the 1-based SaveFileDialog.FilterIndex to a format, in the same order as
		/// getFilterDescr; for example, index 5 gives PNG. Any other index yields null.
		/// </summary>
		private System.Drawing.Imaging.ImageFormat getImageFormat(int idx)
		{
			switch (idx) 
			{
				case 1  : return System.Drawing.Imaging.ImageFormat.Bmp;
				case 2  : return System.Drawing.Imaging.ImageFormat.Emf;
				case 3  : return System.Drawing.Imaging.ImageFormat.Gif;
				case 4  : return System.Drawing.Imaging.ImageFormat.Jpeg;
				case 5  : return System.Drawing.Imaging.ImageFormat.Png;
				case 6  : return System.Drawing.Imaging.ImageFormat.Tiff;
				case 7  : return System.Drawing.Imaging.ImageFormat.Wmf;
				default : return null;
			}
		}


		/// <summary>
		/// Nothing is inserted between the strings, so each resource string must carry its own
		/// filter separators.
		/// </summary>
		private string getFilterDescr()
		{
			StringBuilder builder = new StringBuilder();
			IResProvider provider = ResourcesAccess.ResManager.CallerResourceProvider();
		
			builder.Append(provider.GetString("SaveToImageDialog.Filter.BMP"));
			builder.Append(provider.GetString("SaveToImageDialog.Filter.EMF"));
			builder.Append(provider.GetString("SaveToImageDialog.Filter.GIF"));
			builder.Append(provider.GetString("SaveToImageDialog.Filter.JPG"));
			builder.Append(provider.GetString("SaveToImageDialog.Filter.PNG"));
			builder.Append(provider.GetString("SaveToImageDialog.Filter.TIFF"));
			builder.Append(provider.GetString("SaveToImageDialog.Filter.WMF"));

			return builder.ToString();
		}


		/// <summary>
		/// Proposes the diagram's "$name" property as the file name. Returns true only after the
		/// file is written. Cancelling returns false. A save error disables the controls, resets to
		/// zoom 1 and re-renders.
		/// </summary>
		private bool saveImage()
		{
			SaveFileDialog saveFileDialog = new SaveFileDialog();
			saveFileDialog.Title  = ResourcesAccess.ResManager.CallerResourceProvider().GetString("SaveToImageDialog.saveImage");
			saveFileDialog.Filter = getFilterDescr();
			saveFileDialog.FileName = ((PropertyMap)myDiagram.DiagramReference).getPropertyValue("$name");
						
			if (saveFileDialog.ShowDialog() == DialogResult.OK)
			{
				try
				{	
					System.Drawing.Imaging.ImageFormat format = getImageFormat(saveFileDialog.FilterIndex);
					DrawingUtil.SaveImage(saveFileDialog.FileName, format, myImage, g => ((IDrawing) myDiagram).paint(g, null, new PaintOptions(localZoom, 1), null));

					return true;
				} catch(Exception)
				{
					DebugMonitor.Trace(this,DebugMonitor.TraceCategory.Warning,
										"SaveToImageDialog",
										"Image not saved!");
					MessageBox.Show(ResourcesAccess.ResManager.CallerResourceProvider().GetString("SaveToImageDialog.ErrorOnSaving"));
					
					enableControls(false);
					restoreInitialState();
					setPictureBoxImage();
					return false;							   	 					
				}			
			} else 
			{
				return false;
			}
		}


 		/// <summary>
 		/// Returns the parsed zoom, or -1 after restoring the box to localZoom when parsing fails
 		/// or the value is negative. Zero passes here, but callers only act on values above 0.
 		/// </summary>
 		private float zoomIsValid()
 		{
			float val = 1.0f;
			try
			{
				val = Convert.ToSingle(correctFloat(zoomBox.Text));
			} catch(Exception)
			{
				DebugMonitor.Trace(this,DebugMonitor.TraceCategory.Warning,
									"SaveToImageDialog", 
									"Invalid zoom value");			
				zoomBox.Text =  localZoom + "";
				return -1;
			}	
			
			if ( val < 0 ) 
			{
				DebugMonitor.Trace(this,DebugMonitor.TraceCategory.Warning,
					"SaveToImageDialog", 
					"Invalid zoom value. Zoom value must be greater than 0.");			
				zoomBox.Text =  localZoom + "";
				return -1;
			}
			return val;
		}


		/// <summary>
		/// Turns both '.' and ',' into the current culture's decimal separator, so "1.5" and "1,5"
		/// parse the same under any culture.
		/// </summary>
		private string correctFloat(string text)
		{
			char   sep = System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator[0];
			return (text.Replace('.', sep).Replace(',', sep));
		}



		/// <summary>
		/// Same contract as zoomIsValid: -1 means rejected and the box is restored to localWidth.
		/// </summary>
		private int widthIsValid()
		{
			int val = 0;
			try
			{
				val = Convert.ToInt32(widthBox.Text);
			} catch(Exception)
			{
				DebugMonitor.Trace(this,DebugMonitor.TraceCategory.Warning,
					"SaveToImageDialog",
					"Invalid width value");			
				widthBox.Text =  localWidth + "";
				return -1;
			}	
			
			if ( val < 0 ) 
			{
				DebugMonitor.Trace(this,DebugMonitor.TraceCategory.Warning,
					"SaveToImageDialog",		
					"Invalid width value. Width value must be greater than 0.");			
				widthBox.Text =  localWidth + "";
				return -1;
			}
			return val;
		}


		private int heightIsValid()
		{
			int val = 0;
			try
			{
				val = Convert.ToInt32(heightBox.Text);
			} catch(Exception)
			{
				DebugMonitor.Trace(this,DebugMonitor.TraceCategory.Warning,
					"SaveToImageDialog",
					"Invalid height value");			
				heightBox.Text=  localHeight+"";
				return -1;
			}	
			
			if ( val < 0 ) 
			{
				DebugMonitor.Trace(this,DebugMonitor.TraceCategory.Warning,
					"SaveToImageDialog", 
					"Invalid height value. Height value must be greater than 0.");			
				heightBox.Text =  localHeight + "";
				return -1;
			}
			return val;
		}



		/// <summary>
		/// With auto-scale off, the track bar value v gives ratio 2^v. For example, v = 3 shows
		/// "(1:8)" and a pane zoom of 1/8.
		/// </summary>
		private void changeScale()
		{
			if (!autoScaleCheck.Checked)
			{
				int val = (int)Math.Pow(2, scaleBar.Value);
                
				scaleLabel.Text = ResourcesAccess.ResManager.CallerResourceProvider().GetString("SaveToImageDialog.zoom1")
								  +  " (1:" + val + ")";

				unsetAutoScale();
			}
			else
			{
				scaleLabel.Text = ResourcesAccess.ResManager.CallerResourceProvider().GetString("SaveToImageDialog.zoom2");
				setAutoScale();
			}
		}


		private void setAutoScale()
		{
			// Fits the diagram into the panel's client area minus the scroll margin on both sides.
			// For example, a 1000x500 diagram in a 400x400 viewer gives min(0.4, 0.8) = 0.4, so
			// the pane is 400x200 and centred.
			Size diagSize   = ZoomHelper.roundScale(((IDrawing) myDiagram).getSize(), localZoom);
			Size viewerSize = this.clientPanel.ClientSize;
			viewerSize.Width  -= clientPanel.AutoScrollMargin.Width*2;
			viewerSize.Height -= clientPanel.AutoScrollMargin.Height*2;
			
			float scaleX = (float)viewerSize.Width/(float)diagSize.Width;
			float scaleY = (float)viewerSize.Height/(float)diagSize.Height;
			float scale  = Math.Min(scaleX, scaleY);

			// do not zoom in
			if (scale > 1.0)
			{
				scale = 1.0f;
			}

			
			Size roundedPanelSize = ZoomHelper.roundScale(diagSize, scale);
			imagePane.Size = roundedPanelSize;

			int offsetX =  (int)(clientPanel.Width/2.0  - (roundedPanelSize.Width)/2.0);
			int offsetY =  (int)(clientPanel.Height/2.0 - (roundedPanelSize.Height)/2.0);

			imagePane.Location = new Point(offsetX, offsetY);			
		}



		private void unsetAutoScale()
		{
			// The pane only changes display size; the bitmap keeps its localZoom resolution and is
			// stretched into the pane.
			Size diagSize    = ZoomHelper.roundScale(((IDrawing) myDiagram).getSize(), localZoom);
			float   newZoom  = (float)(1.0/Math.Pow(2, scaleBar.Value));
			Size roundedSize = ZoomHelper.roundScale(diagSize, newZoom);
			

			bool zoomDecreased = false;
			// With a step of 1, a 20000-pixel side at value 0 becomes 10000 at value 1, still over
			// the limit, then 5000 at value 2. The loop also stops at Maximum, even if the pane is
			// still larger than the limit.
			while (Math.Max(roundedSize.Width, roundedSize.Height) > maxImagePaneSize && scaleBar.Value < scaleBar.Maximum)
			{	
				// Setting Value raises ValueChanged, which runs changeScale again with the new
				// value.
				scaleBar.Value = Math.Min(scaleBar.Value + scaleBar.TickFrequency, scaleBar.Maximum);
				
				newZoom = (float)(1.0/Math.Pow(2, scaleBar.Value));
				roundedSize = ZoomHelper.roundScale(diagSize, newZoom);

				zoomDecreased = true;
			}

			if (zoomDecreased)
			{
				int val = (int)Math.Pow(2, scaleBar.Value);
                
				scaleLabel.Text = ResourcesAccess.ResManager.CallerResourceProvider().GetString("SaveToImageDialog.zoom1")
					+  " (1:" + val + ")";
			}

			
			imagePane.Size = roundedSize;
			// Pinned near the top-left so the panel can scroll over a pane larger than itself.
			imagePane.Location = new Point(10, 10);		
		}


		/// <summary>
		/// Each failed allocation halves localZoom, for example 8, 4, 2, while localZoom stays
		/// above 0.01 and auto-zoom is on, and updates the size boxes each time. On any error the
		/// outer catch warns once, resets to zoom 1 and tries again. A second consecutive failure
		/// only disables the controls.
		/// </summary>
		private void setPictureBoxImage()
		{
			try
			{						
				Size size;

				while (this.localZoom > 0.01)
				{
					try
					{						
						size = ZoomHelper.roundScale(((IDrawing) myDiagram).getSize(), localZoom);
						
						disposeImage();

						// Collects the released bitmap before allocating a possibly large new one.
						System.GC.Collect();

						myImage = new Bitmap(size.Width + 10, size.Height + 10);
						break;

					} catch (Exception e)
					{
						DebugMonitor.Trace(this,DebugMonitor.TraceCategory.Warning,
							"LocalZoom=" + this.localZoom,
							"Exception " + e);
						if (!setAutoZoom)
						{
							// Passes the failure to the outer catch so a zoom chosen by the user
							// is reported, not silently reduced.
							throw new Exception("decrease zoom");
						}
						this.localZoom = this.localZoom * 0.5f;
						zoomBox.Text = "" + this.localZoom;
						setWidthHeight();
						myImage = null;
						System.GC.Collect();
						continue;
					} finally 
					{
						// Runs after every attempt, so setAutoZoom = false affects only the first
						// attempt of a call.
						setAutoZoom = true;
					}
				}
                
				Graphics g = Graphics.FromImage(myImage);
				PaintOptions options = new PaintOptions(localZoom, 1);
				// Fills with white so areas the diagram does not paint are not transparent in the
				// preview or the saved file.
				g.FillRectangle(new SolidBrush(Color.White),0,0,myImage.Width,myImage.Height);
				((IDrawing) myDiagram).paint(g, null, options, null);

				imagePane.Invalidate();
				enableControls(true);
                
				failed = false;
            } catch (Exception) 
			{
				if ( !failed )
				{
					failed = true;
					if ( this.localZoom > 1.0f )
					{
						MessageBox.Show(reduceImageWarning);
					} else
					{
						MessageBox.Show(reduceImageWarning);
					}
					enableControls(false);
					restoreInitialState();
					setPictureBoxImage();  
				} else 
				{
					enableControls(false);
				}
			}
		}


		/// <summary>
		/// Derives the size boxes and the remembered width and height from localZoom through
		/// ZoomHelper.roundScale.
		/// </summary>
		private void setWidthHeight()
		{
			Size res = ZoomHelper.roundScale(((IDrawing) myDiagram).getSize(), localZoom);
			widthBox.Text =	 res.Width + "";
			heightBox.Text = res.Height + "";
			
			localWidth =  res.Width;
			localHeight = res.Height;
		}


		/// <summary>
		/// Derives zoom from a typed width. For example, 600 px for a 1200 px diagram gives 0.5,
		/// and a height of 800 becomes 400. Above maxZoom, both boxes are recomputed from the
		/// clamped zoom.
		/// </summary>
		private void setZoomHeight()
		{
			Size res = ((IDrawing) myDiagram).getSize();
			localZoom   = (float)localWidth/(float)res.Width;
			if ( localZoom > maxZoom )
			{
				localZoom = maxZoom;
				zoomBox.Text = "" + localZoom;
				setWidthHeight();
				return;
			} 

			zoomBox.Text = "" + localZoom;
			localHeight = (int)(res.Height*localZoom);
			heightBox.Text = localHeight + "";
		}


		/// <summary>
		/// Mirror of setZoomHeight: zoom comes from the typed height and the width follows.
		/// </summary>
		private void setZoomWidth()
		{
			Size res = ((IDrawing) myDiagram).getSize();
			localZoom = (float)localHeight/(float)res.Height;
			if ( localZoom > maxZoom )
			{
				localZoom = maxZoom;
				zoomBox.Text = "" + localZoom;
				setWidthHeight();
				return;
			}

			zoomBox.Text   = "" + localZoom;
			localWidth  = (int)(res.Width*localZoom);
			widthBox.Text = localWidth + "";
		}


		/// <summary>
		/// Builds the controls and wires their events; layout and text come from the form's
		/// resources.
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
			this.imagePane = new Elrevia.Together.DiagramExtensions.Export.File.MyImagePane();
			this.autoScaleCheck = new System.Windows.Forms.CheckBox();
			this.scaleLabel = new System.Windows.Forms.Label();
			this.scaleBar = new System.Windows.Forms.TrackBar();
			this.showPrBt = new System.Windows.Forms.Button();
			this.showPrBtImgList = new System.Windows.Forms.ImageList(this.components);
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.panel2 = new System.Windows.Forms.Panel();
			this.panel3 = new System.Windows.Forms.Panel();
			this.groupBox4 = new System.Windows.Forms.GroupBox();
			this.label5 = new System.Windows.Forms.Label();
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
			this.cancelBt.DialogResult = System.Windows.Forms.DialogResult.Cancel;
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
			this.saveBt.DialogResult = System.Windows.Forms.DialogResult.None;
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
			this.imagePane.BackColor = System.Drawing.Color.White;
			resources.ApplyResources(this.imagePane, "imagePane");
			this.imagePane.Name = "imagePane";
			this.imagePane.LocationChanged += new System.EventHandler(this.imagePane_LocationChanged);
			this.imagePane.Paint += new System.Windows.Forms.PaintEventHandler(this.imagePane_Paint);
			this.imagePane.SizeChanged += new System.EventHandler(this.imagePane_SizeChanged);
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
			this.scaleBar.LargeChange = 4;
			this.scaleBar.Maximum = 4;
			this.scaleBar.Name = "scaleBar";
			this.scaleBar.ValueChanged += new System.EventHandler(this.scaleBar_ValueChanged);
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
			// label5
			// 
			resources.ApplyResources(this.label5, "label5");
			this.label5.Name = "label5";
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
			this.Controls.Add(this.groupBox4);
			this.Controls.Add(this.showPrBt);
			this.Controls.Add(this.panel3);
			this.Controls.Add(this.panel2);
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
			this.groupBox2.PerformLayout();
			this.clientPanel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.scaleBar)).EndInit();
			this.groupBox4.ResumeLayout(false);
			this.groupBox4.PerformLayout();
			this.ResumeLayout(false);

			ldr.f.load_resources(this);
		}


		/// <summary>
		/// The guard is cleared before changeScale, so the pane is fitted to the enlarged window.
		/// </summary>
		private void showPreview()
		{
            stateChanging = true;

			groupBox2.Visible = true;
			this.MinimumSize  = pShownMinSize;
			Size              = pShownSize;
			showPrBt.ImageIndex = 3;

			this.stateChanging = false;
			
			changeScale();
		}


		private void hidePreview()
		{
            stateChanging = true;
			
			groupBox2.Visible = false;
			this.MinimumSize  = pHiddenMinSize;
			Size              = pHiddenSize;
			showPrBt.ImageIndex = 2;

			this.stateChanging = false;		
		}


		private void turnPreview()
		{
			if (previewIsVisible())
			{
				hidePreview();
			} else 
			{
				showPreview();
			}
		}


		private bool previewIsVisible()
		{
			return groupBox2.Visible;
		}

		/// <summary>
		/// If the window state is unchanged, the user dragged the window, so the size is stored for
		/// the current mode. After a maximize or restore the size is not stored, but the preview is
		/// refitted.
		/// </summary>
		private void PrintDialog_Resize(object sender, EventArgs e)
		{
			if (stateChanging)
			{
				return;
			}
			
			if (this.WindowState == prevWindowState)
			{
				this.prevWindowState = this.WindowState;

				
				if (previewIsVisible())
				{
					pShownSize = Size;
					changeScale();
				} else 
				{
					pHiddenSize = Size;
				}
				return;
			} 

			prevWindowState = this.WindowState;

			if (previewIsVisible())
			{
				changeScale();
			} 
		}

		/// <summary>
		/// Toggles the preview and re-enables automatic zoom halving.
		/// </summary>
		private void button1_Click(object sender, System.EventArgs e)
		{
			setAutoZoom = true;
			turnPreview();

		}

		/// <summary>
		/// Moving the track bar switches to manual scale; unchecking the box also raises
		/// CheckedChanged.
		/// </summary>
		private void scaleBar_ValueChanged(object sender, System.EventArgs e)
		{
			autoScaleCheck.Checked = false;

			changeScale();		
		}

		/// <summary>
		/// The help service may be unavailable; in that case nothing is shown.
		/// </summary>
		private void ShowHelp()
		{
			IOTAHelpServices helpSrv = (IOTAHelpServices) ElreviaIDE.GetService(typeof(IOTAHelpServices));
			
			if (helpSrv != null)
			{
				helpSrv.ShowContextHelp(15026);
			}
		}


		protected override void OnHelpRequested(HelpEventArgs hevent)
		{
			this.ShowHelp();
			// Marked handled so the default help handling does not also run.
			hevent.Handled = true;       
		}


		private void helpBt_Click(object sender, EventArgs e)
		{
			this.ShowHelp();
		}

		private void autoScaleCheck_CheckedChanged(object sender, EventArgs e)
		{
			changeScale();
		}


		/// <summary>
		/// Return commits the zoom: values above maxZoom are clamped, and non-positive or rejected
		/// values are ignored. The size boxes and pane update before the render. Turning off
		/// auto-zoom makes an allocation failure at the chosen zoom report instead of halving.
		/// </summary>
		private void zoomBox_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Return)
			{
				float val = zoomIsValid();
				if (val > maxZoom)
				{
					val = maxZoom;
                    zoomBox.Text = "" + val;
				}
				if (val > 0)
				{
					// set field
					localZoom = val;
					setWidthHeight();
					changeScale();
					setAutoZoom = false;
					setPictureBoxImage();
					setAutoZoom = false;
				}

			}
		}



		/// <summary>
		/// A typed width sets the zoom and height, then re-renders with halving disabled for this
		/// attempt.
		/// </summary>
		private void widthBox_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Return)
			{
				int val = widthIsValid();
				if (val > 0)
				{
					// set field
					localWidth =  val;
					setZoomHeight();
					changeScale();
					setAutoZoom = false;
					setPictureBoxImage();
					setAutoZoom = true;
				}

			}
		
		}



		/// <summary>
		/// Reads the zoom box again so an uncommitted value is used. It renders, then closes only
		/// if the file was written.
		/// </summary>
		private void saveBt_Click(object sender, EventArgs e)
		{
			float val = zoomIsValid();
			if ( val > 0 )
			{
				// set field
				localZoom = val;
				setWidthHeight();
				changeScale();				
				setPictureBoxImage();

				if ( saveImage() ) Close();
			}
		}

        private void heightBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                int val = heightIsValid();
                if (val > 0)
                {
                    // set field
                    localHeight = val;
                    setZoomWidth();
                    changeScale();
                    setAutoZoom = false;
                    setPictureBoxImage();
                    setAutoZoom = true;
                }
            }        
        }

		/// <summary>
		/// Stretches the bitmap to the pane size, so the preview scale affects only the display. If
		/// drawing throws, the dialog resets to zoom 1 and re-renders.
		/// </summary>
		private void imagePane_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			try
			{
				if (myImage != null)
				{
					e.Graphics.DrawImage(myImage, 0, 0, imagePane.Width, imagePane.Height);
				}
			} catch (Exception)
			{
				if (!setAutoZoom)
				{
					if ( this.localZoom > 1.0f )
					{
						MessageBox.Show(reduceImageWarning);
					} else
					{
						MessageBox.Show(reduceImageWarning);
					}
				}
				enableControls(false);
				restoreInitialState();
				setPictureBoxImage();  
			}
		}

		private void imagePane_LocationChanged(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Repaints so the stretched bitmap matches the new pane size.
		/// </summary>
		private void imagePane_SizeChanged(object sender, EventArgs e)
		{
			imagePane.Invalidate();
		}
    }

	/// <summary>
	/// Panel with user painting and optimized double buffering, so the stretched bitmap is drawn
	/// off-screen before it is shown.
	/// </summary>
	internal class MyImagePane : Panel
	{
		public MyImagePane()
		{
			SetStyle(ControlStyles.UserPaint | ControlStyles.OptimizedDoubleBuffer, true);
		}
	}
}
