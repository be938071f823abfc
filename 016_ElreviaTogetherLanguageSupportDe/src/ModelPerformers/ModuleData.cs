/*
 * Builds the node metadata for modules: a classifier with metaclass MC_MODULE. Its allowed
 * children cover the classifier kinds (classes, class helpers, class-of types, interfaces,
 * structs, enums, delegates, association classes) and the members attributes, operations,
 * properties, constructors and events. The outgoing link table limits which registration classes
 * each link kind may point at.
 */
using System;
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;

namespace Elrevia.Together.LanguageSupport.Delphi.ModelPerformers
{
   /// <summary>
	/// This class stores the metaInfos for the modul's node
	/// </summary>
   internal class ModuleData : NodeMetaData
	{
      //###############################################################
      /// <summary>
      /// Constructor. Initializes ModuleData.
      /// </summary>
      public ModuleData()
         : base(Constants.CATEGORY_CLASSIFIER, Constants.MC_MODULE, Constants.NODE_MODULE, Constants.RC_MODULE)
      {
         addChild(Constants.RC_ASSOCIATION_CLASS);
         addChild(Constants.RC_ASSOCIATION_CLASS_LINK_ASPECT);
         addChild(Constants.RC_CLASS);
         addChild(Constants.RC_CLASS_HELPER);
         addChild(Constants.RC_CLASS_OF);
         addChild(Constants.RC_INTERFACE);
         addChild(Constants.RC_STRUCT);
         addChild(Constants.RC_ENUM);
         addChild(Constants.RC_DELEGATE);
         addChild(Constants.RC_EVENT);
         addChild(Constants.RC_ATTRIBUTE);
         addChild(Constants.RC_OPERATION);
         addChild(Constants.RC_PROPERTY);
         addChild(Constants.RC_CONSTRUCTOR);

			// Unlike the RC_DEPENDENCY_LINK list below, this design dependency list has no
			// RC_ASSOCIATION_CLASS entry.
			addOutgoing("rc:design:DependencyLink", new String[] {Constants.RC_CLASS, Constants.RC_INTERFACE, Constants.OBJECT, 
                                                                 Constants.RC_NAMESPACE, Constants.RC_STRUCT, Constants.RC_ENUM, 
                                                                 Constants.RC_DELEGATE, Constants.RC_MODULE});

         // Association links from a module reach only interfaces, classes, structs, delegates and
         // enums; the list has no class helper or class-of entry.
         addOutgoing(Constants.RC_ASSOCIATION_LINK, new String[] {Constants.RC_INTERFACE, Constants.RC_CLASS, Constants.RC_STRUCT, 
                                                                  Constants.RC_DELEGATE, Constants.RC_ENUM});

         addOutgoing(Constants.RC_DEPENDENCY_LINK, new String[] {Constants.RC_CLASS, Constants.RC_INTERFACE, Constants.OBJECT, 
													                          Constants.RC_NAMESPACE, Constants.RC_STRUCT, Constants.RC_ENUM, 
													                          Constants.RC_DELEGATE, Constants.RC_MODULE, Constants.RC_ASSOCIATION_CLASS});
         // Note links go only to notes, and image links go to image points or image nodes.
         addOutgoing(Constants.NOTELINK, new String[] {Constants.NOTE});
         addOutgoing(Constants.IMAGELINK, new String[] {Constants.IMAGEPOINT, Constants.IMAGENODE});	
   	}
	}
}
