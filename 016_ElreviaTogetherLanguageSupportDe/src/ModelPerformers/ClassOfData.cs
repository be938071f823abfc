using Elrevia.Together.OpenAPI3.ModuleManager.Basics;

namespace Elrevia.Together.LanguageSupport.Delphi.ModelPerformers
{
   /// <summary>
	/// This class stores the metaInfos for the class of's node
	/// </summary>
   public class ClassOfData : NodeMetaData 
	{
      //###############################################################
      /// <summary>
      /// Constructor. Initializes ClassOfData.
      /// </summary>
      public ClassOfData()
         : base(Constants.CATEGORY_CLASSIFIER, Constants.MC_CLASS, Constants.NODE_CLASS, DelphiConstants.CLASSOF)
      {
			// A class reference takes no children and only annotation links, so no other link can
			// start from it.
			addOutgoing(Constants.NOTELINK, new string[] {Constants.NOTE});
			addOutgoing(Constants.IMAGELINK, new string[] {Constants.IMAGEPOINT, Constants.IMAGENODE});	
   	}
	}
}
