/*
 * A dialog form that shows a tree of model elements and returns the ones the user confirms. Every
 * constructor chains down to the tree-view constructor, which lays out the form, listens for
 * double-clicks and rebuilds the tree. Each tree selection change re-checks the whole selection,
 * and OK is enabled only when every selected id resolves to an element that CanSelectElement
 * accepts. Clicking OK, or double-clicking an accepted element, copies elements into a list that
 * SelectedElements and SelectedElement read after the dialog closes. Derived choosers restrict the
 * choice by overriding CanSelectElement, and help requests go to the IDE help service with the
 * stored keyword.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace Elrevia.Together.InternalAPI.UI.Choosers
{
  //--------------------------------------------------------------------------
  /// <summary>
  /// Base dialog form class. It provides a model tree to choose model element(s).
  /// </summary>
  /// <Version>@ Mar 11 2004</Version>
  //--------------------------------------------------------------------------
  public class ElementChooser : Form
  {
    private System.Windows.Forms.Button myButtonOk;
    private System.Windows.Forms.Button myButtonCancel;
    private System.Windows.Forms.Button myButtonHelp;
    /// <summary>
    /// Filled only by the OK click or by an accepted double-click, and no member here removes
    /// entries, so it is empty after Cancel.
    /// </summary>
    private ArrayList mySelected = new ArrayList();
    /// <summary>
    /// Must be assigned before InitializeComponent runs, because that method sets the tree's
    /// properties and adds it to Controls.
    /// </summary>
    private Elrevia.Together.InternalAPI.UI.Trees.ElementTreeView myModelTree;
    /// <summary>
    /// Passed to the IDE help service; it stays 0 when a constructor without a keyword is used.
    /// </summary>
    private int myHelpKeyword;

    //------------------------------------------------------------------------
    /// <summary>
    /// Default constructor.
    /// </summary>
    //------------------------------------------------------------------------
    public ElementChooser() : this(new Elrevia.Together.InternalAPI.UI.Trees.ModelTreeView(true, null))
    {
    }

    //------------------------------------------------------------------------
    /// <summary>
    /// Constructor with an anchor for the model tree.
    /// </summary>
    /// <param name="anchor">The element anchor of the tree (ModelTree). May be null.</param>
    //------------------------------------------------------------------------
    public ElementChooser(Elrevia.Together.OpenAPI3.Model.Elements.Element anchor) :
      this(new UI.Trees.ModelTreeView(true, anchor))
    {
    }

    //------------------------------------------------------------------------
    /// <summary>
    /// A tree view can be completly defined.
    /// </summary>
    /// <param name="treeView">Tree view showing the elements to chose. May be null.</param>
    //------------------------------------------------------------------------
    public ElementChooser(Elrevia.Together.InternalAPI.UI.Trees.ElementTreeView treeView)
    {
      // Makes the ResourceManager in InitializeComponent pick resources for the thread's regional
      // culture; this changes the UI culture of the whole calling thread, not only this form.
      System.Threading.Thread.CurrentThread.CurrentUICulture = System.Threading.Thread.CurrentThread.CurrentCulture; 
      // A null tree view falls back to a parameterless ModelTreeView, so myModelTree is never null
      // afterwards.
      if (treeView == null)
      {
        myModelTree = new Elrevia.Together.InternalAPI.UI.Trees.ModelTreeView();
      }
      else
      {
        myModelTree = treeView;
      }

      // Runs only after myModelTree is set, since the layout code dereferences it.
      InitializeComponent();

      //listen double click
      myModelTree.ElementDoubleClicked +=
        new Elrevia.Together.OpenAPI3.ModelView.ElementDoubleClickHandler(OnElementDoubleClicked);

      //initialize the tree
      ModelTree.Rebuild();
    }

    //------------------------------------------------------------------------
    /// <summary>
    /// Constructor with a title, a define ModelTree root and a help keyaword
    /// to call when the user press F1.
    /// </summary>
    /// <param name="sTitle">Title of the dialog.</param>
    /// <param name="helpKeyword">Help keyword to get help on this dialog.</param>
    /// <param name="anchor">The Anchor for the model tree. May be null.</param>
    //------------------------------------------------------------------------
    public ElementChooser(String sTitle, int helpKeyword, Elrevia.Together.OpenAPI3.Model.Elements.Element anchor)
      : this(anchor)
    {
      // Set after the chained constructor so it replaces the title that InitializeComponent loaded
      // from resources.
      Text = sTitle;
      myHelpKeyword = helpKeyword;
    }

    //------------------------------------------------------------------------
    /// <summary>
    /// Constructor with a title and a help keyaword
    /// to call when the user press F1.
    /// </summary>
    /// <param name="sTitle">Title of the dialog.</param>
    /// <param name="helpKeyword">Help keyword to get help on this dialog.</param>
    //------------------------------------------------------------------------
    public ElementChooser(String sTitle, int helpKeyword)
      : this(sTitle, helpKeyword, null)
    {
    }

    //------------------------------------------------------------------------
    /// <summary>
    /// Result for the chooser.
    /// </summary>
    /// <value>A collection of selected model elements.</value>
    //------------------------------------------------------------------------
    public Elrevia.Together.OpenAPI3.Model.Enums.IElementCollection SelectedElements
    {
      // Wraps the list anew on each call, so it holds no elements if the dialog was cancelled.
      get { return new Elrevia.Together.OpenAPI3.Model.Enums.ElementCollection(mySelected); }
    }

    //------------------------------------------------------------------------
    /// <summary>
    /// Result for the chooser.
    /// </summary>
    /// <value>The first selected model element.</value>
    //------------------------------------------------------------------------
    public Elrevia.Together.OpenAPI3.Model.Elements.Element SelectedElement
    {
      get
      {
        // Returns the first element added, which follows the tree's id enumeration order for OK or
        // is the double-clicked element; it returns null when nothing was chosen.
        if (mySelected.Count > 0)
          return mySelected[0] as Elrevia.Together.OpenAPI3.Model.Elements.Element;
        return null;
      }
    }

    //-------------------------------------------------------------------------
    /// <summary>
    /// Select an element.
    /// </summary>
    /// <param name="elementId">The element id to select.</param>
    //-------------------------------------------------------------------------
    public void SetSelection(int elementId)
    {
      // Selection goes through the tree, so the OK button state follows from the tree's
      // SelectionChanged event rather than being set here.
      ModelTree.Selection.SetSelection(elementId);
    }

    //-------------------------------------------------------------------------
    /// <summary>
    /// Select some element.
    /// </summary>
    /// <param name="toSelect">The element ids to select.</param>
    //-------------------------------------------------------------------------
    public void SetSelection(Elrevia.Together.OpenAPI3.Model.Enums.IIdCollection toSelect)
    {
      // Cleared first so the given ids replace the current selection instead of extending it.
      ModelTree.Selection.ClearSelection();
      ModelTree.Selection.AddSelection(toSelect);
    }

    /// <summary>
    /// A help keyword for dialog help (F1).
    /// </summary>
    protected int HelpKeyword
    {
      get { return myHelpKeyword; }
      set { myHelpKeyword = value; }
    }

    //-------------------------------------------------------------------------
    /// <summary>
    /// Clean up.
    /// </summary>
    /// <param name="disposing"><c>true</c> if resources should be disposed.</param>
    //-------------------------------------------------------------------------
    protected override void Dispose(bool disposing)
    {
      // The tree and buttons are in Controls, so base.Dispose disposes them as child controls.
      if (disposing	&& components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Visual Component
    private System.ComponentModel.Container components = null;

    /// <summary>
    /// Builds the layout from localized resources. OK starts disabled until a valid selection
    /// exists; OK and Cancel carry DialogResult values, so clicking either closes a modal dialog,
    /// and Accept/CancelButton bind them to Enter and Escape.
    /// </summary>
    private void InitializeComponent()
    {
      System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ElementChooser));
      this.myButtonOk = new System.Windows.Forms.Button();
      this.myButtonCancel = new System.Windows.Forms.Button();
      this.myButtonHelp = new System.Windows.Forms.Button();
      this.SuspendLayout();
      // 
      // myModelTree
      // 
      this.myModelTree.AccessibleDescription = resources.GetString("myModelTree.AccessibleDescription");
      this.myModelTree.AccessibleName = resources.GetString("myModelTree.AccessibleName");
      this.myModelTree.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("myModelTree.Anchor")));
      this.myModelTree.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("myModelTree.BackgroundImage")));
      this.myModelTree.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("myModelTree.Dock")));
      this.myModelTree.Enabled = ((bool)(resources.GetObject("myModelTree.Enabled")));
      this.myModelTree.Font = ((System.Drawing.Font)(resources.GetObject("myModelTree.Font")));
      this.myModelTree.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("myModelTree.ImeMode")));
      this.myModelTree.Location = ((System.Drawing.Point)(resources.GetObject("myModelTree.Location")));
      this.myModelTree.Name = "myModelTree";
      this.myModelTree.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("myModelTree.RightToLeft")));
      this.myModelTree.Size = ((System.Drawing.Size)(resources.GetObject("myModelTree.Size")));
      this.myModelTree.TabIndex = ((int)(resources.GetObject("myModelTree.TabIndex")));
      this.myModelTree.Text = resources.GetString("myModelTree.Text");
      this.myModelTree.Visible = ((bool)(resources.GetObject("myModelTree.Visible")));
      this.myModelTree.SelectionChanged += new Elrevia.Together.OpenAPI3.ModelView.SelectionEventHandler(this.OnSelectionChanged);
      // 
      // myButtonOk
      // 
      this.myButtonOk.AccessibleDescription = resources.GetString("myButtonOk.AccessibleDescription");
      this.myButtonOk.AccessibleName = resources.GetString("myButtonOk.AccessibleName");
      this.myButtonOk.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("myButtonOk.Anchor")));
      this.myButtonOk.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("myButtonOk.BackgroundImage")));
      this.myButtonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.myButtonOk.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("myButtonOk.Dock")));
      this.myButtonOk.Enabled = false;
      this.myButtonOk.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("myButtonOk.FlatStyle")));
      this.myButtonOk.Font = ((System.Drawing.Font)(resources.GetObject("myButtonOk.Font")));
      this.myButtonOk.Image = ((System.Drawing.Image)(resources.GetObject("myButtonOk.Image")));
      this.myButtonOk.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("myButtonOk.ImageAlign")));
      this.myButtonOk.ImageIndex = ((int)(resources.GetObject("myButtonOk.ImageIndex")));
      this.myButtonOk.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("myButtonOk.ImeMode")));
      this.myButtonOk.Location = ((System.Drawing.Point)(resources.GetObject("myButtonOk.Location")));
      this.myButtonOk.Name = "myButtonOk";
      this.myButtonOk.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("myButtonOk.RightToLeft")));
      this.myButtonOk.Size = ((System.Drawing.Size)(resources.GetObject("myButtonOk.Size")));
      this.myButtonOk.TabIndex = ((int)(resources.GetObject("myButtonOk.TabIndex")));
      this.myButtonOk.Text = resources.GetString("myButtonOk.Text");
      this.myButtonOk.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("myButtonOk.TextAlign")));
      this.myButtonOk.Visible = ((bool)(resources.GetObject("myButtonOk.Visible")));
      this.myButtonOk.Click += new System.EventHandler(this.OnButtonOkClick);
      // 
      // myButtonCancel
      // 
      this.myButtonCancel.AccessibleDescription = resources.GetString("myButtonCancel.AccessibleDescription");
      this.myButtonCancel.AccessibleName = resources.GetString("myButtonCancel.AccessibleName");
      this.myButtonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("myButtonCancel.Anchor")));
      this.myButtonCancel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("myButtonCancel.BackgroundImage")));
      this.myButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.myButtonCancel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("myButtonCancel.Dock")));
      this.myButtonCancel.Enabled = ((bool)(resources.GetObject("myButtonCancel.Enabled")));
      this.myButtonCancel.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("myButtonCancel.FlatStyle")));
      this.myButtonCancel.Font = ((System.Drawing.Font)(resources.GetObject("myButtonCancel.Font")));
      this.myButtonCancel.Image = ((System.Drawing.Image)(resources.GetObject("myButtonCancel.Image")));
      this.myButtonCancel.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("myButtonCancel.ImageAlign")));
      this.myButtonCancel.ImageIndex = ((int)(resources.GetObject("myButtonCancel.ImageIndex")));
      this.myButtonCancel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("myButtonCancel.ImeMode")));
      this.myButtonCancel.Location = ((System.Drawing.Point)(resources.GetObject("myButtonCancel.Location")));
      this.myButtonCancel.Name = "myButtonCancel";
      this.myButtonCancel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("myButtonCancel.RightToLeft")));
      this.myButtonCancel.Size = ((System.Drawing.Size)(resources.GetObject("myButtonCancel.Size")));
      this.myButtonCancel.TabIndex = ((int)(resources.GetObject("myButtonCancel.TabIndex")));
      this.myButtonCancel.Text = resources.GetString("myButtonCancel.Text");
      this.myButtonCancel.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("myButtonCancel.TextAlign")));
      this.myButtonCancel.Visible = ((bool)(resources.GetObject("myButtonCancel.Visible")));
      // 
      // myButtonHelp
      // 
      this.myButtonHelp.AccessibleDescription = resources.GetString("myButtonHelp.AccessibleDescription");
      this.myButtonHelp.AccessibleName = resources.GetString("myButtonHelp.AccessibleName");
      this.myButtonHelp.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("myButtonHelp.Anchor")));
      this.myButtonHelp.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("myButtonHelp.BackgroundImage")));
      this.myButtonHelp.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("myButtonHelp.Dock")));
      this.myButtonHelp.Enabled = ((bool)(resources.GetObject("myButtonHelp.Enabled")));
      this.myButtonHelp.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("myButtonHelp.FlatStyle")));
      this.myButtonHelp.Font = ((System.Drawing.Font)(resources.GetObject("myButtonHelp.Font")));
      this.myButtonHelp.Image = ((System.Drawing.Image)(resources.GetObject("myButtonHelp.Image")));
      this.myButtonHelp.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("myButtonHelp.ImageAlign")));
      this.myButtonHelp.ImageIndex = ((int)(resources.GetObject("myButtonHelp.ImageIndex")));
      this.myButtonHelp.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("myButtonHelp.ImeMode")));
      this.myButtonHelp.Location = ((System.Drawing.Point)(resources.GetObject("myButtonHelp.Location")));
      this.myButtonHelp.Name = "myButtonHelp";
      this.myButtonHelp.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("myButtonHelp.RightToLeft")));
      this.myButtonHelp.Size = ((System.Drawing.Size)(resources.GetObject("myButtonHelp.Size")));
      this.myButtonHelp.TabIndex = ((int)(resources.GetObject("myButtonHelp.TabIndex")));
      this.myButtonHelp.Text = resources.GetString("myButtonHelp.Text");
      this.myButtonHelp.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("myButtonHelp.TextAlign")));
      this.myButtonHelp.Visible = ((bool)(resources.GetObject("myButtonHelp.Visible")));
      this.myButtonHelp.Click += new System.EventHandler(this.OnButtonHelpClick);
      //
      // ClassChooser
      // 
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
      this.AcceptButton = this.myButtonOk;
      this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
      this.AccessibleName = resources.GetString("$this.AccessibleName");
      this.AutoScaleBaseSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScaleBaseSize")));
      this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
      this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
      this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
      this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
      this.CancelButton = this.myButtonCancel;
      this.ClientSize = ((System.Drawing.Size)(resources.GetObject("$this.ClientSize")));
      this.Controls.Add(this.myButtonHelp);
      this.Controls.Add(this.myButtonCancel);
      this.Controls.Add(this.myButtonOk);
      this.Controls.Add(this.myModelTree);
      this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
      this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
      this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
      this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
      this.MaximizeBox = false;
      this.MaximumSize = ((System.Drawing.Size)(resources.GetObject("$this.MaximumSize")));
      this.MinimizeBox = false;
      this.MinimumSize = ((System.Drawing.Size)(resources.GetObject("$this.MinimumSize")));
      this.Name = "ClassChooser";
      this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
      this.ShowInTaskbar = false;
      this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
      this.Text = resources.GetString("$this.Text");
      this.ResumeLayout(false);

      ldr.f.load_resources(this);
    }

    /// <summary>
    /// The tree showing the model.
    /// </summary>
    protected Elrevia.Together.OpenAPI3.ModelView.IModelElementTree ModelTree
    {
      // Exposed through the interface so derived choosers can read and change the selection.
      get { return myModelTree; }
    }
    #endregion

    //-------------------------------------------------------------------------
    /// <summary>
    /// Validate the selection.
    /// </summary>
    /// <returns><c>true</c> if the selection is valid, <c>false</c> otherwise.</returns>
    //-------------------------------------------------------------------------
    private bool IsValidElementSelected()
    {
      // Stays false when the selection is empty, because the loop never runs. For ids {5, 7} with
      // 5 accepted and 7 rejected, 5 sets it true and 7 resets it to false and stops the loop.
      bool result = false;

      //test all elements of selection
      Elrevia.Together.OpenAPI3.Model.Enums.IIdEnumerator selIds = ModelTree.Selection.SelectedElementIds.IdEnumerator;
      while (selIds.MoveNext())
      {
        result = true;

        //found element
        Elrevia.Together.OpenAPI3.Model.Elements.Element elem =
          Elrevia.Together.OpenAPI3.Model.Elements.ModelAccess.getInstance().findElement(selIds.CurrentId);
        if (!CanSelectElement(elem))
        {
          result = false;
          break;
        }
      }

      return result;
    }

    //------------------------------------------------------------------------
    /// <summary>
    /// Can select a kind of element.
    /// </summary>
    /// <remarks>
    /// Override this function in derived chooser to restrict the allowed elements.
    /// </remarks>
    /// <param name="element">The element to test.</param>
    /// <returns><c>true</c> if the element type is allowed in the selection, <c>false</c> otherwise.</returns>
    //------------------------------------------------------------------------
    protected virtual bool CanSelectElement(Elrevia.Together.OpenAPI3.Model.Elements.Element element)
    {
      // The base rule accepts any id that resolves to an element; an id that findElement does not
      // resolve gives null and is rejected.
      return !(element == null);
    }

    /// <summary>
    /// Call to context help.
    /// </summary>
    private void ShowHelp()
    {
      // When the IDE offers no help service, help silently does nothing.
      Elrevia.Studio.ToolsAPI.IOTAHelpServices helpServices = (Elrevia.Studio.ToolsAPI.IOTAHelpServices)Elrevia.Studio.ToolsAPI.ElreviaIDE.GetService(typeof(Elrevia.Studio.ToolsAPI.IOTAHelpServices));
      if (helpServices != null)
      {
        helpServices.ShowContextHelp(myHelpKeyword);
      }
    }

    /// <summary>
    /// Event of IDE to get help from menu or F1.
    /// </summary>
    /// <param name="hevent">Event context.</param>
    protected override void OnHelpRequested(System.Windows.Forms.HelpEventArgs hevent)
    {
      ShowHelp();
      // Marks the request as handled so Windows Forms does no further default help processing.
      hevent.Handled = true;
    }

    /// <summary>
    /// Event of the help button (bottom).
    /// </summary>
    /// <param name="sender">Event context.</param>
    /// <param name="e">Event context.</param>
    private void OnButtonHelpClick(object sender, System.EventArgs e)
    {
      ShowHelp();
    }

    /// <summary>
    /// Event of the OK button (bottom).
    /// </summary>
    /// <param name="sender">Event context.</param>
    /// <param name="e">Event context.</param>
    private void OnButtonOkClick(object sender, System.EventArgs e)
    {
      // Runs before the form closes through the button's DialogResult. Each element is filtered
      // again, so only accepted elements reach mySelected.
      Elrevia.Together.OpenAPI3.Model.Enums.IIdEnumerator selIds =
        ModelTree.Selection.SelectedElementIds.IdEnumerator;
      while (selIds.MoveNext())
      {
        Elrevia.Together.OpenAPI3.Model.Elements.Element elem = 
          Elrevia.Together.OpenAPI3.Model.Elements.ModelAccess.getInstance().findElement(selIds.CurrentId);
        if (CanSelectElement(elem))
        {
          mySelected.Add(elem);
        }
      }
    }

    /// <summary>
    /// Event for element double clic (see event of the model tree).
    /// </summary>
    /// <param name="elementId">Id of the element we are received the event.</param>
    private void OnElementDoubleClicked(int elementId)
    {
      // A rejected element leaves the dialog open and adds nothing. An accepted one is returned
      // alone, ignoring any other elements selected in the tree.
      Elrevia.Together.OpenAPI3.Model.Elements.Element elem =
        Elrevia.Together.OpenAPI3.Model.Elements.ModelAccess.getInstance().findElement(elementId);
      if (CanSelectElement(elem))
      {
        mySelected.Add(elem);
        // Setting DialogResult on a modal form already ends it; the dialog's caller then sees OK.
        DialogResult = DialogResult.OK;
        Close();
      }
    }

    /// <summary>
    /// Event for selection change on the model tree.
    /// </summary>
    /// <param name="deltaElemIds">Collection of modified element ids.</param>
    private void OnSelectionChanged(Elrevia.Together.OpenAPI3.Model.Enums.IIdCollection deltaElemIds)
    {
      // The delta ids are ignored; the whole current selection is re-validated on every change.
      myButtonOk.Enabled = IsValidElementSelected();
    }
  }
}
