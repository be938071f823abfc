/*
 * Builds and parses the one-line text shown for a Delphi field on a class diagram. GetValue
 * composes the label from the stereotype, visibility sign, name or alias, type and initial value,
 * depending on the diagram's detail level. CanSetValue and SetValue both hand the edited text to
 * TrySetValue, which peels it apart and writes each part as an entity property. CanSetValue runs
 * it against a copied field held in a template; SetValue runs it with no template. Non-UML formats
 * parse the text as a Delphi member declaration through CreateTestMember.
 */
using System;
using System.Text;
using System.Collections;
using Elrevia.Together.OpenAPI3.Properties.Wizard;

using Elrevia.SCI;

using Elrevia.Together.ModelBasics;
using Elrevia.Together.ModelBasics.BasicPerformers;

using Elrevia.Together.ModelPerformers;
using Elrevia.Together.ModelPerformers.Basics;
using Elrevia.Together.ModelPerformers.Properties;

using Elrevia.Together.OpenAPI3.Config;
using Elrevia.Together.OpenAPI3.IDECore;
using Elrevia.Together.OpenAPI3.IDECore.Project;
using Elrevia.Together.OpenAPI3.Model;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.Properties;

using Elrevia.Together.OpenAPI3.Model.Utils.Properties;
using Elrevia.Together.ModelPerformers.Properties.Inplace;

using Elrevia.Together.InternalAPI;
using Elrevia.Together.InternalAPI.Util;

namespace Elrevia.Together.LanguageSupport.Delphi.ModelPerformers.Properties.Inplace {
  public class DelphiAttributeInplacePropertyPerformer: BasicInplacePropertyPerformer {
    /// <summary>
    /// Maps code-model modifier flags to the property names that SetModifiers writes; IsVirtual is
    /// written as the PROP_NEW property.
    /// </summary>
    protected Hashtable MODIFIERS = new Hashtable();

    public DelphiAttributeInplacePropertyPerformer() {
      MODIFIERS[SciProperty.IsStatic]   = PropertyAccessWizard.Strings.PROP_STATIC;
      MODIFIERS[SciProperty.IsVirtual]  = PropertyAccessWizard.Strings.PROP_NEW;
      MODIFIERS[SciProperty.IsConst]    = PropertyAccessWizard.Strings.PROP_CONST;
    }

    protected override string GetValue(Element element, string propName) {
      Entity attr = ModelSearchHelper.GetEntity(element);
      ClassDgrMemberFormat format = this.GetMemberFormat(element);
      DiagramDetail detail = this.GetDetailLevel(element);
      StringBuilder value = new StringBuilder();
      string alias = attr.getPropertyValue(Strings.PROP_ALIAS);
      // An empty or missing alias falls back to the field name.
      if(alias==null || alias.Length==0) alias=attr.getPropertyValue(Strings.PROP_NAME);
      value.Append(alias);
      // The type appears at FULL and DETAIL, the initial value only at DETAIL: a DETAIL field
      // Count of type Integer initialised to 0 reads "Count:Integer=0" before any prefixes are
      // added.
      if(detail==DiagramDetail.FULL || detail==DiagramDetail.DETAIL) {
        string retType = SciInplaceUtils.ResolveRetType(attr);
        if(retType!=null && retType.Trim().Length>0) {
          value.Append(":");
          value.Append(retType);
        }
      }
      if (detail==DiagramDetail.DETAIL) {
        string initialValue = attr.getPropertyValue(Strings.PROP_INITIAL_VALUE);
        if(initialValue!=null && initialValue.Length>0) {
          value.Append("=");
          value.Append(initialValue);
        }
      }
      // Prefixes are inserted at position 0, so the stereotype ends up before the visibility sign,
      // which is left out only at NAME detail.
      if(detail!=DiagramDetail.NAME) {
        value.Insert(0,GetVisibilitySign(attr.getPropertyValue(Strings.PROP_VISIBILITY)));
      }
      string stereotype = attr.getPropertyValue(Strings.PROP_STEREOTYPE);
      if(stereotype!=null && stereotype.Trim().Length>0) {
        value.Insert(0,InplaceUtils.CreateStereotype(stereotype));
      }
      return value.ToString();
    }

    protected override bool CanSetValue(Element element,string propName,string propValue,Element aTemplate) {
      Entity field = ModelSearchHelper.GetEntity(element);
      DiagramDetail detail = this.GetDetailLevel(element);
      ClassDgrMemberFormat format = this.GetMemberFormat(element);
      // Validation works on a copy of the field; if no copy can be made, nothing can be checked
      // and the value is refused.
      SciField fieldCopy = SciInplaceUtils.CreateMemberCopy(field) as SciField;
      if (fieldCopy == null)
        return false;
      Element template = ModelAccess.getInstance().createEntityTemplate();
      // The template carries the copy under "SciElement", so the setters called from TrySetValue
      // test the change against the copy instead of the real field.
      template.setObjectPropertyValue("SciElement",fieldCopy);
      return TrySetValue(field, propValue, fieldCopy, template, detail, format);
    }

    protected override Property SetValue(Element element,string propName,string propValue,Element template) {
      Property property = null;
      DiagramDetail detail = this.GetDetailLevel(element);
      ClassDgrMemberFormat format = this.GetMemberFormat(element);
      Entity field = ModelSearchHelper.GetEntity(element);
      SciField fieldCopy = SciInplaceUtils.CreateMemberCopy(field) as SciField;
      // Passing a null template applies the changes to the entity itself. Null is returned if the
      // copy fails or any step of TrySetValue fails.
      if (fieldCopy != null && TrySetValue(field, propValue, fieldCopy, null, detail, format))
        property = new PropertyAdapter(propName,propValue,element); 
      return property;
    }

    protected bool TrySetValue(Entity entity,string propValue, SciField fieldCopy, Element template, DiagramDetail detail, ClassDgrMemberFormat format) {
      propValue=propValue.Trim();
      // Parts are removed from the front of the text in a fixed order, stereotype and then
      // visibility, so later parsers only see what remains.
      string stereotype=InplaceUtils.GetStereotype(propValue);
      if(stereotype!=null) {
        // Any setter that returns null stops the parse and reports failure.
        if(entity.setPropertyValue(Strings.PROP_STEREOTYPE,stereotype,template)==null) return false;
        propValue=InplaceUtils.CutStereotype(propValue);
      } else {
        // Text without a stereotype clears any existing one.
        entity.setPropertyValue(Strings.PROP_STEREOTYPE, null, template);
      }
      string visibility=GetVisibility(propValue);
      if(visibility!=null) {
        if(entity.setPropertyValue(Strings.PROP_VISIBILITY,visibility,template)==null) return false;
        propValue=CutVisibility(propValue);
      }
      // In UML format the initial value is cut before the type, and whatever text is left becomes
      // the name or alias.
      if(format==ClassDgrMemberFormat.UML) {
        string initialValue=GetInitialValue(propValue);
        if(initialValue!=null) {
          if(entity.setPropertyValue(Strings.PROP_INITIAL_VALUE,initialValue,template)==null) return false;
          propValue=CutInitialValue(propValue);
        }
        string type=GetType(propValue);
        if(type!=null) {
          if(entity.setPropertyValue(Strings.PROP_TYPE_NAME,type,template)==null) return false;
          propValue=CutType(propValue);
        }
        if(!InplaceUtils.SetNameOrAlias(entity,propValue,template)) return false;
      } else {
        bool changeType;
        // Other formats parse the remaining text as a member declaration in the field's scope;
        // text that cannot be parsed even with a placeholder type is refused.
        SciField member = CreateTestMember(fieldCopy.ContainingScope,propValue,entity, out changeType) as SciField;
        if(member==null) return false;
        if(entity.setPropertyValue(Strings.PROP_NAME,member.Name,template)==null) return false;
        // The type and initial value setters are called with the template, so they act on the
        // entity only when setting.
        if(changeType && entity.setPropertyValue(Strings.PROP_TYPE_NAME,member.Type.GetText(),template)==null) return false;
        // An initial value is written only when the parsed declaration has one; text without one
        // does not clear an existing value.
        if(member.InitialValue!=null && entity.setPropertyValue(Strings.PROP_INITIAL_VALUE,member.InitialValue.GetText(),template)==null) return false;
        // Modifiers and visibility are copied last from the parsed member, using the MODIFIERS
        // table.
        if(!SciInplaceUtils.SetModifiers(MODIFIERS, member, entity, template)) return false;
        if(!SciInplaceUtils.SetVisibility(member, entity, template)) return false;
      }
      return true;
    }

    /// <summary>
    /// Returns the parsed member, or null when the text cannot be parsed even with the fallback.
    /// changeType says whether the parsed type came from the user's own text.
    /// </summary>
    protected virtual SciElement CreateTestMember(SciScope scope,string text,Entity field,out bool changeType) {
      changeType=true;
      SciElement testMember=null;
      SciGenericFactory factory = scope.Project.GetGenericFactory();
      try {
        // The text is tried first as a full declaration: "Count:Integer" becomes "Count:Integer;".
        testMember = factory.NewMember(text+";",SciUtils.getSciClass(scope));
      } 
      catch(SciGenericFactoryException) {
        // A bare name such as "Count" fails and is retried as "Count:integer;". changeType is then
        // false, so the placeholder integer type is never written to the entity.
        text+=":integer;";
        changeType=false;
        try {
          testMember = factory.NewMember(text,SciUtils.getSciClass(scope));
        } 
        catch(SciGenericFactoryException) {
        }
      }
      return testMember;
    }
  }
}
