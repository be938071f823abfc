using System;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.UMLDiagrams1x.Common.Actions;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.DiagramInteraction.Util;

namespace Elrevia.Together.DiagramInteraction.Actions
{
	/// <summary> base class for adding a uml:Object to the containing package or the project if null</summary>
	
	internal class BaseObjectCreateAction : CreateUmlNodeAction
	{
		
		/// <summary> Creates a new instance of ObjectCreateAction
		/// 
		/// </summary>
		/// <param name="initializer">object that holds all constructor parameters
		/// </param>
		public BaseObjectCreateAction(AbstractAction.ActionInitializer initializer, System.String metaclass) : this(initializer, metaclass, false)
		{
		}
		
		/// <summary> Creates a new instance of ObjectCreateAction</summary>
		public BaseObjectCreateAction(AbstractAction.ActionInitializer initializer, System.String metaclass, bool isDesign) : base(initializer, metaclass, "uml15", isDesign)
		{
		}
		
		public override bool CanApply(IActionContext context)
		{
			bool result = false;
			Element subject = GetRealSubject(context);
			// check if can create
			Entity entity = GetParentForCreate(subject);
			if (entity != null)
			{
				try
				{
					result = entity.canCreateChildEntity(ElementRegistrationClass, null);
				}
				catch (VetoException)
				{
				}
			}
			return result;
		}
		
		public override bool Apply(IActionContext context)
		{
			bool result = false;

			Entity subject = GetRealSubject(context);
			Entity parentEntity = GetParentForCreate(subject);
			Entity objectInstance = context.Template;
			try
			{
				// A veto leaves CreatedEntity unset and Apply returns false.
				base.CreatedEntity = parentEntity.createChildEntity(ElementRegistrationClass, objectInstance);
			}
			catch (VetoException)
			{
			}
			if (CreatedEntity != null)
			{
				// The return value is discarded.
				ActionUtil.GetInstantiatedClass(subject);
				// the default way to work
				try
				{
					// Binds the object to the new class by qualified name, so renaming the class
					// changes what this string resolves to.
					subject.setPropertyValue("$Instantiates", CreatedEntity.getPropertyValue("$qualified_name"));
				}
				catch (VetoException)
				{
				}
				object temp_object;
				temp_object = context.Diagram;
				ReferenceCollection diagram = (ReferenceCollection) temp_object;
				// need to had a reference to the diagram.
				if (diagram != null)
				{
					object temp_object2;
					temp_object2 = ModelAccess.getInstance().createReferenceTemplate();
					Reference reference = (Reference) temp_object2;
					// Marks the diagram reference as imported, so the class appears on the diagram
					// as a reference rather than being owned by it.
					reference.setPropertyValue("$imported", System.Boolean.TrueString);
					// link
					try
					{
						diagram.addReference(CreatedEntity, reference);
					}
					catch (VetoException)
					{
					}
				}
				// Counts as success even if setting "$Instantiates" or adding the reference was
				// vetoed.
				result = true;
			}
			return result;
		}
		
		protected static Entity GetParentForCreate(Element subject)
		{
			Entity entity = null;
			// Creates the element in the package above the message's parent; throws if the subject
			// is null.
			entity = ModelSearchHelper.FindParentPackage(subject.getParent());
			
			return entity;
		}
	}
}
