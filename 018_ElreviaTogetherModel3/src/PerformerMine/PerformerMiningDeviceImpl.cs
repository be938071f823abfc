/*
 * Answers performer-mining requests from model registry data. performerCategoryGroups turns each
 * registered category group into a RegistrationData whose parameters are the distinct arguments of
 * its categories, with one child RegistrationData per category. argument2parameter converts each
 * argument into an adapter whose value set is a list of capsules. query receives a
 * RegistrationData plus the capsules the caller picked, reorders them to each category's argument
 * order, and asks the registry for matching performers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

using Elrevia.Together.InternalAPI.Diagnostics;

using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Extension.Performers;
using PerformerCategory = Elrevia.Together.OpenAPI3.Model.Extension.Performers.PerformerCategory;
using Elrevia.Together.OpenAPI3.Properties;
using static Elrevia.Together.OpenAPI3.Properties.PropertiesValue;
using Elrevia.Together.Model3.Elements;
using Elrevia.Together.InternalAPI.Registrator;

namespace Elrevia.Together.Model3.PerformerMine {
  using Language = Elrevia.Together.OpenAPI3.Properties.PropertiesValue.Language;

  /// <summary>
  /// A concrete implementation device for PerformerMining, that basically
  /// dispatch the PMine call to the model registry
  /// </summary>
  internal class PerformerMiningDeviceImpl : PerformerMiningDevice {

    public ICollection<RegistrationData> performerCategoryGroups() {
      ICollection<RegistrationData> res = new List<RegistrationData>(); // of RegistrationData
      RegistrationData catGrpRd;
      int i;
      RegistrationData rd;
      List<RegistrationData.Parameters> parms;
      foreach (CategoryGroupManifest cgman in ((IModelEx)ModelAccess.getInstance()).ModelRegistry.CategoryGroups.Values) {
        catGrpRd = new RegistrationData();
        catGrpRd.PerformerCategory = cgman.Name;
        // obtainFormalParameters reads the group name from PerformerCategory, so that name has to
        // be set first.
        this.obtainFormalParameters(catGrpRd);

        // Child categories keep the group's index order. Their parameters are not deduplicated:
        // there is one per argument, in manifest order.
        catGrpRd.categories = new RegistrationData[cgman.GroupCount];
        for (i = 0; i < catGrpRd.categories.Length; i++) {
          rd = new RegistrationData();
          rd.PerformerCategory = cgman[i].Category;

          parms = new List<RegistrationData.Parameters>();
          foreach (PerformerCategoryManifest.Argument arg in cgman[i].Arguments) {
            parms.Add(this.argument2parameter(arg));
          }
          rd.parameters = parms.ToArray();
          catGrpRd.categories[i] = rd;
        }
        res.Add(catGrpRd);
      }
      return res;
    }

    /// <summary>
    /// Collects each argument once across all categories of the named group, comparing by
    /// comparatorClass and valueDomain. The first occurrence wins, so its mandatory flag is the one
    /// kept. An unknown group name gives an empty parameter array rather than null.
    /// </summary>
    protected virtual void obtainFormalParameters(RegistrationData rd) {
      string categoryGroupName = rd.PerformerCategory;
      List<RegistrationData.Parameters> res = new List<RegistrationData.Parameters>();
      IDictionary<string, CategoryGroupManifest> groups = ((IModelEx)ModelAccess.getInstance()).ModelRegistry.CategoryGroups;

      if (!groups.ContainsKey(categoryGroupName)) {
        rd.parameters = res.ToArray();
        return;
      }

      CategoryGroupManifest cgman = groups[categoryGroupName];
      IDictionary<PerformerCategoryManifest.Argument, PerformerCategoryManifest.Argument> distinctArgs 
        = new Dictionary<PerformerCategoryManifest.Argument, PerformerCategoryManifest.Argument>();

      // get all distinct formal parameters for the performer category group
      foreach (PerformerCategoryManifest pcm in cgman.Categories) {
        foreach (PerformerCategoryManifest.Argument arg in pcm.Arguments) {
          if (!distinctArgs.ContainsKey(arg)) distinctArgs.Add(arg, arg);
        }
      }

      // convert to RegistrationData parameters that will
      // be parseable by the plugin-in registration panel.
      RegistrationData.Parameters parm;
      // The Dictionary contract does not guarantee enumeration order, so parameter order may
      // differ from manifest order.
      foreach (PerformerCategoryManifest.Argument arg in distinctArgs.Keys) {
        parm = this.argument2parameter(arg);
        res.Add(parm);
      }

      rd.parameters = res.ToArray();
    }

    private struct DummyValueDomain {
      public const string NOTHING = "NOTHING";
    }

    /// <summary>
    /// The category and family kinds take their choices from RegistrationClass. The str kind picks
    /// a constant holder by value domain. Any other kind, such as prop or query-mode, returns null.
    /// For example, (str, Language) yields a StringParameterAdapter named Language over Language's
    /// fields.
    /// </summary>
    private RegistrationData.Parameters argument2parameter(PerformerCategoryManifest.Argument arg) {
      RegistrationData.Parameters parm = null;
      switch (arg.comparatorClass) {
      case PerformerCategoryManifest.ArgumentKind.CATEGORY:
      case PerformerCategoryManifest.ArgumentKind.FAMILY:
        parm = new RegistrationClassParameterAdapter(arg.valueDomain, arg.mandatory, arg);
        break;
      case PerformerCategoryManifest.ArgumentKind.STRING:
        // constant classes, rather else.
        Type valueDomainType = null;
        switch (arg.valueDomain) {
        case PerformerCategoryManifest.ArgumentValueDomain.LANGUAGE:
          valueDomainType = typeof(Language);
          break;
        case PerformerCategoryManifest.ArgumentValueDomain.METACLASS:
          valueDomainType = typeof(Metaclass);
          break;
        case PerformerCategoryManifest.ArgumentValueDomain.PUIN_PREFIX:
          valueDomainType = typeof(Language);
          break;
        case PerformerCategoryManifest.ArgumentValueDomain.PROPERTY:
          valueDomainType = typeof(PropertySet);
          break;
        }

        if (valueDomainType != null) {
          parm = new StringParameterAdapter(arg.valueDomain, valueDomainType, arg.mandatory, arg);
        }
        else {
          // An unrecognised string domain still yields a mandatory parameter named <error>, whose
          // only choice is DummyValueDomain.NOTHING.
          parm = new StringParameterAdapter("<error>", typeof(DummyValueDomain), true, arg);
        }
        break;
      }
      return parm;
    }


    public ICollection query(RegistrationData regData, object[] parms, QueryType queryType) {
      ArrayList res = new ArrayList();
      List<PerformerCategoryManifest> categories = new List<PerformerCategoryManifest>();

      // find cat group or category
      if (regData.categories != null) {
        // this means regData is a category group.
        CategoryGroupManifest catGroup = ((IModelEx)ModelAccess.getInstance()).ModelRegistry.CategoryGroups[regData.PerformerCategory];
        // regData has a categories array, as performerCategoryGroups builds for groups, so its
        // name is a group name and every category of that group is queried.
        categories.AddRange(catGroup.Categories);
      }
      else {
        // regData is a category
        PerformerCategoryManifest cat = ((IModelEx)ModelAccess.getInstance()).ModelRegistry.Manifests[regData.PerformerCategory];
        categories.Add(cat);
      }

      object performers;
      FieldInfo field;
      string fieldContent;
      object[] sortedParms;
      foreach (PerformerCategoryManifest manifest in categories) {
        // Any exception while handling one manifest is swallowed, so that category adds nothing
        // and the loop moves on.
        try {
          string platformCategoryName = manifest.Category;
          // The manifest's category name must match a public static field of PerformerCategory.
          // That field's string value is the key sent to the registry, and categories without such
          // a field are skipped.
          field = typeof(PerformerCategory).GetField(platformCategoryName);
          if (field == null) continue;
          fieldContent = field.GetValue(null) as string;

          performers = null;
          // Parameters are reordered per manifest because each category in a group may take a
          // different argument list.
          sortedParms = normalizeParameters(parms, manifest);
          switch (queryType) {
            case QueryType.RETRIEVE_SINGLE:
              if (performers == null) performers = new ArrayList();
              object p = ((IModelEx)ModelAccess.getInstance()).ModelRegistry.getPerformerWithRegValues(fieldContent, sortedParms);
              if (p != null) ((ArrayList)performers).Add(p);
              break;
            case QueryType.RETRIEVE_ALL:
              performers = ((IModelEx)ModelAccess.getInstance()).ModelRegistry.getAllSuitablePerformersWithRegValues(fieldContent, sortedParms);
              break;
            case QueryType.RETRIEVE_HIGH_PRIORITY:
              performers = ((IModelEx)ModelAccess.getInstance()).ModelRegistry.getHighPriorityPerformersWithRegValues(fieldContent, sortedParms);
              break;
          }
          res.AddRange(performers as ICollection);
        }
        catch (Exception) { }
      }
      return res;
    }

    private object getMatchingParameter(object[] allParams, PerformerCategoryManifest.Argument particular) {
      foreach (object pm in allParams) {
        // Each non-null parameter must be a Capsule, and the first whose Argument equals the
        // wanted one is taken. For example, a capsule built for (str, Language) matches any
        // category's (str, Language) argument, whatever its mandatory flag.
        if (pm != null && particular.Equals(((Capsule)pm).Argument)) return pm;
      }
      return null;
    }

    /// <summary>
    /// Builds one value per manifest argument, in manifest order. A MetaInfoCapsule gives its
    /// MetaInfo and a StringCapsule gives its String; no match, or null content, gives
    /// ValueComparatorInputValue.SUITABLE. For example, arguments (category, Metaclass) and (str,
    /// Language), with only a Language string s supplied, give [SUITABLE, s].
    /// </summary>
    private object[] normalizeParameters(object[] parms, PerformerCategoryManifest manifest) {
      ArrayList res = new ArrayList();
      object paramObject, matchingParameter;
      foreach (PerformerCategoryManifest.Argument arg in manifest.Arguments) {
        paramObject = getMatchingParameter(parms, arg);
        matchingParameter = null;
        if (paramObject is MetaInfoCapsule) matchingParameter = ((MetaInfoCapsule)paramObject).MetaInfo;
        if (paramObject is StringCapsule) matchingParameter = ((StringCapsule)paramObject).String;
        if (matchingParameter == null) matchingParameter = ValueComparatorInputValue.SUITABLE;
        res.Add(matchingParameter);
      }
      return res.ToArray();
    }
  }
}
