using Elrevia.Together.OpenAPI3.Model.Elements;
using ModelClipboard = Elrevia.Together.OpenAPI3.Model.Extension.ModelClipboard;
using Elrevia.Together.ModelBasics.BasicPerformers;
using Elrevia.Together.ModelPerformers.Basics;
using Elrevia.SCI;
using System.Collections;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.InternalAPI.Util;

namespace Elrevia.Together.LanguageSupport.Delphi.ModelPerformers.Paste
{
   /// <summary>
   /// PrePastePerformer to solve the problem of the SciCodePasteNodePerformer; the GetAccessorMember gets us java code (with get ~(){).
   /// </summary>
   class PrePastePerformer : BasicPrePastePerformer
   {
      //###############################################################
      public PrePastePerformer()
      {
      }

      /// <summary>
      /// Copy only filters the array; the actual copying is left to the later performers in the
      /// chain.
      /// </summary>
      protected override void Copy(ref Element[] elements, Entity container, ModelClipboard.IClipboardBuffer buffer, Entity template)
      {
         elements = AdjustSubjectElements(elements);
      }

      protected override void Move(ref Element[] elements, Entity container, Entity template)
      {
         elements = AdjustSubjectElements(elements);
      }

      //###############################################################
      /// <summary>
      /// Remove unwanted SubjectElements, which are accessor methods.
      /// </summary>
      /// <param name="elements">The source SubjectElements.</param>
      /// <returns>A new model element array with the remaining elements.</returns>
      /// <remarks>The JavaWriter can't handle pasting accessors directly, therefore we remove these SubjectElements from the 
      /// SubjectElements array.</remarks>
      private Element[] AdjustSubjectElements(Element[] elements)
      {
         // Holds the code members that back property accessors, so those members are not pasted a
         // second time alongside the property.
         Hashset accessorMemberSet = new Hashset();
         // ------------------------
         // Collect accessor members
         foreach (Element element in elements)
         {
            Entity entity = ModelSearchHelper.GetEntity(element);
            // This assumes every element resolves to an entity; a null entity throws here.
            if (DelphiConstants.PROPERTY == entity.getMetaInfo().TheRegistrationClass)
            {
               SciCompoundMember property = SciUtils.FindCodeElement(entity) as SciCompoundMember;
               if (property != null)
               {
                  // Accessor members can only be resolved through the Delphi language helper; with
                  // any other helper nothing is collected.
                  SciDelphiHelper helper = property.Project.GetLanguageHelper() as SciDelphiHelper;
                  if (helper != null)
                  {
                     System.Collections.IEnumerator members = property.Accessors.GetEnumerator();
                     while (members.MoveNext())
                     {
                        SciAccessor accessor = members.Current as SciAccessor;
                        SciMember accessorMember = helper.GetAccessorMember(accessor);
                        accessorMemberSet.Add(accessorMember);
                     }
                  }
               }
            }
         }
         // -------------------
         // Remove those member
         ArrayList elementList = new ArrayList();
         // The original order is kept for the elements that remain.
         foreach(Element element in elements)
         {
            Entity entity = ModelSearchHelper.GetEntity(element);
            SciMember sciMember = SciUtils.FindCodeElement(entity) as SciMember;
            // An element with no code member gives null, which stays in the list unless null was
            // added to the set.
            if(!accessorMemberSet.Contains(sciMember))
            {
               elementList.Add(element);
            }
         }
         return (Element[])elementList.ToArray(typeof(Element));
      }
	}
}
