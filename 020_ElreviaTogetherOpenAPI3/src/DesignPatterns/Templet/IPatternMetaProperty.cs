
namespace Elrevia.Together.OpenAPI3.DesignPatterns.Templet
{
	///<exclude/>
	public interface IPatternMetaProperty
	{
		/// <summary>
		/// Name of the property, e.g. "visibility"
		/// </summary>
		string Name { get; }
		
		/// <summary>
		/// Human-readable presentation of <code>Name</code>, e.g. "Visibility"
		/// </summary>
		string Display { get; }
		
		/// <summary>
		/// Internal name, e.g. "visibility".
		/// </summary>
		string PersistentId { get; }
		
		/// <summary>
		/// Specifies whether this property is a template property.
		/// </summary>
		bool IsTemplateProperty { get; }
		
		/// <summary>
		/// Specifies whether this property is a source-code-related property.
		/// </summary>
		bool IsSourceCodeProperty { get; }
		
		/// <summary>
		/// Specifies whether this property can be overwritten when applying a pattern.
		/// </summary>
		bool CanOverwrite { get; }
		
		/// <summary>
		/// Gets the persistent value in internal representation, e.g. <code>Visibility.PUBLIC</code>.
		/// </summary>
		string GetPersistentValue(string internalValue);
		
		/// <summary>
		/// Tests whether the value is the property's default; it takes the internal form, as
		/// GetPersistentValue does.
		/// </summary>
		bool IsDefaultValue(string internalValue);
		
		/// <summary>
		/// Gets the internal value in persistent representation, e.g. "public",
		/// for enumeration types AttributeType.
		///
		/// This method always returns the same value as <code>value</code> for
		/// all attribute types except AttributeType.ENUMERATION.
		///
		/// The internal representation for <code>Visibility.PUBLIC</code>, for example,
		/// has the persistent representation "public".
		/// </summary>
		string GetInternalValue(string persistentValue);
	}

}
