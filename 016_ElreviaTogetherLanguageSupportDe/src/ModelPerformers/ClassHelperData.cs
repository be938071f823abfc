/*
 * Builds the node metadata for the CLASSHELPER registration class: a classifier with metaclass
 * MC_CLASS that may hold attributes, operations and properties. The constructor then declares, for
 * each outgoing link kind, the registration classes allowed as its destination, and adds note and
 * image links and an association self link.
 */
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;

namespace Elrevia.Together.LanguageSupport.Delphi.ModelPerformers
{
   /// <summary>
	/// This class stores the metaInfos for the class helper's node
	/// </summary>
   public class ClassHelperData : NodeMetaData
	{
      //###############################################################
      /// <summary>
      /// Constructor. Initializes ClassHelperData.
      /// </summary>
      public ClassHelperData()
         : base(Constants.CATEGORY_CLASSIFIER, Constants.MC_CLASS, Constants.NODE_CLASS, DelphiConstants.CLASSHELPER)
      {
         addChild(Constants.RC_ATTRIBUTE);
         addChild(Constants.RC_OPERATION);
         addChild(Constants.RC_PROPERTY);

         // A class helper may generalize only another class helper or an interface; the
         // generalization link performer applies a matching rule when participants are set.
         addOutgoing(Constants.RC_GENERALIZATION_LINK, new string[] {DelphiConstants.CLASSHELPER, Constants.RC_INTERFACE});
			addOutgoing(Constants.RC_IMPLEMENT_LINK, new string[] {Constants.RC_INTERFACE, DelphiConstants.CLASSHELPER});
			addOutgoing(Constants.RC_ASSOCIATION_LINK, new string[] {Constants.RC_CLASS, DelphiConstants.CLASSHELPER, DelphiConstants.CLASSOF, Constants.RC_INTERFACE, 
                                                                  Constants.RC_STRUCT, Constants.RC_ENUM, Constants.RC_DELEGATE, Constants.RC_ASSOCIATION_CLASS});
			// The design dependency link and RC_DEPENDENCY_LINK share one target list, which adds
			// objects, namespaces and modules to what the association link list above allows.
			addOutgoing("rc:design:DependencyLink", new string[] {Constants.RC_CLASS, DelphiConstants.CLASSHELPER, DelphiConstants.CLASSOF, Constants.RC_INTERFACE,
																					          Constants.OBJECT, Constants.RC_NAMESPACE, Constants.RC_STRUCT, Constants.RC_ENUM, 
                                                                  Constants.RC_DELEGATE, Constants.RC_MODULE, Constants.RC_ASSOCIATION_CLASS});
			addOutgoing(Constants.RC_DEPENDENCY_LINK, new string[] {Constants.RC_CLASS, DelphiConstants.CLASSHELPER, DelphiConstants.CLASSOF, Constants.RC_INTERFACE, 
                                                                 Constants.OBJECT, Constants.RC_NAMESPACE, Constants.RC_STRUCT, Constants.RC_ENUM, 
                                                                 Constants.RC_DELEGATE, Constants.RC_MODULE, Constants.RC_ASSOCIATION_CLASS});
			addOutgoing(Constants.NOTELINK, new string[] {Constants.NOTE});
			addOutgoing(Constants.IMAGELINK, new string[] {Constants.IMAGEPOINT, Constants.IMAGENODE});						
         // Allows an association link whose source and destination are the same class helper.
         addSelfLink(Constants.RC_ASSOCIATION_LINK);
   	}
	}
}
