using Elrevia.Together.OpenAPI3;
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;

namespace Elrevia.Together.LanguageSupport.Delphi.ModelPerformers
{
   /// <summary>
   /// This class stores the metaInfos for the project's node
   /// </summary>
   public class ProjectData : MetaData 
   {
      //###############################################################
      /// <summary>
      /// Constructor. Initializes ProjectData.
      /// </summary>
      public ProjectData()
         : base("Category_Project", "mf:Project", "mt:Project", "Project", "Project", false)
      {
         // Lets class helpers and class references be created at project level.
         addChild(DelphiConstants.CLASSHELPER);
         addChild(DelphiConstants.CLASSOF);
   	}
	}
}
