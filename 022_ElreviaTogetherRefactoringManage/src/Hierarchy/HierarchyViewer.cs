/*
 * Shows a class's inheritance hierarchy as a tree in an IDE message pane and lets the user switch
 * between ancestors and descendants. show gets a searcher for the invocation context, starts in
 * ancestors mode when the target is an interface, and registers the pane. The pane manager then
 * reads Title, ToolBar and Content, which build the toolbar and tree on first use. The toggle
 * buttons call changeMode, which rebuilds the tree and re-syncs the buttons. Double-clicking a
 * node selects that class in the editor.
 */
using System;
using System.Windows.Forms;

using com.elrevia.refactoring.service;
using com.elrevia.refactoring.service.inheritance;

using Elrevia.SCI;
using Elrevia.Together.InternalAPI.IDEInterop;
using Elrevia.Together.OpenAPI3.IDECore.MessagePane;
using Elrevia.Together.Refactoring.Platform.UI;
using Elrevia.Together.Refactoring.Manager.Util;


namespace Elrevia.Together.Refactoring.Manager.Hierarchy
{
	class HierarchyViewer : MessagePaneBase
	{
		private com.elrevia.refactoring.api.RefactoringInvocationContext context;
		/// <summary>
		/// Assigned in show and used for both the ancestors and descendants trees; Title and
		/// fillTree dereference it.
		/// </summary>
		private InheritanceSearcher							searcher;
		
		private ToolBar										toolbar;
		private TreeView				            		tree;
		/// <summary>
		/// Starts as Descendants and changes only in show or through changeMode; fillTree and
		/// checkState both read it.
		/// </summary>
		private Mode										mode;
		private ToolBarButton								btnDesc;
		private ToolBarButton								btnAnc;

		/// <summary>
		/// Loaded once per viewer and shown in place of the name of a class marked Deleted.
		/// </summary>
		private String										deletedText = 
		com.elrevia.refactoring.service.I18n.getInstance().loadString("deleted.text");

		public HierarchyViewer(com.elrevia.refactoring.api.RefactoringInvocationContext context)
		{
			this.context = context;
			mode		= Mode.Descendants;
		}

		public void show()
		{
			try
			{
				searcher = InheritanceSearcherManager.Instance.getDescendantsSearcher(context);
				// For an interface the initial mode is Ancestors; every other kind keeps
				// Descendants.
				if (searcher.TargetClass.Kind==SciElementKind.SCI_INTERFACE) mode=Mode.Ancestors;
				// Registered only after searcher is set, because Title and Content read it; if the
				// searcher lookup throws, no pane is added.
				MessagePaneManager.Instance.AddPane(this,PaneType);
			}
			catch (com.elrevia.refactoring.service.RefactoringException ex) 
			{
				// Refactoring failures are reported to the user, while any other exception is only
				// logged.
				com.elrevia.refactoring.service.ui.UiUtils.messageBox(ex.Message, 
					com.elrevia.refactoring.service.I18n.getInstance().loadString("hierarchy.err.title") , 
					com.elrevia.refactoring.service.ui.MBType.ERROR ); 
			}
			catch (Exception ex)
			{
				com.elrevia.refactoring.api.Logger.getLogger().severe(new Exception("show",ex));
			}
		}

		#region implementation of MessagePaneBase
		
		//*** IMessagePane Properties ********************************************************
		/// <summary>Pane title</summary>
		public override String Title
		{
			// Goes through getName, so a deleted target class shows the deleted text instead of
			// its name.
			get { return "Hierarchy for " + getName(searcher.TargetClass); }
		}

		///<summary>ToolBar</summary>
		public override ToolBar ToolBar {
			get{
				// Built once and cached, so repeated reads return the same toolbar and buttons.
				if (toolbar==null) {
					toolbar=this.CreateToolbar();
					checkState();
				}
				return toolbar;
			}
		}
		/// <summary>Control that holds pane content</summary>
		/// <returns>Control</returns>
		public override Control Content
		{
			get {
				// The tree is created on first read; fillTree and changeMode dereference tree, so
				// they depend on this getter having run.
				if (tree==null) {
					tree = new TreeView();
					tree.Dock = DockStyle.Fill;
					tree.ImageList = RefactoringImages.Instance.ImageList;
					tree.DoubleClick += new EventHandler(tree_DoubleClick);
					fillTree();
					tree.ExpandAll();
				}
				return tree;
			}
		}
		/// <summary>Close pane</summary>
		public override void OnClose()
		{
			// The base implementation unsubscribes from project notifications.
			base.OnClose();
		}
		
		/// <summary>Pane ToolTip</summary>
		public override String ToolTip
		{
			get { return null; }
		}

		#endregion

		#region private methods 

		/// <summary>
		/// Clears the tree, then adds at most one root SciNode, built from the searcher's tree for
		/// the current mode. A null root leaves the tree empty. Only RefactoringException is caught
		/// and reported.
		/// </summary>
		private void fillTree()
		{
			try
			{
				tree.Nodes.Clear();
				if (mode==Mode.Descendants)
				{
					InheritanceNode node = searcher.getDescendantsTree(searcher.TargetClass);
					if (node!=null)
						tree.Nodes.Add(new SciNode(node));
				}
				else if (mode==Mode.Ancestors) 
				{
					InheritanceNode node = searcher.getAncestorsTree (searcher.TargetClass);
					if (node!=null)
						tree.Nodes.Add(new SciNode(node));
				}

			}//try
			catch (com.elrevia.refactoring.service.RefactoringException ex) 
			{
				com.elrevia.refactoring.service.ui.UiUtils.messageBox(ex.Message, 
					com.elrevia.refactoring.service.I18n.getInstance().loadString("hierarchy.err.cant.show.hier") , 
					com.elrevia.refactoring.service.ui.MBType.ERROR ); 
			}
		}

		private String getName(SciClass cls)
		{
			if (!cls.Deleted)
				return cls.Name;
			else
				return deletedText;
		}

		private String getQualifiedName(SciClass cls)
		{
			if (!cls.Deleted)
				return cls.QualifiedName;
			else
				return deletedText;
		}

		/// <summary>
		/// Each icon is appended to a fresh ImageList and the button takes the last index, so
		/// btnAnc gets 0 and btnDesc gets 1. The ButtonAction kept in each Tag holds the mode
		/// setter and checkState, and addClickHandler wires the toolbar's clicks to them.
		/// </summary>
		private ToolBar CreateToolbar()
		{
			ToolBar toolbar = new ToolBar();
			toolbar.Dock	= DockStyle.Left;
			toolbar.Appearance = ToolBarAppearance.Flat;
			toolbar.Width = 0;
			toolbar.ImageList   = new ImageList();

			btnAnc						= new ToolBarButton();
			toolbar.Buttons.Add(btnAnc);
			toolbar.ImageList.Images.Add(RefactoringImages.Instance.getImage("Hierarchy_Anc.ico"));
			btnAnc.ImageIndex = toolbar.ImageList.Images.Count-1;
			btnAnc.ToolTipText = com.elrevia.refactoring.service.I18n.getInstance().loadString("hierarchy.tooltip.show.ancestors");
			btnAnc.Style = ToolBarButtonStyle.ToggleButton;
			btnAnc.Tag = new ButtonAction(new ButtonAction.DoDelegate(setAncestorsMode), null, new ButtonAction.UpdateDelegate(checkState));
			
			btnDesc						= new ToolBarButton();
			toolbar.Buttons.Add(btnDesc);
			toolbar.ImageList.Images.Add(RefactoringImages.Instance.getImage("Hierarchy_Desc.ico"));
			btnDesc.ImageIndex = toolbar.ImageList.Images.Count-1;
			btnDesc.ToolTipText = com.elrevia.refactoring.service.I18n.getInstance().loadString("hierarchy.tooltip.show.descendants");
			btnDesc.Style		= ToolBarButtonStyle.ToggleButton;
			btnDesc.Tag = new ButtonAction(new ButtonAction.DoDelegate(setDescendantsMode), null, new ButtonAction.UpdateDelegate(checkState));
			
			ButtonAction.addClickHandler(toolbar);

			// Runs only after both buttons exist, because checkState dereferences btnDesc and
			// btnAnc.
			checkState();
			return toolbar;
		}

		private void setAncestorsMode()
		{
			changeMode(Mode.Ancestors);
		}

		private void setDescendantsMode()
		{
			changeMode(Mode.Descendants);
		}

		private void changeMode(Mode mode)
		{
			// Choosing the mode already shown does nothing, so the tree is rebuilt only on a real
			// switch.
			if (this.mode!=mode)
			{
				this.mode=mode;
				fillTree();
				tree.ExpandAll();
				checkState();
			}
		}

		/// <summary>
		/// Keeps exactly one toggle pushed, the one that matches the current mode.
		/// </summary>
		private void checkState()
		{
			btnDesc.Pushed=mode==Mode.Descendants;
			btnAnc.Pushed=mode==Mode.Ancestors;
			
		}

		protected override SciProject SciProject
		{
			get
			{
				// Uses the first selected object's project, or null when there are none; with
				// null, the base class never matches a closed entity by name.
				return context.SciObjects!=null && context.SciObjects.Length>0?context.SciObjects[0].Project:null;
			}
		}

		/// <summary>
		/// The base class appends a per-instance number to this to form the notification listener
		/// Id.
		/// </summary>
		protected override string IdPrefix { get { return this.GetType().FullName; } }

		protected override IMessagePaneType PaneType
		{
			get { return HierarchyPaneType.Instance; }
		}

		#endregion

		enum Mode 
		{
			Ancestors,
			Descendants
		}

		#region ------------ event handlers ------------
			
		void tree_DoubleClick(object sender, EventArgs e)
		{
			if (tree.SelectedNode==null)
				return;
			SciClass cls = tree.SelectedNode.Tag as SciClass;
			try
			{
				// Deleted and IsDeleted are both checked, and either one leads to the error box
				// instead of navigation.
				if (cls!=null && !cls.Deleted && !cls.IsDeleted)
				{
					SciTextPositions pos = cls.Positions;
					int start = pos.StartOffset;
					// Passing the same offset as start and end puts the selection at the start of
					// the class.
					IdeService.Instance.SelectElement(cls, start, start);
				}
				else
				{
					System.Windows.Forms.MessageBox.Show( 
						null,
						com.elrevia.refactoring.service.I18n.getInstance().loadString("err.deleted.message"),
						com.elrevia.refactoring.service.I18n.getInstance().loadString("err.deleted.title"),
						System.Windows.Forms.MessageBoxButtons.OK, 
						System.Windows.Forms.MessageBoxIcon.Error);
				}
			}
			catch (Exception ex)
			{
				com.elrevia.refactoring.api.Logger.getLogger().severe(new Exception("tree_DoubleClick",ex));
			}
		}

		#endregion ------------ event handlers ------------

//--- SciNode ----------------------------------------------------------------

		private class SciNode : TreeNode
		{
				
			#region ------------ private fields ------------

			private String				name;
			private String				qname;
			#endregion ------------ private fields ------------

			public SciNode(InheritanceNode inhNode)
			{
				// The class goes into Tag so tree_DoubleClick can read it back. Children are added
				// recursively, so the whole subtree is built when the root is constructed.
				SciClass cls = inhNode.SciClass;

				name = cls.Name;
				qname = cls.QualifiedName;

				Text = name;
				Tag  = cls;
				// Using the same index for both states keeps the icon unchanged when the node is
				// selected.
				ImageIndex = SelectedImageIndex = 
					RefactoringImages.Instance.getElementImageIndex(cls);
				
				foreach (InheritanceNode node in inhNode.ChildNodes)
				{
					Nodes.Add(new SciNode(node));
				}
			}
		}
	}
}
