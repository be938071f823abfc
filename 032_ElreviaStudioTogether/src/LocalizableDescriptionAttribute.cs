using System;
using System.ComponentModel;

namespace Elrevia.Studio.Together
{
  
  /// <summary>
  /// LocalizableDescriptionAttribute using the Together's resource manager
  /// </summary>
  [AttributeUsage(AttributeTargets.All)]
  public class LocalizableDescriptionAttribute : DescriptionAttribute
  {
    /// <summary>
    /// The resource key is replaced by its text once, on first read.
    /// </summary>
    private bool localized;

    /// <summary>
    /// Creates the LocalizableDescriptionAttribute associated
    /// with a unique resource string.
    /// </summary>
    /// <param name="description">The ID to associate with the
    ///      LocalizableDescriptionAttribute.</param>
    public LocalizableDescriptionAttribute(string description) : base(description)
    {
    }

    /// <summary>
    /// Retrieves the description for the property or event.
    /// </summary>
    /// <value>The description for the property or event.</value>
    public override string Description {
      get {
        if (!localized)
        {
          // Until the first read DescriptionValue holds the resource key; after it, the looked-up
          // text, which can be null.
          DescriptionValue = TogetherResources.GetString(DescriptionValue);
          localized = true;
        }
        return DescriptionValue;
      }
    }
  }
}
