using System.Collections;
using System.Collections.Generic;
using Elrevia.Together.OpenAPI3.DesignPatterns.Templet;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.OpenAPI3.DesignPatterns
{
/// <summary>
/// <p>The Pattern Manager is the main point to access designpatterns. With the Pattern Manager it is possible to browse to all available Patterns inside a project,
/// to apply them on existing elements and to create new ones.</p>
/// </summary>
	public interface IPatternManager
	{
		/// <summary>
		/// Gets a certain pattern specified by its UPID. UPIDs are defined in the .dpatt file of the requested pattern.
		/// </summary>
		/// <param name="upid">The UPID of the pattern.</param>
		/// <returns>An object representing the pattern with the given UPID.</returns>
		IPattern GetPattern (string upid);
		
		/// <summary>
		/// Lists of all currently installed patterns.
		/// </summary>
		ICollection<IPattern> Patterns { get; }
		
		/// <summary>
		/// Verifies whether a certain pattern can be used to create a new node inside the given container. This will internally execute the 
		/// Checker object belonging to the pattern.
		/// </summary>
		/// <param name="pattern">The pattern to test.</param>
		/// <param name="container">The container to test against. (Should not be null)</param>
		/// <returns>true, if pattern allows creation of nodes inside container, false otherwise.</returns>
		bool CanCreateNodeByPattern (IPattern pattern, Entity container);
		
		/// <summary>
		/// Creates a new node using a certain pattern inside a given container. This just executes the CanCreateNodeByPattern and ApplyPatternToNode methods internally.
		/// </summary>
		/// <param name="pattern">The pattern to use for the creation.</param>
		/// <param name="container">The container to create the new node in.</param>
		/// <returns>The newly created element, or null if pattern could not be applied.</returns>
		Element CreateNodeByPattern (IPattern pattern, Entity container);
		
		/// <summary>
		/// Verifies whether a certain pattern can be used to create a new link between the source and the destination. This will internally execute the 
		/// Checker object belonging to the pattern.
		/// </summary>
		/// <param name="pattern">The pattern to test.</param>
		/// <param name="source">The element to apply source to.</param>
		/// <param name="destination">The element to apply destination to.</param>
		/// <returns>true, if pattern allows creation of links from source to destination, false otherwise.</returns>
		bool CanCreateLinkByPattern (IPattern pattern, Element source, Element destination);
		
		/// <summary>
		/// Creates a new link using a certain pattern from source to destination. This just executes the CanCreateLinkByPattern and ApplyPatternToLink
		/// methods internally.
		/// </summary>
		/// <param name="pattern">The pattern to use for the creation.</param>
		/// <param name="source">The element to apply source to (maybe null).</param>
		/// <param name="destination">The element to apply destination to (maybe null).</param>
		/// <returns>The newly created link element, or null if pattern could not be applied.</returns>
		Element CreateLinkByPattern (IPattern pattern, Element source, Element destination);
		
		/// <summary>
		/// Verifies whether a certain pattern can be used to apply it on an existing element.
		/// This will internally execute the Checker object belonging to the pattern.
		/// </summary>
		/// <param name="pattern">The pattern to test.</param>
		/// <param name="container">The container to test against. (Should not be null)</param>
		/// <returns>true, if pattern allows appliance on container, false otherwise.</returns>
		bool CanApplyPatternToNode (IPattern pattern, Entity container);
		
		/// <summary>
		/// Applies a pattern on an existing element. This just executes the CanApplyPatternToNode and Apply methods internally.
		/// </summary>
		/// <param name="pattern">The pattern to use for the application.</param>
		/// <param name="container">The container to appliy the pattern on.</param>
		/// <returns>The newly created element, or null if pattern could not be applied.</returns>
		Element ApplyPatternToNode (IPattern pattern, Entity container);
		
		/// <summary>
		/// Verifies whether a certain pattern can be used to appliy it from source to destination on an existing link.
		/// This will internally execute the Checker object belonging to the pattern.
		/// </summary>
		/// <param name="pattern">The pattern to test.</param>
		/// <param name="container">The container to test against. (Should not be null)</param>
		/// <param name="source">The element to apply source to.</param>
		/// <param name="destination">The element to apply destination to.</param>
		/// <returns>true, if pattern allows appliance to container from source to destination, false otherwise.</returns>
		bool CanApplyPatternToLink (IPattern pattern, Entity container, Element source, Element destination);
		
		/// <summary>
		/// Applies a pattern to an existing link from source to destination. This just executes the CanApplyPatternToLink and Apply methods internally.
		/// </summary>
		/// <param name="container">The container to appliy the pattern to.</param>
		/// <param name="pattern">The pattern to use for the appliance.</param>
		/// <param name="source">The element to apply source to.</param>
		/// <param name="destination">The element to apply destination to.</param>
		/// <returns>The newly created link element, or null if pattern could not be applied.</returns>
		Element ApplyPatternToLink (IPattern pattern, Entity container, Element source, Element destination);
		
		/// <summary>
		/// Metaclass and property information usable in .dpatt files, indexed by metaclass name.
		/// </summary>
		IPatternMetaInfo PatternMetaInfo {get;}
	}
}
