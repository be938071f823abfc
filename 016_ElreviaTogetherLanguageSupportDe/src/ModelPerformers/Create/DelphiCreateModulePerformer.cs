using System;
using Elrevia.Together.ModelPerformers.Create;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.LanguageSupport.Delphi.ModelPerformers.Create
{
   /// <summary>
   /// This class is a special CreatePerformer for derive from SCI (SciCreateNodePerformer).
   /// It is neccessary, because we need to override the "CanCreate" method for checking whether we can create a module in a namespace.
   /// </summary>
   internal class DelphiCreateModulePerformer : SciCreateNodePerformer
   {
      //###############################################################
      public DelphiCreateModulePerformer()
      {
      }

      //###############################################################
      ///<overloads>This method is overriden for checking whether the parent namespace is the root namespace.</overloads>
      ///<summary>This method is overriden for checking whether the parent namespace is the root namespace.</summary>
      ///<param name="parent">An element, that represents the parent (ex: Namespace).</param>
      ///<param name="childMetaclass">A <code>String</code>, that represents the metacalss of the child that has to be created.</param>
      ///<param name="template">An element, that represents the template.</param>
      ///<returns><code>True</code> if it is possible to create the child.</returns>
      protected override bool CanCreate(Entity parent, String childMetaclass, Entity template)
      {
         // Stays false when the base check refuses, so the root-namespace test only narrows what
         // the base performer already allows.
         bool result = false;
         if (base.CanCreate(parent, childMetaclass, template))
         {
            // A project parent needs an empty root namespace; any other parent must not lie on the
            // path above the root namespace.
            result = PerformerUtils.CheckRootNamespace(parent);
         }
         return result;
      }

      /// <summary>
      /// Every element made by this performer is a module, whatever template is passed.
      /// </summary>
      protected override Elrevia.SCI.SciElementKind GetElementKind(Entity template)
      {
         return Elrevia.SCI.SciElementKind.ELEMENT_MODULE;
      }
   }
}
