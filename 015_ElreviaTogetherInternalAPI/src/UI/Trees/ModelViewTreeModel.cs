/*
 * Builds the root level of a model tree view from the model's top-level entities, and manages one
 * extra "references" node that holds imported library projects. GetRootElementIds keeps the ids
 * that pass CanCreateRootNodeForElement, and GetRootElementNodes turns those ids into nodes. It
 * appends the references node when the flag is on and some root carries $isSourceCode. Projects
 * without $libraryImport become roots, and those with it become children of the references node.
 * An optional anchor set through SetAnchor limits projects to the anchor's project and its
 * dependencies, and the add/remove hooks keep the references node in step with the model.
 */
using System.Collections;
using Elrevia.Together.OpenAPI3.Model;
using Elrevia.Together.OpenAPI3.ModelView;
using Elrevia.Together.OpenAPI3.Resources;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.SCI;
using Elrevia.SCI;

namespace Elrevia.Together.InternalAPI.UI.Trees
{
	/// <summary>
	/// ModelViewTreeModel builds the model tree for the top level elements
	/// and optionally adds a node for referenced libraries.
	/// </summary>
	public class ModelViewTreeModel : ElementTreeModel
	{
		/// <summary>
		/// Stays false unless it is set through the constructor, the property or
		/// setShowReferencedDlls, and while it is false the references node is never added.
		/// </summary>
		private bool myShowReferencedDlls = false;
		/// <summary>
		/// Project that holds the anchor element; null means there is no anchor, so every project
		/// passes IsReferencedProject.
		/// </summary>
		private Entity myProject;

		#region --------------------- Constructors ---------------------

		public ModelViewTreeModel()
		{
		}

		/// <summary>
		/// When the anchor belongs to a design project, showReferencedDlls is ignored and the
		/// references node stays off; SetAnchor still runs so that myProject limits which projects
		/// are shown.
		/// </summary>
		public ModelViewTreeModel(bool showReferencedDlls, Element anchor)
		{
			if (anchor == null || !ProjectUtils.IsDesignProject(anchor))
			{
				ShowReferencedDlls = showReferencedDlls;
			}
			SetAnchor(anchor);
		}


		#endregion

		#region --------------------- Implemented methods from ElementTreeModel ---------------------
		/// <summary>
		/// Returns the ids for root nodes. Not the nodes itself.
		/// </summary>
		/// <returns>Root element IDs</returns>
		public override IIdCollection GetRootElementIds()
		{
			IdCollection rootElementIds = new IdCollection();
			// With no model instance the collection stays empty and the tree gets no roots.
			if (ModelAccess.getInstance() != null)
			{
				EntityEnumeration entityEnumeration = ModelAccess.getInstance().childEntities();
				while (entityEnumeration.hasMoreElements())
				{
					Entity entity = entityEnumeration.next();
					if (!entity.isDeleted() && CanCreateRootNodeForElement(entity))
					{
						rootElementIds.Add(entity.getUniqueName().getID());
					}
				}
			}
			return rootElementIds;
		}


		/// <summary>
		/// Returns tree view root nodes.
		/// </summary>
		/// <returns>Tree view nodes for top level elements</returns>
		internal override ICollection GetRootElementNodes()
		{
			ArrayList result = new ArrayList();

			foreach (int rootNodeId in GetRootElementIds())
			{
				Element rootElement = ModelAccess.getInstance().findElement(rootNodeId);
				// Only ids were gathered above, so the element is looked up again and checked once
				// more for deletion before a node is built.
				if (rootElement != null && !rootElement.isDeleted())
				{
					ModelTreeNode rootNode = CreateModelTreeNode(rootElement);
					result.Add(rootNode);
				}
			}

			// The references node is added after all element roots, so when present it is the last
			// top-level node.
			if (isReferenceDllVisible(result))
			{
				result.Add(new ReferenceDllsNode(Tree));
			}

			return result;
		}

		/// <summary>
		/// Returns true only when the flag is on, at least one root node exists and at least one
		/// root element has the $isSourceCode property; an empty node list gives false.
		/// </summary>
		private bool isReferenceDllVisible(ArrayList nodes)
		{
			bool result = false;
			if (nodes.Count > 0 && myShowReferencedDlls)
			{
				foreach (ModelTreeNode node in nodes)
				{
					Element project = ModelAccess.getInstance().findElement(node.ElementId);
					if (project.hasProperty("$isSourceCode"))
					{
						result = true;
						break;
					}
				}
			}
			return result;
		}


		/// <summary>
		/// Checks whether a root node can be created for the element.
		/// </summary>
		/// <param name="element">Element, for which we create root node.</param>
		/// <returns>True if a root node can be created for the element.</returns>
		internal override bool CanCreateRootNodeForElement(Element element)
		{
			bool result = false;
			if( element != null && IsElementVisible(element) )
			{
				Entity childEntity = Elrevia.Together.OpenAPI3.Model.Utils.ModelSearchHelper.GetEntity(element);
				if (childEntity != null)
				{
					Entity project = Elrevia.Together.OpenAPI3.Model.Utils.ModelSearchHelper.FindParentByMetaclass(childEntity, "Project", true);
					if ("Project" == childEntity.getUniqueName().getMetaclass())
					{
						// A project becomes a root only when it is not a library import and it is
						// the anchor project, one of its dependencies, or there is no anchor;
						// entities that are not projects are accepted once visible.
						result = project.getPropertyValue("$libraryImport") == null && IsReferencedProject(project);
					}
					else
					{
						result = true;
					}
				}
			}
			return result;
		}

		internal override bool CanCreateChildNodeForElement(ModelTreeNode node, Element element)
		{
			bool result = false;
			// Nodes of kind None keep the base rule, only the references node gets the project
			// filter below, and any other kind gets false.
			if (node.Kind == NodeKind.None)
			{
				result = base.CanCreateChildNodeForElement(node, element);
			}
			else if( node.Kind == NodeKind.ReferencedDllNode && element != null && IsElementVisible(element))
			{
				Entity childEntity = Elrevia.Together.OpenAPI3.Model.Utils.ModelSearchHelper.GetEntity(element);
				
				if (childEntity != null)
				{
					Entity project = Elrevia.Together.OpenAPI3.Model.Utils.ModelSearchHelper.FindParentByMetaclass(childEntity, "Project", true);
					if ("Project" == childEntity.getUniqueName().getMetaclass())
					{
						
						// Mirrors the root rule: only imported library projects that pass the
						// anchor filter appear under the references node, except the mscorlib case
						// checked by isDelphiWin32Mscorlib.
						result = project.getPropertyValue("$libraryImport") != null && IsReferencedProject(project) &&
							!isDelphiWin32Mscorlib(project);
					}
					else
					{
						result = true;
					}
				}
			}
			return result;
		}

		/// <summary>
		/// True only for an msil project named mscorlib when every loaded SCI project has a
		/// SciDelphiHelper that reports it is not Delphi .NET. One project without that helper, or
		/// one Delphi .NET project, gives false, and with no projects loaded the result stays true.
		/// </summary>
		private bool isDelphiWin32Mscorlib(Entity project)
		{
			bool result = false;
			SciProject sciProject = SciHelperAccess.SciHelper.FindSciProject(project);
			if (sciProject != null && sciProject.Name == "mscorlib" && sciProject.Language == "msil")
			{
				result = true;
				foreach (SciProject proj in SciModelAccess.Model.Projects())
				{
					SciDelphiHelper sdh = proj.GetLanguageHelper() as SciDelphiHelper;
					if (sdh == null || sdh.IsDelphiDotNet(proj))
					{
						result = false;
						break;
					}
				}
			}
			return result;
		}

		private Entity FindProjectForElement(Element element)
		{
			Entity result = null;
			Entity e = Elrevia.Together.OpenAPI3.Model.Utils.ModelSearchHelper.GetEntity(element);
			if (e != null)
			{
				result = Elrevia.Together.OpenAPI3.Model.Utils.ModelSearchHelper.FindParentByMetaclass(e, "Project", true);
			}
			return result;
		}

		/// <summary>
		/// Checks whether referencedProject's SciProject is among project's dependencies, comparing
		/// by reference; the result is false if either entity has no SCI project.
		/// </summary>
		protected bool IsReferencedProject(Entity project, Entity referencedProject)
		{
			bool returnValue = false;
			SciProject sciProject = SciHelperAccess.SciHelper.FindSciProject(project);
			SciProject sciReferencedProject = SciHelperAccess.SciHelper.FindSciProject(referencedProject);
			if (sciProject != null && sciReferencedProject != null)
			{
				System.Collections.IEnumerator dependcies = SciModelAccess.Model.GetDependencies(sciProject).GetEnumerator();
				while (dependcies.MoveNext())
				{
					SciProject currDep = dependcies.Current as SciProject;
					if (sciReferencedProject == currDep)
					{
						returnValue = true;
						break;
					}
				}
			}

			return returnValue;
		}

		/// <summary>
		/// With no anchor, or when referencedProject is the anchor project itself, the result is
		/// true without querying dependencies.
		/// </summary>
		protected virtual bool IsReferencedProject(Entity referencedProject)
		{
			bool isReferencedProject = false;
			if (myProject == null || myProject == referencedProject)
			{
				isReferencedProject = true;
			}
			else
			{
				isReferencedProject = IsReferencedProject(myProject, referencedProject);
			}

			return isReferencedProject;
		}

		internal void SetAnchor(Element anchor)
		{
			if (anchor != null)
			{
				myProject = FindProjectForElement(anchor);

			}
		}

		internal bool ShowReferencedDlls
		{
			get 
			{ 
				return this.myShowReferencedDlls;
			}
			set 
			{ 
				this.myShowReferencedDlls = value;
			}
		}
		
		protected void setShowReferencedDll(bool show)
		{
			ShowReferencedDlls = show;
		}

		protected override void afterRootElementRemoved(int elementId)
		{
			// Scans all live top-level projects, and the references node is removed only when none
			// of them still has $isSourceCode, whichever element was removed.
			bool containsDLLs = false;
			EntityEnumeration entityEnumeration = ModelAccess.getInstance().childEntities();
			while (entityEnumeration.hasMoreElements())
			{
				Entity entity = entityEnumeration.next();
				if (!entity.isDeleted() && "Project" == entity.getUniqueName().getMetaclass() && entity.hasProperty("$isSourceCode"))
				{
					containsDLLs = true;
					break;
				}
			}

			if (!containsDLLs)
			{
				ModelTreeNode referenceNode = GetReferencedNode();
				if (referenceNode != null)
				{
					referenceNode.Remove();
				}
			}
		}

		
		protected override void afterRootElementAdded(int elementId)
		{
			Element addedElement = ModelAccess.getInstance().findElement(elementId);
			// Adds the references node at most once, and only when the flag is on and the new root
			// has $isSourceCode.
			if (myShowReferencedDlls && addedElement.hasProperty("$isSourceCode"))
			{
				ModelTreeNode referenceNode = GetReferencedNode();
				if (referenceNode == null)
				{
					this.addNode(Tree.Nodes, new ReferenceDllsNode(Tree));
				}
			}
		}

		/// <summary>
		/// Returns the first top-level node of kind ReferencedDllNode, or null when the tree has
		/// none.
		/// </summary>
		private ModelTreeNode GetReferencedNode()
		{
			ModelTreeNode returnValue = null;
			foreach (ModelTreeNode node in Tree.Nodes)
			{
				if (node.Kind == NodeKind.ReferencedDllNode)
				{
					returnValue = node;
					break;
				}
			}
			return returnValue;
		}

		#endregion


		#region --------------------- subclasses ---------------------

		/// <summary>
		/// Node with no element of its own, whose label and icon come from the core resource keys
		/// text_references and tb_references16.
		/// </summary>
		private class ReferenceDllsNode : ModelTreeNode
		{
			public ReferenceDllsNode(ElementTreeView tree) : base(ModelAccess.getInstance(), tree, new UIProvider(), NodeKind.ReferencedDllNode)
			{
			}
			private class UIProvider : INodeUIProvider
			{
				public string GetNodeText(IModelTreeNode node)
				{
					return ResourcesAccess.ResManager.CoreResourceProvider().GetString("text_references");
				}
				public IResourceData GetNodeImageData(IModelTreeNode node)
				{
					return new ResourceData(ResourcesAccess.ResManager.CoreResourceProvider(), "tb_references16");
				}
			}
		}
		#endregion
	}
}
