/*
 * Handles the "@SequenceNumber" property of a message reference and passes every other property to
 * the base performer. A read computes the number through InteractionModelUtil instead of reading
 * stored text. A write parses the text into an int array, validates it in CanSetValue, and applies
 * it with ChangeSequenceNumberInBatch.
 */
using Elrevia.Together.ModelBasics.DesignPerformers;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils.Properties;
using Elrevia.Together.OpenAPI3.Model.Enums;

using Elrevia.Together.DiagramInteraction.Util;

namespace Elrevia.Together.DiagramInteraction.ModelPerformers
{
	public class MessageRefPropertyPerformer : PropertyPerformer
	{
		/// <summary>
		/// The property name is handed to the base performer unchanged.
		/// </summary>
		public MessageRefPropertyPerformer( string propName ) : base( propName ) { }

		protected override string GetValue(Element element, string propName)
		{
			string returnValue = null;
			if (propName == "@SequenceNumber")
			{
				returnValue = InteractionModelUtil.GetMessageSequenceNumberAsString(element as Reference);
			}
			else
				returnValue = base.GetValue(element, propName);
			return returnValue;
		}

		protected override bool CanSetValue ( Element element, string propName, string propValue, Element template )
		{
			bool result = true;
			if (propName == "@SequenceNumber")
			{
				// Acceptance depends only on IsSequenceNumberValid for the parsed array; the
				// element itself is not consulted.
				int[] sequenceNumber = InteractionModelUtil.ConvertMessageSequenceNumber( propValue );
				result = InteractionModelUtil.IsSequenceNumberValid( sequenceNumber );
			}
			else
				result = base.CanSetValue( element, propName, propValue, template );
			return result;
		}

		protected override OpenAPI3.Model.Elements.Property SetValue ( Element element, string propName, string propValue, Element template )
		{
			OpenAPI3.Model.Elements.Property ret = null;
			if (propName == "@SequenceNumber")
			{
				int[] sequenceNumber = InteractionModelUtil.ConvertMessageSequenceNumber( propValue );

				// The number is applied through the batch change rather than stored as a property,
				// so the returned adapter only echoes the requested text.
				InteractionModelUtil.ChangeSequenceNumberInBatch(element as Reference, sequenceNumber);

				ret = new PropertyAdapter(propName, propValue, element);
			}
			else
				ret = base.SetValue(element, propName, propValue, template);
			return ret;
		}
	}
}
