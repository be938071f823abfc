using System;
using com.elrevia.sapient.apt;
using com.elrevia.sapient.core.metric;

namespace com.elrevia.sapient.metric.plugin
{
	
	/// <summary> IUR - <i>Inheritance Usage Ratio</i> - computes the percentage of
	/// protected and overridable parent members being used in the derived class.
	/// The root Object class as parent is excluded.
	/// </summary>
	public class IUR : ClassMetric
	{
		public override void  measure(AptClass type, IMetricResult result)
		{
			AptClass[] parents = type.getSuperClass();
			// Only the first superclass is examined.
			AptClass parent = parents.Length > 0 ? parents[0] : null;
			
			if (parent != null && !parent.Object)
				result.setValue((int) (getUIR(type, parent) + 0.5));
		}
		
		/// <summary> Compute the percentage of members referenced in 'derivedType' for a specific type.</summary>
		protected internal double getUIR(AptClass derivedType, AptClass type)
		{
			int refers = 0;
			int members = 0;
			
			bool samePack = derivedType.getPackage() == type.getPackage();
			
			// Protected fields
			
			foreach (AptVariable field in type.Fields)
			{
				if (field.Protected)
				{
					members++;
					
					System.Collections.IEnumerator it = getReferenceCache().getSelfReferencesScope(field);
					while (it.MoveNext())
					{
						AptDeclaration self = (AptDeclaration) it.Current;
						if (isPlacedInType(self, derivedType))
						{
							refers++;
							// Each member counts at most once, however many references the derived
							// type makes.
							break;
						}
					}
				}
			}
			
			// Protected methods & not protected final methods
			foreach (AptMethod method in type.Methods)
			{
				// Virtual members count unless private, or internal from another package where the
				// derived class cannot override them.
				if (method.Protected || (method.Virtual && !method.Private && (!method.Internal || samePack)))
				{
					members++;
					
					bool overridden = false;
					AptMethod[] overriders = method.getOverriders();
					foreach (AptMethod ovrer in overriders)
					{
						if (ovrer.DeclaringClass == derivedType)
						{
							overridden = true;
							break;
						}
					}
					// Overriding counts as use, so its references are not searched.
					if (overridden)
					{
						refers++;
						continue;
					}
					
					System.Collections.IEnumerator it = getReferenceCache().getSelfReferencesScope(method);
					while (it.MoveNext())
					{
						AptDeclaration self = (AptDeclaration) it.Current;
						if (isPlacedInType(self, derivedType))
						{
							refers++;
							break;
						}
					}
				}
			}
			
			return members > 0?100.0 * refers / members:0.0;
		}

        private static bool isPlacedInType(AptObject obj, AptClass type)
        {
            // Walks the enclosing classes, so a reference from a nested class of the derived type
            // also counts.
            for (AptClass objectClass = obj.DeclaringClass; objectClass != null; objectClass = objectClass.DeclaringClass)
            {
                if (objectClass == type)
                {
                    return true;
                }
            }
            return false;
        }
	}
}
