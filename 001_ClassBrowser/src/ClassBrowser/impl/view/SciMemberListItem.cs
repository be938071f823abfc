/*
 * Turns one SciElement into a list-view row with an access-symbol column, a name column whose text
 * depends on the element's language, an icon chosen by element kind and, for properties, a tooltip
 * naming the getter and setter. The "delphi" language gets text with colon-separated types. "cpp"
 * and every other language get text with the type first. Two rows are equal when they hold the
 * same element and show the same name text.
 */
using System;
using System.Collections.Generic;
using Elrevia.SCI;
using System.Windows.Forms;
using System.Text.RegularExpressions;

namespace ClassBrowser.impl.view {
/// 
/// ListViewItem used to display properties in SciElementViewerPanel
/// 
public class SciMemberListItem:ListViewItem
{

   /// 
   ///  @param sciElement
   /// 
   public SciMemberListItem(SciElement sciElement)         
   {
      this.sciElement = sciElement;

      // The item's own text stays empty, so after AddRange the access symbol is the second column
      // and the name the third. The "*" is replaced by the symbol on the next line.
      ListViewSubItem accessSubItem = new ListViewSubItem(this, "*");
      accessSubItem.Text = getAccessibility(sciElement);
      nameSubItem = new ListViewSubItem();
      nameSubItem.Text = getDisplayText(sciElement);

      SubItems.AddRange( new ListViewSubItem[] {accessSubItem, nameSubItem} );
      // The image list must carry keys spelled like the SciElementKind names, such as "PROPERTY".
      ImageKey = sciElement.Kind.ToString();
      this.ToolTipText = getTooltipText(sciElement);
   }


   /// 
   ///  @param sciElement - 
   ///     @return Access property abbreviated for sciElement,
   ///     
   /// 
   private String getAccessibility(SciElement sciElement)
   {
      // Pairs of flag and symbol, tested in this order so that the first set flag wins: an element
      // flagged both public and friend shows "+". Friend and anything both show a space.
      Object[] prop_text = {
          SciProperty.Access_Public , "+",
          SciProperty.Access_Private , "-",
          SciProperty.Access_Protected , "#" ,
          SciProperty.Access_Friend , " ",
          SciProperty.Access_Anything, " "
      };

      for( int k = 0 ; k < prop_text.Length ; k = k + 2 )
      {
         if ( sciElement.SciProperties[(SciProperty)prop_text[k]] )
            return (String)prop_text[k+1];
      }

      // A space also results when none of the five flags is set.
      return " "; // this should never occur...
   }



   /// 
   ///  @param element
   /// 
   private String getTooltipText( SciElement element )
   {
      // Stays null for every kind except PROPERTY, so other rows get no tooltip.
      String toolTipText = null;

      if ( element.Kind == SciElementKind.PROPERTY )
      {
         String gettername = null, settername = null;

         // For properties there might be a get and/or set-routine
         foreach ( SciAccessor accessor in ((SciCompoundMember)element).Accessors )
         {
            // The cast above assumes every PROPERTY element is a SciCompoundMember. If several
            // accessors share a kind, the last one's name is kept.
            switch ( accessor.Kind )
            {
              case SciElementKind.PROPERTY_SETTER :
                   settername = accessor.Name;
                   break;
                   
              case SciElementKind.PROPERTY_GETTER :
                   gettername = accessor.Name;
                   break;
            }
         }
         
         // With getter GetX and setter SetX this builds "Get: GetX\nSet: SetX", which becomes
         // "Get: GetXSet: SetX" after newline removal. With only a setter, the += onto null yields
         // "Set: SetX".
         if ( gettername != null )
            toolTipText = String.Format( "Get: {0}{1}", gettername, settername != null ? "\n" : String.Empty );
         if ( settername != null )
            toolTipText += String.Format( "Set: {0}", settername );
      }
      
      return removeNewlines(toolTipText);
   }



   /// 
   ///  @param element
   /// 
   private String getDisplayText( SciElement element )
   {
     switch (element.Language)
     {
        case "cpp":      return getDisplayText_Cpp(element);
        case "delphi":   return getDisplayText_Delphi(element);
        default:         return getDisplayText_Cpp(element);
     }
   }
   
   
   
   private String removeNewlines(String s)
   {
       // Deletes each CR and LF without inserting a space, so "a\r\nb" becomes "ab"; null passes
       // through unchanged.
       if (s == null) return s;
       // newlines would screw up the treeview
       return Regex.Replace(s, "[\n\r]", String.Empty);
   }


   //------------------------------------------------------------------

   private String getDisplayText_Delphi( SciElement sciElement )
   {
      String displayText;

      if ( sciElement is SciFunction )
      {
         String parameters    = ((SciFunction)sciElement).ParameterList.Text;
         String tplParameters = sciElement is SciTemplate ? ((SciTemplate)sciElement).TemplateParameterList.Text : null;

         String tplParameterSection = string.IsNullOrEmpty(tplParameters)
                                      ? string.Empty
                                      : "<" + tplParameters + ">";

         // append parameters if at least one parameter is declared
         String parameterSection =  parameters.Length != 0
                                   ? String.Format("({0})", parameters)
                                   : String.Empty;

         // constructors get no return type appended
         String returnTypeSection = ((SciObject)((SciFunction)sciElement).ReturnType).GetText();

         // Example: name Foo, template parameters T, parameters "a: Integer" and return type
         // Boolean give "Foo<T>(a: Integer):Boolean". A constructor uses the three-slot format, so
         // the fourth argument is ignored. With no parameters, the brackets vanish.
         displayText = removeNewlines(String.Format( sciElement.SciProperties[SciProperty.Constructor] ? "{0}{1}{2}" : "{0}{1}{2}:{3}",
                                                     sciElement.Name, tplParameterSection, parameterSection, returnTypeSection ));

      }
      else
      {
         string type         = String.Empty;
         string initialValue = String.Empty;

         // For data-members append type
         if ( sciElement is SciCompoundMember )
         {
            // Compound members get their type appended to the name with no colon. Fields get a
            // colon only when the type text is non-empty, so a field Count of type Integer with
            // initial value 0 shows "Count:Integer = 0".
            type = ((SciObject)((SciCompoundMember)sciElement).Type).GetText();
         }
         else if (sciElement is SciField)
         {
            type = ((SciObject)((SciField)sciElement).Type).GetText();

            if ( type != string.Empty )
            	type = ":" + type;

            SciExpression val = ((SciField)sciElement).InitialValue;

            if ( val != null )
            	initialValue =  " = " + ((SciObject)val).GetText();
         }

         displayText = String.Format( "{0}{1}{2}", sciElement.Name, type, initialValue   );
      }

      return displayText;
   }



   //------------------------------------------------------------------
   private String getDisplayText_Cpp( SciElement sciElement )
   {
      String displayText;

      if ( sciElement is SciFunction )
      {
         String parameters = ((SciFunction)sciElement).ParameterList.Text;
         String returnTypeSection;

         // Constructors and destructors drop the return type, and other functions prefix it with a
         // space. So getX returning int with no parameters shows "int getX()", and a constructor
         // Foo(int a) shows "Foo(int a)".
         switch(sciElement.Kind)
         {
            case SciElementKind.CONSTRUCTOR :
            case SciElementKind.DESTRUCTOR :
                  returnTypeSection = String.Empty;
                  break;
                  
            default :
                  returnTypeSection = ((SciObject)((SciFunction)sciElement).ReturnType).GetText() + " ";
                  break;
         }

         displayText = removeNewlines(String.Format( "{0}{1}({2})",
                                                     returnTypeSection,
                                                     sciElement.Name,
                                                     parameters ));
      }
      else
      {
         String type         = String.Empty;
         String initialValue = String.Empty;

         // For data-members append type
         if ( sciElement is SciField )
         {
            type = ((SciObject)((SciField)sciElement).Type).GetText();

            SciExpression val = ((SciField)sciElement).InitialValue;

            // The initial value appears only when its text is non-empty, e.g. "int count = 0".
            // Elements that are neither functions nor fields keep an empty type and show as a
            // space followed by the name.
            if ( (val != null) && (((SciObject)val).GetText() != string.Empty) )
               initialValue = " = " + ((SciObject)val).GetText();
         }

         displayText = removeNewlines(String.Format( "{0} {1}{2}", type, sciElement.Name, initialValue ));
      }

      return displayText;
   }


   public SciElement SciElement {
      get  {  return sciElement;  }
   }

   public override Boolean Equals(Object obj)
   {
      // Two rows holding the same element but showing different name text are not equal.
      return (obj is SciMemberListItem)
             && ( ((SciMemberListItem)obj).sciElement == this.sciElement  )
             && ( nameSubItem.Text == ((SciMemberListItem)obj).nameSubItem.Text );
   }

   public override int GetHashCode()
   {
      // Uses only the element, which agrees with Equals because equal rows share their element.
      return sciElement.GetHashCode();
   }

   private SciElement sciElement;
   private ListViewItem.ListViewSubItem nameSubItem;

}
}
