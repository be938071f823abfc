/*
 * Describes the association class link aspect node with the same classifier settings plus a true
 * base flag, and allows CLASSHELPER and CLASSOF children.
 */
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;

namespace Elrevia.Together.LanguageSupport.Delphi.ModelPerformers
{
   class AssociationClassLinkAspectData: NodeMetaData
	{
      public AssociationClassLinkAspectData() : base("mf:Classifier", "mt:Class", "AssociationClassLinkAspect", "rc:AssociationClassLinkAspect", true)
		{
         addChild(DelphiConstants.CLASSHELPER);
         addChild(DelphiConstants.CLASSOF);
		}
	}
}
