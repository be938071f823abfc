using System;
using System.Collections.Generic;
using System.Text;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.SCI;
using Elrevia.Together.OpenAPI3.Model.Enums;
using System.Collections;
using Elrevia.Together.OpenAPI3.Model.Utils;

namespace Elrevia.Together.LanguageSupport.Delphi.ModelPerformers
{
   /// <summary>
   /// Common utility methods to the create-, add-, and paste-NameChecker.
   /// </summary>
   abstract class PerformerUtils
   {
      //########################################
      /// <summary>
      /// Constructor. Do nothing.
      /// </summary>
      private PerformerUtils()
      {
      }

      /// <summary>
      /// Remove from model if in SCI native declaration is present. Code generation should produce Extern declarations
      /// </summary>
      /// <param name="element">candidate for model creation</param>
      /// <returns>True if not a native declaration, false otherwise</returns>
      public static bool CheckForExternOperation(Element element)
      {
         bool result = true;

         // Only operations are checked; every other metaclass counts as not extern.
         if (element.getUniqueName().getMetaclass() == "Operation")
         {
            Entity operation = ModelSearchHelper.GetEntity(element);
            // This is a string compare against "True", so any other casing or value counts as not
            // extern.
            result = operation.getPropertyValue("$Extern") != System.Boolean.TrueString;
         }
         return result;
      }

      //#############################################
      public static String GetParameters(SciParameterList parameterList, string nameSpace, bool showParamNames, GetTypeNameDelegate typeNameProc)
      {
         // Tracks whether any parameter was appended, so the trailing comma is only removed when
         // there is one.
         bool firstParameter = true;
         StringBuilder sbParameters = new StringBuilder();
         IEnumerator parameterEnum = parameterList.Parameters.GetEnumerator();
         while (parameterEnum.MoveNext())
         {
            SciParameter param = parameterEnum.Current as SciParameter;
            // Entries that are not parameters are skipped and do not count toward the comma
            // handling.
            if (param != null)
            {
               String paramType = typeNameProc(nameSpace, param.Type);
               if (showParamNames)
               {
                  // For example, with names shown, "a as Integer,b as String," becomes "a as
                  // Integer,b as String".
                  sbParameters.Append(param.Name);
                  sbParameters.Append(" as ");
               }
               sbParameters.Append(paramType);
               sbParameters.Append(",");
               firstParameter = false;
            }
         }

         // vs2005-fix: no parameters -> empty "Operation()" -> remove "("
         if (!firstParameter)
         {
            // For an empty list nothing is removed, and the result is the empty string.
            sbParameters.Remove(sbParameters.Length - 1, 1);
         }
         return sbParameters.ToString();
      }

      /// <summary>
      /// Tests for the container RootNamespaceEmpty.
      /// </summary>
      /// <param name="entity">Element which container to test.</param>
      /// <returns>TRUE - container RootNamespaceEmpty; 
      ///          FALSE - container RootNamespace not Empty</returns>
      internal static bool IsRootNamespaceEmpty(Entity entity)
      {
         bool result = true;

         // With no project ancestor the root namespace counts as empty, so creation stays allowed.
         Entity container = ModelSearchHelper.FindParentByMetaclass(entity, "Project", true);
         if (container != null)
         {
            // Use call by name here!
            String projPropertyValue = container.getPropertyValue("$rootNamespace");
            // A root namespace made only of whitespace counts as empty.
            result = (projPropertyValue == null || projPropertyValue.Trim().Length == 0);
         }

         return result;
      }

      /// <summary>
      /// Tests whether container is the RootNamespace.
      /// </summary>
      /// <param name="entity">Element which container to test.</param>
      /// <returns>TRUE - container RootNamespace; 
      ///          FALSE - container not RootNamespace</returns>
      internal static bool IsRootNamespace(Entity entity)
      {
         bool result = false;
         
         Entity container = ModelSearchHelper.FindParentByMetaclass(entity, "Project", true);
         if (container != null)
         {
            // Use call by name here!
            String projPropertyValue = container.getPropertyValue("$rootNamespace");
            String entityPropertyValue = entity.getPropertyValue("$qualified_name");
            // This is a prefix test, so for a root "A.B.C" the namespaces "A", "A.B" and "A.B.C"
            // all match, as does "A.Bx".
            if (projPropertyValue != null && projPropertyValue.StartsWith(entityPropertyValue))
            {
               result = true;
            }
         }
         return result;
      }


      /// <summary>
      /// Tests whether container is a child of RootNamespace.
      /// </summary>
      /// <param name="entity">Element which container to test.</param>
      /// <returns>TRUE - child RootNamespace; 
      ///          FALSE -  not a child of RootNamespace</returns>
      internal static bool CanCreateInNamespace(Entity entity)
      {
         bool result = true;

         Entity container = ModelSearchHelper.FindParentByMetaclass(entity, "Project", true);
         if (container != null)
         {
            // Use call by name here!
            String projPropertyValue = container.getPropertyValue("$rootNamespace");
            if (projPropertyValue != null)
            {
               // For a root "Corp.App.Core", the parent path becomes "Corp.App".
               int lastPoint = projPropertyValue.LastIndexOf(".");

               // A root with no dot, or one that starts with a dot, sets no restriction.
               if (lastPoint > 0)
               {
                  String parentNamespace = projPropertyValue.Substring(0, lastPoint);
                  String entityPropertyValue = entity.getPropertyValue("$qualified_name");
                  // Blocks creation in any namespace that is a prefix of the parent path, meaning
                  // namespaces above the root.
                  result = !parentNamespace.StartsWith(entityPropertyValue);
               }
            }
         }
         return result;
      }

      /// <summary>
      /// Tests a container on RootNamespace issues.
      /// </summary>
      /// <param name="entity">Element which container to test.</param>
      /// <returns>TRUE - tests passed; 
      ///          FALSE - tests not passed</returns>
      internal static bool CheckRootNamespace(Entity entity)
      {
         bool result = true;
         String parentMetaclass = entity.getUniqueName().getMetaclass();
         // At project level the only rule is that no root namespace is set.
         if (parentMetaclass == "Project")
         {
            result = IsRootNamespaceEmpty(entity);
         }
         else
         {
            // Just in case certain circumstances doesn't set project (unlikely!)
            result = CanCreateInNamespace(entity);
         }
         return result;
      }

		//**************************************************
		// DROP & JUMP NAME CHECKER FOR CUT ACTION
		//**************************************************
		public static bool CanCutEnumValue(Entity enumValue)
		{
			bool result = false;
			if(enumValue != null)
			{
            // This assumes the enum value has a container parent; a missing parent throws here.
            EntityEnumeration entityEnum = ((Container)enumValue.getParent()).childEntities();
				while(entityEnum.hasMoreElements())
				{
					// Returns true as soon as the enum has a second child, so the last remaining
					// value can never be cut.
					if (!enumValue.Equals(entityEnum.next()))
	               {
		               result = true;
			            break;
				      }
				}
			}
			return result;
		}
      public static bool CanCut(Element element)
      {
         // Every element other than an enum value is always cuttable.
         return true;
      }
   }
}
