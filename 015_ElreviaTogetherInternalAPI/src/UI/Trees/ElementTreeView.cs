/*
 * Shows model elements as a multi-select WinForms tree whose nodes an ElementTreeModel builds and
 * fills. The constructor binds that model to this view, seeds the image list with two default
 * icons and, unless told not to, applies solution options. Rebuild and node expansion both run
 * their work as batches in a model transaction, and each batch ends with Resort so that nodes
 * flagged through MarkForResort get their children reordered. TreeSelection tracks selected nodes,
 * and changes reach listeners through FireSelectionChanged. UpdateStart and UpdateFinish are
 * reference-counted and must be called in pairs.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.InternalAPI.Diagnostics;

using Elrevia.Together.OpenAPI3.Config;
using Elrevia.Together.OpenAPI3.Resources;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils.Batch;
using Elrevia.Together.OpenAPI3.IDECore.Progress;
using Elrevia.Together.OpenAPI3.IDECore;
using Elrevia.Together.OpenAPI3.ModelView;

namespace Elrevia.Together.InternalAPI.UI.Trees
{
	public class ElementTreeView : TreeViewMS, Elrevia.Together.OpenAPI3.ModelView.IModelElementTree, Elrevia.Together.OpenAPI3.ModelView.IModelTree
	{
		private SelectionEventHandler SelectionChangedEvent;
		private ElementDoubleClickHandler ElementDoubleClickedEvent;

#region Fields

		bool myIsDiagramContentShown;
		bool myIsLinksShown;
		ModelViewType myViewType;		

		ElementTreeModel myTreeModel;
		TreeSelection mySelection;

		/// <summary>
		/// Nesting depth of UpdateStart calls; painting is suspended while it is above zero.
		/// </summary>
		int myLocks = 0;

		/// <summary>
		/// GetImageIndex keys entries by ResourceId string, while loadDefaultImage keys them by the
		/// Bitmap object itself.
		/// </summary>
		private Hashtable myImages = new Hashtable();// there are chars as keys and image indexes as values

		private IComparer mySortComparer;
		private ModelViewSortType mySortType = ModelViewSortType.Invisible;
		/// <summary>
		/// Nodes whose direct children Resort will reorder.
		/// </summary>
		private Hashset myToResort = new Hashset();
		/// <summary>
		/// Set when MarkForResort receives null, meaning the top-level Nodes collection needs
		/// reordering.
		/// </summary>
		private bool myNeedResortRoots = false;

#endregion
	
#region Constructors

		public ElementTreeView() : this(null) { } 

		public ElementTreeView(ElementTreeModel treeModel) : this(treeModel, false) {}

		public ElementTreeView(ElementTreeModel treeModel, bool skipOptionsLoading)
		{
			if(treeModel != null)
			{
				myTreeModel = treeModel;
				// Points the supplied model back at this view so it builds nodes into this
				// control.
				treeModel.Tree = this;
			}
			else 
			{
				myTreeModel = new ElementTreeModel(this);
			}

			mySelection = new TreeSelection(this);
			
			// The image list must exist before loadDefaultImage adds the two default icons to it.
			ImageList = new ImageList();                    				
			// Routes the public event to the virtual hook, so derived classes see every
			// FireSelectionChanged call.
			SelectionChanged += new SelectionEventHandler(OnSelectionChanged);

			SetStyle(ControlStyles.DoubleBuffer, true);
			//control will not flicker when its contents are redrawn.
			
			loadDefaultImage();
			
			// When options are skipped, SortType stays Invisible with no comparer, so Resort
			// reorders nothing.
			if(!skipOptionsLoading)
			{
				LoadOptions();
			}
		}

#endregion

#region IModelElementTree interface members, properties, events

		public IModelTreeSelection Selection
		{
			get { return mySelection; }
		}

		public ITreeModel TreeModel
		{
			get { return myTreeModel; }
		}

		public bool ShowDiagramContent
		{
			get	{ return myIsDiagramContentShown; }
			set	{ myIsDiagramContentShown = value; }
		}

		public bool ShowLinks
		{
			get	{ return myIsLinksShown; }
			set	{ myIsLinksShown = value; }
		}

		public ModelViewSortType SortType
		{
			get	{ return mySortType; }
			set 
			{ 
				mySortType = value;
				// A value matching none of the three cases keeps whatever comparer was set before.
				switch (mySortType)
				{
					case Elrevia.Together.OpenAPI3.Config.ModelViewSortType.Invisible:
						mySortComparer = null;
						break;
					case Elrevia.Together.OpenAPI3.Config.ModelViewSortType.Name:
						mySortComparer = new NameComparer();
						break;
					case Elrevia.Together.OpenAPI3.Config.ModelViewSortType.MetaClass:
						mySortComparer = new MetaclassComparer();
						break;
				}
			}
		}

		public ModelViewType ViewType
		{
			get	{ return myViewType; }
			set { myViewType = value; }
		}

		public virtual void Rebuild()
		{
			// The batch runs inside a model transaction and receives no data.
			Model.getTransactionHelper().ExecuteBatchProcess(true, new ModelBatch(batchBuildTree), null);
		}

		public virtual void Clear()
		{
			// Removes the control's nodes first, then resets the selection and model roots before
			// rebuilding from scratch.
			base.Clear();
			Selection.ClearSelection();
			ElementTreeModel.ClearRoots();
			ElementTreeModel.BuildTree();
		}

		/// <summary>
		/// Selection has been changed in the tree.
		/// </summary>
		public event SelectionEventHandler SelectionChanged
		{
			add { SelectionChangedEvent = (SelectionEventHandler) System.Delegate.Combine(SelectionChangedEvent, value); }
			remove { SelectionChangedEvent = (SelectionEventHandler) System.Delegate.Remove(SelectionChangedEvent, value); }
		}

		/// <summary>
		/// An model element was double-clicked.
		/// </summary>
		public event ElementDoubleClickHandler ElementDoubleClicked
		{
			add { ElementDoubleClickedEvent = (ElementDoubleClickHandler) System.Delegate.Combine(ElementDoubleClickedEvent, value); }
			remove { ElementDoubleClickedEvent = (ElementDoubleClickHandler) System.Delegate.Remove(ElementDoubleClickedEvent, value); }
		}

#endregion

#region Overriden TreeViewMS handlers

		/// <summary>
		/// Process explore node.
		/// </summary>
		/// <param name="tvcea">Valuable argument of TreeViewCancelEvent.</param>
		protected override void OnBeforeExpand(TreeViewCancelEventArgs tvcea) 
		{
			try
			{
				base.OnBeforeExpand(tvcea);
				// Respects a cancellation made by the base class or its handlers.
				if(tvcea.Cancel)
				{
					return;
				}

				ModelTreeNode node = tvcea.Node as ModelTreeNode;
				// Explored nodes already hold their children and just expand; only the first
				// expansion loads children from the model.
				if(node != null && !node.Explored)
				{
					Cursor =Cursors.WaitCursor;

					IIdeProgress indicator = IdeCoreAccess.IdeProgressIndicator.Start(false, 1, null,  0, true);
					indicator.Label = ResourcesAccess.ResManager.CoreResourceProvider().GetString("PI.Loading");
					
					// Painting is suspended during loading, and the finally block restores it, the
					// progress indicator and the cursor even when loading throws.
					UpdateStart();
					try
					{
						// The node is passed through as data[0] for batchExploreNode.
						Model.getTransactionHelper().ExecuteBatchProcess(new ModelBatch(batchExploreNode), node, false);
					}
					catch(Exception e)
					{
						DebugMonitor.TraceException(this, e);
					}
					finally
					{
						UpdateFinish();
						indicator.Stop();
						Cursor = Cursors.Default;
					}
				}
			}
			catch(Exception e)
			{
				DebugMonitor.TraceException(this, e);
			}
		}

		/// <summary>
		/// Fire event to notify about selection changing.
		/// </summary>
		/// <param name="e">Event info.</param>
		protected override void OnAfterSelect(TreeViewEventArgs e)
		{
			base.OnAfterSelect(e);
			try
			{
				// Hands the full multi-selection to TreeSelection rather than only e.Node.
				mySelection.SetSelection(SelectedNodes);
			}
			catch(Exception except)
			{
				DebugMonitor.TraceException(this, except);
			}
		}

		/// <summary>
		/// Process node double click.
		/// </summary>
		/// <param name="e">Event info.</param>
		protected override void OnNodeMouseDoubleClick(TreeNodeMouseClickEventArgs e)
		{
			try
			{
				base.OnNodeMouseDoubleClick(e);
				ModelTreeNode mtn = e.Node as ModelTreeNode;
				// Structural or placeholder nodes and right or middle double-clicks are ignored.
				if(mtn != null && mtn.Kind == NodeKind.RegularNode && e.Button == MouseButtons.Left)
				{
					if(ElementDoubleClickedEvent != null)
					{
						// Listeners receive the element's ID taken from its unique name, not the
						// node or element object.
						ElementDoubleClickedEvent(mtn.ModelElement.getUniqueName().getID());
					}
					// Handler for derived class
					ProcessMouseDoubleClick(mtn.ModelElement);
				}
			}
			catch(Exception except)
			{
				DebugMonitor.TraceException(this, except);
			}
		}

#endregion

#region More protected members

		protected Model Model
		{
			// Resolved from the singleton on every access, so batch handlers check it for null.
			get	{ return ModelAccess.getInstance(); }
		}

		protected virtual void ProcessMouseDoubleClick(Element element) {}

		protected virtual void OnSelectionChanged(IIdCollection deltaElemIds) {}

#endregion

#region Internal members

		internal void FireSelectionChanged(IIdCollection idCollection)
		{
			if(SelectionChangedEvent != null)
			{
				SelectionChangedEvent(idCollection);
			}
		}

		internal int GetImageIndex(IResourceData resData) 
		{
			int imageIndex = -1;

			if(resData != null)
			{
				// try to find image in ImageList
				string key = resData.ResourceId;
				Bitmap bm = resData.BitmapResource;
				// A cache miss returns null, which triggers adding the bitmap to the image list.
				object obj = myImages[key];
			
				if (obj == null) 
				{
					// Add new image to the list
					bm.MakeTransparent(Color.FromArgb(0,255,0));
					// Pure green (0,255,0) is treated as the transparent colour before the icon is
					// stored.
					ImageList.Images.Add(bm);

					// The new image is appended last; with both defaults loaded, the first new
					// icon gets index 2.
					imageIndex = ImageList.Images.Count - 1;
					myImages.Add(key, imageIndex);
				}
				else 
				{
					// get image index from Hashtable
					imageIndex = (int)obj;
				}
			}
			else
			{
				// A missing resource falls back to the first image loaded by loadDefaultImage.
				imageIndex = 0;// noicon16
			}

			return imageIndex;
		}

		protected virtual void LoadOptions()
		{
			try
			{
				StringCollection optionNames = new StringCollection();
				optionNames.AddRange(
					new string[] 
					{
						"ModelView.ShowReferences",
						"ModelView.ShowLinks",
						"ModelView.SortType",
						"ModelView.ViewType"});

				ReloadOptions(optionNames);
			}
			catch(Exception e)
			{
				DebugMonitor.TraceException(this, e);
			}
		}

		protected bool ReloadOptions(StringCollection optionsNames)
		{
			// Becomes true once at least one recognized option has been applied.
			bool anyOk = false;

			try
			{
				IDesignerConfig solutionConfig = TogetherConfigManagerAccess.Instance.GetConfigForSolution();
				if(solutionConfig != null) 
				{
					foreach(string optionName in optionsNames)
					{								
						// A try per item means a bad cast on one option does not stop the others
						// from loading.
						try
						{
							IDesignerConfigItem configItem = solutionConfig.Items[optionName];
							if(configItem == null)
							{
								// Options absent from the solution config keep their current
								// values.
								continue;
							}

							switch(optionName)
							{
								case "ModelView.ShowReferences":
									// The ShowReferences option drives ShowDiagramContent.
									ShowDiagramContent = (bool)configItem.Value;
									anyOk = true;
									break;										
								case "ModelView.SortType":
									// Goes through the property setter so the matching comparer is
									// created.
									SortType = (ModelViewSortType)configItem.Value;
									anyOk = true;
									break;										
								case "ModelView.ShowLinks":
									ShowLinks = (bool)configItem.Value;
									anyOk = true;
									break;										
								case "ModelView.ViewType":
									ViewType = (ModelViewType)configItem.Value;
									anyOk = true;
									break;										
							}
						}
						catch(Exception except) 
						{
							DebugMonitor.TraceException(this, except);
						}
					}
				}
			}
			catch(Exception e)
			{
				DebugMonitor.TraceException(this, e);
			}

			return anyOk;
		}

#endregion
	
#region Private methods

		private void loadDefaultImage()
		{
			Bitmap defBitmap = ResourcesAccess.ResManager.CoreResourceProvider().GetBitmap("noicon16");
			if(defBitmap != null)
			{
				defBitmap.MakeTransparent(Color.FromArgb(0,255,0));
				ImageList.Images.Add(defBitmap);

				// The index 0 here holds only because this is the first image added to a freshly
				// created list.
				myImages.Add(defBitmap, 0);//"noicon16" index is 0
			}

			defBitmap = ResourcesAccess.ResManager.CoreResourceProvider().GetBitmap("empty_icon16");
			if (defBitmap != null) {
				defBitmap.MakeTransparent(Color.FromArgb(0,255,0));
				ImageList.Images.Add(defBitmap);

				myImages.Add(defBitmap, 1);//"empty_icon16" index is 1
			}
	
		}

		private void ExpandNodes(TreeNodeCollection nodes)
		{
			// Walks depth-first, making sure each level is explored and expanded before descending
			// into its children.
			for(int i=0; i<nodes.Count; i++)
			{
				ModelTreeNode node = nodes[i] as ModelTreeNode;
				if(node != null)
				{
							if(!node.Explored)
							{
								// Unexplored nodes are loaded through the model instead of calling
								// Expand directly.
								ElementTreeModel.ExploreNode(node, true);
							}
							else
							{
								node.Expand();
							}

							ExpandNodes(node.Nodes);
				}
			}
		}

#endregion

#region Internal properties

		internal ElementTreeModel ElementTreeModel
		{
			get { return myTreeModel; }
		}

#endregion

#region Public methods

		/// <summary>
		/// Begin disable tree updating.
		/// </summary>
		public void UpdateStart()
		{
			// Only the outermost call suspends painting; nested calls just raise the count.
			if(myLocks == 0)
			{
				BeginUpdate();
			}
			myLocks++;
		}

		/// <summary>
		/// End disable tree updating.
		/// </summary>
		public void UpdateFinish()
		{
			// Extra calls without a matching UpdateStart are ignored, so the count never goes
			// negative.
			if(myLocks > 0)
			{
				myLocks--;
				if(myLocks == 0)
				{
					EndUpdate();
				}
			}
		}

#endregion

		#region ResortAPI

		protected internal void Resort()
		{
			// Nodes are not reordered during label editing; the marks are kept for the next call.
			if (!IsEditing)
			{
				// Without a comparer nothing is reordered, but the marks below are still cleared.
				if (mySortComparer != null)
				{
					foreach (TreeNode node in myToResort)
						Resort(node.Nodes);
					if (myNeedResortRoots)
						Resort(Nodes);
				}
				myToResort.Clear();
				myNeedResortRoots = false;
			}
		}

		internal void MarkForResort(TreeNode node)
		{
			// Null stands for the root level, which has no parent node to record.
			if (node != null)
				myToResort.Add(node);
			else
				myNeedResortRoots = true;
		}

		private void Resort(TreeNodeCollection nodes)
		{
			// Copies the nodes first so they can be removed without changing the collection being
			// enumerated.
			ArrayList list = new ArrayList(nodes);
			foreach (TreeNode node in list)
				node.Remove();
			// If the comparer orders A before B before C, children B, A, C are re-added as A, B,
			// C.
			list.Sort(mySortComparer);
			foreach (TreeNode node in list)
				nodes.Add(node);
		}

		#endregion

		#region Batch Handlers

		object batchBuildTree(params object[] data)
		{
			if (Model == null)
				return null;
			// The selected IDs are captured before clearing and restored after the rebuild, so
			// selection carries across new node objects.
			IIdCollection selectedIds = Selection.SelectedElementIds;
			UpdateStart();     
			Selection.ClearSelection();
			ElementTreeModel.BuildTree();
			Resort();
			Selection.AddSelection(selectedIds);

			UpdateFinish();
			return null;
		}

		private object batchExploreNode(params object[] data)
		{
			// The node comes from data[0], as passed by OnBeforeExpand, and is explored with the
			// false flag, unlike ExpandNodes.
			ElementTreeModel.ExploreNode(data[0] as ModelTreeNode, false);
			Resort();
			return null;
		}
		#endregion
	}
}
