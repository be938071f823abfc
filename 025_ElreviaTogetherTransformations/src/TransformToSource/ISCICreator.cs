using Elrevia.Together.OpenAPI3.Model.Elements;
using System.Collections;


namespace Elrevia.Together.Transformations.TransformToSource
{
	/// <summary>
	/// Helper class to create entities in an SCI-model or in a design-model. <p />
	/// </summary>
	interface ISCICreator
	{
		/// <summary>
		/// Creates an entity in the SCI-model.
		/// This method should be used only in inside an entity provider,
		/// otherwise an error will occur.
		/// </summary>
		/// <param name="designEntity">Design element to SCI-entity from.</param>
		Elrevia.Together.OpenAPI3.Model.Elements.Entity createSCIEntity(Elrevia.Together.OpenAPI3.Model.Elements.Entity designEntity);

		/// <summary>
		/// Create a new child entity in a SCI-model.<br />
		/// Don't use this method directly in your providers, use createSCIChildEntity(String, Entity, Entity, String) instead.
		/// </summary>
		/// <param name="registrationClass">OpenAPI3 registration class of the entity.</param>
		/// <param name="sciParent">Parent in the SCI-model.</param>
		/// <param name="template">Properties of created entity.</param>
		/// <param name="futureName">Added to the end name of the new entity.</param>
		/// <seealso cref="Elrevia.Together.Transformations.TransformToSource.SCICreator#createSCIChildEntity(String, Entity, Entity, String)"/>
		Elrevia.Together.OpenAPI3.Model.Elements.Entity createSCIChildEntity(string registrationClass, Elrevia.Together.OpenAPI3.Model.Elements.Entity sciParent, Elrevia.Together.OpenAPI3.Model.Elements.Entity template, string futureName);

		/// <summary>
		/// Create a new child entity in a SCI-model.<br />
		/// Don't use this method directly in your providers, use createSCIChildEntity(String, Entity, Entity, String) instead.
		/// </summary>
		/// <param name="registrationClass">OpenAPI3 registration class of the entity.</param>
		/// <param name="sciParent">Parent in the SCI-model.</param>
		/// <param name="templateProperties">Properties of created entity.</param>
		/// <param name="futureName">Added to the end name of the new entity.</param>
		/// <seealso cref="Elrevia.Together.Transformations.TransformToSource.SCICreator#createSCIChildEntity(String, Entity, Entity, String)"/>
		Elrevia.Together.OpenAPI3.Model.Elements.Entity createSCIChildEntity(string registrationClass, Elrevia.Together.OpenAPI3.Model.Elements.Entity sciParent, System.Collections.Hashtable templateProperties, string futureName);

		/// <summary>
		/// Create a new reference collection.
		/// </summary>
		/// <param name="registrationClass">OpenAPI3 registration class of the entity.</param>
		/// <param name="sciParent">Parent in the SCI-model.</param>
		/// <param name='template'>Reference collection to copy name and properties</param> 
		/// <param name="futureName">Added to the end name of the new entity.</param>
		/// <seealso cref="Elrevia.Together.Transformations.TransformToSource.SCICreator#createSCIChildEntity(String, Entity, Entity, String)"/>
		Elrevia.Together.OpenAPI3.Model.Elements.Entity createSCIChildReferenceCollection(string registrationClass, Elrevia.Together.OpenAPI3.Model.Elements.Entity sciParent, Elrevia.Together.OpenAPI3.Model.Elements.Entity template, string futureName);

		/// <summary>
		/// Generates a unique name from supplied prefix in the design-model.
		/// </summary>
		/// <param name="prefix">Prefix.</param>
		string generateUniqueName(string prefix, Elrevia.Together.OpenAPI3.Model.Elements.Entity entity);

		/// <summary>
		/// Finds the right parent of the design entity in the SCI-model.
		/// </summary>
		/// <param name="designEntity">A design entity.</param>
		Elrevia.Together.OpenAPI3.Model.Elements.Entity getSCIParent(Elrevia.Together.OpenAPI3.Model.Elements.Entity designEntity);

		/// <summary>
		/// Sets a single property of an entity in the design model.
		/// </summary>
		/// <param name="entity">The entity to set a property to.</param>
		/// <param name="propertyName">Fully qualified name of a property.</param>
		/// <param name="propertyValue">Value of the property to set.</param>
		Elrevia.Together.OpenAPI3.Model.Elements.Property setProperty(Elrevia.Together.OpenAPI3.Model.Elements.Entity entity, string propertyName, string propertyValue);

		/// <summary>
		/// Sets a multivalue property of an entity in the design model.
		/// </summary>
		/// <param name="entity">The entity to set a property to.</param>
		/// <param name="propertyName">Fully qualified name of a property.</param>
		/// <param name="propertyValues">Values of the property to set.</param>
		Elrevia.Together.OpenAPI3.Model.Elements.Property setMultiProperty(Elrevia.Together.OpenAPI3.Model.Elements.Entity entity, string propertyName, System.Collections.ICollection propertyValues);

		/// <summary>
		/// Creates a reference in an SCI-model.
		/// </summary>
		/// <param name="refCol">Design reference collection.</param>
		void addDesignReferenceCollection(Elrevia.Together.OpenAPI3.Model.Elements.ReferenceCollection refCol);

		/// <summary>
		/// Creates the SCI-model references for the design reference collections that were
		/// registered through addDesignReferenceCollection.
		/// </summary>
		void createReferences();

		/// <summary>
		/// The language that the generated source is written in.
		/// </summary>
		string getTargetLanguage();
	}
}
