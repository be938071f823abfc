/*
 * Finds a model element's parent, using the reference-specific accessor for a Reference and the
 * general parent for everything else.
 */
using System.Windows.Forms;
using Elrevia.Together.OpenAPI3.Model;
using Elrevia.Together.OpenAPI3.Resources;
using Elrevia.SCI;

using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.ModelView;

namespace Elrevia.Together.InternalAPI.UI.Trees
{
	internal class TreeUtils
	{
		public static Element GetParent(Element child)
		{
			Element parent = null;
			if (child is ReferenceCollection)
			{
				if (parent == null)
				{
					parent = parent = ((ReferenceCollection)child).getParent();
				}
			}
			else if (child is Reference)
			{
				if (parent == null)
				{
					// A Reference is walked upward through its parent reference instead of
					// getParent.
					parent = ((Reference)child).getParentReference();
				}
			}
			else
			{
				parent = child.getParent();
			}
			return parent;
		}

		
	}
}
