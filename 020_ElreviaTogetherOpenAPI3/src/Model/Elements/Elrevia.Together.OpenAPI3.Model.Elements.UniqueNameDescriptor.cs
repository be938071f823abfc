using System;

namespace Elrevia.Together.OpenAPI3.Model.Elements

{
    /// <summary>
    /// Unique name descriptor is the extension of the UML bean <code>UniqueName</code>. It has following
    /// additional functionalities to the uml bean:
    /// <ul>
    /// <li>It contains Identity Object of the element</li>
    /// <li>It contains Key of the Identity object</li>
    /// <li>ParentUin</li> 
    /// <li>ElementKind</li>
    /// </ul>
    /// <p>
    /// This is an internal class, which is not for direct usage.
    /// Use UniqueName instead.
    /// </p>
    /// </summary>
    public interface UniqueNameDescriptor
    {
		/// <summary>
		/// Returns the UIN.
		/// </summary>
		/// <returns> the UIN</returns>
		String getUin();

		/// <summary>
		/// Returns the metaclass.
		/// </summary>
		/// <returns> the metaclass</returns>
		String getMetaclass();
		
		/// <summary>
		/// Returns the name.
		/// </summary>
		/// <returns> the name</returns>
		String getName();
	
		/// <summary>
		/// Returns the auto source ID.
		/// </summary>
		/// <returns> the auto source ID</returns>
		int getAutoSourceId();

		/// <summary>
		/// Returns whether references are handled.
		/// </summary>
		/// <returns> true, if references are handled</returns>
		bool IsReference();

		/// <summary>
		/// Returns the origin UIN.
		/// </summary>
		/// <returns> the origin UIN</returns>
		String getOriginUin();

		/// <summary>
		/// Returns the language.
		/// </summary>
		/// <returns> the language</returns>
		String getLanguage();
	 	
	 	/// <summary>
		/// Clears the UIN cache.
		/// </summary>
		void ClearUinCache();

		/// <summary>
		/// Returns the priority.
		/// </summary>
		/// <returns> the priority</returns>
		int getPriority();

		/// <summary>
		/// Returns whether this descriptor is comaptible with the given descriptor. Two descriptors are
		/// compatible if their UINs are equal.
		/// </summary>
		/// <param name="parallelDescriptor"> the given descriptor</param>
		/// <returns> true, if this descriptor is comaptible with the given descriptor</returns>
		bool isCompatibleWith(UniqueNameDescriptor parallelDescriptor);
		
		/// <summary>
		/// Returns the identity object.
		/// </summary>
		/// <returns> the identity object</returns>
		object getIdentityObject();

		/// <summary>
		/// Returns the identity object key.
		/// </summary>
		/// <returns> the identity object key</returns>
		object getIdentityObjectKey();

		/// <summary>
		/// Returns the Parent UIN.
		/// </summary>
		/// <returns> the parent UIN</returns>
		String getParentUin();

		/// <summary>
		/// Returns the element kind.
		/// </summary>
		/// <returns> the element kind</returns>
		String getElementKind();
	}
}
