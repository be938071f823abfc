/*
 * A named, typed variable with a settable value and an assigned flag.
 */
using System;

namespace Elrevia.Together.DesignPatterns.InternalAPI.Templet
{
	public interface ITempletVariable
	{
        string Name { get; }
        TempletVariableType Type { get; }
        object Value { get; set; }
        bool IsAssigned { get; }
	}
}
