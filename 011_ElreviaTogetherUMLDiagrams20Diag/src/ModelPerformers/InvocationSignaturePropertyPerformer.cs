/*
 * Edits an invocation's signature, which either links to an operation or is kept as free text.
 * CanSetValue accepts null, a UIN, or text matching the signal-or-operation pattern. GetValue
 * prefers the signature from the operation link and falls back to the stored text wrapped in
 * single quotes; every read that finds a linked operation also records IDs in DependencyCache.
 * SetValue first tries to link the value to an operation. If linking fails, the text is stored; if
 * it succeeds, the linked message and return lose their cached "signalOrOperationName".
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using Elrevia.Together.ModelBasics.BasicPerformers;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Utils;
using Elrevia.Together.UMLDiagrams1x.Common.ModelPerformers;
using Elrevia.Together.OpenAPI3.Model.Extension.Cache;
using Elrevia.Together.ModelBasics.DesignPerformers;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.ModelPerformers
{
    class InvocationSignaturePropertyPerformer : PropertiesPerformer
    {

        protected override bool CanSetValue(Element element, string propName, string propValue, Element template)
        {
			// Null passes this check so the signature can be cleared.
			return base.CanSetValue(element, propName, propValue, template) && (propValue == null
				|| InteractionModelHelper.IsUIN(propValue)
				|| Regex.IsMatch(propValue, MessageSignatureHelper.signalOrOperationPattern));
        }

        protected override string GetValue(Element element, string propName)
		{
		
		    Entity invocation =  ModelSearchHelper.GetEntity(element);
		    string value = InteractionModelHelper.GetSignature(invocation); 
			if (value == null) 
			{
			   	value = base.GetValue(element, propName);
				if (value != null)
				{
					// Outer spaces and quotes are stripped, then one quote pair is added, so "
					// 'foo' " and "foo" both read as 'foo'. A blank or quotes-only value becomes
					// the empty string without quotes.
					value = value.Trim(new char[] { ' ', '\'' } );
					if (value.Length > 0)
					{
						StringBuilder sb = new StringBuilder();
						sb.Append("'").Append(value).Append("'");
						value = sb.ToString();
					}
				}
		    }
		    
			Entity linkToOperation = InteractionModelHelper.GetLinkToOperation(invocation);
			if (linkToOperation != null)
			{

				Entity operation = linkToOperation.Destination as Entity;
				int operationId = operation.getUniqueName().getID();
				Entity message = InteractionModelHelper.GetInvocationMessage(invocation);
				Entity reply = InteractionModelHelper.GetInvocationReturn(invocation);
				// Records the IDs of the invocation, its message and, if present, its reply
				// against the operation's ID. This happens on every read that finds a link, not
				// only after a change.
				DependencyCache.Instance.Put(operationId, invocation.getUniqueName().getID());
				DependencyCache.Instance.Put(operationId, message.getUniqueName().getID());
				if (reply != null)
				{
					DependencyCache.Instance.Put(operationId, reply.getUniqueName().getID());
				}
			}
		    
		    return value;
		}
		
		protected override Property SetValue(Element element, string propName, string propValue, Element template)
		{
		    Entity invocation =  ModelSearchHelper.GetEntity(element);
			bool result = InteractionModelHelper.SetLinkToOperation(invocation, propValue);
			if (!result)
			{
				if (propValue != null)
				{
					// "*" and the helper's undefined marker both mean no signature, so null is
					// stored.
					if (propValue.Equals("*") || propValue.Equals(MessageSignatureHelper.undefined))
						propValue = null;
				}
				return base.SetValue(element, propName, propValue, template);
			}
			else
			{
				
				Entity invocationMessage = InteractionModelHelper.GetInvocationMessage(invocation);
				Entity invocationReturn = InteractionModelHelper.GetInvocationReturn(invocation);
				if (invocationMessage != null)
				{
					((PropertyCache)invocationMessage).ClearPropertyCache("signalOrOperationName", true);
				}
				if (invocationReturn != null)
				{
					((PropertyCache)invocationReturn).ClearPropertyCache("signalOrOperationName", true);
				}
				return null;
			}
		    
		} 

  
    }

  
}
