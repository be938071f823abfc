/*
 * Reads and writes the properties of a message link on an interaction diagram and ties the message
 * to a model operation through a child dependency link. GetValue derives the operation id,
 * signature and owning class from the bound operation, takes the client and supplier names from
 * the linked objects, and supplies a default synchronization. SetValue turns an operation id or
 * typed text into a stored template value and creates or removes the dependency link to match.
 * After such a write, the cached values of the other operation properties are cleared so that the
 * next read recomputes them.
 */
using System;

using Elrevia.Together.ModelBasics.DesignPerformers;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model;
using Elrevia.Together.OpenAPI3.Model.Extension.Cache;
using Elrevia.Together.OpenAPI3.Model.Utils.Properties;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.Model.Enums;

using Elrevia.Together.DiagramInteraction.Util;
using Elrevia.Together.DiagramInteraction.Signature;

namespace Elrevia.Together.DiagramInteraction.ModelPerformers
{
	public class MessagePropertyPerformer : PropertiesPerformer
	{
		protected override string GetValue ( Element element, string propName )
		{
			// The bound operation is looked up once and feeds every operation-derived property;
			// null means no operation is bound to the message.
			OpenAPI3.Model.Elements.Element opElement = ActionUtil.FindBindedOperation( element );
			if ( propName == "@OperationId" )
			{
				 // Reports "-1" when nothing is bound, otherwise the numeric ID of the operation,
				 // which is the same text form that SetValue parses back with Int32.Parse.
				 return opElement == null ? "-1" : opElement.getUniqueName().getID().ToString();
			}
			if ( propName == "@Operation")
			{
				string value = null;
				if (opElement != null)
				{
					value = SignatureProcessor.Instance.GetOperationSignature( opElement, true, true );

					// update in case of non-template (subbrowser, etc)
					string storedValue = base.GetValue( element, propName );
					string templValue = ActionUtil.GetTemplate( value );
					if ( templValue != storedValue )
						base.SetValue( element, propName, templValue, null );
				}
				else
				{
					// With no binding, the stored text is used. If the message targets an object
					// that instantiates a class and that text is a template, the code tries to
					// rebind to the class's method with the same signature.
					value = base.GetValue( element, propName );
					Entity instantiatedClass = ActionUtil.GetInstantiatedClassForMessageLink( element as Entity );
					if ( instantiatedClass != null && ActionUtil.IsValidTemplate( value ))
					{
						string operSig = ActionUtil.GetSignatureFromTemplate( value );
						Entity newOp = SignatureProcessor.Instance.FindMethod( operSig, instantiatedClass );
						if ( newOp != null )
						{
							Entity link = CreateDependencyLink( element as Entity, newOp );
							// Only a link that was actually created switches the value to the new
							// method's signature and updates storage; "@OperationClass" is cleared
							// because it now derives from the new operation.
							if ( link != null )
							{
								value = SignatureProcessor.Instance.GetOperationSignature( newOp, true, true );
								base.SetValue( element, propName, ActionUtil.GetTemplate( value ), null );
								((PropertyCache)element).ClearPropertyCache("@OperationClass", true);
							}
						}
					}
				}
				return value;
			}
			else if ( propName == "@OperationClass")
			{
				if (opElement != null)
				{
					return opElement.getParent().getPropertyValue( "$qualified_name");
				}
			}
			else if (propName == "$Client")
			{
				// Client is the enclosing "Object" found from the link's source, and its "$name"
				// is returned.
				Entity end = InteractionModelUtil.FindParentByMetaclass( ((Link) (element as Entity)).Source as Entity, "Object", false );
				if (end != null)
				{
					return ((PropertyMap) end).getPropertyValue( "$name");
				}
			}
			else if (propName == "$Supplier")
			{
				// Supplier is found the same way, starting from the link's destination.
				Entity end = InteractionModelUtil.FindParentByMetaclass( ((Link) (element as Entity)).Destination as Entity, "Object", false );
				if (end != null)
				{
					return ((PropertyMap) end).getPropertyValue( "$name");
				}
			}
			else if (propName == "@Synchronization")
			{
				string val = base.GetValue( element, propName );
				if (val == null)
				{
					// A message with no stored synchronization reads as "call".
					return "call";
				}
				return val;
			}
			else
				return base.GetValue( element, propName );
			return null;
		}

		protected override bool CanSetValue ( Element element, string propName, string propValue, Element template )
		{
			bool result = true;

			Entity parentsObj = InteractionModelUtil.GetEntity( element );
			if (propName == "@Operation")
			{
				if (propValue != null && propValue.Trim().Length >= 1 && !ActionUtil.IsValidTemplate (propValue) &&
					!SignatureProcessor.Instance.IsValidSignature( propValue, element as Entity ) )
				{
					return result;
				}
				return true;
			}
			else if (propName == "@OperationId")
			{
				return true;
			}
			else
				result = base.CanSetValue( element, propName, propValue, template );
			return result;
		}

		protected override OpenAPI3.Model.Elements.Property SetValue ( Element element, string propName, string propValue, Element template )
		{
			// For the two operation properties, the returned adapter echoes the requested value,
			// not the adjusted value that is actually stored.
			Property ret = new PropertyAdapter(propName, propValue, element);
			Entity entity = InteractionModelUtil.GetEntity(element);
			Entity srcObj = element as Entity;
			// sup is the class object the link points at and is used for both the id lookup and
			// the method search; when it is null, the "@OperationId" branch leaves adjustedValue
			// null.
			Entity sup = ActionUtil.GetClassObjectForLink( srcObj );
			string adjustedValue = null;
			if ( propName == "@OperationId" )
			{
				if ( sup != null )
				{
					int id = -1;
					// Text that fails to parse leaves id at -1, and that value is what gets looked
					// up.
					try
					{
						id = Int32.Parse( propValue );
					}
					catch (Exception) {}
                    Entity op = ModelAccess.getInstance().findElement( id ) as Entity;
					if ( op != null )
					{
						CreateDependencyLink( srcObj, op );
						adjustedValue = ActionUtil.GetTemplate( op );
					}
					else
					{
						// When the id resolves to nothing, any binding is removed and the current
						// operation text is kept in template form, so the message keeps its label
						// without a binding.
						DeleteDependencyLink( element );
						adjustedValue = ActionUtil.GetTemplate( base.GetValue( element, "@Operation" ) );
					}
				}
				// The id itself is never stored but is expressed through "@Operation"; both
				// derived caches are then cleared so that GetValue recomputes them.
				base.SetValue( element, "@Operation", adjustedValue, template );

				((PropertyCache)srcObj).ClearPropertyCache("@Operation", true);
				((PropertyCache)srcObj).ClearPropertyCache("@OperationClass", true);
			}
			else if (propName == "@Operation")
			{
				// Cases in order: text already in template form unbinds; a valid signature is
				// stored as a template and bound to a matching method of sup; other non-blank text
				// is stored as a template with no binding; null unbinds and stores null.
				adjustedValue = propValue;
				if ( ActionUtil.IsValidTemplate( propValue ) )
				{
					DeleteDependencyLink( element );
				}
				else if ( SignatureProcessor.Instance.IsValidSignature( propValue, srcObj) )
				{
					adjustedValue = ActionUtil.GetTemplate( propValue );
					// When no method of sup matches, the template text is still stored but no link
					// is created.
					Entity op = SignatureProcessor.Instance.FindMethod( propValue, sup );
					if (op != null)
					{
						CreateDependencyLink( srcObj, op );
					}
				}
				else if ( propValue != null && propValue.Trim().Length > 0 )
				{
					adjustedValue = ActionUtil.GetTemplate( propValue );
				}
				else if ( propValue == null )
				{
					DeleteDependencyLink( element );
				}

				base.SetValue( element, propName, adjustedValue, template );
				((PropertyCache)srcObj).ClearPropertyCache("@OperationClass", true);
				((PropertyCache)srcObj).ClearPropertyCache("@OperationId", true);
			}
			else
			{
				ret = base.SetValue(element, propName, propValue, template);
			}

			return ret;
		}

		/// <summary>
		/// Builds a "rc:design:DependencyLink" child of the message from a template made for this
		/// message and method, and returns null when creation yields nothing, which GetValue treats
		/// as a failed rebind.
		/// </summary>
		private Entity CreateDependencyLink ( Entity message, Entity method )
		{
			Entity template = TemplateHelper.CreateTemplateForLink( message, method );
			// process non-supported metaclass
			Entity link = message.createChildEntity( "rc:design:DependencyLink", template );
			if ( link != null )
			{
				try 
				{
					// Constructors set "@Creation", destructors set "@Destruction", and any other
					// kind clears both flags; a veto on these writes is swallowed, so the link
					// stays created.
					string methodType = ((PropertyMap) method).getPropertyValue( "$registrationClass" );
					if ( "rc:Constructor" == methodType || "rc:design:Constructor" == methodType )
					{
						((PropertyMap) message).setPropertyValue( "@Creation", Boolean.TrueString );
					}
					else if ( "rc:Destructor" == methodType )
					{
						((PropertyMap) message).setPropertyValue( "@Destruction", Boolean.TrueString );
					}
					else
					{
						((PropertyMap) message).setPropertyValue( "@Creation", Boolean.FalseString );
						((PropertyMap) message).setPropertyValue( "@Destruction", Boolean.FalseString );
					}
				}
				catch ( VetoException ) {}
			}
			return link;
		}

		/// <summary>
		/// Removes only the first non-deleted child that ActionUtil identifies as a
		/// supplier-operation link, and does nothing when the element is not an Entity.
		/// </summary>
		private void DeleteDependencyLink( Element element )
		{
			Entity srcObj = element as Entity;
			if (srcObj != null)
			{
				EntityEnumeration enumActivation = srcObj.children();
				while (enumActivation.hasMoreElements())
				{
					Entity linkEntity = enumActivation.next();
					if ( !linkEntity.isDeleted() && ActionUtil.IsLinkSupplierOperation( linkEntity ) )
					{
						linkEntity.delete();
						return;
					}
				}
			}
		}
	}
}
