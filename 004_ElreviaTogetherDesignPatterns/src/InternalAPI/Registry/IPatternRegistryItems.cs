/*
 * A collection of registry items that also exposes a filter and the registry that owns it.
 */
using System.Collections;
using System.Collections.Generic;

namespace Elrevia.Together.DesignPatterns.InternalAPI.Registry
{
	public interface IPatternRegistryItems :
        ICollection<IPatternRegistryItem>,
        IEnumerable<IPatternRegistryItem>,
        IEnumerable
    {
		IPatternRegistryFilter Filter { get; }
		IPatternRegistry Registry { get; }
	}
}
