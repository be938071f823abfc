using System;
using System.Collections;

using Elrevia.Together.OpenAPI3;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Config;
using Elrevia.Together.OpenAPI3.SCI;

using Elrevia.SCI;

using Elrevia.Together.ModelBasics;
using Elrevia.Together.ModelBasics.BasicPerformers;
using Elrevia.Together.ModelBasics.DesignPerformers;
using Elrevia.Together.DesignModel.DSModel;

using Elrevia.Together.InternalAPI.Diagnostics;

using Elrevia.Together.ModelPerformers.Basics;

namespace Elrevia.Together.ModelPerformers.Children
{
	/// <summary>
	/// Parent class for child entities performers that are based on SCI model.
	/// That is all performers related to SciClass and other SciElement types.
	/// <!--
	///  Fielded:
	///  <br>[Nothing]</br>
	///  <br>Rules:</br>
	///  <br>[Nothing]</br>
	/// -->
	/// </summary>
	public abstract class SciChildEntitiesPerformer : BasicChildEntitiesPerformer
	{
	
	    #region - Protected methods -

		/// <summary>
		/// Decides whether forward engineering of given CodeElement child entity should be skipped.
		/// </summary>
		/// <param name="element">source code element from whitch model child entity is created</param>
		/// <param name="onlyNew">whether only new child entities should be synchronized</param>
		/// <returns>whether child entity forward engineering could be skipped</returns>
		protected bool isSkipRequiredForNode(SciElement element, bool onlyNew)
		{
			// -1 means the element has no model node yet. With onlyNew, any element that is
			// already mapped is left out, so only new children are returned.
			return onlyNew && (-1 != (SciHelperAccess.SciHelper as SciHelperEx).getModelNodeId(element));
		}

		/// <summary>
		/// This is the link counterpart of the node check: an existing model link id means the link
		/// is skipped when onlyNew is set.
		/// </summary>
		protected bool isSkipRequiredForLink(SciElement element, bool onlyNew)
		{
			return onlyNew && (-1 != (SciHelperAccess.SciHelper as SciHelperEx).getModelLinkId(element));
		}
		
		
		/// <summary>
		/// This is the project counterpart: an existing model project id means the project is
		/// skipped when onlyNew is set.
		/// </summary>
		protected bool isSkipRequiredForProject(SciProject proj, bool onlyNew)
		{
			return onlyNew && (-1 != (SciHelperAccess.SciHelper as SciHelperEx).getModelProjectId(proj));
		}

		
		protected virtual void DetectDesignDependencies(Entity entity, ArrayList undSet, LinksFan links, bool onlyNew)
		{
			Entity defCD = ModelSearchHelper.FindDefaultClassDiagram(entity);
			if (null == defCD)
			{
				return;
			}
			IDSDiagram diag;
			diag = DMPerformerUtil.FindDSElement((Element)defCD) as IDSDiagram;
			if (null == diag)
			{
				return;
			}
			System.Collections.ICollection diagElements = diag.GetChildElements();
			foreach (IDSDiagramElement tarDSElem in diagElements)
			{
				// Only diagram elements whose metaclass is Dependency Link are taken.
				string metaclass = tarDSElem.getProperty("$metaclass");
				if ("Dependency Link".Equals(metaclass))
				{
					// Participants are resolved before the source and destination ids are read
					// below.
					ResolveLinkParticipants(tarDSElem);
								
					string srcId = tarDSElem.getSource();
					string dstId = tarDSElem.getDestination();
					// Only dependencies that start at this entity are added, and only when both
					// ends are known.
					if (entity.getUniqueName().getUin() == srcId)
					{
						if (srcId != null && dstId != null)
						{
							undSet.Add(new DesignUniqueNameDescriptorAdapter(tarDSElem));									
						}
					}				
				}
			}
		}

		/// <summary>
		/// An auto-dependency is added at most once per class pair, because each one is recorded in
		/// links at once. For example, two parameters of type Foo give a single dependency to Foo,
		/// and a return type of Foo followed by a Foo parameter also gives one.
		/// </summary>
		protected void DetectDependenciesInOperation(SciMethod scmOperation, LinksFan links, ArrayList undSet)
		{
			{
				SciType type = scmOperation.ReturnType;
				// The return type is checked first. Parameters below are always checked.
				if (type != null)
				{
					DetectDependency(scmOperation.ContainingClass, scmOperation, type, links, undSet);
				}												
			}
			// Parameters are read after the return type. A pair taken by the return type is
			// therefore already connected when its parameters are checked.
			System.Collections.IEnumerator e = scmOperation.ParameterList.Parameters.GetEnumerator();
			while(e.MoveNext())
			{
				SciParameter param = e.Current as SciParameter;
				SciType type = param.Type;
				if (type != null)
				{
					DetectDependency(scmOperation.ContainingClass, param, type, links, undSet);
				}				
			}
		}

		/// <summary>
		/// Adds one auto-dependency from source to type's referenced element, cached under origin,
		/// and records it in links. Nothing is added when either element has no model node or the
		/// pair is already connected in links.
		/// </summary>
		protected void DetectDependency(SciElement source, SciElement origin, SciType type, LinksFan links, ArrayList undSet)
		{
			Entity modelSource = SciHelperAccess.SciHelper.FindModelNode(source) as Entity;
			Entity modelTarget = SciHelperAccess.SciHelper.FindModelNode(type.ReferencedElement) as Entity;
			// Both elements must already have model nodes. Types without one produce no
			// dependency until a node exists.
			if (modelSource == null || modelTarget == null)
			{
				return;
			}
			string sourceId = modelSource.getUniqueName().getUin();
			string targetId = modelTarget.getUniqueName().getUin();
			if (links.isConnected(sourceId, targetId))
			{
				return;
			}
			links.addLink(sourceId, targetId);
			UniqueNameDescriptor und = SciUinDescriptorAdapter.CreateAutodependencyUNDescriptor();
			AutodependencyCache.putAutodependency(und.getUin(), origin, source, type.ReferencedElement);
			undSet.Add(und);
		}
		protected bool GetOptionValue(string projectName, string itemName)
		{
			bool optionValue = false;
			try
			{
				// The project config comes first, then the solution config. Any failure, a missing
				// item or a non-bool value leaves the result false.
				IDesignerConfig projectConfig = TogetherConfigManagerAccess.Instance.GetConfigForProject(projectName);
				if (null == projectConfig)
				{
					projectConfig = TogetherConfigManagerAccess.Instance.GetConfigForSolution();
				}
				IDesignerConfigItem optionItem = projectConfig.Items[itemName];
				if (null != optionItem)
				{
					optionValue = (bool)optionItem.Value;
				}
			}
			catch (Exception)
			{
			}
			return optionValue;
		}
		#endregion  Protected methods
		
	} // SciChildEntitiesPerformer

	
	//==================================================
	//                      ClassChildLinksPerformer
	//==================================================
	/// <summary>
	/// <p>This class is based on Together's API and creates all links (<code>Entity</code>) to child
	/// entities of the class specified by the given <code>parent</code> entity.
	/// Child entities are obtained from the model object <code>ClassDeclaration</code>
	/// created by the OpenParser with the sourceCode implementation. The corresponding 
	/// classes (<code>UniqueNameDescriptor</code>) of child entities to create will then be returned as 
	/// instances of <code>ArrayList</code>.<br>
	/// If an error occurs or no child entity could be found, an empty <code>List</code> will be returned.</p>
	/// <br><br>Fielded:
	/// <br>[Nothing]</br>
	/// <br><br>Rules:
	/// <br>Performed on a submit request and activated automatically on <code>Class Entity:</code> 
	///     <code>New Link</code> with validations and corrections <code>None</code>
	/// <br></br>
	/// <br></br> 
	/// </summary>
	public class ClassChildLinksPerformer : SciChildEntitiesPerformer
	{
		
		
		#region BasicChildEntitiesPerformer Implementation
		
		#region - Protected methods -

		protected override System.Collections.ICollection GetChildLinks(Entity parent, bool onlyNew)
		{

			// Association-class link aspects get their links from their own performer, so null is
			// returned here, not a list. When no SciClass is found, the list is empty instead.
			if (SciUtils.IsAssociationClassLinkAspect(parent))
			{
				return null; 
			}
			
			ArrayList linkSet = new ArrayList();
			SciClass sciClass = SciHelperAccess.SciHelper.FindSciElement(parent) as SciClass;
			if(sciClass != null)
			{
				// One LinksFan is shared by every step below, and the steps run in order. The
				// pairs recorded by the implementation, generalization and association steps are
				// what the auto-dependency step checks with isConnected. This keeps it from adding
				// a dependency where a link already joins the two classes.
				LinksFan links = new LinksFan();

				// Each step has its own try, so a failure in one is only traced. The descriptors
				// already gathered by the other steps are still returned.
				try
				{
					FindImplementationLinks(parent, sciClass, linkSet, links, onlyNew);
				}
				catch(Exception ex)
				{
					DebugMonitor.TraceException(this, ex);
				}
				try
				{
					FindGeneralizationLinks(parent, sciClass, linkSet, links, onlyNew);
				}
				catch(Exception ex)
				{
					DebugMonitor.TraceException(this, ex);
				}
				// Design dependencies drawn on the default class diagram are not read for msil
				// classes.
				if(sciClass.Language != "msil")
				{
					try
					{
						DetectDesignDependencies(parent, linkSet, links, onlyNew);
					}
					catch(Exception ex)
					{
						DebugMonitor.TraceException(this, ex);
					}
				}
				try
				{
					FindAssociationLinks(parent, sciClass, linkSet, links, onlyNew);
				}
				catch(Exception ex)
				{
					DebugMonitor.TraceException(this, ex);
				}					
			}
			return linkSet;
		}
		
		
		protected virtual void FindImplementationLinks(Entity entity, SciClass sciClass, ArrayList undSet, LinksFan links, bool onlyNew)
		{
			System.Collections.IEnumerator	e = sciClass.ImplementsList.Inheritences.GetEnumerator();
			while (e.MoveNext())
			{
				try
				{
					SciInheritance decl = e.Current as SciInheritance;
					if ( isSkipRequiredForLink(decl, onlyNew))
					{
						continue;
					}
					SciElement baseClass  = decl.ReferencedElement;
					SciElement templateInstantiation = null;
					UniqueNameDescriptor und = null;
					if (null != baseClass && !IsFilteredOut(baseClass))
					{
						Element modelClass = SciHelperAccess.SciHelper.FindModelNode(baseClass);
										
						if (baseClass is SciTemplateInstantiation)
						{
							//model problem: baseClass edition.

							templateInstantiation = baseClass;
							// This unwraps nested instantiations down to the template itself. The
							// link targets that template's model node, not the instantiation.
							while (templateInstantiation is SciTemplateInstantiation)
							{
								templateInstantiation = ((SciTemplateInstantiation)templateInstantiation).InstantiatedTemplate;
							}
							
							modelClass = SciHelperAccess.SciHelper.FindModelNode(templateInstantiation);
							if (null != modelClass)
							{
								und = SciUinDescriptorAdapter.CreateTemplateInstantiationInheritanceUNDescriptor("Implementation Link", decl, templateInstantiation);
							}
						}
						else if (null != modelClass)
						{	
							und = SciUinDescriptorAdapter.CreateLinkUNDescriptor("Implementation Link", decl);
						}
						
						//after the check: in model I need only those whose models exists
						//other links will be created when such models will appear.
						

						if (null != und && modelClass != null)
						{	
							undSet.Add(und);
							
							string modelClassId = modelClass.getUniqueName().getUin();
							
							string parentEntityId = entity.getUniqueName().getUin();
							
							links.addLink(parentEntityId, modelClassId);					
						}
						
					}
				}
					
				catch (Exception e2)
				{
                    DebugMonitor.TraceException(this, e2);
				}
			}				
		}// FindImplementationLinks(...)

		protected virtual void FindGeneralizationLinks(Entity entity, SciClass sciClass, ArrayList undSet, LinksFan links, bool onlyNew)
		{
			System.Collections.IEnumerator e = sciClass.ExtendsList.Inheritences.GetEnumerator();
			while (e.MoveNext())
			{
				try
				{
					SciInheritance decl = e.Current as SciInheritance;
					if ( isSkipRequiredForLink(decl, onlyNew))
					{
						continue;
					}
					SciElement baseClass = decl.ReferencedElement;
					SciElement templateInstantiation = null;
					UniqueNameDescriptor und = null;
					if (null!=baseClass && !IsFilteredOut(baseClass))
					{
						if (baseClass is SciTemplateInstantiation)
						{
							string templateInstantiationQName = ((SciTemplateInstantiation)baseClass).QualifiedName;
							
							templateInstantiation = baseClass; 
							while (templateInstantiation is SciTemplateInstantiation)
							{
								// If an instantiated template is not a SciClass, the cast gives
								// null and the loop ends with null.
								templateInstantiation = ((SciTemplateInstantiation)templateInstantiation).InstantiatedTemplate as SciClass;
							}
										
							und = SciUinDescriptorAdapter.CreateTemplateInstantiationInheritanceUNDescriptor("Generalization Link", decl, templateInstantiation);
						}
						else
						{
							templateInstantiation = baseClass;
							und = SciUinDescriptorAdapter.CreateLinkUNDescriptor("Generalization Link", decl);
						}
										
										
						if (null == und)
						{
							//if either it is TemplateInstInheritance or Inheritance
							//couldn't be created the link is not valid
							//ignore it

							continue;
						}
						
									
						// Unlike implementation links, a generalization descriptor is added even
						// when the base class has no model node. Only the LinksFan entry needs
						// that node.
						undSet.Add(und);
										
						string parentEntityId = entity.getUniqueName().getUin();
										
						Element modelClass = SciHelperAccess.SciHelper.FindModelNode(templateInstantiation);

						//after the check: in model I need only those whose models exists
						//other links will be created when such models will appear.
										
						if (null != modelClass)
						{
							string modelClassId = modelClass.getUniqueName().getUin();
											
							links.addLink(parentEntityId, modelClassId);
						}
					}
				}
				catch (Exception e2)
				{
						DebugMonitor.TraceException(this, e2);
				}
			}		
		}// FindGeneralizationLinks(...)
		
		
		
		protected bool IsFilteredOut(SciElement sciClass)
		{
			// System.Object is excluded so that every class does not get an inheritance link to
			// it.
			if ("System.Object".Equals(sciClass.QualifiedName))
			{
				return true;
			}
			return false;
		}
		protected virtual void FindAssociationLinks(Entity entity, SciClass sciClass, ArrayList undSet, LinksFan links, bool onlyNew)
		{
			try
			{
				Entity source = null;
				Entity destination = null;
					
				System.Collections.IEnumerator enm = sciClass.Members.GetEnumerator();
				while(enm.MoveNext())
				{
					try 
					{
						SciMember element = enm.Current as SciMember;
						
						if (this.isSkipRequiredForAssociationLink_NoResolve(sciClass, element, onlyNew))
						{
							continue;
						}
						
						SciUtils.resolveAssociationLink(element, ref source, ref destination);
						
						
						if (null == destination || null == source)
						{
							continue;
						}
						
						
						if (this.isSkipRequiredForAssociationLink_Resolve(sciClass, element, destination, onlyNew))
						{
							continue;
						}
					
						if (destination != null && source != null)
						{
							{
								// The shapeType name is matched ignoring case, but the value must
								// be exactly Hyperlink. Such members give no link at all.
								string value = SciUtils.GetDocCommentPropertyIgnoreCase(element, "shapeType");
								if ("Hyperlink".Equals(value))
								{
									continue;
								}
							}
							SciElement destClass = SciHelperAccess.SciHelper.FindSciElement(destination);
												
							// Association is the default. Either doc comment property set to
							// exactly "dependency" turns the link into a Dependency Link.
							string metaclass = "Association Link";
							// check for dependency
							string shapeType = SciUtils.GetDocCommentPropertyIgnoreCase(element, "ShapeType");
							if ("dependency".Equals(shapeType))
							{
								metaclass = "Dependency Link";
							}
							
							{
								string value = SciUtils.GetDocCommentPropertyIgnoreCase(element, "link");
								if ("dependency".Equals(value))
								{
									metaclass = "Dependency Link";
								}
							}
							
							UniqueNameDescriptor und = SciUinDescriptorAdapter.CreateLinkUNDescriptor(metaclass, null, element, destClass); 
							undSet.Add(und);
						
							// The pair is recorded so that auto-dependencies do not duplicate an
							// association or dependency to the same class.
							links.addLink(entity.getUniqueName().getUin(), destination.getUniqueName().getUin());
						}
						
					}
					catch (Exception e2)
					{
						DebugMonitor.TraceException(this, e2);
					}
				}// while(enm.MoveNext())

				// The SourceCode.AutoDependency option is read per project. It runs after all
				// member links, so pairs already linked are skipped.
				bool detectDependencies = GetOptionValue(sciClass.Project.Name, "SourceCode.AutoDependency");
				if (detectDependencies)
				{
					foreach (SciMethod scmOperation in sciClass.Methods)
					{
						DetectDependenciesInOperation(scmOperation, links, undSet);
					}
				}
			}				
			catch (Exception e)
			{
				GlobalLog.Instance.TraceException("ModelPerformers", this, e);
			}			
		}//FindAssociationLinks(...)
		#endregion  Protected methods

		/// <summary>
		/// Binds link entity with its model image.
		/// </summary>
		/// <param name="entity">input model link entity</param>
		/// <exception name="Exception">if invalid entity</exception>
		protected override void bindModelElement(Entity entity)
		{
			// design dependency
			if (!entity.hasProperty("$isSourceCode") && entity.getUniqueName().getMetaclass() == "Dependency Link")
			{
				DMPerformerUtil.BindWithModel(entity);
			}
			else
			{
				// source link
				SciUtils.BindLinkWithModel(entity);
			}
		}

		#endregion  BasicChildEntitiesPerformer implementation
		
		
		/// <summary>
		/// Tells whether non parent SciClass member is skipable.
		/// </summary>
		/// <param name="parent"></param>
		/// <param name="element"></param>
		/// <param name="onlyNew"></param>
		/// <returns></returns>
		protected virtual bool isSkipRequiredForAssociationLink_NoResolve(SciElement parent, SciElement element, bool onlyNew)
		{
			// Only attribute, field and property members can give association links. Every other
			// member kind is skipped before the costlier resolve step.
			switch (element.Kind)
			{
				case SciElementKind.FIELD:
				case SciElementKind.PROPERTY:
					//MSIL fields are aspects so linkAspect and linkStart share the same UIN
					//but there are no classes with such UINs in model so it forbids 
					//their removal.  
					if (element.Kind == SciElementKind.ENUM_CONSTANT && element.Language == "msil")
					{
						return true;
					}
		    		return false;
		    	default:
		    		return true;
		    }
		}
		
		/// <summary>
		/// Tells whether non parent SciClass member is skipable. 
		/// </summary>
		/// <param name="parent"></param>
		/// <param name="element"></param>
		/// <param name="onlyNew"></param>
		/// <returns></returns>
		protected virtual bool isSkipRequiredForAssociationLink_Resolve(SciElement parent, SciElement element, Element destination, bool onlyNew)
		{
			bool result =  true;
			if (null == destination)
			{
				return true;
			}
			
			
			string destQualifiedName = "";
			if (null != destination)
			{
				SciClass destSciClass = SciHelperAccess.SciHelper.FindSciElement(destination) as SciClass;
				if (null != destSciClass)
				{
					destQualifiedName = destSciClass.QualifiedName;
				}
			}
			// Association links that already exist are skipped when onlyNew is set. They are also
			// skipped when the target is primitive-like. If the
			// destination has no SciClass, the empty name is what gets checked.
			result = isSkipRequiredForLink(element, onlyNew) || SciUtils.IsPrimitiveLikeType(destQualifiedName);
			return result;
		}
		
		/// <summary>
		/// Currently it always returns true.
		/// </summary>
		protected virtual bool CheckConfigOptions()
		{
			return true;
		}
		
	} // ClassChildLinksPerformer
	
	
	
	//==================================================
	//                      AssociationClassChildLinksPerformer
	//==================================================
	/// <summary>
	/// <p>This class is based on Together's API and creates all links (<code>Entity</code>) to child
	/// entities of the class specified by the given <code>parent</code> entity.
	/// Child entities are obtained from the model object <code>ClassDeclaration</code>
	/// created by the OpenParser with the sourceCode implementation. The corresponding 
	/// classes (<code>UniqueNameDescriptor</code>) of child entities to create will then be returned as 
	/// instances of <code>ArrayList</code>.<br>
	/// If an error occurs or no child entity could be found, an empty <code>List</code> will be returned.</p>
	/// <br><br>Fielded:
	/// <br>[Nothing]</br>
	/// <br><br>Rules:
	/// <br>Performed on a submit request and activated automatically on <code>Class Entity:</code> 
	///     <code>New Link</code> with validations and corrections <code>None</code>
	/// <br></br>
	/// <br></br> 
	/// </summary>
	public class AssociationClassChildLinksPerformer : ClassChildLinksPerformer
	{
		#region BasicChildEntitiesPerformer Implementation

		#region - Protected methods -

		protected override ICollection GetChildLinks(Entity parent, bool onlyNew)
		{
			// The base links come first, and then one connector aspect is added for the class
			// itself.
			ArrayList linkSet = new ArrayList(base.GetChildLinks(parent, onlyNew));
			SciClass clazz = SciHelperAccess.SciHelper.FindSciElement(parent) as SciClass;
			if (null != clazz)
			{
				// The class is passed as both ends of the connector aspect.
				linkSet.Add(SciUinDescriptorAdapter.CreateLinkUNDescriptor("AssociationClassConnectorAspect", clazz.Name, clazz, clazz));
			}
			return linkSet;
		}

		protected override bool isSkipRequiredForAssociationLink_Resolve(SciElement parent, SciElement element, Element destination, bool onlyNew)
		{
			// association ends of an association class are handled by its link aspect
			if (SciUtils.IsAssociationClass(parent) && SciUtils.IsAssociationEnd(element))
			{
				return true;
			}
			return base.isSkipRequiredForAssociationLink_Resolve(parent, element, destination, onlyNew);
		}
		#endregion  Protected methods
		#endregion  BasicChildEntitiesPerformer implementation
	}
	//==================================================
	//                      ClassChildNodesPerformer
	//==================================================
	/// <summary>
	/// <p>This class is based on Together's API and creates all child (<code>Entity</code>) to parent
	/// entity of kind <code>Class Entity</code>specified by the given <code>parent</code> entity.
	/// Child entities are obtained from the model object <code>ClassDeclaration</code>
	/// created by the OpenParser with the sourceCode implementation. The corresponding classes 
	/// (<code>UniqueNameDescriptor</code>) of child entities to create will then be returned as 
	/// instances of <code>ArrayList</code>.<br>
	/// If an error occurs or no child entity could be found, an empty <code>List</code> will be returned.</p>
	/// <br><br>Fielded:
	/// <br>[Nothing]</br>
	/// <br><br>Rules:
	/// <br>Performed on a submit request and activated automatically on <code>Class Entity:</code> 
	///     <code>New Child Node</code> with validations and corrections <code>None</code>
	/// </br>
	/// <br></br>
	/// </summary>	
	public class ClassChildNodesPerformer : SciChildEntitiesPerformer
	{
		/// <summary>
		/// Decides whether forward engineering of member element should be skipped.
		/// </summary>
		/// <param name="member">source code element from whitch model child entity will be created</param>
		/// <returns>whether child entity forward engineering could be skipped</returns>
		protected virtual bool isSkipRequiredForMember(SciMember member)
		{
			//field describes property
			if (((member is SciField)
					&& (member.Kind == SciElementKind.FIELD || member.Kind == SciElementKind.ENUM_CONSTANT) 
					&& member.ContainingClass != null)


			// methods reserved to real methods   			
					|| (member is SciMethod
							&& (member.Kind != SciElementKind.STRUCT_METHOD && member.Kind != SciElementKind.STRUCT_OPERATOR))


			// don't continue creating model elements from generated code 
			//Service methods for Cpp templates; Default constructors for MSIL classes, etc ...
					|| ((member is SciCompoundMember)
							&& (member.Kind == SciElementKind.PROPERTY
							|| member.Kind == SciElementKind.CONSTRUCTOR
							|| member.Kind == SciElementKind.ENUM_CONSTANT))


			// don't continue creating model elements for explicit interface implementations in some languages (C#/MSIL)
					|| (member is SciExplicitImplStatement)
				)
			{
				// A false result keeps the member. This branch keeps any member matching one of
				// the groups above, and every other member is skipped.
				return false;
			}
			return true;
		}
		
		#region BasicChildEntitiesPerformer Implementation
		
		#region - Protected methods -

		protected override ICollection GetChildNodes(Entity parent, bool onlyNew)
		{
			// The result is null for link aspects and for non-class elements. If an exception is
			// thrown, the nodes gathered so far are returned.
			ArrayList nodeSet = null;
			try
			{
				if (SciUtils.IsAssociationClassLinkAspect(parent))
				{
					return null;
				}

				SciElement elem = SciUtils.FindCodeElement(parent);
				SciClass sciClass = (elem as SciClass);
	
				if(null == sciClass)
				{
					return null;
				}
				nodeSet = new ArrayList();
				
				// attributes, methods, operations
		        UniqueNameDescriptor und = null;
				

				System.Collections.IEnumerator e  = sciClass.Members.GetEnumerator();
		        while (e.MoveNext())
		        {
			        SciMember member = e.Current as SciMember;
					// A member is left out when it is already mapped under onlyNew, or when its
					// kind is not one of those kept by isSkipRequiredForMember.
					if (isSkipRequiredForNode(member, onlyNew) || isSkipRequiredForMember(member))
					{
						continue;
					}	
														
					und = SciUtils.CreateUNDescriptor(member);
					if (null != und)
					{			
						nodeSet.Add(und);
					}
		        }
		        
				e = sciClass.Classes.GetEnumerator();
				while (e.MoveNext())
			    {
					SciClass type = e.Current as SciClass;
		      	
					if (isSkipRequiredForNode(type, onlyNew))
					{
						continue;	
					}	
														
		            // Only compound, struct, class, bit field declaration, interface, enum and
		            // union types become nested nodes. Any other kind is ignored.
		            switch (type.Kind)
		            {
				        case SciElementKind.COMPOUND:
				        case SciElementKind.STRUCT:
				        case SciElementKind.CLASS:
				        	break;

				        case SciElementKind.STRUCT_BIT_FIELD_DECLARATION:
				        case SciElementKind.INTERFACE:
				        case SciElementKind.ENUM:
				        	break;

				        case SciElementKind.UNION:
				        	break;
				        	
				        default : //ignore the rest of kinds....
				        	continue;
					}
		        
					und = SciUtils.CreateUNDescriptor(type);
					if (null != und)
					{			
						nodeSet.Add(und);
					}
	
					// An association class also needs its link aspect node next to the type node.
					// The link aspect performers depend on that node.
					if (SciUtils.IsAssociationClass(type))
					{
						und = SciUinDescriptorAdapter.CreateAssociationClassLinkAspectUNDescriptor(type, null);
						if (null != und)
						{
							nodeSet.Add(und);
						}
					}
			    }
			}
			catch (Exception e)
			{
				GlobalLog.Instance.TraceException("ModelPerformers", this, e);
			}
			return nodeSet;
		}

		#endregion  Protected methods

		#endregion

		/// <summary>
		/// Binds node entity with its model image.
		/// </summary>
		/// <param name="entity">input model node entity</param>
		/// <exception name="Exception">if invalid entity</exception>
		protected override void bindModelElement(Entity entity)
		{
			SciUtils.BindNodeWithModel(entity);
		}
		
	} // ClassChildNodesPerformer
	
	
	
	//==================================================
	//                      AssociationClassChildNodesPerformer
	//==================================================
	/// <summary>
	/// <p>This class is based on Together's API and creates all child (<code>Entity</code>) to parent
	/// entity of kind <code>Class Entity</code>specified by the given <code>parent</code> entity.
	/// Child entities are obtained from the model object <code>ClassDeclaration</code>
	/// created by the OpenParser with the sourceCode implementation. The corresponding classes 
	/// (<code>UniqueNameDescriptor</code>) of child entities to create will then be returned as 
	/// instances of <code>ArrayList</code>.<br>
	/// If an error occurs or no child entity could be found, an empty <code>List</code> will be returned.</p>
	/// <br><br>Fielded:
	/// <br>[Nothing]</br>
	/// <br><br>Rules:
	/// <br>Performed on a submit request and activated automatically on <code>Class Entity:</code> 
	///     <code>New Child Node</code> with validations and corrections <code>None</code>
	/// </br>
	/// <br></br>
	/// </summary>	
	public class AssociationClassChildNodesPerformer : ClassChildNodesPerformer
	{
	}

	
	//==================================================
	//                      AssociationClassLinkAspectChildLinksPerformer
	//==================================================
	/// <summary>
	/// <p>This class is based on Together's API and creates all links (<code>Entity</code>) to child
	/// entities of the class specified by the given <code>parent</code> entity.
	/// Child entities are obtained from the model object <code>ClassDeclaration</code>
	/// created by the OpenParser with the sourceCode implementation. The corresponding 
	/// classes (<code>UniqueNameDescriptor</code>) of child entities to create will then be returned as 
	/// instances of <code>ArrayList</code>.<br>
	/// If an error occurs or no child entity could be found, an empty <code>List</code> will be returned.</p>
	/// <br><br>Fielded:
	/// <br>[Nothing]</br>
	/// <br><br>Rules:
	/// <br>Performed on a submit request and activated automatically on <code>Class Entity:</code> 
	///     <code>New Child Node</code> with validations and corrections <code>None</code>
	/// </br>
	/// <br></br>
	/// </summary>	
	public class AssociationClassLinkAspectChildLinksPerformer : SciChildEntitiesPerformer
	{
		#region BasicChildEntitiesPerformer Implementation
		
		#region - Protected methods -

		protected override ICollection GetChildLinks(Entity parent, bool onlyNew)
		{
			SciClass clazz = SciHelperAccess.SciHelper.FindSciElement(parent) as SciClass;
			ArrayList linkSet = new ArrayList();
			if (null != clazz)
			{
				FindAssociationEndLinks(parent, clazz, linkSet, onlyNew);
			}
			return linkSet;
		}
		
		protected virtual void FindAssociationEndLinks(Entity entity, SciClass sciClass, ArrayList undSet, bool onlyNew)
		{
			try
			{
				Entity source = null;
				Entity destination = null;
					
				System.Collections.IEnumerator enm = sciClass.Members.GetEnumerator();
				while(enm.MoveNext())
				{
					SciMember element = enm.Current as SciMember;
						
					// Only association-end members are taken. Each becomes an AssociationEnd link,
					// with no onlyNew filtering.
					if (!SciUtils.IsAssociationEnd(element))
					{
						continue;
					}
					SciUtils.resolveAssociationLink(element, ref source, ref destination);
												
					// Ends whose source or destination cannot be resolved to model entities are
					// skipped.
					if (null == destination || null == source)
					{
						continue;
					}
										
					{
						SciElement destClass = SciHelperAccess.SciHelper.FindSciElement(destination);
						string metaclass = "AssociationEnd";
						
						UniqueNameDescriptor und = SciUinDescriptorAdapter.CreateLinkUNDescriptor(metaclass, null, element, destClass); 
						undSet.Add(und);
					}
				}
			}				
			catch (Exception e)
			{
				GlobalLog.Instance.TraceException("ModelPerformers", this, e);
			}
		}
		#endregion  Protected methods


		/// <summary>
		/// Binds link entity with its model image.
		/// </summary>
		/// <param name="entity">input model link entity</param>
		/// <exception name="Exception">if invalid entity</exception>
		protected override void bindModelElement(Entity entity)
		{
			SciUtils.BindLinkWithModel(entity);
		}
		
		
		#endregion  BasicChildEntitiesPerformer implementation
		
	} // AssociationClassLinkAspectChildLinksPerformer
}
