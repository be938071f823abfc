using Elrevia.Together.ModelBasics.BasicPerformers;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.ModelBasics.DesignPerformers
{
	/// <summary>
	/// The performer is used to change the default Cut/Copy/Paste behavior 
	/// for UML diagrams in the PropertiesView and in the Model Tree.
	/// It has been implemented, because DSDiagramElement doesn't natively 
	/// support cut/copy/paste commands in the ModelTree.
	/// </summary>
	public class DMCopyCutPerformer : BasicCopyCutPerformer
	{
		/// <summary>
		/// Copy and cut are accepted for any non-null element. Only cut also requires the element
		/// to be deletable.
		/// </summary>
		protected override bool CanCopy(Element element)
		{
			bool res = false;
            
			if(element != null)
			{
				res = true;
			}
			return res;
		}
		
		/// <summary>
		/// Copy and Cut do no work here and only report success for a non-null element.
		/// </summary>
		protected override bool Copy(Element element)
		{
			bool res = false;
			if(element != null)
			{
				res = true;
			}
			return res;
		}

		protected override bool CanCut(Element element)
		{
			bool res = false;
			if (element != null)
			{
				res = element.canDelete();
			}
			return res;
		}
		protected override bool Cut(Element element)
		{
			bool res = false;
			if(element != null)
			{
				res = true;
			}
			return res;
		}
	}
}
