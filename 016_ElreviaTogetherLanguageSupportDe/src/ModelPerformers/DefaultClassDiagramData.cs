using Elrevia.Together.OpenAPI3.ModuleManager.Basics;

namespace Elrevia.Together.LanguageSupport.Delphi.ModelPerformers
{
   /// <summary>
	/// This class stores the metaInfos for the DefaultClassDiagramData
	/// </summary>
	class DefaultClassDiagramData : DiagramMetaData
	{
      //###############################################################
		/// <summary>
		/// Constructor. Initializes DefaultClassDiagramData.
		/// </summary>
		public DefaultClassDiagramData()
         : base("mf:defaultDiagram", "mt:DefaultClassDiagram", "Package Diagram", "Package Diagram")
		{
         // Units, class helpers and class references are made available on the default package
         // diagram.
         addChild(DelphiConstants.MODULE);
         addChild(DelphiConstants.CLASSHELPER);
         addChild(DelphiConstants.CLASSOF);
		}
	}
}
