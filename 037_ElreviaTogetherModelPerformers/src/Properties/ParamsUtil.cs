using System;
using static Elrevia.Together.OpenAPI3.SCI.SciHelperAccess;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.SCI;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Utils.Enums;
using System.Collections;
using System.Collections.Generic;

namespace Elrevia.Together.ModelPerformers.Properties {
  //Help functions for property UI.
  public abstract class ParamsUtil {
    //Helps the sci model keep the getter and setter parameters in sync
    //with the actual parameters needed to manipulate the property value as such.
    //E.g. if the parameters of the "getter" or the "setter" gets changed,
    //use this function to kinda sync them up.
    public static void syncParameterList(SciFunction master, SciFunction getter, SciFunction setter) {
      if (getter != null) {
        ParamsUtil.syncParameterList(master, getter, false);
      }
      if (setter != null) {
        ParamsUtil.syncParameterList(master, setter, true);
      }
    }

    /// <summary>
    /// Dispatches on the master's runtime type; a master that is neither a delegate nor a function
    /// is left alone.
    /// </summary>
    public static void syncAccessorParameterLists(SciObject master, SciFunction getter, SciFunction setter) {
        SciDelegate sciDelegate = master as SciDelegate;
        if (sciDelegate != null) {
            ParamsUtil.syncAccessorParameterLists(sciDelegate, getter, setter);
            return;
        }
        SciFunction sciFunction = master as SciFunction;
        if (sciFunction != null)
            ParamsUtil.syncAccessorParameterLists(sciFunction, getter, setter);
    }

    private static void syncAccessorParameterLists(SciFunction master, SciFunction getter, SciFunction setter) {
      string getterParamText = master.ParameterList.Text;
      if (getter != null) {
        getter.ParameterList.Text = getterParamText;
      }
      if (setter != null) {
        // The setter gets the master's parameters plus a trailing value parameter of the master's
        // return type.
        string lastProp = "val : " + master.ReturnType.GetText(); //ReturnType is a property type... hacky ;)
        // The separator is added only when the master has parameters; with none and return type
        // int the text is just "val : int".
        string setterParamText = string.Format("{0}{1}{2}", getterParamText, (getterParamText.Trim().Length > 0) ? " ; " : string.Empty, lastProp);
        setter.ParameterList.Text = setterParamText;
      }
    }

    public static void syncAccessorParameterLists(SciDelegate master, SciFunction getter, SciFunction setter) {
      string getterParamText = master.ParameterList.Text;
      if (getter != null) {
        getter.ParameterList.Text = getterParamText;
      }
      if (setter != null) {
        string lastProp = "val : " + master.ReturnType.GetText();
        string setterParamText = string.Format("{0}{1}{2}", getterParamText, (getterParamText.Trim().Length > 0) ? " ; " : string.Empty, lastProp);
        setter.ParameterList.Text = setterParamText;
      }
    }

    private static string getReferenceText(SciType t) {
      if (t.ReferencedElement == null) {
        return t.ReferenceText;
      } else {
        return t.ReferencedElement.GetText();
      }
    }
    /// <summary>
    /// Types are compared by referenced element text where resolved, otherwise by raw reference
    /// text.
    /// </summary>
    public static bool isAGoodGetter(SciFunction property, SciFunction getter) {
      return (getReferenceText(property.ReturnType) == getReferenceText(getter.ReturnType));
    }
    /// <summary>
    /// A setter is good only if its last parameter's type matches the property's return type; a
    /// setter with no parameters never is.
    /// </summary>
    public static bool isAGoodSetter(SciFunction property, SciFunction setter) {
      bool ret = false;
      SciParameter lastPar = null;
      foreach (SciParameter par in setter.ParameterList.Parameters) {
        lastPar = par;
      }
      if (lastPar != null) {
        ret = (getReferenceText(lastPar.Type) == getReferenceText(property.ReturnType));
      }
      return ret;
    }

    ///when method is e.g. the getter of the property,
    ///take the propertyparameters, insert those in all parameterlist
    /// and then insert the leftover parameters to the end.
    internal static void syncParameterList(SciFunction master, SciFunction method, bool setter) {

      List<SciParameter> mp = new List<SciParameter>();
      foreach (SciParameter p in master.ParameterList.Parameters) {
        mp.Add(p);
      }


      IEnumerator methodParams = method.ParameterList.Parameters.GetEnumerator();
      SciParameter setterLastDolly = null;

      if (setter) {
        //setter, the value shouldn't be there
        while (methodParams.MoveNext()) {
          setterLastDolly = (SciParameter)methodParams.Current;
        }
        // The value parameter is copied before edits, since the original may be renamed or deleted
        // in the loop below.
        if (setterLastDolly != null) {
          setterLastDolly = copyParameter(setterLastDolly);
        }
        // A fresh enumerator restarts from the first parameter, because the one above is already
        // exhausted.
        methodParams = method.ParameterList.Parameters.GetEnumerator();
      }

      List<SciParameter> newPars = new List<SciParameter>();

      //step through all the properties and make sure we have them correct.
      //if we don't, fix it.
      for (int i = 0; i < mp.Count; i++) {
        SciParameter p = null;
        // Existing parameters are fixed in place by position; new ones are only created once the
        // method runs out.
        if (methodParams.MoveNext()) {
          p = (SciParameter)methodParams.Current;
          if (
            p.Name != mp[i].Name
            || p.Type.GetText() != mp[i].Type.GetText()
          ) {
            p.Name = mp[i].Name;
            p.Type.SetText(mp[i].Type.GetText());
          }
        } else {
          newPars.Add(copyParameter(mp[i]));
        }
      }
      //now delete the dangling methods params
      while (methodParams.MoveNext()) {
        SciParameter p = (SciParameter)methodParams.Current;
        p.Delete();
      }
      if (setter && setterLastDolly != null) {
        newPars.Add(setterLastDolly);
      }
      //and add the remaining ones
      newPars.ForEach(dolly => {
        // The name and type are set again on the pasted result so it matches the copy.
        SciParameter newParameter = (SciParameter)method.ParameterList.Paste(dolly, null, false);
        newParameter.Name = dolly.Name;
        newParameter.Type = dolly.Type;
      });
    }

    private static SciParameter copyParameter(SciParameter src) {
      SciParameter ret = src.Project.GetFactory().NewParameter();
      ret.Name = src.Name;
      ret.Type.SetText(src.Type.GetText());
      return ret;
    }
  }
}
