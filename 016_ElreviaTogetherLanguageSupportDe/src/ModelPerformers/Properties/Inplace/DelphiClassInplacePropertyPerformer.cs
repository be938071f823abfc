/*
 * Builds and parses the name text shown for a Delphi class on a class diagram. GetValue shows the
 * alias, or the name when no alias is set, and adds visibility and stereotype prefixes only when
 * IsMember reports the element as a member. CanSetValue and SetValue apply the same parse: an
 * optional stereotype is checked or stored, a visibility prefix is cut off, and the rest becomes
 * the name or alias.
 */
using System;
using System.Text;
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
  internal class DelphiClassInplacePropertyPerformer: BasicInplacePropertyPerformer {

    public DelphiClassInplacePropertyPerformer() {}

    protected override string GetValue(Element element, string propName) {
      Entity attr=ModelSearchHelper.GetEntity(element);
      ClassDgrMemberFormat format = this.GetMemberFormat(element);
      DiagramDetail detail = this.GetDetailLevel(element);
      StringBuilder value=new StringBuilder();
      string alias = attr.getPropertyValue(Strings.PROP_ALIAS);
      if (alias==null || alias.Length==0) alias = attr.getPropertyValue(Strings.PROP_NAME);
      value.Append(alias);
      if(IsMember(element)) {
        // The visibility sign is left out at NAME detail; the stereotype, inserted afterwards at
        // position 0, always precedes it.
        if(detail!=DiagramDetail.NAME) {
          value.Insert(0, GetVisibilitySign(attr.getPropertyValue(Strings.PROP_VISIBILITY)));
        }
        string stereotype = attr.getPropertyValue(Strings.PROP_STEREOTYPE);
        if(stereotype!=null && stereotype.Trim().Length>0) {
          value.Insert(0,InplaceUtils.CreateStereotype(stereotype));
        }
      }
      return value.ToString();
    }

    protected override bool CanSetValue(Element element,string propName,string propValue,Element template) {
      Entity model=ModelSearchHelper.GetEntity(element);
      propValue=propValue.Trim();
      string stereotype=InplaceUtils.GetStereotype(propValue);
      if(stereotype!=null) {
        // A refused stereotype rejects the whole text before the name is looked at.
        if(!model.canSetPropertyValue(Strings.PROP_STEREOTYPE,stereotype,template)) return false;
        propValue=InplaceUtils.CutStereotype(propValue);
      }
      // A visibility prefix is accepted and cut off but never checked or stored, so editing it in
      // place leaves the class's visibility as it was.
      string visibility=GetVisibility(propValue);
      if(visibility!=null) {
        propValue=CutVisibility(propValue);
      }
      // Only the stereotype and the remaining name or alias text are validated.
      if(!InplaceUtils.CanSetNameOrAlias(model,propValue,template)) return false;
      return true;
    }

    protected override Property SetValue(Element element,string propName,string propValue,Element template) {
      Entity model=ModelSearchHelper.GetEntity(element);
      propValue=propValue.Trim();
      string stereotype=InplaceUtils.GetStereotype(propValue);
      if(stereotype!=null) {
        // A refused stereotype aborts with null before the name is touched.
        if(model.setPropertyValue(Strings.PROP_STEREOTYPE,stereotype,template)==null) return null;
        propValue=InplaceUtils.CutStereotype(propValue);
      }
      string visibility=GetVisibility(propValue);
      if(visibility!=null) {
        propValue=CutVisibility(propValue);
      }
      if(!InplaceUtils.SetNameOrAlias(model,propValue,template)) return null;
      // The adapter holds the text left after the stereotype and visibility were cut, not the
      // original input.
      return new PropertyAdapter(propName,propValue,element);
    }
  }
}
