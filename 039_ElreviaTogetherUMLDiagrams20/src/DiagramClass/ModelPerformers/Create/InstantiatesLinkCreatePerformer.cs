using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.UMLDiagrams1x.Common.Utils;
using Elrevia.Together.ModelBasics.DesignPerformers;

namespace Elrevia.Together.UMLDiagrams20.DiagramClass.ModelPerformers.Create
{
	/// <summary>
	/// Checks before a new Instantiates Link is created whether an 
	/// InstantiatesLink between the same elements already exists. 
	/// If there is, the link can't be created.
	/// </summary>
	internal class InstantiatesLinkCreatePerformer : DMCreateLinkPerformer
	{
        /// <summary>
        /// Creates an instance of this class.
        /// </summary>
        public InstantiatesLinkCreatePerformer ()
		{
		}

        /// <summary>
        /// See DMCreateLinkPerformer.
        /// </summary>
        protected override bool CanCreate (Entity parent, string childRegClass, Entity template, Entity source, Entity destination)
        {
            bool result = false;
            // The base rules are checked first; the duplicate check can only refuse further.
            if ( base.CanCreate (parent, childRegClass, template, source, destination) )
            {
                // With no destination yet there is nothing to compare against, so creation is
                // allowed.
                if (destination != null)
                {
                    // Only an existing "InstantiatesLink20" with the same parent, source and
                    // destination blocks a new one.
                    result = !PerformerUtils.IsLinkExists (parent, source, destination, "InstantiatesLink20");
                }
                else
                {
                    result = true;
                }
            }
            return result;
        }
    }
}
