/*
 * Offers use case stereotypes in a combo box built from a fixed 17-row table of values and
 * Stereotype resource keys, using the core resource provider as the actor editor does.
 */
using Elrevia.Together.OpenAPI3.Resources;
using Elrevia.Together.OpenAPI3.Inspector.Basics;

namespace Elrevia.Together.UMLDiagrams1x.DiagramUseCase.Properties
{
   class UseCaseStereotypeEditor : ComboBoxEditor
   {
      public UseCaseStereotypeEditor() : base("$editor.usecase.stereotype",false) {
      }

      /// <summary>
      /// The declared size 17 must equal the row count, or the initializer does not compile. Keys
      /// are not a plain rename of values: moment_interval gives Stereotype.moment-interval,
      /// implementation_class gives Stereotype.implementationClass and abstract_factory gives
      /// Stereotype.abstractfactory. Each key must therefore be copied exactly rather than derived
      /// from its value.
      /// </summary>
      protected override string[,] GetData() {
         return new string[17,2] {
                                                 {"abstract_factory","Stereotype.abstractfactory"},
                                                 {"actor","Stereotype.actor"},
                                                 {"description","Stereotype.description"},
                                                 {"factory","Stereotype.factory"}   ,
                                                 {"implementation_class","Stereotype.implementationClass"}   ,
                                                 {"metaclass","Stereotype.metaclass"} ,
                                                 {"mi_detail","Stereotype.mi-detail"},
                                                 {"moment_interval","Stereotype.moment-interval"}   ,
                                                 {"party","Stereotype.party"},
                                                 {"place","Stereotype.place"},
                                                 {"plug_in_point","Stereotype.plug-in-point"} ,
                                                 {"role","Stereotype.role"}   ,
                                                 {"thing","Stereotype.thing"} ,
                                                 {"thread","Stereotype.thread"}   ,
                                                 {"type","Stereotype.type"}   ,
                                                 {"utility","Stereotype.utility"} ,
                                                 {"visitor","Stereotype.visitor"}
                                              };
      }

      /// <summary>
      /// Same core provider as ActorStereotypeEditor, not the caller provider that DiagramModule
      /// uses for the link constant strings.
      /// </summary>
      protected override IResProvider GetResourceProvider() {
         return ResourcesAccess.ResManager.CoreResourceProvider();
      }
   }
}
