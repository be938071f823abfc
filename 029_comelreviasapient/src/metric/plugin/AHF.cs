/*
 * Computes a project-wide attribute hiding ratio. measure clears four counters, then for each
 * package counts its classes (nested ones included) and walks them, nested classes first, passing
 * each member from getMembers to measureMember. That method counts members and hidden members, and
 * subtracts into delta how many classes can see each hidden member. The final ratio combines these
 * totals with the overall class count.
 */
using System;
using com.elrevia.sapient.apt;
using com.elrevia.sapient.core.metric;

namespace com.elrevia.sapient.metric.plugin
{
	
	/// <summary> 
	/// <para>Attribute hiding factor. Computes the ratio of the actual sum of the invisibiities of attributes in the project to the maximum sum of the visibilities.</para>
	/// <para>Valued on models.</para>
	/// </summary>
	public class AHF : ProjectMetric
	{
		
		private int invisibilities;
		private int delta;
		private int numClasses;
		private int numMembers;
		
		public override void  measure(AptModel model, IMetricResult result)
		{
			// The counters are instance state, so they are cleared here to keep one model's totals
			// out of the next.
			invisibilities = delta = numClasses = numMembers = 0;
			
			foreach (AptPackage pkg in model.Packages)
				measurePackage(pkg);
			
			// Each hidden member in effect scores numClasses minus its visibility count: with 5
			// classes, an internal member seen by 3 package types plus one scores 5 - 4 = 1.
			result.setValue(invisibilities * numClasses + delta, numMembers * (numClasses - 1));
		}
		
		private void  measurePackage(AptPackage pkg)
		{
			AptClass[] types = pkg.Classes;
			
			int numTypes = getNumTypes(types);
			
			measureTypes(numTypes, types);
		}
		
		private int getNumTypes(AptClass[] types)
		{
			int count = types.Length;
			
			for (int i = 0; i < types.Length; ++i)
				count += getNumTypes(types[i].InnerClasses);
				
			return count;
		}
		
		private void  measureTypes(int packageTypes, AptClass[] types)
		{
			for (int i = 0; i < types.Length; ++i)
			{
				measureTypes(packageTypes, types[i].InnerClasses);
				numClasses++;
				
				AptDeclaration[] members = getMembers(types[i]);
				
				for (int j = 0; j < members.Length; ++j)
					measureMember(packageTypes, types[i], members[j]);
			}
		}
		
		private void  measureMember(int packageTypes, AptClass type, AptDeclaration member)
		{
			numMembers++;
			
			if (member.Public && type.Public)
				return ;
			invisibilities++;
			
			// Internal on either side limits visibility to the package's types (nested ones
			// included) plus one.
			if (member.Public && type.Internal || member.Internal && type.Public || member.Internal && type.Internal)
			{
				delta -= (packageTypes + 1);
			}
			else
			{
				if (member.Protected)
				{
					delta -= (packageTypes + 1);
					delta -= countDerived(type.getPackage(), type.Descendants);
					
					AptClass[] friends = type.getFriends();
					if (friends != null && friends.Length > 0)
					{
						for (int i = 0; i < friends.Length; ++i)
						{
							if (!friends[i].isDerivedFrom(type))
								delta--;
						}
					}
				}
				else
				{
					// A private member is seen by its class, that class's direct inner classes and
					// its friends.
					delta -= (type.InnerClasses.Length + 1);
					
					AptClass[] friends = type.getFriends();
					if (friends != null && friends.Length > 0)
						delta -= friends.Length;
				}
			}
		}
		
		private int countDerived(AptPackage pkg, AptClass[] types)
		{
			int count = 0;
			
			for (int i = 0; i < types.Length; ++i)
			{
				if (types[i].getPackage() != pkg)
					count++;
				count += countDerived(pkg, types[i].Descendants);
			}
			
			return count;
		}
		
		protected internal virtual AptDeclaration[] getMembers(AptClass type)
		{
			return type.Fields;
		}
	}
}
