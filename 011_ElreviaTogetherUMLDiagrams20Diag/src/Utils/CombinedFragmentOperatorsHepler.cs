/*
 * Translates combined-fragment operators between localized display names and lowercase persistent
 * names, using two parallel lists. The two lists are filled once, in the same order, so index i in
 * one always matches index i in the other. ParseOperatorsString turns space-separated editor text
 * into operator holder child entities on a combined fragment, replacing the old holders.
 * GetOperatorsString rebuilds that text from the holders. Only loop, consider and ignore keep
 * arguments; loop arguments are wrapped in parentheses, while consider and ignore arguments are
 * wrapped in braces.
 */
using System;
using System.Collections;

using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.Resources;
using Elrevia.Together.OpenAPI3.Model.Extension.Cache;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Utils
{
	internal class CombinedFragmentOperatorsHepler
	{
		/// <summary>
		/// Localized names, positionally paired with pers; adding an operator means adding it at
		/// the same index in both lists.
		/// </summary>
		private static IList res;
		private static IList pers;
		static CombinedFragmentOperatorsHepler()
		{
			// Resource strings are read once, when the type is first used.
			res = new ArrayList(12);
			IResProvider resProvider = ResourcesAccess.ResManager.CallerResourceProvider();

			res.Add(resProvider.GetString("Operator.Type.Seq"));
			res.Add(resProvider.GetString("Operator.Type.Alt"));
			res.Add(resProvider.GetString("Operator.Type.Opt"));
			res.Add(resProvider.GetString("Operator.Type.Break"));
			res.Add(resProvider.GetString("Operator.Type.Par"));
			res.Add(resProvider.GetString("Operator.Type.Strict"));
			res.Add(resProvider.GetString("Operator.Type.Loop"));
			res.Add(resProvider.GetString("Operator.Type.Neg"));
			res.Add(resProvider.GetString("Operator.Type.Assert"));
			res.Add(resProvider.GetString("Operator.Type.Ignore"));
			res.Add(resProvider.GetString("Operator.Type.Consider"));
			res.Add(resProvider.GetString("Operator.Type.Critical"));
			
			pers = new ArrayList(12);
			pers.Add("seq");
			pers.Add("alt");
			pers.Add("opt");
			pers.Add("break");
			pers.Add("par");
			pers.Add("strict");
			pers.Add("loop");
			pers.Add("neg");
			pers.Add("assert");
			pers.Add("ignore");
			pers.Add("consider");
			pers.Add("critical");
			
		}


		/// <summary>
		/// This methods is used for Interaction_SequenceDiagramDrawingProvider's method saveSelectedDrawings.
		/// </summary>
		internal static void ParseOperatorsString(String input, Entity combinedFragment)
		{
			// Blank or null text returns before anything is deleted, so existing operator holders
			// are kept.
			if(input == null || input.Trim().Length == 0)
			{
				return;
			}

			bool firstHolder = false;
			
			String[] operators = input.Split(new char[]{' '});

			for(int i = 0; i < operators.Length; i++)
			{
				// Tokens that are not localized operator names are skipped here; tokens after an
				// operator that takes no arguments are therefore dropped.
				if( GetLocalizedOperatorNames().Contains(operators[i]) )
				{
					String pers_op_name = GetPersistentOperatorName(operators[i]);
					
					Entity template = combinedFragment.getModel().createEntityTemplate();
					Hashtable props = new Hashtable();
					props["operator"] = pers_op_name;
					if(ArgumentsAllowed(pers_op_name))
					{
						// Collects every following token up to the next operator name. With tokens
						// L, (1,5), A, where L and A are the localized loop and alt names, args
						// becomes "(1,5) ", is trimmed to "1,5", and i is set so the outer loop
						// resumes at A.
						int j = i + 1;
						System.Text.StringBuilder args = new System.Text.StringBuilder();

						while(j < operators.Length && 
							!GetLocalizedOperatorNames().Contains(operators[j]) )
						{
							args.Append(operators[j]).Append(' ');
							j++;
						}
						
						if(args.Length > 0)
						{
							String parArgs = args.ToString().Trim();
							
							// Strips the brackets that GetOperatorsString adds: parentheses for
							// loop, braces for consider and ignore; TrimStart and TrimEnd remove
							// repeated bracket characters too.
							if("loop".Equals(pers_op_name))
							{
								parArgs = parArgs.TrimStart(new char[]{'('}).TrimEnd(new char[]{')'});
							}
							else
							{
								parArgs = parArgs.TrimStart(new char[]{'{'}).TrimEnd(new char[]{'}'});
							}

							props["arguments"] = parArgs;

						}
						
						i = j - 1;
					}

					template.setObjectPropertyValue("ElementProperties", props);	

					// Old holders are deleted only once, just before the first new holder, so text
					// with no recognized operator leaves them in place.
					if(!firstHolder)
					{                       
						//to remove any operator holders if any
						IList operatorHolders = ModelSearchHelper.FindChildEntitiesByMetaclass(combinedFragment,"SD20_Int_OperatorHolder",false);

						foreach(Entity oh in operatorHolders)
						{
							try
							{
								// A vetoed delete is ignored, and that holder stays next to the
								// new ones.
								oh.delete();
							}
							catch(VetoException){}
						}                        
						firstHolder = true;
					}

					try
					{
						// The template's ElementProperties table carries the operator and, if
						// present, the arguments for the new holder.
						combinedFragment.createChildEntity("SD20_Int_OperatorHolder",template);
					}
					catch(VetoException){}
				}                
			}
			
			//Clears cache so same cfrag instance can be used for editing after save operation.
			((PropertyCache)combinedFragment).ClearPropertyCache("_operators",true);
		}
		
		/// <summary>
		/// This methods is used for Interaction_SequenceDiagramDrawingProvider's method loadShapeText.
		/// </summary>
		internal static String GetOperatorsString(Entity combinedFragment)
		{
			// Each holder adds its name and a space, then optional bracketed arguments and a
			// space; a loop with arguments "1,5" gives "L (1,5) ", trailing space included.
			System.Text.StringBuilder builder = new System.Text.StringBuilder();
			
			IList operatorHolders = InteractionModelHelper.GetCombinedFragmentOperatorHolders(combinedFragment);
			
			foreach(Entity holder in operatorHolders)
			{
				String oName = InteractionModelHelper.GetOperatorHolderOperator(holder);
				String locOName = GetLocalizedOperatorName(oName);
                
				builder.Append(locOName);
				builder.Append(" ");
                
				String arguments = InteractionModelHelper.GetOperatorHolderArguments(holder);

				if(arguments != null && arguments.Trim().Length > 0)
				{
					char left = '(' ;
					char right = ')';

					// Braces are used for consider and ignore only; any other operator whose
					// holder has arguments gets parentheses.
					if("consider".Equals(oName) || "ignore".Equals(oName))
					{
						left = '{';
						right = '}';
					}
					
					builder.Append(left);
					builder.Append(arguments).Append(right).Append(' ');
				}
			}
			
			return builder.ToString();
		}


		/// <summary>
		/// Names missing from the table come back unchanged, so unknown operators still show their
		/// stored text.
		/// </summary>
		internal static String GetLocalizedOperatorName(String persName)
		{
			int index = pers.IndexOf(persName);
			if(index < 0)
			{
				return persName;
			}
			else
			{
				return res[index] as String;
			}
		}

		internal static String GetPersistentOperatorName(String resName)
		{
			int index = res.IndexOf(resName);
			if(index < 0)
			{
				return resName;
			}
			else
			{
				return pers[index] as String;
			}
		}

		/// <summary>
		/// Matches persistent names, so it must be called after GetPersistentOperatorName.
		/// </summary>
		internal static bool ArgumentsAllowed(String operatorName)
		{
			return "loop".Equals(operatorName) || "consider".Equals(operatorName) ||
				"ignore".Equals(operatorName);
		}

		/// <summary>
		/// Returns the shared static list itself, not a copy.
		/// </summary>
		internal static IList GetLocalizedOperatorNames()
		{
			return res;
		}

		internal static IList GetPersistentOperatorNames()
		{
			return pers;
		}
	}
}
