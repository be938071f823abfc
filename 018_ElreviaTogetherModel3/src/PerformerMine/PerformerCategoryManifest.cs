/*
 * Describes one performer category: its name, its group, and the ordered argument list its
 * performers are registered against. The nested constant holders supply the strings used in an
 * Argument's two key fields. ArgumentKind values go in comparatorClass and ArgumentValueDomain
 * values go in valueDomain.
 */
using Elrevia.Together.OpenAPI3.Model.Extension.Performers;

namespace Elrevia.Together.Model3.PerformerMine {
  /// <summary>
  /// A category manifest is the summary of all registered methods 
  /// for a performer category
  /// </summary>
  public class PerformerCategoryManifest {

    private readonly Argument[] arguments;
    private readonly string category;
    private readonly string group;

    /// <param name="category">The performer category</param>
    /// <param name="args"> The sequence of argument types</param>
    /// <param name="group">The performer category group</param>
    public PerformerCategoryManifest(string category, Argument[] args, string group) {
      this.category = category;
      // The array is stored as given, not copied, and the Arguments property hands out that same
      // array.
      arguments = args;
      this.group = group;
    }

    public string Category {
      get {
        return category;
      }
    }

    public Argument[] Arguments {
      get {
        return arguments;
      }
    }

    public string Group {
      get {
        return group;
      }
    }

    public struct ArgumentKind {
      public const string CATEGORY = "category";
      public const string FAMILY = "family";
      public const string STRING = "str";
      public const string PROP = "prop";
      public const string GROUP = "group";
      public const string QUERY_MODE = "query-mode";
    }

    public struct ArgumentValueDomain {
      public const string PROPERTY = "Property";
      public const string METACLASS = "Metaclass";
      public const string LANGUAGE = "Language";
      public const string PUIN_PREFIX = "puin-prefix";
      public const string REFCOL = "RefCol";
      public const string ENTITY = "Entity";
      public const string REFERENCE = "Reference";
      public const string PARENT = "Parent";
      public const string PARENTREF = "ParentRef";
      public const string ORIGIN = "Origin";
    }

    /// <summary>
    /// Equality compares comparatorClass and valueDomain and ignores mandatory, so two arguments
    /// that differ only in that flag count as one. This equality is what deduplicates arguments
    /// across a group and matches chosen capsules back to arguments.
    /// </summary>
    public struct Argument {
      public string comparatorClass;
      public string valueDomain;
      public bool mandatory;

      public Argument(string comparatorClass, string valueDomain, bool manda) {
        this.comparatorClass = comparatorClass;
        this.valueDomain = valueDomain;
        this.mandatory = manda;
      }

      public override int GetHashCode() {
        // Hashing on valueDomain alone stays consistent with Equals, since equal arguments always
        // share valueDomain. Arguments with the same domain but different kinds just collide.
        return valueDomain.GetHashCode();
      }

      public override bool Equals(object obj) {
        return (obj is Argument)
          && ((Argument)obj).comparatorClass == this.comparatorClass
          && ((Argument)obj).valueDomain == this.valueDomain;
      }

    }
  }
}
