/*
 * Constraints keyed by int name, each read or set as a bool or a double. A set can be copied,
 * loaded from another set and reset to defaults.
 */
namespace com.tormera.modules.nlayout.util
{
	public interface ConstraintSet 
	{
		ConstraintSet Copy
		{
			get;
		}

		bool getBoolConstraint(int constraintName);

		double getFloatConstraint(int constraintName);

		void setConstraint(int constraintName, bool constraintValue);

		void setConstraint(int constraintName, double constraintValue);

		void readFrom(ConstraintSet constraints);

		void resetDefault();
	}
}
