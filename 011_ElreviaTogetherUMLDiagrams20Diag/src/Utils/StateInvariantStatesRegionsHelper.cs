/*
 * Converts between comma-separated qualified names, written with "::", and state or region
 * entities looked up by dot-separated qualified name. Each of the two parse overloads has a
 * matching overload that builds the property string. In the ref-based pair, unresolved names are
 * carried along and written back in single quotes, so text that cannot be resolved is not lost.
 */
using System;
using System.Collections;

using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Utils
{
	internal class StateInvariantStatesRegionsHelper
	{
		/// <summary>
		/// This method is used for Interaction_CollaborationDiagramDrawingProvider's method saveSelectedDrawings.
		/// </summary>
		internal static IList ParseStatesRegions(Entity stateInvariant, String statesRegionsQNames, bool saveAbracadabra)
		{ 
			IList statesRegions = new ArrayList();

			if(statesRegionsQNames != null && statesRegionsQNames.Trim().Length > 0)
			{
				String[] regions = statesRegionsQNames.Split(new char[]{','});
				
				String q_name;
				Entity region;
        
				foreach(String sregion in regions)
				{   
					q_name = sregion.Trim();
					// Before lookup, "Pkg::Machine::Idle" becomes "Pkg.Machine.Idle".
					q_name = q_name.Replace("::", ".");

					region = InternalAPI.Util.ProjectUtils.FindEntityByQName(q_name,
						stateInvariant);

					if(region != null)
					{
						// If saveAbracadabra is false, names that cannot be resolved are dropped
						// without notice.
						statesRegions.Add(region);
					}
					else if(saveAbracadabra)
					{
						// If saveAbracadabra is true, one name that cannot be resolved discards
						// every result, and an empty list is returned.
						return new ArrayList();						
					}
				}
			}

			return statesRegions;
		}

		/// <summary>
		/// This method is used when state invariant diagram has new states/regions associated and has to save them.
		/// </summary>
		internal static String GetStatesRegionsPropertyString(IList statesRegions)
		{
			// Returns null for an empty list; otherwise qualified names are joined with ", ".
			String result = null;

			IEnumerator iter = statesRegions.GetEnumerator();

			if(iter.MoveNext())
			{
				System.Text.StringBuilder builder = new System.Text.StringBuilder();

				do
				{
					Entity region = ModelSearchHelper.GetEntity(iter.Current as Element);
						
					String region_qname = region.getPropertyValue("$qualified_name");
					region_qname = region_qname.Replace(".", "::");

					builder.Append(region_qname);

				}while(iter.MoveNext() && builder.Append(", ") != null);

				result = builder.ToString();
			}

			return result;
		}

		internal static IList ParseStatesRegions(Entity stateInvariant, String statesRegionsQNames,
																	ref String unresolvedNames)
		{
			System.Text.StringBuilder unresolvedText = new System.Text.StringBuilder();
			IList statesRegions = new ArrayList();

			if(statesRegionsQNames != null)
			{
				// Trimming spaces and apostrophes strips the quotes added by the two-argument
				// GetStatesRegionsPropertyString, so its output can be parsed again.
				statesRegionsQNames = statesRegionsQNames.Trim(new char[]{' ', '\''});
			}

			if(statesRegionsQNames != null && statesRegionsQNames.Length > 0)
			{
				String[] regions = statesRegionsQNames.Split(new char[]{','});
				
				String q_name;
				String name;
				Entity region;
        
				for(int i = 0; i < regions.Length; i++)
				{   
					q_name = regions[i].Trim(new char[]{' ', '\''});
					q_name = q_name.Replace("::", ".");

					region = InternalAPI.Util.ProjectUtils.FindEntityByQName(q_name,
						stateInvariant);

					if(region != null)
					{                       
						statesRegions.Add(region);
					}
					else
					{
						// Names that cannot be resolved are kept in their "::" form, joined with
						// ", ".
						name = regions[i].Trim(new char[]{' ', '\''});
						if(unresolvedText.Length != 0)
						{
							unresolvedText.Append(", ");
						}

						unresolvedText.Append(name);
					}
				}
			}
			unresolvedNames = unresolvedText.ToString();
			if(unresolvedNames.Length == 0)
			{
				// Null instead of an empty string means no names were left unresolved.
				unresolvedNames = null;
			}
            
			return statesRegions;
		}

		/// <summary>
		/// This method is used when state invariant diagram has new states/regions associated and has to save them.
		/// </summary>
		internal static String GetStatesRegionsPropertyString(IList statesRegions,
																	String unresolvedNames)
		{
			String result = null;

			IEnumerator iter = statesRegions.GetEnumerator();

			if(iter.MoveNext())
			{
				System.Text.StringBuilder builder = new System.Text.StringBuilder();

				do
				{
					Entity region = ModelSearchHelper.GetEntity(iter.Current as Element);
						
					String region_qname = region.getPropertyValue("$qualified_name");
					region_qname = region_qname.Replace(".", "::");

					builder.Append(region_qname);

				}while(iter.MoveNext() && builder.Append(", ") != null);

				result = builder.ToString();
			}

			// Unresolved names follow the resolved ones in single quotes: "A::B" plus "Q, R" gives
			// "A::B, 'Q, R'". With no resolved names the result is "'Q, R'".
			if(unresolvedNames != null && unresolvedNames.Trim().Length > 0)
			{
				System.Text.StringBuilder builder = new System.Text.StringBuilder(result);
				if(result != null)
				{
					builder.Append(", ");
				}

				builder.Append('\'').Append(unresolvedNames ).Append('\'');
				result = builder.ToString();
			}
		
			return result;
		}
	}
}
