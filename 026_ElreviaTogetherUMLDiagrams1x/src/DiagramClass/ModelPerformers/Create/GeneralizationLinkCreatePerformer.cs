/*
 * Creates inheritance links through a replaceable IGeneralizationLinkHelper, which defaults to
 * GeneralizationLinkHelper. The helper switches the registration class between generalization and
 * implementation depending on whether the endpoints are interfaces. CanCreate and Create adjust
 * the class the same way, so the check and the creation agree.
 */
using Elrevia.Together.ModelBasics.DesignPerformers;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.UMLDiagrams1x.DiagramClass.ModelPerformers.Create
{
	public class GeneralizationLinkCreatePerformer
		: DMCreateLinkPerformer
	{
		private IGeneralizationLinkHelper myHelper;
		
		public GeneralizationLinkCreatePerformer (IGeneralizationLinkHelper helper)
		{
			myHelper = helper;
		}
		
		public GeneralizationLinkCreatePerformer ()
			: this (new GeneralizationLinkHelper ())
		{
		}

		protected override bool CanCreate (Entity parent, string childMetaclass, Entity template, Entity source, Entity destination)
		{
			bool res = false;
			string adjustedMC = LinkHelper.AdjustLinkRegistrationClass(source, destination, childMetaclass);
			if (base.CanCreate(parent, adjustedMC, template, source, destination))
			{
				// Without a destination, only the base check applies. With one, creation is
				// refused for a duplicate link under the parent, for an interface pointing at a
				// non-interface, or when the destination already inherits from the source.
				// Example: if B extends A, drawing A to B is refused because
				// IsInheritanceExists(B, A) is true.
				if (destination != null)
				{
					res = !LinkHelper.IsLinkExists(parent, source, destination);
					if (res && LinkHelper.IsInterface(source))
						res = LinkHelper.IsInterface(destination);
					//Check inheritance cycle
					res &= !LinkHelper.IsInheritanceExists(destination, source);
				}
				else
					res = true;
			}
			return res;
		}

        protected override UniqueNameDescriptor Create(Entity parent, string childMetaclass, Entity template,
            Entity source, Entity destination)
        {
            string adjustedMC = LinkHelper.AdjustLinkRegistrationClass(source, destination, childMetaclass);
            return base.Create(parent, adjustedMC, template, source, destination);            
        }

		protected IGeneralizationLinkHelper LinkHelper
		{
			get { return myHelper; }
		}
	}
}
