/*
 * Resolves both ends of an autodependency link. An entry restored through the model service and
 * cached under the link's UIN is preferred over the inherited lookup. Either end that resolves to
 * a ReferenceCollection carrying $defaultDiagram is then replaced by its parent, so a computed
 * default maps to the element that owns it.
 */
using Elrevia.Together.ModelBasics.DesignPerformers;
using Elrevia.Together.ModelPerformers.Basics;
using Elrevia.SCI;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Extension.Cache;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.SCI;

namespace Elrevia.Together.ModelPerformers.Link
{
	/// <summary>
	/// The Performer for Autodependency Links
	/// </summary>
	public abstract class AutodependencyLinkPerformer : DMLinkPerformer
	{
		/// <see cref="BasicLinkPerformer.GetSource">
		protected override System.String GetSource(Element link)
		{
			System.String theResult = null;
			System.String theLinkUIN = link.getUniqueName().getUin();
			// A cache hit takes precedence. base.GetSource runs only when nothing is cached for
			// this UIN.
			AutodependencyCacheEntry theCachedEntry = AutodependencyCache.getAutodependency(theLinkUIN);
			if(theCachedEntry != null)
			{
				//object has been restored through model service
				theResult = SciHelperAccess.SciHelper.getUin(theCachedEntry.Source);
			}
			else
			{
				theResult = base.GetSource(link);
			}
			//search for computed defaults
			Element theRes = ModelAccess.getInstance().findElement(theResult);
			// The is-test comes first, so a result that is not a ReferenceCollection skips the
			// cast and the UIN is returned unchanged.
			if(theRes is ReferenceCollection && ((PropertyMap)theRes).hasProperty("$defaultDiagram"))
			{
				theResult = theRes.getParent().getUniqueName().getUin();
			}
			return theResult;
		}

		/// <see cref="BasicLinkPerformer.GetDestination">
		protected override System.String GetDestination(Element link)
		{
			System.String theResult = null;
			System.String theLinkUIN = link.getUniqueName().getUin();
			AutodependencyCacheEntry theCachedEntry = AutodependencyCache.getAutodependency(theLinkUIN);
			if(theCachedEntry != null)
			{
				//object has been restored through model service
				theResult = (null != theCachedEntry.Destination) ? SciHelperAccess.SciHelper.getUin(theCachedEntry.Destination) : null;
			}
			else
			{
				theResult = base.GetDestination(link);
			}
			//search for computed defaults
			Element theRes = ModelAccess.getInstance().findElement(theResult);
			// Same default-diagram redirection as the source end, applied after either lookup
			// path.
			if(theRes is ReferenceCollection && ((PropertyMap)theRes).hasProperty("$defaultDiagram"))
			{
				theResult = theRes.getParent().getUniqueName().getUin();
			}
			return theResult;
		}
	}
}
