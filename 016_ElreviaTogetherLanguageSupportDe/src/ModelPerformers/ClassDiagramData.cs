using Elrevia.Together.OpenAPI3.ModuleManager.Basics;

namespace Elrevia.Together.LanguageSupport.Delphi.ModelPerformers
{
   /// <summary>
	/// This class stores the metaInfos for the Class diagram of Delphi language support
	/// </summary>
   class ClassDiagramData : DiagramMetaData
	{
      //###############################################################
      /// <summary>
		/// Constructor. Initializes ClassDiagramData.
		/// </summary>
      public ClassDiagramData()
         : base(null, "mt:ClassDiagram", "Class Diagram", "Class Diagram")
		{
         // The same Delphi node types are made available on ordinary class diagrams.
         addChild(DelphiConstants.MODULE);
         addChild(DelphiConstants.CLASSHELPER);
         addChild(DelphiConstants.CLASSOF);
		}
	}
}
