/*
 * Three actions add a member to the class that a selected message link points at: an operation, a
 * constructor or a destructor. Each one finds that class from the link through ActionUtil and asks
 * canCreateChildEntity whether it accepts a child of the action's registration class. A
 * VetoException from the model is caught, so a refusal gives false instead of an error. Apply lets
 * PrepareContext put element properties into the context, creates the child from the context
 * template, renames it after the link's operation text and writes the new signature back onto the
 * link. The constructor and destructor subclasses add checks through DoCustomCheck and change or
 * drop the visibility setup.
 */
using System;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.UMLDiagrams1x.Common.Actions;
using Elrevia.Together.Diagram.Basics.Actions;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.DiagramInteraction.Util;
using Elrevia.Together.DiagramInteraction.Signature;
using Elrevia.Together.InternalAPI.Util;

namespace Elrevia.Together.DiagramInteraction.Actions
{
	/// <summary>
	/// The subject is the selected link, and the class that receives the new member is found from
	/// that link, not taken from the diagram selection.
	/// </summary>
	internal class BaseAddOperationAction : CreateUmlNodeAction
	{
		/// <summary>
		/// Uses the rc:Operation registration class in non-design mode.
		/// </summary>
		public BaseAddOperationAction(AbstractAction.ActionInitializer initializer) : this(initializer, "rc:Operation")
		{
		}

		public BaseAddOperationAction(AbstractAction.ActionInitializer initializer, System.String metaclass) : this(initializer, metaclass, false)
		{
		}

		/// <summary>
		/// Every constructor ends here, and the model scheme passed to the base is always uml15.
		/// </summary>
		public BaseAddOperationAction(AbstractAction.ActionInitializer initializer, System.String metaclass, bool isDesign) : base(initializer, metaclass, "uml15", isDesign)
		{
		}

		public override bool IsApplicable(IActionContext context)
		{
			bool isApplicable = false;
			if (base.IsApplicable(context))
			{
				object diagram = context.Diagram;
				if (diagram != null)
				{
					// The action is offered only when the base accepts the context, a diagram is
					// open and the selected link leads to an instantiated class. If any of these
					// is missing, the result stays false.
					Entity subject = GetRealSubject(context);
					if (subject != null)
					{
						Entity parent = ActionUtil.GetInstantiatedClassForMessageLink(subject);
						isApplicable = (parent != null);
					}
				}
			}
			return isApplicable;
		}

		public override bool CanApply(IActionContext context)
		{
			bool result = false;
			Entity subject = GetRealSubject(context);
			// A link whose $ReadOnly property is the string True cannot receive a new operation.
			// Any other value, null included, passes this check.
			if (subject != null && !Boolean.TrueString.Equals(subject.getPropertyValue("$ReadOnly")))
			{
				System.Object temp_object;
				temp_object = ActionUtil.GetClassObjectForLink(subject);
				Entity parent = (Entity) temp_object;
				if (parent != null)
				{
					try
					{
						// A VetoException here means the model refuses the child, so result stays
						// false.
						result = parent.canCreateChildEntity(ElementRegistrationClass, null);
					}
					catch (VetoException)
					{
					}
				}
			}
			return result;
		}

		public override bool Apply(IActionContext context)
		{
			bool result = false;
			
			// Runs before creation so that properties added to the context, such as visibility,
			// are already there when the template builds the child.
			PrepareContext(context);
			
			Entity subject = GetRealSubject(context);
			Entity parent = GetRealParent(context);
			
			if (parent != null)
			{
				try
				{
					Entity createdEntity = parent.createChildEntity(ElementRegistrationClass, context.Template);
					System.String operationSignature = subject.getPropertyValue(PropertyConstants.OPERATION);
					// The link's current operation text is reduced to a signature by the template
					// helper. That signature becomes the new method's name only if the signature
					// processor allows the rename.
					System.String operationNameFromTemplateSignature = ActionUtil.GetSignatureFromTemplate(operationSignature);
					if (SignatureProcessor.Instance.CanRenameMethod(createdEntity, operationNameFromTemplateSignature))
					{
						SignatureProcessor.Instance.RenameMethod(createdEntity, operationNameFromTemplateSignature);
					}

					
					if (createdEntity != null)
					{
						// in this case we add an additional uml:Operation but we dont know what "type" it is
						// so we read it and set according
						try
						{
							// Replaces the link's operation property with the signature read from
							// the created entity. If this is vetoed, the link keeps its old text.
							subject.setPropertyValue(PropertyConstants.OPERATION, SignatureProcessor.Instance.GetOperationSignature(createdEntity));
						}
						catch (VetoException)
						{
						}
					}
				}
				catch (VetoException)
				{
				}
			}
			
			return result;
		}

		/// <summary> Called just before creating the new node. Can be optionally overriden.</summary>
		/// <param name="context">the current context
		/// </param>
		/// <throws>  VetoException when context could not be prepared for the action </throws>
		protected virtual void  PrepareContext(IActionContext context)
		{
			// Ordinary operations default to public visibility.
			AddElementPropertyToContext(context, "@visibility", "public");
		}
		
		/// <summary> Gets the parent of the entity that will be created.
		/// 
		/// </summary>
		/// <param name="context">the current context
		/// </param>
		/// <returns> an entity</returns>
		protected override Entity GetRealParent(IActionContext context)
		{
			Entity parentEntity = null;
			Element element = GetRealSubject(context);
			if (element != null)
			{
				// Uses the same link-to-class helper as CanApply, so the class that was checked is
				// the class the member is created in.
				parentEntity = ActionUtil.GetClassObjectForLink((Entity)element);
			}
			return parentEntity;
		}
	}

    /// <summary>
    /// Adds a constructor to the link's class. IsApplicable refuses a parent whose meta type is
    /// mt:Module, while DoCustomCheck allows a module parent only if it has no constructor yet.
    /// </summary>
    internal class AddConstructorAction : BaseAddOperationAction
    {
		public AddConstructorAction(AbstractAction.ActionInitializer initializer) : base(initializer, "rc:Constructor")
		{
		}
		
		public AddConstructorAction(AbstractAction.ActionInitializer initializer, System.String regClass, bool isDesign) : base(initializer, regClass, true)
		{
		}
		
		/// <summary>
		/// Lets subclasses supply their own registration class, as the destructor action does.
		/// </summary>
		protected AddConstructorAction(AbstractAction.ActionInitializer initializer, System.String metaclass) : base(initializer, metaclass)
		{
		}
		
		public override bool IsApplicable(IActionContext context)
		{
			bool isApplicable = false;
			
			if (base.IsApplicable(context))
			{
				Entity parentEntity = GetRealParent(context);
				try
				{
					// The parent must exist and accept a child of this registration class before
					// its meta type is looked at.
					if (parentEntity != null && parentEntity.canCreateChildEntity(ElementRegistrationClass, null))
					{
						System.String sMetaType = MetaInfoUtils.GetMetaType(parentEntity);
						// Pack constructors are not allowed, only class constructors
						if (sMetaType != "mt:Module")
						{
							isApplicable = true;
						}
					}
				}
				catch (VetoException)
				{
				}
			}
			
			return isApplicable;
		}
		
		public override bool CanApply(IActionContext context)
		{
			bool result = false;
			
			// The base checks (subject present, not read-only, parent accepts the child) run
			// first. DoCustomCheck adds to them and never replaces them.
			if (base.CanApply(context))
			{
				// add a check for the class to query the parent for
				// can create child element (to decide in case of packages)
				Entity objClass = GetRealParent(context);
				if (objClass != null)
				{
					result = DoCustomCheck(objClass, context);
				}
			}
			
			return result;
		}
		
		// check for the specific type child or properties.
		protected virtual bool DoCustomCheck(Entity objClass, IActionContext context)
		{
			bool result = false;
			Entity subject = GetRealSubject(context);
			try
			{
				// The link must allow its @Creation property to be set to True. For a module
				// parent there must also be no existing constructor, so a module with one live
				// mt:Constructor child gives false.
				if (subject != null && subject.canSetPropertyValue("@Creation", System.Boolean.TrueString))
				{
					result = true;
					if (objClass != null)
					{
						MetaInfo metaInf = ModelAccess.getInstance().getMetaInfo(objClass);
						if (metaInf.TheMetaType == "mt:Module")
						{
							result = !HasConstructor(objClass);
						}
					}
				}
			}
			catch (VetoException)
			{
			}
			return result;
		}
		
		/// <summary> Called just before creating the new node. Can be optionally overriden.</summary>
		/// <param name="context">the current context
		/// </param>
		/// <throws>  VetoException when context could not be prepared for the action </throws>
		protected override void  PrepareContext(IActionContext context)
		{
			// don't write visibility for property
			Entity objClass = GetRealParent(context);
			// Public visibility is added unless the parent's meta type equals the module constant.
			// With no parent, nothing is added.
			if (objClass != null)
			{
				MetaInfo metaInf = ModelAccess.getInstance().getMetaInfo(objClass);
				if (metaInf.TheMetaType != Elrevia.Together.OpenAPI3.ModuleManager.Basics.Constants.MC_MODULE)
				{
					AddElementPropertyToContext(context, PropertyConstants.VISIBILITY, Elrevia.Together.OpenAPI3.Properties.PropertiesValue.VisibilityType.PUBLIC);
				}
			}
		}
		
		private bool HasConstructor(Entity objClass)
		{
			bool result = false;
			// Walks the parent's direct children, skips deleted ones and stops at the first one
			// whose meta type is mt:Constructor.
			EntityEnumeration eEn = objClass.childEntities();
			while (eEn.hasMoreElements())
			{
				Entity ent = eEn.next();
				if (!ent.isDeleted())
				{
					MetaInfo metaInf = ModelAccess.getInstance().getMetaInfo(ent);
					if ("mt:Constructor".Equals(metaInf.TheMetaType))
					{
						result = true;
						break;
					}
				}
			}
			return result;
		}
	}
	
	/// <summary>
	/// Adds a destructor. It inherits the constructor applicability checks through
	/// base.IsApplicable and replaces the custom check.
	/// </summary>
	internal class AddDestructorAction : AddConstructorAction
	{
		public AddDestructorAction(AbstractAction.ActionInitializer initializer) : base(initializer, "rc:Destructor")
		{
		}
		
		public override bool IsApplicable(IActionContext context)
		{
			bool isApplicable = false;
			if (base.IsApplicable(context))
			{
				Entity parentEntity = GetRealParent(context);
				if (parentEntity != null)
				{
					// Applies only when the parent's language property equals the C# constant.
					// String == compares content, not reference.
					if (parentEntity.getPropertyValue(PropertyConstants.LANGUAGE) == Elrevia.Together.OpenAPI3.Properties.PropertiesValue.Language.CSHARP)
					{
						isApplicable = true;
					}
				}
			}
			return isApplicable;
		}
		
		protected override bool DoCustomCheck(Entity objClass, IActionContext context)
		{
			bool result = false;
			Entity subject = GetRealSubject(context);
			try
			{
				if (subject != null)
				{
					// A class gets at most one destructor: the check fails if a live mt:Destructor
					// child exists. Otherwise it needs permission to set @Destruction to True on
					// the link.
					result = !HasDestructor(objClass) && subject.canSetPropertyValue("@Destruction", System.Boolean.TrueString);
				}
			}
			catch (VetoException)
			{
			}
			return result;
		}
		
		/// <summary>
		/// Left empty, so no visibility or other property is added to the context for destructors.
		/// </summary>
		protected override void  PrepareContext(IActionContext context)
		{
		}
		
		private bool HasDestructor(Entity objClass)
		{
			bool result = false;
			EntityEnumeration eEn = objClass.childEntities();
			while (eEn.hasMoreElements())
			{
				Entity ent = eEn.next();
				if (!ent.isDeleted())
				{
					MetaInfo metaInf = ModelAccess.getInstance().getMetaInfo(ent);
					if ("mt:Destructor".Equals(metaInf.TheMetaType))
					{
						result = true;
						break;
					}
				}
			}
			return result;
		}
	}
}
