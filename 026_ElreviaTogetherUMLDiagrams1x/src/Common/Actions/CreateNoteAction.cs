/*
 * Creates a note node with an empty note text and orders the ends of any link drawn with it so
 * that a note end becomes the destination and the link's parent.
 */
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.Diagram.Basics.Actions;
using Elrevia.Together.OpenAPI3.Model.Enums;

namespace Elrevia.Together.UMLDiagrams1x.Common.Actions
{
	internal class CreateNoteAction : BaseCreateNodeAction
	{
		public CreateNoteAction( ActionInitializer initializer )
		: base( initializer, "Note")
		{	}

		public CreateNoteAction( ActionInitializer initializer, string linkRegClass )
		: base( initializer, "Note", null, linkRegClass )
		{	}

		public override bool Apply( IActionContext context )
		{
			bool result = base.Apply( context );
			if( this.CreatedEntity != null )
			{
				// A veto from the model leaves the note text unset, but the action still returns
				// the base result.
				try
				{
					((Entity)this.CreatedEntity).setPropertyValue( "$note_text", "");
				}
				catch( VetoException )
				{
				}
			}

			return result;
		}

		protected override void ResolveSourceAndDest(IActionContext context, out Reference source, out Reference destination, bool onlyFromContext)
		{
			base.ResolveSourceAndDest(context, out source, out destination, onlyFromContext);

			// Swapping when the source is missing or is itself a note makes the other element the
			// source. With both ends present, a note end is then the destination; with a null
			// source, the destination becomes null.
			if (source == null || source.getMetaInfo().TheMetaclass == "Note") 
			{
				Reference oldSource = source;
				source = destination;
				destination = oldSource;
			}
		}

		protected override Reference ResolveLinkParent(Reference source, Reference destination)
		{
			return destination;
		}
	}
}
