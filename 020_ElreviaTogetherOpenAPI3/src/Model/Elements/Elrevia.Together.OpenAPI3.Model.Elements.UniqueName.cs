using System;

namespace Elrevia.Together.OpenAPI3.Model.Elements
{
    /// <summary>
    /// <p>
    /// Represents an Element's identifier as it is defined by the metamodel of Together (stereotype
    /// is an optional part of the identifier, depending on how it is defined in the metamodel).
    /// To see all properties of an element, including UUID, invoke properties approriately,
    /// e.g.
    /// </p>
    /// <example>
    /// <code>Model model;
    ///new java.util.LinkedList(java.util.Arrays.asList(model.findRelatedElements(UniqueName.getNameDomain(), 
    ///    UniqueName.getPropertiesMetaclass(), false, RelationIdentifier.REL_MEMBER)))
    ///</code>
    ///</example>
    ///<p>
    ///The UniqueName interface has reference UML versions of equals and hashcode to prevent the
    ///need to call element methods unnecessarily
    ///</p>
    ///
    /// </summary>
    /// <since> 5.0 </since> 
    public interface UniqueName
    {
		/// <summary>
		/// Returns the domain part of the <code>UniqueName</code>.
		/// </summary>
		/// <returns>The domain.</returns>
		String getDomain();

		/// <summary>
		/// Returns the metaclass part of the <code>UniqueName</code>.
		/// </summary>
		/// <returns>The metaclass as <code>String</code>.</returns>
		String getMetaclass();

		/// <summary>
		/// Returns the name part of the <code>UniqueName</code>.
		/// </summary>
		/// <returns>The name as <code>String</code>.</returns>
		String getName();

        /// <summary>
        /// Returns the Id part of the <code>UniqueName</code>. This value is only unique within one
        /// Together session on one machine and is not constant across Together sessions.
        /// </summary>
        /// <returns>The id part of the Unique Name</returns>
        /// <since> 5.1 </since>
        /// <see cref="Elrevia.Together.Model.Elements.Element.getID"></see>
        int getID();

        /// <summary>
        /// Returns the Universal Identification Number (UIN) of the <code>UniqueName</code>.
        /// <br></br> The UIN overridden toString method
        /// </summary>
        /// <returns>The UIN for this UniqueName instance</returns>
        ///
        string getUin();
	
		/// <summary>
		/// Returns the identity object of the <code>UniqueName</code>.
		/// </summary>
        /// <param name="key">an identification object for this unique name </param>
        /// <returns>Returns the identity object for this unique name</returns>
		object getIdentityObject(String key);

    }
}
