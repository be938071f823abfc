using Elrevia.Together.OpenAPI3.ModuleManager.Basics;

namespace Elrevia.Together.LanguageSupport.Delphi.ModelPerformers
{
   /// <summary>
   /// This class stores the metaInfos for the class's node
   /// </summary>
   public class ClassData : NodeMetaData 
   {
      //###############################################################
      /// <summary>
      /// Constructor. Initializes ClassData.
      /// </summary>
      public ClassData()
         : base("mf:Classifier", "mt:Class", "Class", "rc:Class")
      {
         // Lets class helpers and class references be nested inside a class node.
         addChild(DelphiConstants.CLASSHELPER);
         addChild(DelphiConstants.CLASSOF);
   	}
	}
}
