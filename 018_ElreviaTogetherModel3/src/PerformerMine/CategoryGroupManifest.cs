using System.Collections.Generic;

namespace Elrevia.Together.Model3.PerformerMine {
  /// <summary>
  /// A category group is group of category with shared arguments semantic
  /// (they are used to perform <b>related works</b> over the MDR)
  /// </summary>
  public class CategoryGroupManifest {
    private List<PerformerCategoryManifest> categories;
    private readonly string groupName;

    public CategoryGroupManifest(string groupName) {
      this.groupName = groupName;
      categories = new List<PerformerCategoryManifest>();
    }

    public string Name {
      get {
        return groupName;
      }
    }

    public PerformerCategoryManifest this[int i] {
      get {
        return categories[i];
      }
    }

    public int GroupCount {
      get {
        return categories.Count;
      }
    }

    /// <summary>
    /// Returns the live list, so callers can change the group's contents.
    /// </summary>
    public ICollection<PerformerCategoryManifest> Categories {
      get {
        return categories;
      }
    }

    internal void addCategory(PerformerCategoryManifest category) {
      categories.Add(category);
    }
  }
}
