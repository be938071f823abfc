using System;
using Elrevia.SCI;
using Elrevia.Together.InternalAPI.Util.Persistence;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.SCI;
using Elrevia.Together.OpenAPI3.ServiceProvider;

namespace Elrevia.Together.ModelPerformers.scihelper
{
    /// <summary> SCI Helper implementation.
    /// </summary>
    public class SciHelperImpl : SciHelperEx
	{
		public SciHelperImpl()
		{
			OpenAPI3.SCI.SciHelperAccess.SciHelper = this;
        }


        public UniqueName getLinkedDescriptor (SciObject sciObject)
        {
            // Returns null when nothing is stored or the stored value is not a UniqueName.
            return sciObject.UserData[LINKED_DESCRIPTOR] as UniqueName;
        }

        public void setLinkedDescriptor (SciObject sciObject, UniqueName descriptor)
        {
            sciObject.UserData[LINKED_DESCRIPTOR] = descriptor;
        }

        /// <summary> Binds a SciObject as a modelNode.
		/// </summary>
		/// <param name="sciObject">
		/// </param>
		/// <param name="modelId">of the modelNode
		/// </param>
		public void BindSciObjectAsNode(SciObject sciObject, int modelId)
		{
			sciObject.UserData[KEY_MODELID] = modelId;
		}

		/// <summary> Binds a SciObject as a modelLink.
		/// </summary>
		/// <param name="sciObject">
		/// </param>
		/// <param name="modelId">of the modelLink
		/// </param>
		public void BindSciObjectAsLink(SciObject sciObject, int modelId)
		{
			sciObject.UserData[KEY_LINK_MODELID] = modelId;
		}

		/// <summary> Finds the modelNode for a SciObject object.
		/// </summary>
		/// <param name="sciObject">
		/// </param>
		/// <returns> the modelNode
		/// </returns>
		public Element FindModelNode(SciObject sciObject)
		{
			Element _modelNode = null;
			
			if(sciObject != null)
			{
				int _modelIntegerId = getModelNodeId(sciObject);
				_modelNode = Elrevia.Together.OpenAPI3.Model.Elements.ModelAccess.getInstance().findElement(_modelIntegerId);
			}
			
			if(_modelNode == null)
			{
				_modelNode = findElementByUin(sciObject);
			}
			
			return _modelNode;
		}


		/// <summary> Finds the modelLink for a SciObject object.
		/// </summary>
		/// <param name="sciObject">
		/// </param>
		/// <returns> the modelLink
		/// </returns>
		public Element FindModelLink(SciObject sciObject)
		{
			Element _modelLink = null;
			
			if(sciObject != null)
			{
				int _modelLinkId = getModelLinkId(sciObject);
				_modelLink = Elrevia.Together.OpenAPI3.Model.Elements.ModelAccess.getInstance().findElement(_modelLinkId);
			}
			
			if(_modelLink == null)
			{
				_modelLink = findElementByUin(sciObject);
			}
			
			return _modelLink;
		}
		
		private Element findElementByUin(SciObject sciObject)
		{
			Element _modelNode = null;
			
			// Only elements and projects have a name form here; any other object yields null.
			if(sciObject is SciElement)
			{
				_modelNode = Elrevia.Together.OpenAPI3.Model.Elements.ModelAccess.getInstance().findElement(getUin((SciElement) sciObject));
			}
			else if(sciObject is SciProject)
			{
				_modelNode = Elrevia.Together.OpenAPI3.Model.Elements.ModelAccess.getInstance().findElement(getUin((SciProject) sciObject));
			}
			
			return _modelNode;
		}

		/// <summary> Finds the SCI element from the model document associated with the specified
		/// API3 element.
		/// </summary>
		/// <param name="element">API3 element.
		/// </param>
		/// <returns> associated SCI element.
		/// </returns>
		public SciElement FindSciElement(Element element)
		{
			object sciObject = FindSciObject(element);
			// A project-bound element resolves to the project's root namespace, so callers
			// expecting an element get the namespace that stands for the project.
			if (sciObject == null || !(sciObject is SciElement))
			{
                SciProject proj = sciObject as SciProject; 
                return proj != null ? proj.RootNamespace : null; 
			}
			return (SciElement) sciObject;
		}

		/// <summary> Finds the SCI project from the model document associated with the
		/// specified API3 element.
		/// </summary>
		/// <param name="element">API3 element.
		/// </param>
		/// <returns> associated SCI project.
		/// </returns>
		public SciProject FindSciProject(Element element)
		{
			object sciObject = FindSciObject(element);
			if (sciObject == null || !(sciObject is SciProject))
			{
				return null;
			}
			return (SciProject) sciObject;
		}


		///  <summary> Finds project in the current model.</summary>
		///  <param name="name">Name of the project which is found.
		///  </param>
		///  <param name="findLib">Whether search for a project in the model and all dependencies</param>
		///  <returns>found project</returns>
		public SciProject FindSciProject(System.String name, bool findLib)
		{
			if (name == null)
				return null;

			SciProject found = null;

			foreach (SciProject testProject in Elrevia.SCI.SciModelAccess.Model.Projects())
			{
				if (name == testProject.Name)
				{
					found = testProject;
				}
				else if (findLib)
				{
					foreach (SciProject testDependProject in Elrevia.SCI.SciModelAccess.Model.GetDependencies(testProject))
					{
						if (name == testDependProject.Name)
						{
							found = testDependProject;
							break;
						}
					}
				}
				if (found != null)
				{
					//Found the project
					break;
				}
			}

			return found;
		}

		/// <summary> Gets the SCI element, which is parent to the given element.
		/// Used in policy methods for SCI element constructors (that take all the properties
		/// as parameters, such as "createNamespace" and "createClass").
		/// </summary>
		/// <param name="element">Element to find the parent for.
		/// </param>
		/// <returns> parent SCI element.
		/// </returns>
		public SciElement GetParent(Entity element)
		{
			SciElement parent = null;
			string parentMetaclass = ((Element) ((Element)element).getParent()).getUniqueName().getMetaclass();

			if ("Project" == parentMetaclass)
			{
				SciProject p = OpenAPI3.SCI.SciHelperAccess.SciHelper.FindSciProject((Element) ((Element)element).getParent());
				parent = p.RootNamespace;
			}
			else
			{
				parent = OpenAPI3.SCI.SciHelperAccess.SciHelper.FindSciElement((Element) ((Element)element).getParent());
			}

			return parent;
		}

		/// <summary> Gets the Unique Name of the given SCI element.
		/// </summary>
		/// <param name="sciElement">Element to calculate the name for.
		/// </param>
		/// <returns> calculated unique name.
		/// </returns>
		public System.String getUin(SciElement sciElement)
		{
			if (sciElement is SciInheritance)
			{
				// the inheritance is LinkElement, not SciOccurrence,
				// so the NonCompositionParent reference to TopLevelSCINamespace
				// of the project disappeares
				return getLinkUin(sciElement);
			}
			else if(sciElement is SciNamespace)
			{
				SciProject proj = sciElement.Project;
				// A project's root namespace takes the project's own name, so it resolves to the
				// same model node as the project.
				if ( (proj!=null) && (proj.RootNamespace == sciElement)) return getUin( (SciProject)proj);
			}
			
			return UniqueNameUtil.buildNodePUIN(sciElement);
		}

		/// <summary> Gets the Unique Name of the given project.
		/// </summary>
		/// <param name="sciProject">Project to calculate the name for.
		/// </param>
		/// <returns> calculated unique name.
		/// </returns>
		public System.String getUin(SciProject sciProject)
		{
			return UniqueNameUtil.buildProjectPUIN(sciProject);
		}

		/// <summary> Gets the Unique Name of the given link.
		/// </summary>
		/// <param name="sciElement">Representation of the link.
		/// </param>
		/// <returns> calculated unique name.
		/// </returns>
		public System.String getLinkUin(SciElement sciElement)
		{
			return UniqueNameUtil.buildLinkPUIN(sciElement);
		}
		
		/// <summary> Gets the Unique Name of the given association link.
		/// </summary>
		/// <param name="sciElement">Representation of the link.
		/// </param>
		/// <returns> calculated unique name.
		/// </returns>
		public System.String getAssociationLinkUin(SciElement sciElement)
		{
			// use "l_ast" because of asymmetric association structure
			return UniqueNameUtil.buildLinkPUIN(sciElement, "l_ast");
		}
		
		/// <summary> Gets the Unique Name of the association link aspect pupin of the associate-class node
		/// </summary>
		/// <param name="sciElement">Representation of the node.
		/// </param>
		/// <returns> calculated unique name.
		/// </returns>
		public System.String getAssociationClassLinkAspectUin(SciElement sciElement)
		{
			return UniqueNameUtil.buildAssociationClassLinkAspectNodePUIN(sciElement);
		}
		
		/// <summary> Gets the integer ID of the modelNode of the given SCI element.
		/// </summary>
		/// <param name="sciObject">SCI element.
		/// </param>
		/// <returns> modelNode's integer ID.
		/// </returns>
		public int getModelNodeId(SciObject sciObject)
		{
			// Any missing user data, absent key or value of the wrong type gives -1. Exceptions
			// are swallowed for this reason, and that includes a null argument.
			int ret = -1;
			try
			{
				SciUserData ud = sciObject.UserData;
				if (ud != null)
				{
					object myid = ud[KEY_MODELID];
					if (myid != null)
					{
						ret = (int) myid;
					}
				}
			}
			catch (System.Exception)
			{
			}
			return ret;
		}

		/// <summary> Gets the integer ID of the modelLink of the given SCI element.
		/// </summary>
		/// <param name="sciObject">SCI element.
		/// </param>
		/// <returns> modelLink's integer ID.
		/// </returns>
		public int getModelLinkId(SciObject sciObject)
		{
			int ret = -1;
			try
			{
				SciUserData ud = sciObject.UserData;
				if (ud != null)
				{
					object myid = ud[KEY_LINK_MODELID];
					if (myid != null)
					{
						ret = (int)myid;
					}
				}
			}
			catch (System.Exception)
			{
			}
			return ret;
		}


		/// <summary> Gets the integer ID of the modelNode of the given SCI project.
		/// </summary>
		/// <param name="proj">SCI project.
		/// </param>
		/// <returns> modelNode's integer ID.
		/// </returns>
		public int getModelProjectId(SciProject proj)
		{
			int ret = -1;
			if (proj != null)
			{
				SciNamespace tln = proj.RootNamespace;
				if (tln != null)
				{
					ret = getModelNodeId(tln);
				}
			}
			return ret;
		}

		/// <summary> Calculates the fully-qualified name for the given element.
		/// </summary>
		/// <param name="element">API3 element.
		/// </param>
		/// <returns> fully-qualified name for the element.
		/// </returns>
		public System.String GetElementFQN(Element element)
		{
			// Returns an empty string, never null, when nothing resolves.
			System.String elementFQN = "";
			if (element != null)
			{
				Entity entity = Elrevia.Together.OpenAPI3.Model.Utils.ModelSearchHelper.GetEntity(element);
				if (entity != null)
				{
					SciElement sciElement = OpenAPI3.SCI.SciHelperAccess.SciHelper.FindSciElement(entity);
					if (sciElement != null)
					{
						elementFQN = sciElement.QualifiedName;
					}
				}
			}
			return elementFQN;
		}

		/// <summary> Searches for the API3 class from the model document associated with the
		/// specified API3 element, whose fully-qualified name matches to the
		/// specified FQN.
		/// </summary>
		/// <param name="sFQName">Fully-qualified name of the required class.
		/// </param>
		/// <param name="anchor">Element in the model document.
		/// </param>
		/// <returns> API3 entity representing the required class.
		/// </returns>
		public Entity FindClassByFQName(System.String sFQName, Element anchor)
		{
			Entity classEntity = null;
			SciClass sciClass = null;
			// Blank or whitespace-only names give null without any search.
			if (sFQName != null && sFQName.Trim().Length > 0)
			{
				SciProject project = GetSciProject(anchor, true);
				if (project != null)
				{
					sciClass = FindClassByFQName(project, sFQName);
					// A simple name with no dot is tried a second time, qualified with the package
					// the anchor lives in. For example, Foo in package a.b becomes a.b.Foo.
					if (sciClass == null && sFQName.IndexOf(".") < 0)
					{
						// Try with the package the source is defined in.				
						Entity parentPackage = ModelSearchHelper.FindParentByMetaclass(ModelSearchHelper.GetEntity(anchor), new System.String[]{"Package"});
						if (parentPackage != null)
						{
							System.String packageDeclaration = parentPackage.getPropertyValue("$Package") + "." + sFQName;
							sciClass = FindClassByFQName(project, packageDeclaration);
						}
					}
					if (sciClass != null)
					{
						classEntity = FindModelNode(sciClass) as Entity;
					}
				}
			}
			return classEntity;
		}

		/// <summary> Searches for the SCI class from the specified project and its dependencies
		/// by fully-qualified name.
		/// </summary>
		/// <param name="project">Project to search the class in.
		/// </param>
		/// <param name="sFQName">Fully-qualified name of the required class.
		/// </param>
		/// <returns> SCI class, which was found.
		/// </returns>
		private SciClass FindClassByFQName(SciProject project, System.String sFQName)
		{
			SciClass sciClass = null;
			// The project itself is searched before its dependencies, and the first dependency
			// with a match is used.
			sciClass = project.FindClass(sFQName);
			if (sciClass == null)
			{
				foreach (SciProject element in SciModelAccess.Model.GetDependencies(project))
				{
					sciClass = element.FindClass(sFQName);
					if (sciClass != null)
						break;
				}
			}
			return sciClass;
		}

		/// <summary> Gets the SCI project from the model document associated with the
		/// specified API3 element.
		/// </summary>
		/// <param name="element">API3 element, which is looked for the associated SCI project.
		/// </param>
		/// <param name="findLib">Whether search for a project in the model and all dependencies</param>
		/// <returns> associated SCI project.
		/// </returns>
		public SciProject GetSciProject(Element element, bool findLib)
		{
			if (element == null)
			{
				return null;
			}

			SciProject proj = null;
			Entity entity = GetEntity(element);
			if (entity != null)
			{
                string metaclass = entity.getUniqueName().getMetaclass();

				// A project entity is used as it is; otherwise the nearest enclosing project is
				// used. The lookup is by the project's name property.
				Entity t = (metaclass == "Project") ? entity :
					ModelSearchHelper.FindParentByMetaclass(entity, new string[] {"Project"});

				if (t != null)
				{
					proj = FindSciProject(t.getPropertyValue("$name"), findLib);
				}
			}
			return proj;
		}

		/// <summary> Sets the SCI policy for the project.
		/// </summary>
		/// <param name="projectElement">Element representing the project.
		/// </param>
		public void setSciPolicy(Entity projectElement)
		{
			SciElement projectNamespace = FindSciElement(projectElement);
			if (projectNamespace != null)
			{
				SciProject projectSci = projectNamespace.Project;
				Elrevia.Together.InternalAPI.SciService.SciPolicyService policy = (Elrevia.Together.InternalAPI.SciService.SciPolicyService)ServiceProvider.Instance.GetService(typeof(Elrevia.Together.InternalAPI.SciService.SciPolicyService));
				projectSci.SetSciPolicy((SciPolicy)policy);
			}
		}
		
		/// <summary> Searchs the SCI element (i.e., SciElement or SciProject) which is bound to the given API3 element.
		/// </summary>
		/// <param name="element">API3 element.
		/// </param>
		/// <returns> SCI element.
		/// </returns>
		private System.Object FindSciObject(Element element)
		{
			if (element == null)
			{
				return null;
			}
			
			object sciObject = null;
			
			// The bound code object is kept on the unique name under the identity key "sci_o".
			object dataObject = element.getUniqueName().getIdentityObject("sci_o");
			if(dataObject != null)
			{
				if((dataObject is SciObject) || (dataObject is SciProject))
				{
					sciObject = dataObject;
				}
			}
			return sciObject;
		}

		/// <summary> Gets the API3 entity which is represented by the element.
		/// </summary>
		/// <param name="element">API3 element.
		/// </param>
		/// <returns> entity represented by the element.
		/// </returns>
		private Entity GetEntity(Element element)
		{
			// References are resolved to the entity they point to, so callers see the target
			// rather than the reference.
			return element is Reference ? ((Reference) element).getEntity() : element as Entity;
		}

		/// <summary>
		/// These keys index each code object's user data. They are public and not read-only, so
		/// changing one breaks the lookups of objects bound earlier.
		/// </summary>
		public static System.String KEY_MODELID = "modelId";
		public static System.String KEY_LINK_MODELID = "linkModelId";
		
		public static System.String LINKED_DESCRIPTOR = "linkedDescriptor";
	}
}
