/*
 * Shows the results of a usage search in a message pane as a tree, and lets the user refresh,
 * expand or collapse the tree and jump to the source. The pane is built lazily: show registers it
 * with MessagePaneManager, and the Content getter creates the tree view, its image list and three
 * FileTreeBuilder instances (usages, overrides, derived), then calls FillTree. FillTree adds a
 * node listing the search targets, passes each result sequence of the current SfuResultSet to its
 * builder and adds the builder roots to the tree. Refresh reruns the search with the same
 * parameters and rebuilds the tree. OnClose disposes the tree, the result set and the builders.
 */
namespace Elrevia.Together.Refactoring.Manager.Sfu
{
  using Elrevia.Together.Refactoring.Manager.Preview;
  using Elrevia.Together.OpenAPI3.Model;
  using com.elrevia.refactoring.api;
  using com.elrevia.refactoring.service;
  using com.elrevia.refactoring.service.sfu;
  using com.elrevia.refactoring.service.ui;
  using System;
  using System.Collections;
  using System.Collections.Generic;
  using System.Drawing;
  using System.Text;
  using System.Windows.Forms;
  using Elrevia.Together.OpenAPI3.Utils;
  using Elrevia.Together.OpenAPI3.IDECore.MessagePane;
  using Elrevia.Together.Refactoring.Platform.UI;
  using Elrevia.SCI;

  //*********************************************************

  class SfuPane : Elrevia.Together.Refactoring.Manager.Util.MessagePaneBase
  {
    #region Fields
    const bool SHOW_GC_INFO = false;

    /// <summary>
    /// Replaced by ActionRefresh only when the new search was not cancelled; OnClose sets it to
    /// null, so the pane cannot be used after closing.
    /// </summary>
    private SfuResultSet resultSet;

    // Tree controls
    private ToolBar toolbar;

    private SfuTreeView tree;

    /// <summary>
    /// Created together in the Content getter and always filled by FillTree. FillTree casts them to
    /// FileTreeBuilder, so they must stay of that type.
    /// </summary>
    private AbstractTreeBuilder usagesTreeBuilder;
    private AbstractTreeBuilder ovrTreeBuilder;
    private AbstractTreeBuilder drvTreeBuilder;

    // Tree icons
    private int imageIndexSfu;
    private int imageIndexFile;
    private int imageIndexDot;

    /// <summary>
    /// Set by the tree's ControlCreated event. PrepareTreePresentation does nothing until it is
    /// true, so expand and collapse settings wait for the window to exist.
    /// </summary>
    private bool controlCreated;

    #endregion

    #region Constructors

    //---------------------------------------------------------

    public SfuPane(SfuResultSet resultSet)
      : base()
    {
      this.resultSet = resultSet;
    }

    //---------------------------------------------------------

    public void show()
    {
      try
      {
        // AddPane receives PaneType, so the pane is registered under SfuPaneType. The help handler
        // below is attached only if the tree already exists at this point, for example because
        // adding the pane read Content.
        MessagePaneManager.Instance.AddPane(this, this.PaneType);
        if (this.tree != null)
        {
          this.tree.HelpRequested += new HelpEventHandler(new HelperListenerByContextID(15021).HelpRequested);
        }
      }
      catch (com.elrevia.refactoring.service.RefactoringException e)
      {
        // A RefactoringException is shown to the user as an error box; any other exception is only
        // logged.
        UiUtils.messageBox(
          e.Message, I18n.getInstance().loadString("hierarchy.err.title"),
          MBType.ERROR);
      }
      catch (Exception e)
      {
        Logger.getLogger().severe(new Exception("show", e));
      }
    }

    //---------------------------------------------------------

    #endregion

    public override string Title
    {
      get
      {
        // Built as start pattern, then the first pattern for the first element and the mid pattern
        // for each later one, then the end pattern. With elements A and B this gives start +
        // first(A) + mid(B) + end. With no elements it is just start + end.
        StringBuilder sbTemp = new StringBuilder(
        I18n.getInstance().loadString("sfu.pane.title.pattern.start"));
        bool first = true;
        foreach (SciElement element in resultSet.Parameters.Elements)
        {
          string pattern = first ? "sfu.pane.title.pattern.first" :
        "sfu.pane.title.pattern.mid";
          sbTemp.Append(I18n.getInstance().loadString(pattern, getName(element)));
          first = false;
        }

        sbTemp.Append(
        I18n.getInstance().loadString("sfu.pane.title.pattern.end"));
        return sbTemp.ToString();
      }
    }

    //---------------------------------------------------------

    private string getName(SciElement element)
    {
      return element.Name;
    }

    //---------------------------------------------------------

    private void checkState()
    {
    }

    ///--------------------------------------------------------

    private void FillTree()
    {
      // Rebuilds the whole tree from resultSet. Callers wrap it in BeginUpdate/EndUpdate, and
      // ActionRefresh clears the builders first.
      tree.Nodes.Clear();

      List<SciElement> listParams = new List<SciElement>();

      // The first root lists the searched elements themselves; these nodes carry the element or
      // class part as Tag, which double-click navigation uses.
      TreeNode targetNode = new TreeNode(
        I18n.getInstance().loadString("sfu.targets.node"));
      targetNode.ImageIndex = targetNode.SelectedImageIndex = imageIndexSfu;

      foreach (SciElement element in resultSet.Parameters.Elements)
      {
        listParams.Add(element);
        // A class is listed once per part. If enumerating Parts throws, the class itself is added
        // as well, after any parts already added.
        if (element is SciClass)
        {
          try
          {
            foreach (SciClassPart part in (element as SciClass).Parts)
            {
              targetNode.Nodes.Add(new TargetNode(this, part));
            }
          }
          catch
          {
            targetNode.Nodes.Add(new TargetNode(this, element));
          }
        }
        else
        {
          targetNode.Nodes.Add(new TargetNode(this, element));
        }
      }

      tree.Nodes.Add(targetNode);

      ((FileTreeBuilder)this.usagesTreeBuilder).SetParamElements(listParams);
      ((FileTreeBuilder)this.ovrTreeBuilder).SetParamElements(listParams);
      ((FileTreeBuilder)this.drvTreeBuilder).SetParamElements(listParams);

      // The three builders hold the same listParams instance, set just above. This must happen
      // before filling, because a builder's Clear sets its parameter list to null. The returned
      // count includes results that were not given a node of their own.
      int countSearchResults = fillTreeBuilder(
        this.usagesTreeBuilder, resultSet.ReferenceSearchResults);

      // The placeholder Title text given in createTreeBuilder is overwritten here with the count
      // label.
      this.usagesTreeBuilder.Root.Text = I18n.getInstance().loadString(
        "sfu.results.node", countSearchResults);

      tree.Nodes.Add(this.usagesTreeBuilder.Root);

      {
        SfuParameters par = this.resultSet.Parameters;
        // The overrides section appears when overriding was requested, or when implementing was
        // requested and some parameter is a member of an interface. With only the implementing
        // option and a class method as the only parameter, the section is left out.
        if (par.getOptionOverriding()
          || (par.getOptionImplementing()
          && containsImplementableMember(par.Elements)))
        {
          countSearchResults = fillTreeBuilder(
            this.ovrTreeBuilder, resultSet.OverridesSearchResults);

          this.ovrTreeBuilder.Root.Text = I18n.getInstance().loadString(
            "sfu.overrides.node", countSearchResults);

          tree.Nodes.Add(this.ovrTreeBuilder.Root);
        }

        // The derived section appears for the derived option only when no parameter is a class, or
        // for the implementing option when some parameter is an interface. For example, derived
        // plus a class parameter and no implementing option gives no derived section.
        if((par.getOptionDerived() && !containsElement(par.Elements,SciElementKind.CLASS))
          ||(par.getOptionImplementing() && containsElement(par.Elements,SciElementKind.INTERFACE)))
        {
          countSearchResults = fillTreeBuilder(
            this.drvTreeBuilder, resultSet.DerivedSearchResults);

          this.drvTreeBuilder.Root.Text = I18n.getInstance().loadString(
            "sfu.derived.node", countSearchResults);

          tree.Nodes.Add(this.drvTreeBuilder.Root);
        }

        // prepare initial presentation
        PrepareTreePresentation();
      }
    }

    //---------------------------------------------------------

    private TreeNode PrepareRootNode(TreeNode root)
    {
      // With exactly one child, that child's whole subtree is expanded. With several, each child
      // is collapsed together with all its descendants. An empty root is left unchanged. The root
      // is returned, but PrepareTreePresentation ignores the return value.
      int count = root.Nodes.Count;
      if ((0 != count))
      {
        if (1 == count)
        {
          root.Nodes[0].ExpandAll();
        }
        else
        {
          foreach (TreeNode node in root.Nodes)
          {
            node.Collapse(true);
          }
        }
      }

      return root;
    }

    //---------------------------------------------------------

    private static bool containsElement(IEnumerable elts, SciElementKind kind)
    {
      foreach (SciElement element in elts)
      {
        if (element.Kind == kind)
          return true;
      }

      return false;
    }

    //---------------------------------------------------------

    private static bool containsImplementableMember(IEnumerable elts)
    {
      foreach (SciElement element in elts)
      {
        // True when any element is a member whose containing class has interface kind, meaning
        // there is something to implement.
        if (element is SciMember && ((SciMember)element).ContainingClass.Kind == SciElementKind.INTERFACE)
          return true;
      }

      return false;
    }

    //---------------------------------------------------------

    private int fillTreeBuilder(AbstractTreeBuilder treeBuilder, IEnumerable srIter)
    {
      // Removes duplicates per file by TextPositions, using ArrayList.Contains and so Equals. The
      // counter still counts every result. For example, three results, two of them in one file
      // with equal positions, give two nodes and a count of 3.
      int countSearchResults = 0;
      Hashtable fileMap = new Hashtable();

      foreach (SfuResult result in srIter)
      {
        string text = result.Text;

        SciFile file = result.File;

        if (!fileMap.ContainsKey(file))
        {
          ArrayList al = new ArrayList();
          al.Add(result.TextPositions);
          fileMap.Add(file, al);
          ResultNode resultNode = new ResultNode(this, result);
          treeBuilder.AddNode(resultNode);
        }
        else
        {
          ArrayList al = (ArrayList)fileMap[file];
          if (!al.Contains(result.TextPositions))
          {
            al.Add(result.TextPositions);
            ResultNode resultNode = new ResultNode(this, result);
            treeBuilder.AddNode(resultNode);
          }
        }

        countSearchResults++;
      }

      return countSearchResults;
    }

    //---------------------------------------------------------

    private bool IsRefreshablePane()
    {
      // Returns false as soon as any target element lives inside a code block. The refresh button
      // is disabled in that case.
      foreach (SciElement element in resultSet.Parameters.Elements)
      {
        if (element.ContainingScope is SciCodeBlock)
        {
          // temporarily local variable is restered element for refactoring
          return false;
        }
      }
      return true;
    }

    //---------------------------------------------------------

    private ToolBar CreateToolbar()
    {
      ToolBar toolBar = new ToolBar();

      toolBar.Dock = DockStyle.Left;
      toolBar.Appearance = ToolBarAppearance.Flat;
      toolBar.Width = 0; // to hide the border area before the toolbar

      // Each image is appended right before its button takes Count - 1 as ImageIndex, so adding
      // images and buttons must stay in this order.
      toolBar.ImageList = new ImageList();

      ToolBarButton refreshButton = new ToolBarButton();
      refreshButton.Style = ToolBarButtonStyle.PushButton;
      toolBar.ImageList.Images.Add(RefactoringImages.Instance.getImage("sfu.Refresh.ico"));
      refreshButton.ImageIndex = toolBar.ImageList.Images.Count - 1;
      refreshButton.ToolTipText = I18n.getInstance().loadString("sfu.tooltip.refresh");
      // A disabled refresh button has no Tag, so the shared click handler finds no ButtonAction
      // and does nothing for it.
      if (IsRefreshablePane())
      {
        refreshButton.Tag = new Util.ButtonAction(new Util.ButtonAction.DoDelegate(this.ActionRefresh));
        refreshButton.Enabled = true;
      }
      else
      {
        // refreshing is not easy possible, because of localvars as target elements
        refreshButton.Tag = null;
        refreshButton.Enabled = false;
      }

      toolBar.Buttons.Add(refreshButton);

      ToolBarButton expandAllButton = new ToolBarButton();
      expandAllButton.Style = ToolBarButtonStyle.PushButton;
      toolBar.ImageList.Images.Add(RefactoringImages.Instance.getImage("sfu.ExpandAll.ico"));
      expandAllButton.ImageIndex = toolBar.ImageList.Images.Count - 1;
      expandAllButton.ToolTipText = I18n.getInstance().loadString("sfu.tooltip.expandAll");
      expandAllButton.Tag = new Util.ButtonAction(new Util.ButtonAction.DoDelegate(this.ActionExpandAll));
      toolBar.Buttons.Add(expandAllButton);

      ToolBarButton collapseAllButton = new ToolBarButton();
      collapseAllButton.Style = ToolBarButtonStyle.PushButton;
      toolBar.ImageList.Images.Add(RefactoringImages.Instance.getImage("sfu.CollapseAll.ico"));
      collapseAllButton.ImageIndex = toolBar.ImageList.Images.Count - 1;
      collapseAllButton.ToolTipText = I18n.getInstance().loadString("sfu.tooltip.collapseAll");
      collapseAllButton.Tag = new Util.ButtonAction(new Util.ButtonAction.DoDelegate(this.ActionCollapseAll));
      toolBar.Buttons.Add(collapseAllButton);

      // Clicks are handled through each button's Tag, which holds its ButtonAction.
      Util.ButtonAction.addClickHandler(toolBar);

      return toolBar;
    }

    //---------------------------------------------------------

    private AbstractTreeBuilder createTreeBuilder()
    {
      TreeNode root = new TreeNode();
      // Each builder root starts with the pane title as its text; FillTree replaces it with a
      // count label.
      root.Text = Title;
      root.ImageIndex = root.SelectedImageIndex = imageIndexSfu;

      return new FileTreeBuilder(this, root);
    }

    //---------------------------------------------------------

    private void makeImageList()
    {
      this.tree.ImageList = new ImageList();

      // The shared refactoring images are copied first at their original indices. An index into
      // the shared list, such as the one TargetNode gets, therefore points at the same image here.
      // The pane's own three images are appended after them.
      foreach (Image image in Together.Refactoring.Platform.UI.RefactoringImages.Instance.ImageList.Images)
      {
        this.tree.ImageList.Images.Add(image);
      }

      imageIndexDot = addImage("sfu.found_item.ico");
      imageIndexSfu = addImage("sfu.FindUsages.ico");
      imageIndexFile = addImage(PreviewImages.Instance.PreviewFile);
    }

    //---------------------------------------------------------

    private int addImage(string name)
    {
      return addImage(Together.Refactoring.Platform.UI.RefactoringImages.Instance.getImage(name));
    }

    //---------------------------------------------------------

    private int addImage(Image image)
    {
      // Returns the index of the image just appended, which is the last position in the list.
      this.tree.ImageList.Images.Add(image);
      return this.tree.ImageList.Images.Count - 1;
    }

    //---------------------------------------------------------

    private void ActionRefresh()
    {
      // Source is synchronized before the search so that the model reflects the editor contents.
      SciModelAccess.Model.SynchronizeSource();
      ProgressIndicator progressIndicator = UiFactoryAccess.Factory.createProgressIndicator("Searching");
      SfuResultSet rs = SfuEngine.getInstance().search(resultSet.Parameters, progressIndicator);
      // On cancel the old result set and the tree stay as they were. Otherwise the builders are
      // cleared and FillTree gives them the parameter list again before refilling them.
      if (!rs.Cancelled)
      {
        this.resultSet = rs;
        this.usagesTreeBuilder.Clear();
        this.ovrTreeBuilder.Clear();
        this.drvTreeBuilder.Clear();

        this.tree.BeginUpdate();
        FillTree();
        this.tree.EndUpdate();
        MemoryUtils.CollectUnusedMemory(false);
      }
    }

    //---------------------------------------------------------

    private void ActionExpandAll()
    {
      this.tree.ExpandAll();
    }

    //---------------------------------------------------------

    private void ActionCollapseAll()
    {
      this.tree.CollapseAll();
    }

    //---------------------------------------------------------

    private void tree_NodeMouseDoubleClick(object sender,
    System.Windows.Forms.TreeNodeMouseClickEventArgs e)
    {
      TreeNode node = e.Node;
      if (null == node)
        return;
      // Each branch sets the file, the offsets and a timestamp for the node's Tag. A timestamp of
      // -1 skips the staleness check below. A null file, from an unknown Tag, a deleted element or
      // a namespace without declarations, opens nothing.
      Object tag = node.Tag;
      SciFile file = null;
      int start = 0, end = 0;
      long timeStamp = 0;
      // The SfuResult, namespace and using-directive branches are tested before the general
      // SciElement branch, so those tags take their own route even if they are also elements.
      if (tag is SfuResult)
      {
        SfuResult result = (SfuResult)tag;
        file = result.File;
        start = result.Positions.StartOffset;
        end = result.Positions.EndOffset;
        timeStamp = result.TimeStamp;
      }
      else if (tag is SciNamespace)
      {
        SciNamespace ns = tag as SciNamespace;
        try
        {
          // Only the first declaration of the namespace is used; any exception while enumerating
          // is ignored and leaves file null.
          foreach (SciNamespaceDeclaration nsd in ns.NamespaceDeclarations)
          {
            file = nsd.ContainingFile;
            end = start = nsd.Positions.StartOffset;
            timeStamp = -1;
            break;
          }
        }
        catch
        {/* do not care */}
      }
      else if (tag is SciUsesDirective)
      {
        SciUsesDirective ud = tag as SciUsesDirective;
        file = ud.ContainingFile;
        end = start = ud.Positions.StartOffset;
        timeStamp = -1;
      }
      else if (tag is SciClassPart)
      {				
        // The model is synchronized before IsDeleted is checked, so an element removed in the
        // editor is not opened.
        SciModelAccess.Model.SynchronizeSource();
        SciClassPart part = (SciClassPart)tag;
        if (!part.IsDeleted)
        {
          file = part.ContainingFile;
          start = end = part.Positions.StartOffset;
        } 
				timeStamp = -1;
      }
      else if (tag is SciElement)
      {
        SciModelAccess.Model.SynchronizeSource();
        SciElement element = (SciElement)tag;
        if (!element.Deleted)
        {
          file = element.ContainingFile;
          start = end = element.Positions.StartOffset;
        }
					timeStamp = -1;
      }
			
      if (null != file)
      {
        try
        {
          // A search result is opened directly only if its file's timestamp still equals the one
          // recorded by the search. Otherwise a warning is shown, and the file is opened only if
          // ShowProblems returns true.
          if (-1 == timeStamp || file.TimeStamp == timeStamp)
          {
            Open(file, start, end);
          }
          else
          {
            com.elrevia.refactoring.service.ProblemList problems = new com.elrevia.refactoring.service.ProblemList();
            problems.add(
					new com.elrevia.refactoring.service.Problem(
						         com.elrevia.refactoring.service.Problem.Severity.WARNING,
						         I18n.getInstance().loadString("sfu.file.changed.brief"),
						         I18n.getInstance().loadString("sfu.file.changed.full", file.Name)));
            if (Elrevia.Together.Refactoring.Plugins.UI.Util.ProblemDialog.ShowProblems(problems, null, false))
            {
              Open(file, start, end);
            }
          }
        } 
        catch (Exception problem)
        {
          Logger.getLogger().severe(new Exception("tree_NodeMouseDoubleClick", problem));
        }
      }
    }

    //---------------------------------------------------------

    private void tree_ControlCreated(object sender, EventArgs e)
    {
      this.controlCreated = true;
      PrepareTreePresentation();
    }

    //---------------------------------------------------------

    private void PrepareTreePresentation()
    {
      // Called both from FillTree and from the ControlCreated handler, so it takes effect at
      // whichever of the two happens later. Everything is expanded first, then each builder root
      // is adjusted by PrepareRootNode, while the target node stays fully expanded.
      if ((null == this.tree) || !this.controlCreated)
        return;

      this.tree.ExpandAll();
      if (null != this.usagesTreeBuilder)
        PrepareRootNode(this.usagesTreeBuilder.Root);
      if (null != this.ovrTreeBuilder)
        PrepareRootNode(this.ovrTreeBuilder.Root);
      if (null != this.drvTreeBuilder)
        PrepareRootNode(this.drvTreeBuilder.Root);
    }

    //---------------------------------------------------------

    private void Open(SciFile file, int start, int end)
    {
      Util.SfuUtil.Open(file, start, end);
    }

    //---------------------------------------------------------

    public override System.Windows.Forms.Control Content
    {
      get
      {
        if (null == this.tree)
        {
          // The tree is assigned before the builders are created. FileTreeBuilder's constructor
          // reads Content.Font, and this assignment keeps that call from entering this block
          // again.
          this.tree = new SfuTreeView();
          this.tree.Dock = DockStyle.Fill;
          this.tree.NodeMouseDoubleClick +=
          new TreeNodeMouseClickEventHandler(
          this.tree_NodeMouseDoubleClick);
          this.tree.ControlCreated += new EventHandler(this.tree_ControlCreated);

          makeImageList();

          usagesTreeBuilder = createTreeBuilder();
          ovrTreeBuilder = createTreeBuilder();
          drvTreeBuilder = createTreeBuilder();

          this.tree.BeginUpdate();
          FillTree();
          this.tree.EndUpdate();
        }

        return this.tree;
      }
    }

    //---------------------------------------------------------

    public override string ToolTip
    {
      get
      {
        return null;
      }
    }

    //---------------------------------------------------------

    public override System.Windows.Forms.ToolBar ToolBar
    {
      get
      {
        // Created on first access only. Whether refresh is enabled is decided once here, from the
        // parameters at that time.
        if (null == this.toolbar)
        {
          this.toolbar = this.CreateToolbar();
          this.checkState();
        }
        return this.toolbar;
      }
    }

    //---------------------------------------------------------

    public override void OnClose()
    {
      // The tree, the result set and all three builders are disposed or cleared, so no other
      // member may be used afterwards.
      base.OnClose();
      tree.Nodes.Clear();
      tree.Dispose();

      resultSet.Clear();
      resultSet = null;

      this.usagesTreeBuilder.Dispose();
      this.usagesTreeBuilder = null;
      this.ovrTreeBuilder.Dispose();
      this.ovrTreeBuilder = null;
      this.drvTreeBuilder.Dispose();
      this.drvTreeBuilder = null;

      MemoryUtils.CollectUnusedMemory(false);
    }

    //---------------------------------------------------------	

    protected override SciProject SciProject
    {
      get
      {
        // Uses the project of the first parameter element. The result is null when there are no
        // elements, when that project is null, or when it is of MODEL kind.
        IEnumerable paramElements = resultSet.Parameters.Elements;
        if (null != paramElements)
        {
          IEnumerator enumer = paramElements.GetEnumerator();
          if (enumer.MoveNext())
          {
            SciElement firstElement = (SciElement)enumer.Current;
            SciProject proj = firstElement.Project;
            if ((null != proj)
            && (proj.Kind != SciProjectKind.MODEL))
            {
              return proj;
            }
          }
        }
        return null;
      }
    }

    //---------------------------------------------------------

    protected override string IdPrefix
    {
      get
      {
        // The runtime type's full name is used as the id prefix, so a subclass would get a
        // different prefix.
        return this.GetType().FullName;
      }
    }

    //---------------------------------------------------------

    protected override Elrevia.Together.OpenAPI3.IDECore.MessagePane.IMessagePaneType PaneType
    {
      get
      {
        return SfuPaneType.Instance;
      }
    }

    #region Private classes

    //*********************************************************

    internal class SfuTreeView : System.Windows.Forms.TreeView
    {
      #region WM constants
      /// <summary>
      /// This is the Windows message for a left-button double-click.
      /// </summary>
      const int WM_LBUTTONDBLCLK = 0x203;
      #endregion

      #region Fields
      EventHandler controlCreated;

      #endregion

      /// <summary>
      /// Only the left double-click message skips the native default processing; every other
      /// message passes through unchanged.
      /// </summary>
      protected override void DefWndProc(ref Message msg)
      {
        if (msg.Msg != WM_LBUTTONDBLCLK)
          base.DefWndProc(ref msg);
      }

      /// <summary>
      /// Raises ControlCreated after the base creation logic, so handlers run with the control
      /// already created.
      /// </summary>
      protected override void OnCreateControl()
      {
        base.OnCreateControl();
        if (this.controlCreated != null)
          this.controlCreated(this, EventArgs.Empty);
      }

      public event EventHandler ControlCreated
      {
        add
        {
          this.controlCreated += value;
        }
        remove
        {
          this.controlCreated -= value;
        }
      }
    }

    //*********************************************************

    private class FileTreeBuilder : AbstractTreeBuilder
    {

      #region Fields
      private SfuPane pane;
      private Font sectionFont;
      private IList<SciElement> paramElements;
      #endregion

      #region Constructors

      //---------------------------------------------------------

      public FileTreeBuilder(SfuPane sfuPane, TreeNode root)
        : base(root)
      {
        this.pane = sfuPane;
        // Reads the pane's Content, which must already return the tree at this point; see the
        // Content getter.
        this.sectionFont = new Font(sfuPane.Content.Font, FontStyle.Bold);
      }

      //---------------------------------------------------------

      #endregion

      //---------------------------------------------------------

      public override void Dispose()
      {
        // paramElements is the list that FillTree handed to all three builders. Clearing it here
        // therefore empties it for the other builders too.
        this.pane = null;
        if (this.paramElements != null)
        {
          this.paramElements.Clear();
          this.paramElements = null;
        }
        base.Dispose();
      }

      //---------------------------------------------------------

      public override void Clear()
      {
        // Only drops the reference; the list itself is kept. SetParamElements must be called again
        // before any method that reads paramElements.
        this.paramElements = null;
        base.Clear();
      }

      //---------------------------------------------------------

      public void SetParamElements(IList<SciElement> elements)
      {
        this.paramElements = elements;
      }

      //---------------------------------------------------------

      protected SfuPane Pane
      {
        get
        {
          return pane;
        }
      }

      //---------------------------------------------------------

      protected bool IsElementFromParams(SfuResult result)
      {
        SciElement refElement = result.ReferencedElement;
        // Matches by List.Contains, that is by element equality; a result without a referenced
        // element is never a match.
        return null != refElement && paramElements.Contains(refElement);
      }

      //---------------------------------------------------------

      protected override string GetParentKey(TreeNode node)
      {
        // Chooses the group node for a result. This is a DERIVED result's element name when that
        // element is not a search target. For an OVERRIDEN result it is the file key if the
        // element is a target, or else the qualified name of the element's containing class.
        // Everything else, including elements from MODEL projects, is grouped by file. When there
        // is no file key, FakeNodeKey is used.
        SfuResult result = (SfuResult)node.Tag;
        if (null == result)
          return null;

        SciElement re = result.ReferencedElement;
        if ((null != re) && (re.Project.Kind != SciProjectKind.MODEL))
        {
          string key = null;
          if (result.Kind == ResultKind.DERIVED)
          {
            // do we have a derived class?
            // this will catch interface and class derivation cases!
            if (!paramElements.Contains(re))
            {
              key = re.QualifiedName;
              return key;
            }
          }
          else if (result.Kind == ResultKind.OVERRIDEN)
          {
            if (paramElements.Contains(re))
            {
              key = GetFileBasedKey(result);
              return key;
            }
            else
            {
              key = ((SciMember)re).ContainingClass.QualifiedName;
              return key;
            }
          }
        }

        // in all other cases is a file based view
        string file = GetFileBasedKey(result);
        if (null != file)
          return file;

        return FakeNodeKey;
      }

      //---------------------------------------------------------

      protected override object GetPossibleParentKey(TreeNode node)
      {
        // A DERIVED result is keyed by the qualified name of the class that its class part belongs
        // to. An OVERRIDEN result is keyed by its member's containing class. Both fall back to the
        // file key when that class is null.
        SfuResult result = (SfuResult)node.Tag;
        if (null == result)
          return null;
        if (result.Kind == ResultKind.DERIVED)
        {
          SciClassPart cp = (SciClassPart)result.SciObject;
          SciClass dc = cp.CorrespondingClass;
          if (null != dc)
          {
            string key = dc.QualifiedName;
            return key;
          }
        }
        else if (result.Kind == ResultKind.OVERRIDEN)
        {
          SciElement egc = ((SciMember)result.SciObject).ContainingClass;
          if (null != egc)
          {
            string key = egc.QualifiedName;
            return key;
          }
        }

        return GetFileBasedKey(result);
      }

      //---------------------------------------------------------

      protected override TreeNode CreateParent(string key)
      {
        TreeNode parent = new TreeNode(key);
        // Group nodes get the file icon and the bold section font, and are expanded when created.
        parent.ImageIndex = parent.SelectedImageIndex = Pane.imageIndexFile;
        parent.NodeFont = sectionFont;
        parent.ExpandAll();
        return parent;
      }

      //---------------------------------------------------------

      protected bool IsFromParameterElements(SciElement elem)
      {
        // Unlike IsElementFromParams, this compares qualified names, so a distinct object with the
        // same name also matches. An element with a null or empty name never does.
        string key = elem.QualifiedName;
        if (string.IsNullOrEmpty(key))
          return false;

        foreach (SciElement element in paramElements)
        {
          if (key.Equals(element.QualifiedName))
          {
            return true;
          }
        }
        return false;
      }
    }

    //*********************************************************

    private class BaseNode : TreeNode
    {

      #region Fields
      private SfuPane pane;
      #endregion

      #region Constructors

      //---------------------------------------------------------

      public BaseNode(SfuPane pane)
        : base()
      {
        this.pane = pane;
      }

      //---------------------------------------------------------

      #endregion

      //---------------------------------------------------------

      protected SfuPane Pane
      {
        get
        {
          return this.pane;
        }
      }
    }

    //*********************************************************

    private class ResultNode : BaseNode
    {

      #region Constructors

      //---------------------------------------------------------

      public ResultNode(SfuPane pane, SfuResult result)
        : base(pane)
      {
        this.Text = result.Text;
        // The result is stored as Tag; both the double-click handler and GetParentKey read it back
        // from there.
        this.Tag = result;
        this.ImageIndex = this.SelectedImageIndex = Pane.imageIndexDot;
      }

      #endregion
    }

    //*********************************************************

    private class TargetNode : BaseNode
    {
      #region Constructors

      //---------------------------------------------------------

      public TargetNode(SfuPane pane, SciElement element)
        : base(pane)
      {
        this.Tag = element;
        this.Text = Elrevia.Together.Refactoring.Manager.Util.SfuUtil.buildTextForElement(element);
        // The image index comes from the shared image list, which makeImageList copied into the
        // tree at the same positions.
        this.ImageIndex = this.SelectedImageIndex =
          Elrevia.Together.Refactoring.Platform.UI.RefactoringImages.Instance.getElementImageIndex(element);
      }

      //---------------------------------------------------------

      public TargetNode(SfuPane pane, SciClassPart part)
        : base(pane)
      {
        this.Tag = part;
        this.Text = Elrevia.Together.Refactoring.Manager.Util.SfuUtil.buildTextForClassPart(part);
        // Uses the icon of the class that the part belongs to.
        this.ImageIndex = this.SelectedImageIndex =
          Elrevia.Together.Refactoring.Platform.UI.RefactoringImages.Instance.getElementImageIndex(part.CorrespondingClass);
      }

      #endregion
    }
    #endregion

  }
}
