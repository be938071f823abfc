/*
 * Maps a code property's accessors to the $PropertyAccess model value and back. GetValue reads the
 * getter and setter found by getAccessors and reports get, set or get_set. SetValue deletes the
 * accessor that the new value excludes, then finds or creates each missing getter or setter
 * through findOrCreateAccessMember and binds it with the Delphi language helper. When both a newly
 * bound getter and setter are functions, their parameter lists are synchronized.
 */
using System;
using System.Collections;
using Elrevia.Together.ModelPerformers.Basics;
using Elrevia.Together.ModelPerformers.Properties;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils.Properties;
using Elrevia.SCI;

namespace Elrevia.Together.LanguageSupport.Delphi.ModelPerformers.Properties
{
   public class DelphiPropertyAccessPropertyPerformer : SciPropertyPerformer
	{
      //###############################################################
      private static IList ourPropertyNames;

      //###############################################################
      /// <summary>
      /// Constructors
      /// </summary>
      public DelphiPropertyAccessPropertyPerformer()
		{
		}

      //#######################################################
      static DelphiPropertyAccessPropertyPerformer()
      {
         // The static constructor fills this single name once, and PropertyNames returns the same
         // shared list.
         ourPropertyNames = new ArrayList();
         ourPropertyNames.Add("$PropertyAccess");
      }

      //#######################################################
      protected override String GetValue(Element element, String propName)
      {
         String result = null;
         SciAccessor getter = null;
         SciAccessor setter = null;
         // Example: a property with only a read accessor gives a getter and a null setter, so the
         // result is get; with neither accessor the value stays null.
         getAccessors(element, out getter, out setter);
         if(getter != null)
         {
            if(setter != null)
            {
               result = "get_set";
            }
            else
            {
               result = "get";
            }
         }
         else if(setter != null)
         {
            result = "set";
         }
         return result;
      }

      //#######################################################
      protected override Elrevia.Together.OpenAPI3.Model.Elements.Property SetValue(Element element, string propName, string propValue, Element template)
      {
         SciAccessor getter = null;
         SciAccessor setter = null;
         SciCompoundMember property = getAccessors(element, out getter, out setter);
         bool createSetter = false;
         bool createGetter = false;
         // SetValue expects the element to resolve to a code property whose project's language
         // helper is a SciDelphiHelper.
         SciDelphiHelper helper = (SciDelphiHelper)property.Project.GetLanguageHelper();
         // For set, an existing getter is deleted and a setter is created only if none exists; get
         // mirrors this; get_set only adds what is missing; any other value changes nothing.
         if(@"set" == propValue)
         {
            if (getter != null)
            {
               getter.Delete();
            }
            createSetter = (setter == null);
         }
         else if(@"get" == propValue)
         {
            if(setter != null)
            {
               setter.Delete();
            }
            createGetter = (getter == null);
         }
         else if (@"get_set" == propValue)
         {
            createGetter = (getter == null);
            createSetter = (setter == null);
         }
         SciMember getter_Member = null;
         SciMember setter_Member = null;
         // Creation runs after deletion, so switching from get to set first removes the getter and
         // then binds a found or new setter member.
         if (createGetter)
         {
            getter_Member = findOrCreateAccessMember(property, SciElementKind.ELEMENT_GETTER);
            helper.SetAccessorMember(property, SciElementKind.ELEMENT_GETTER, getter_Member);
         }
         if (createSetter)
         {
            setter_Member = findOrCreateAccessMember(property, SciElementKind.ELEMENT_SETTER);
            helper.SetAccessorMember(property, SciElementKind.ELEMENT_SETTER, setter_Member);
         }
         // Parameter lists are synced only when both accessors were created in this call and both
         // are functions; a field-backed getter skips the sync.
         if ((getter_Member is SciFunction) && (setter_Member is SciFunction))
         {
            ParamsUtil.syncAccessorParameterLists(property, (SciFunction)getter_Member, (SciFunction)setter_Member);
         }

         // The returned adapter echoes the requested value instead of rereading the accessors.
         return new PropertyAdapter(propName, propValue, element);
      }

      //#######################################################
      private SciCompoundMember getAccessors(Element element, out SciAccessor getter, out SciAccessor setter)
      {
         // Both outs start null, so a missing code element or a property without accessors reports
         // neither; a later accessor of the same kind replaces an earlier one.
         getter = null;
         setter = null;
         SciCompoundMember property = SciUtils.FindCodeElement(element) as SciCompoundMember;
         if (property != null)
         {
            IEnumerator accessors = property.Accessors.GetEnumerator();
            while (accessors.MoveNext())
            {
               SciAccessor accessor = accessors.Current as SciAccessor;
               if (accessor != null)
               {
                  if (accessor.Kind == SciElementKind.ELEMENT_GETTER)
                  {
                     getter = accessor;
                  }
                  else if (accessor.Kind == SciElementKind.ELEMENT_SETTER)
                  {
                     setter = accessor;
                  }
               }
            }
         }
         
         return property;
      }

      //#################################################
      private String getAccessorName(SciCompoundMember property, SciElementKind sciElementKind, bool getterMethod)
      {
         // For a property Count, a getter is named GetCount when the owner is a class and FCount
         // otherwise; a setter is always named SetCount.
         if (SciElementKind.ELEMENT_SETTER != sciElementKind)
         {
            return String.Format("{0}{1}", getterMethod ? "Get" : "F", property.Name); 
         }
         else
         {
            return "Set" + property.Name;
         }
      }

      //#################################################
      private SciMember findOrCreateAccessMember(SciCompoundMember property, SciElementKind sciElementKind)
      {
         SciMember accessorMember = null;

         SciClass ownerClass = property.ContainingClass;
         // Only a class owner (ELEMENT_CLASS) gets new accessor methods; for other owners NewField
         // is used for either accessor kind.
         bool getterMethod = (ownerClass.Kind == SciElementKind.ELEMENT_CLASS);

         // check, whether we have an old getter/setter
         String accessorName = getAccessorName(property, sciElementKind, getterMethod);
         // Reuses an existing member with the expected name. A getter must be a field or a
         // function that isAGoodGetter accepts, and a setter must be a function that isAGoodSetter
         // accepts; the first match ends the search.
         IEnumerator members = ownerClass.Members.GetEnumerator();
         while(members.MoveNext())
         {
            SciMember member = members.Current as SciMember;
            if(member.Name == accessorName)
            {
               if (sciElementKind == SciElementKind.ELEMENT_GETTER)
               {
                  if (member is SciFunction &&
                     ParamsUtil.isAGoodGetter(property as SciFunction, member as SciFunction))
                  {
                     accessorMember = member;
                     break;
                  }
                  else if (member is SciField)
                  {
                     accessorMember = member;
                     break;
                  }
               }
               else if (sciElementKind == SciElementKind.ELEMENT_SETTER)
               {
                  if (member is SciFunction &&
                     ParamsUtil.isAGoodSetter(property as SciFunction, member as SciFunction))
                  {
                     accessorMember = member;
                     break;
                  }
               }
            }
         }
         if (accessorMember == null)
         {
            // create a new getter/setter
            SciElement newCandidate;
            if (getterMethod)
            {
               newCandidate = property.Project.GetFactory().NewMethod(sciElementKind == SciElementKind.ELEMENT_SETTER);
            }
            else
            {
               newCandidate = property.Project.GetFactory().NewField();
            }
            // If the factory returns nothing or the owner refuses the paste, the result stays null
            // and SetAccessorMember receives a null member.
            if (newCandidate != null && ownerClass.CanPaste(newCandidate, property, true))
            {
               // The new member is marked implicit before it is pasted next to the property, then
               // named and typed: a getter method returns the property type, and a field copies
               // the property's type text.
               newCandidate.SciProperties[SciProperty.IS_IMPLICIT] = true;
               accessorMember = ownerClass.Paste(newCandidate, property, true) as SciMember;
               accessorMember.Name = accessorName;
               if (sciElementKind == SciElementKind.ELEMENT_GETTER && accessorMember is SciMethod)
               {
                  ((SciMethod)accessorMember).ReturnType = property.Type;
               }
               else if (accessorMember is SciField)
               {
                  ((SciField)accessorMember).Type.SetText(property.Type.GetText());
               }
            }
         }
         return accessorMember;
      }

      //#################################################
      protected override ICollection PropertyNames(Element element)
      {
         return ourPropertyNames;
      }
	}
}
