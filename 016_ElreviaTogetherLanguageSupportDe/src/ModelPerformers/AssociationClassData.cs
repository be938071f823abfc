/*
 * Describes the association class node as a classifier with metaclass mt:Class, and adds
 * CLASSHELPER and CLASSOF as allowed children.
 */
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;

namespace Elrevia.Together.LanguageSupport.Delphi.ModelPerformers
{
   public class AssociationClassData : NodeMetaData
	{
      public AssociationClassData() : base("mf:Classifier", "mt:Class", "AssociationClass", "rc:AssociationClass")
		{
         addChild(DelphiConstants.CLASSHELPER);
         addChild(DelphiConstants.CLASSOF);
		}
	}
}
