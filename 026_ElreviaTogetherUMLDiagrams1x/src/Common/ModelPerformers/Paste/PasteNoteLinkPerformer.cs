/*
 * Lets a Note Link be pasted onto a Note by re-pointing its note end to the target before moving
 * it.
 */
using System;

using Elrevia.Together.ModelBasics.DesignPerformers;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.UMLDiagrams1x.Common.ModelPerformers.Paste
{
    /**
	 * Performs transfer note link operation in model hierarchy. 
	 */
	public class PasteNoteLinkPerformer : DMPasteLinkPerformer
	{
		override protected bool CanMove(Element element, Entity container, Entity template)
		{
			bool retVal = false;
			if (base.CanMove(element, container, template))
			{
				// Besides the base checks, the target's metaclass must be exactly "Note".
				String metaType = container.getUniqueName().getMetaclass();
				if ("Note" == metaType)
				{
					retVal = true;
				}
			}
			return retVal;
		}

		override protected UniqueNameDescriptor Move(Element element, ref Entity container, Entity template)
		{
			UniqueNameDescriptor result = null;
			Link associationLink = element as Link;
			if (associationLink != null)
			{
				Entity source, dest;
				// The end whose metaclass is "Note" is replaced by the container: a link from note
				// A to class C pasted onto note B becomes B to C, while one from C to A becomes C
				// to B.
				if (associationLink.Source.getUniqueName().getMetaclass() == "Note")
				{
					source = container;
					dest = associationLink.Destination as Entity;
				}
				else
				{
					source = associationLink.Source as Entity;
					dest = container;
				}
                // The move happens only if re-pointing succeeds; otherwise, or for a non-Link
                // element, null is returned.
                if (associationLink.setParticipants(source, dest))
                {
					result = Elrevia.Together.ModelBasics.DesignPerformers.DMPerformerUtil.MoveElement(element, container, template);
                }
			}
			return result;
		}
	}
}
