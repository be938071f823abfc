using System;

namespace Elrevia.Together.ModelPerformers.Create
{
	/// <summary>
	/// Names the metaclasses a create performer serves.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, Inherited = false)]
	public class PerformerCapabilityAttribute : Attribute
	{
		public string[] MetaType;
	}

	/// <summary>
	/// Marks a create performer of types: SciCreateNodePerformer checks that the container takes a new type.
	/// </summary>
	public interface ClassifierTrait
	{
	}

	/// <summary>
	/// Marks a create performer of members: SciCreateNodePerformer checks that the class takes a new member.
	/// </summary>
	public interface MemberTrait
	{
	}
}
