using Elrevia.Together.ModelPerformers.Basics;
using Elrevia.Together.ModelBasics.BasicPerformers;
using Elrevia.SCI;
using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.InternalAPI.Diagnostics;

namespace Elrevia.Together.ModelPerformers.CopyPaste
{
    /// <summary>
    /// Class designed to Copy and Cut items of SCI in the model tree
    /// </summary>
    public class SciCopyCutPerformer : BasicCopyCutPerformer
    {
        /// <summary>
        ///  Check if element can be copied
        /// </summary>
        /// <param name="element">model element</param>
        /// <returns>true if element can be copied, otherwise false</returns>
        protected override bool CanCopy(Element element)
        {
            // Library elements and projects can never be copied. Every other element can.
            bool res = false;
            if (!LibraryUtils.IsLibraryElement(element))
            {
                if (element.getUniqueName().getMetaclass() == "Project") // we don't need Cut Project!
                {
                    return false;
                }
				Entity entity = ModelSearchHelper.GetEntity(element);
				MetaInfo metaInfo = ModelAccess.getInstance().getMetaInfo(entity);
                res = true;
			}   
            return res;
        }

        protected override bool Copy(Element element)
        {
            return true;
        }

        /// <summary>
        /// Check if element can be cutted
        /// </summary>
        /// <param name="element">model element</param>
        /// <returns>true if element can be copied, otherwise false</returns>
        protected override bool CanCut(Element element)
        {
            bool res = false;
            // Cut is stricter than copy: namespaces are also refused, by their meta type.
            if (!LibraryUtils.IsLibraryElement(element))
            {
                if (element.getUniqueName().getMetaclass() == "Project") // we don't need Cut Project!
                {
                    return false;
                }
    			Entity entity = ModelSearchHelper.GetEntity(element);
    			MetaInfo metaInfo = ModelAccess.getInstance().getMetaInfo(entity);
    			// The check uses the meta type. Project elements are already rejected earlier
    			// through their metaclass, so this checks both.
    			switch (metaInfo.TheMetaType)
    			{
        			case "mt:Namespace":
        			case "mt:Project":
        				res = false;
        				break;
					default:
						res = true;
						break;
				}   
            }
            return res;
        }

        protected override bool Cut(Element element)
        {
            // Always reports success and moves nothing here itself.
            return true;
        }
    }
}
