using Elrevia.Together.OpenAPI3.ModuleManager.Basics;

namespace Elrevia.Together.LanguageSupport.Delphi.ModelPerformers
{
   /// <summary>
   /// This class stores the metaInfos for the package's node
   /// </summary>
   public class PackageData : NodeMetaData 
   {
      //###############################################################
      /// <summary>
      /// Constructor. Initializes PackageData.
      /// </summary>
      public PackageData()
         : base("mf:Namespace", "mt:Namespace", "Package", "rc:Namespace")
      {
         // Lets class helpers and class references be created directly inside a namespace.
         addChild(DelphiConstants.CLASSHELPER);
         addChild(DelphiConstants.CLASSOF);
   	}
	}
}
