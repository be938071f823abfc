/*
 * Names the constraint roles used by condition properties and finds a constraint child by name.
 * The private constructor and abstract modifier keep the class from being instantiated.
 */
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;

namespace Elrevia.Together.UMLDiagrams1x.Common.Properties.Factories
{
	public abstract class ConditionConstraintUtils
	{
		public const string PRECONDITION="precondition";
		public const string POSTCONDITION="postcondition";
		public const string LOCAL_PRECONDITION="localPrecondition";
		public const string LOCAL_POSTCONDITION="localPostcondition";
		public const string OWNEDRULE="ownedRuleAggregation";
		public const string GUARD="guard";
		public const string STATE_INVARIANT="State Invariant";

		private ConditionConstraintUtils()
		{
		}

		/// <summary>
		/// Walks the children in order and returns the first whose metaclass is Constraint and
		/// whose $name equals the given name. A null name matches the first Constraint child, and
		/// null is returned when nothing matches.
		/// </summary>
		public static Entity FindConstraint(Entity parent, string name)
		{
			Entity retVal=null;
			EntityEnumeration entities=((Container)parent).childEntities();
			while (entities.hasMoreElements())
			{
				Entity entity=entities.next();
				if (entity.getUniqueName().getMetaclass()=="Constraint")
				{
					if (name==null || ((PropertyMap)entity).getPropertyValue("$name")==name)
					{
						retVal=entity;
						break;
					}
				}
			}
			return retVal;
		}
	}
}
