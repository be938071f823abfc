/*
 * Serves invocation, message and return signatures through one property class. Each of the three
 * factories registers under its own key but with the same "signalOrOperationName" name. Each
 * CreateProperty wraps the entity found for the selected element in an
 * InvocationSignatureProperty. That property builds an InvocationSignatureEditor on first request
 * and keeps it, so the three kinds share editing behavior and differ only in their key.
 */
using System;

using Elrevia.Together.OpenAPI3.Inspector;
using Elrevia.Together.OpenAPI3.Inspector.Basics;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.Resources;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Properties {
	
	/// <summary>
	/// Property representing the call event's, signal's, or operation's signature.
	/// </summary>
	class InvocationSignatureProperty : InspectorProperty {
		
		/// <summary>
		/// Cached editor, null until Editor is first read.
		/// </summary>
		private IPropertyEditor myEditor;
		
		public InvocationSignatureProperty(IPropertyDescriptor descriptor, Element element, String propertyName) : base(descriptor, element, propertyName) {
		}
		
		public override IPropertyEditor Editor {
			get {
				if (myEditor == null) {
					// Resolves the entity from ModelElement through ModelSearchHelper rather than
					// with an `as Entity` cast. The editor is built on the first read and reused
					// on later reads.
					myEditor = new InvocationSignatureEditor(ModelSearchHelper.GetEntity(ModelElement));
				}
				return myEditor;
			}
		}
	}
	
	/// <summary>
	/// Factory class for the properties representing the call event's, signal's, or operation's signature.
	/// </summary>
	internal class InvocationSignaturePropertyFactory : PropertyFactory {
		
		public InvocationSignaturePropertyFactory(String displayName, String description, IResProvider resProvider)
			: base("$property.interaction20.invocation.signature", "signalOrOperationName", null, "$property.category.general", displayName, description, resProvider) {
		}
		
		public override IProperty CreateProperty(Element element) {
			// Both the factory and the property resolve through ModelSearchHelper, so the editor
			// looks up the entity again from the already resolved element.
			return new InvocationSignatureProperty(this, ModelSearchHelper.GetEntity(element), PropertyName);
		}
	}
	
	/// <summary>
	/// Factory class for the message's signature.
	/// </summary>
	internal class MessageSignaturePropertyFactory : PropertyFactory {
		
		public MessageSignaturePropertyFactory(String displayName, String description, IResProvider resProvider)
			: base("$property.interaction20.message.signature", "signalOrOperationName", null, "$property.category.general", displayName, description, resProvider) {
		}
		
		public override IProperty CreateProperty(Element element) {
			// Same property type as the invocation factory; only the base key differs.
			return new InvocationSignatureProperty(this, ModelSearchHelper.GetEntity(element), PropertyName);
		}
	}
	
	/// <summary>
	/// Factory class for the return message's signature.
	/// </summary>
	internal class ReturnSignaturePropertyFactory : PropertyFactory {
		
		public ReturnSignaturePropertyFactory(String displayName, String description, IResProvider resProvider)
			: base("$property.interaction20.return.signature", "signalOrOperationName", null, "$property.category.general", displayName, description, resProvider) {
		}
		
		public override IProperty CreateProperty(Element element) {
			// Return messages also reuse InvocationSignatureProperty and its signature editor,
			// differing only by the base key.
			return new InvocationSignatureProperty(this, ModelSearchHelper.GetEntity(element), PropertyName);
		}
	}
}
