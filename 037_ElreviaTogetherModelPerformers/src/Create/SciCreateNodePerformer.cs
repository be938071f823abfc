/*
 * Holds the creation logic shared by code-backed diagram nodes. Create and the classifier check
 * first set the SCI policy from the parent and do nothing unless the model has at least one
 * project. A SciElement attached to the template is reused as is; otherwise GetSciParent resolves
 * the code parent and a new element of the kind from GetElementKind is made under it. CanCreate
 * dispatches on marker interfaces: classifiers are tried with MakeNewType and members with the
 * factory's NewMember, each followed by CanPaste on the parent container.
 */
#region Using Directives
using System;
using System.Collections;

using Elrevia.SCI;
using Elrevia.Together.InternalAPI;
using Elrevia.Together.ModelBasics.BasicPerformers;
using Elrevia.Together.ModelPerformers.Basics;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.SCI;
#endregion
namespace Elrevia.Together.ModelPerformers.Create
{
	/// <summary>
	/// This base performer holds common code for creation of SCI diagram elements.
	/// <p>
	/// This class implement:
	/// <ul>
	/// <li> createNode functions:
	/// get(), create, canCreate
	/// </ul>
	/// </p>
	/// </summary>
	public abstract class SciCreateNodePerformer : BasicCreateNodePerformer
	{
		/// <summary>
		/// Returns null when no project exists; an attached SciElement yields its descriptor
		/// without anything being created.
		/// </summary>
		protected override UniqueNameDescriptor Create(Entity parent, string childMetaclass, Entity template)
		{
			
			UniqueNameDescriptor un = null;
			
			// setSciPolicy is called with the parent before any SCI lookup, both here and in
			// canCreateClassifier.
			SciHelperAccess.SciHelper.setSciPolicy(parent);
			if(SciModelAccess.Model.Projects().GetEnumerator().MoveNext())
			{
				Elrevia.SCI.SciElement attachedElement = getAttachedSciElement(template);
				if (attachedElement != null)
				{
					//try to create UN for a valid SCI 2.0 element
					un = SciUtils.CreateUNDescriptor(attachedElement);
				}
				else
				{	
					Elrevia.SCI.SciElement parentElement = GetSciParent(parent);
					un = CreateUNDescriptor(parentElement, template);
				}
			} 
			return un;
		}
		
		protected abstract SciElementKind GetElementKind( Entity template );
		
		/// <summary>
		/// Adds a new type of the kind from GetElementKind under the parent and runs
		/// afterCreateSciElement on it before the descriptor is made.
		/// </summary>
		protected virtual UniqueNameDescriptor CreateUNDescriptor(
			SciElement parentClass, Entity template)
		{
			UniqueNameDescriptor retVal = null;
			SciElement element = SciUtils.AddNewType(parentClass, GetElementKind(template), template);
			if (element != null)
			{
				afterCreateSciElement(element, template);
				// The model makes the descriptor the parent's child: a namespace that put the type into
				// a new namespace of its own (031's project root) made that namespace.
				SciNamespace made = element is SciClass ? ((SciClass)element).ContainingNamespace : null;
				// The namespace is chosen only when it differs from the parent and its
				// ParentNamespace is the parent. For example, parent N with a new class C in
				// namespace X under N gives X's descriptor, while C placed straight in N gives C's
				// own; non-class elements always give their own.
				retVal = SciUtils.CreateUNDescriptor(made != null && made != parentClass && made.ParentNamespace() == parentClass ? made : element);
			}
			return retVal;
		}

		/// <summary>
		/// Empty hook called right after a new element is created; NamedElementCreateTier overrides
		/// it to apply "$name".
		/// </summary>
		protected virtual void afterCreateSciElement(SciElement element, Entity template)
		{
            //can be overriden, does nothing
		}

		protected override bool CanCreate(
			Entity parent, string childMetaclass, Entity template)
		{
			// ClassifierTrait is tested first and sends the check to canCreateClassifier, and
			// MemberTrait sends it to canCreateMember; performers with neither keep the base
			// result.
			bool retVal = base.CanCreate(parent, childMetaclass, template);
			if (retVal)
			{
				// do futher check if needed
				if(this is ClassifierTrait )
				{
					retVal = canCreateClassifier(parent, childMetaclass, template);
				}
				else if (this is MemberTrait)
				{
					retVal = canCreateMember(parent, childMetaclass, template);
				}
			}

			return retVal;
		}

		private bool canCreateClassifier(
			Entity parent, string childMetaclass, Entity template)
		{
			bool retVal = false;
			SciHelperAccess.SciHelper.setSciPolicy(parent);
			if(SciModelAccess.Model.Projects().GetEnumerator().MoveNext())
			{
				Elrevia.SCI.SciElement attachedElement = getAttachedSciElement(template);
				if (attachedElement != null)
				{
					retVal = true;
				}
				else
				{
					Elrevia.SCI.SciElement parentElement = GetSciParent(parent);
					// The trial type from MakeNewType is only passed to CanPaste here. An attached
					// template element is accepted without that test.
					SciClass newElement = SciUtils.MakeNewType(parentElement, GetElementKind(template), template);
					
					SciContainer container = parentElement as SciContainer;
					retVal = newElement != null && container.CanPaste(newElement, null, false);
				}
			}

			return retVal;
		}

		private bool canCreateMember(
			Entity parent, string childMetaclass, Entity template)
		{
			bool retVal = false;
			SciContainer parentClass = GetSciParent(parent) as SciContainer;
			// The trial member comes from the factory of the parent's code element, and the result
			// is false when either the member or the container is null.
			SciMember newElement = SciUtils.GetSciFactory((SciElement)parentClass).NewMember(GetElementKind(template));
			if(newElement != null && parentClass != null)
			{
				retVal = parentClass.CanPaste(newElement, null, false);
			}
			return retVal;
		}

		protected override void bindModelElement(Entity entity)
		{
            Elrevia.Together.ModelPerformers.Basics.SciUtils.BindNodeWithModel(entity);
        }

		/// <summary>
		/// Copies the template's "ElementProperties" onto the entity in the order SortProperties
		/// gives, skipping null keys; values that are not strings are set as null. A missing
		/// template or table, or key and value lists of different length, copy nothing, and a
		/// VetoException skips only the property that raised it.
		/// </summary>
		protected override void setPropertiesFromTemplate(Entity entity, Entity template)
		{
			if (template == null)
			{
				return;
			}

			Hashtable templateProperties = template.getObjectPropertyValue(
				"ElementProperties") as Hashtable;
			if (templateProperties == null)
			{
				return;
			}

			ArrayList keys = new ArrayList();
			ArrayList values = new ArrayList();

			SciUtils.SortProperties(keys, values, templateProperties);

			if (keys.Count != values.Count)
			{
				return;
			}

			for (int i=0; i<keys.Count; ++i)      
			{
				string key = keys[i] as string;
				string val = values[i] as string;
				if (key != null)
				{
					try
					{
						entity.setPropertyValue(key, val);
					}
					catch (VetoException)
					{
						// ignore
					}
				}
			}
		}

		/// <summary>
		/// A diagram parent is replaced by its own parent. A "Project" then maps to its project's
		/// RootNamespace, and anything else maps to its code element, which may be null.
		/// </summary>
		protected virtual SciElement GetSciParent(Entity parent)
		{
			SciElement retSciElem = null;
			Entity nearParent = parent;
			if (parent.getMetaInfo().TheMetaCategory == "Category_Diagram") 
			{ //if the parent is a diagram being nested in the active project
				nearParent = parent.getParent();
			}
            if ("Project".Equals(nearParent.getUniqueName().getMetaclass()))
            {
                retSciElem = SciHelperAccess.SciHelper.FindSciProject(nearParent).RootNamespace;
            } 
			else 
			{
				retSciElem = SciUtils.FindCodeElement(nearParent);
			}
			
			return retSciElem;
		}
       
		/// <summary>
		/// Returns the SciElement stored in the template's "SciElement" object property, or null
		/// for a null template or a value of another type.
		/// </summary>
		protected SciElement getAttachedSciElement(Entity template)
		{
			SciElement retSciElem = null;
			if (template != null)
			{
				retSciElem = template.getObjectPropertyValue(
					"SciElement") as SciElement;
			}
			return retSciElem;
		}
	}

}
