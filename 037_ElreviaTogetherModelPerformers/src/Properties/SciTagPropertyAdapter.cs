using Elrevia.SCI;
using static Elrevia.Together.OpenAPI3.SCI.SciHelperAccess;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils.Enums;
using Elrevia.Together.ModelPerformers.Basics;



namespace Elrevia.Together.ModelPerformers.Properties {
	/// <summary>
	/// Property facade over one tag; an empty or null value means the tag is removed.
	/// </summary>
	public class SciTagPropertyAdapter : Elrevia.Together.OpenAPI3.Model.Elements.Property {
		private Elrevia.SCI.SciTag mySciTag;
		private Elrevia.Together.OpenAPI3.Model.Elements.Element myElement;

		public SciTagPropertyAdapter(Elrevia.SCI.SciTag tag, Elrevia.Together.OpenAPI3.Model.Elements.Element element) {
			mySciTag = tag;
			myElement = element;
		}

    /// <summary>
    /// Gets the name of the tag.
    /// </summary>
    /// <returns>the name of the tag</returns>
    public virtual string getName() {
      return mySciTag.Name;
    }
    /// <summary>
    /// Gets the value of the tag.
    /// </summary>
    /// <returns>the value contained in the tag</returns>
    public virtual string getValue() {
      return mySciTag.Value;
    }
    /// <summary>
    /// Tells whether this Property is writable or not.
    /// </summary>
    /// <returns>
    /// <c>true</c> if the property can be modified; <c>false</c> otherwise
    /// </returns>
    public virtual bool isWritable() {
      bool writable = false;
      if (mySciTag != null) {
        writable = !mySciTag.ReadOnly;
      }
      return writable;
    }

    public virtual bool canSetValue(string newValue) {
      bool writable = false;
      if (mySciTag != null) {
        // Clearing the value is a delete, so permission depends on whether the tag can be deleted.
        if ((newValue == null) || (newValue.Equals(string.Empty))) {
          writable = mySciTag.CanDelete();
        } else {
          writable = mySciTag.CanSetValue(newValue);
        }
      }
      return writable;
    }
    
    
    /// <summary>
    /// Sets the value of the Property; an empty value removes the tag.
    /// </summary>
    /// <param name="newValue">the new value for the Property</param>
    public virtual void setValue(string newValue) {
			if ((newValue == null) || (newValue.Equals(string.Empty))) {
				// Removal runs even when the tag is null, unlike the assignment branch.
				SciUtils.RemoveSciTag(mySciTag);
			} else {
				if (mySciTag != null) {
					mySciTag.Value = newValue;
				}				
			}			
			((Elrevia.Together.OpenAPI3.Model.Extension.Cache.PropertyCache)myElement).ClearPropertyCache(this.getName(), true);
    }
    /// <summary>
    /// Gets a set of subproperties contained within the value of the named property.
    /// </summary>
    /// <returns>a map of properties</returns>
    public virtual PropertyMap getSubproperties() {
      return null;
    }
    /// <summary>
    /// Gets the Element that this Property belongs to.
    /// </summary>
    /// <returns>Element</returns>
    public Elrevia.Together.OpenAPI3.Model.Elements.Element getElement() {
      return myElement;
    }
		protected SciTag Tag {
			get {	return mySciTag; }
			set {	mySciTag = value; }
		}
	}
}
