using Elrevia.Together.OpenAPI3.ModuleManager.Basics;

namespace Elrevia.Together.LanguageSupport.Delphi.ModelPerformers
{
   /// <summary>
   /// This class stores the metaInfos for the structs's node
   /// </summary>
   public class StructData : NodeMetaData 
   {
      //###############################################################
      /// <summary>
      /// Constructor. Initializes structData.
      /// </summary>
      public StructData()
         : base("mf:Classifier", "mt:Struct", "Class", "rc:Struct")
      {
         // Structs accept class helpers and class references as children, the same as classes do.
         addChild(DelphiConstants.CLASSHELPER);
         addChild(DelphiConstants.CLASSOF);
   	}
	}
}
