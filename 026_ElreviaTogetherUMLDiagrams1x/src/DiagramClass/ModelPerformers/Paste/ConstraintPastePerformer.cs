/*
 * Restricts copying and moving of a constraint node. Both the target container and the element's
 * current parent must be a project or a namespace. On copy, that check is skipped when the
 * template carries a parent_was_copied value. Every template built by GetTemplate is flagged so
 * that no value specification is created automatically.
 */
using Elrevia.Together.ModelBasics.DesignPerformers;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Extension.ModelClipboard;
using Elrevia.Together.OpenAPI3.Model.Utils;

namespace Elrevia.Together.UMLDiagrams1x.DiagramClass.ModelPerformers.Paste
{
	internal class ConstraintPastePerformer : DMPasteNodePerformer
	{
		public ConstraintPastePerformer ()
		{}

		protected override Entity GetTemplate(
		    Element element,
		    Entity template)
		{
		    Entity result = base.GetTemplate( element, template );
		    result.setObjectPropertyValue( "dont_create_value_specification_automatically", bool.TrueString );
		    return result;
		}

		protected override bool CanCopy(
			Element element,
			Entity container,
			IClipboardBuffer buffer,
			Entity template)
		{
			bool result = base.CanCopy(element, container, buffer, template );
		    // Any non-null parent_was_copied value counts, whatever its text.
		    bool parentWasCopied = template != null && template.getObjectPropertyValue( "parent_was_copied" ) != null;
		    if (result && !parentWasCopied)
		        result = CheckParent(container) &&
		                 CheckParent(ModelSearchHelper.GetEntity(element).getParent());
		    return result;
		}

		protected override bool CanMove(
			Element element,
			Entity container,
			Entity template)
		{
			return base.CanMove(element, container, template) &&
                   CheckParent(container) &&
                   CheckParent(ModelSearchHelper.GetEntity(element).getParent());
		}

        private bool CheckParent(Entity entity)
        {
            bool result = false;

            // A reference collection is judged by its owner. Any other meta type fails the check;
            // for example, a container of type mt:design:Class returns false.
            entity = (entity is ReferenceCollection) ? entity.getParent() : entity;
            switch (entity.getMetaInfo().TheMetaType)
            {
                case "mt:Project":
                case "mt:design:Namespace":
                case "mt:Namespace":
                    {
                        result = true;
                        break;
                    }
            }

            return result;
        }
	}
}
