/*
 * Decides whether a class diagram paste skips setting locations on the pasted elements. Locations
 * are skipped only when more than one element is pasted and at least one of them is an Entity or a
 * ReferenceCollection.
 */
using Elrevia.Together.ModelBasics.BasicPerformers;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.DiagramClass.ModelPerformers.Paste
{
    public class ClassDiagramPasteElementsPerformer : PastePerformer
    {
        protected override bool SkipSetLocation(Element[] elements)
        {
            bool skipSetLocation = false;
            // A null array or a single element never skips, so a lone pasted entity still gets its
            // location set.
            if (elements != null && elements.Length > 1)
            {
                foreach (Element elem in elements)
                {
                    if (elem is Entity
                     || elem is ReferenceCollection)
                    {
                        skipSetLocation = true;
                        break;
                    }
                }
            }
            return skipSetLocation;
        }
    }
}
