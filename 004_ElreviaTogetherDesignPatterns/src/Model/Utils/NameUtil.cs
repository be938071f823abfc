/*
 * Validates values entered for pattern template fields and resolves qualified class names,
 * including generic ones, to classes in the SCI project. CheckTemplateType chooses a check from
 * the template string. It calls CheckFullName for class names, SciNames checks for fields, types
 * and parameters, and Signature parsing for methods. Multi-value input is split, trimmed and
 * required to be unique. Class lookups pass through DeinstantiateQualifiedName, which turns
 * generic names into the arity form "Name<n>".
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using Elrevia.SCI;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.DesignPatterns.Res;

namespace Elrevia.Together.DesignPatterns.Model.Utils {
    
	public static class NameUtil
	{
		public static bool CheckFullName(Entity entity, String name)
		{
			if (entity == null)
				throw new ArgumentNullException("entity");
			if (String.IsNullOrEmpty("name"))
				throw new ApplicationException(Stringtable.FullNameIsEmpty);

			// A name already in arity form, such as "List<1>", is rejected before any lookup.
			if (new Regex(@"\<\d+\>").IsMatch(name))
				return false;

			// An existing class is accepted first. CheckExistingName turns lookup errors into
			// false, so such input still reaches SciNames.CheckClassName.
			if (CheckExistingName(entity, name))
				return true;

			if (SciNames.CheckClassName(entity, name) != null)
				return true;

			return false;
		}

		public static bool CheckTemplateType(Entity entity, String name,
		                                     String template) {
			if (entity == null)
				throw new ArgumentNullException("entity");
			if (name == null)
				throw new ArgumentNullException("name");
            if (String.IsNullOrEmpty("template"))
                throw new ArgumentNullException("template");

            // Plain classifier templates need a non-empty name that passes CheckFullName.
            if (
                "ClassifierName".Equals(template) ||
                "ClassName".Equals(template) ||
                "InterfaceName".Equals(template)
            ) {
                if ((name == null) || (name.Length == 0)) {
                    return false;
                }
                return CheckFullName(entity, name);
            } 
            else if (
                template.StartsWith("{ClassifierName}") ||
                template.StartsWith("{ClassName}") ||
                template.StartsWith("{InterfaceName}")
            ) {
				// The suffix sets the count. "}01" means optional and single, "}1n" means one or
				// more, and "}0n" means zero or more, with items separated by ';'. Example:
				// "{ClassName}1n" with "A; B; A" trims to A, B, A, checks each one, and then
				// AreUnique returns false.
				if (template.EndsWith("}01")) {
					if ((name == null) || (name.Length == 0)) {
						return true;
					}
					return CheckFullName(entity, name);
				} else if (template.EndsWith("}1n")) {
					if ((name == null) || (name.Length == 0)) {
						return false;
					}
					String[] names = name.Split(new char[] {';'});
					TrimSpace(names);
					for (int i = 0; i < names.Length; i++) {
						if (!CheckFullName(entity, names[i])) {
							return false;
						}
					}
					return AreUnique(names);

				} else if (template.EndsWith("}0n")) {
					if ((name == null) || (name.Length == 0)) {
						return true;
					}
					String[] names = name.Split(new char[] {';'});
					TrimSpace(names);
					for (int i = 0; i < names.Length; i++) {
						if (!CheckFullName(entity, names[i])) {
							return false;
						}
					}
					return AreUnique(names);
				}
			} else if ("Type".Equals(template)) {
				// An empty type is accepted, and any other type must pass SciNames.CheckFieldType.
				return ((String.IsNullOrEmpty(name)) || (SciNames.CheckFieldType(entity, name) != null));
			} else if ("Name".Equals(template)) {
				if ((name == null) || (name.Length == 0)) {
					return false;
				}
				return (SciNames.CheckFieldName(entity, name) != null);
			} else if (template.StartsWith("Enumeration{") && template.EndsWith("}")) {
				if (name == null) {
					return false;
				}
				String strVariants = template.Substring("Enumeration{".Length);
				strVariants = strVariants.Substring(0, strVariants.Length - 1);
				String[] variants = strVariants.Split(new char[] {';', ','});
				TrimSpace(variants);
				for (int i = 0; i < variants.Length; i++) {
					if (variants[i].Equals(name)) {
						return true;
					}
				}
				return false;
			}
			else if (template.StartsWith("{Name}")) {
				if (template.EndsWith("}01")) {
					if ((name == null) || (name.Length == 0)) {
						return true;
					}
					return (SciNames.CheckFieldName(entity, name) != null);
				} else if (template.EndsWith("}0n")) {

					if ((name == null) || (name.Length == 0)) {
						return true;
					}
					// Field-name lists accept both ',' and ';' as separators, while class and
					// signature lists split only on ';'.
					String[] names = name.Split(new char[] {',', ';'});
					TrimSpace(names);
					foreach (String n in names)
					{
						if (SciNames.CheckFieldName(entity, n) == null)
							return false;
					}
					return AreUnique(names);
				} else if (template.EndsWith("1n")) {
					if ((name == null) || (name.Length == 0)) {
						return false;
					}
					String[] names = name.Split(new char[] {',', ';'});
					TrimSpace(names);
					foreach (String n in names) {
						if (SciNames.CheckFieldName(entity, n) == null)
							return false;
					}
					return AreUnique(names);
				}
			} else if ("Parameters".Equals(template)) {
				if ((name == null) || (name.Length == 0)) {
					return true;
				}

				// For the "design" language, each comma-separated parameter must be non-empty and
				// contain a space or a colon, as in "int x" or "x: int". A list that passes falls
				// through to the final return true.
				if ("design".Equals(entity.getPropertyValue("$language"))) {
					String[] pars = name.Split(new char[] {','});
					TrimSpace(pars);
					for (int i = 0; i < pars.Length; i++) {
						String par = pars[i];
						if (par.Length == 0) {
							return false;
						}
						if ((par.IndexOf(' ') < 0) && (par.IndexOf(":") < 0)) {
							return false;
						}
					}
				} else {
                    return SciNames.CheckParametersList(entity, name) != null;
				}
			} else if ("MethodSignature".Equals(template)) {
				return (!(new Signature(entity, name).IsError));
			} else if (template.StartsWith("{MethodSignature}")) {
				if (template.EndsWith("}01")) {
					if ((name == null) || (name.Length == 0)) {
						return true;
					}
					return (!(new Signature(entity, name).IsError));
				} else if (template.EndsWith("}0n")) {
					if ((name == null) || (name.Length == 0)) {
						return true;
					}
					String[] sigs = name.Split(new char[] {';'});
					TrimSpace(sigs);
					// Uniqueness is judged on each parsed signature's ToString form, not on the
					// raw text.
					String[] normSigs = new String[sigs.Length];
					for (int i = 0; i < sigs.Length; i++) {
						Signature sig = new Signature(entity, sigs[i]);
						if (sig.IsError) {
							return false;
						}
						normSigs[i] = sig.ToString();
					}
					return AreUnique(normSigs);
				} else if (template.EndsWith("1n")) {
					if ((name == null) || (name.Length == 0)) {
						return false;
					}
					String[] sigs = name.Split(new char[] {';'});
					TrimSpace(sigs);
					String[] normSigs = new String[sigs.Length];
					for (int i = 0; i < sigs.Length; i++) {
						Signature sig = new Signature(entity, sigs[i]);
						if (sig.IsError) {
							return false;
						}
						normSigs[i] = sig.ToString();
					}
					return AreUnique(normSigs);
				}
			}
			// Templates that no branch recognizes, and recognized prefixes with an unknown suffix,
			// accept any value.
			return true;
		}

		/// <summary>
		/// Given a qualified name of a class, checks, if a class with that name already exists in the model.
		/// </summary>
		/// <param name="entity">Entity in the model used to access underlyding SCI project.</param>
		/// <param name="sName">Qualified name of the class.</param>
		public static bool CheckExistingName(Entity entity, string sName) {
			// All exceptions are caught here, including those for empty names and malformed
			// generics from the lookup. They are traced and turned into false.
			try {
				return TryFindDeinstantiatedClass(entity, sName) != null;
			} catch (Exception e) {
				System.Diagnostics.Trace.WriteLine(string.Format("“{0}” does not qualify as a full-name of an existing class. {1}", sName, e.Message));
				return false;
			}
		}

		/// <summary>
		/// Given a qualified name of a class, returns class, if a class with that name already exists in the model.
		/// </summary>
		/// <param name="entity">Entity in the model used to access underlying SCI project.</param>
		/// <param name="sName">Qualified name of the class.</param>
		/// <exception cref="ApplicationException">Throws, if the class with given name does not exist in the model.</exception>
		public static SciClass FindDeinstantiatedClass(Entity entity, string sName) {
			// Unlike TryFindDeinstantiatedClass, this throws instead of returning null when no
			// class matches.
			SciClass sciClass = TryFindDeinstantiatedClass(entity, sName);
			if (sciClass == null)
				throw new ApplicationException("The specified class could not be found.");
			return sciClass;
		}

		/// <summary>
		/// Given a qualified name of a class, returns class, if a class with that name already exists in the model.
		/// </summary>
		/// <param name="entity">Entity in the model used to access underlying SCI project.</param>
		/// <param name="sName">Qualified name of the class.</param>
		public static SciClass TryFindDeinstantiatedClass(Entity entity, string sName) {
			if (entity == null) 
				throw new ArgumentNullException("entity");
			if (string.IsNullOrEmpty(sName)) 
				throw new ArgumentNullException("sName");
			
			SciProject sciProject = SciNames.GetSciProject(entity);
			// The project is searched by the deinstantiated name, so "List<String>" is looked up
			// as "List<1>".
			sName = DeinstantiateQualifiedName(sName);
			return sciProject.FindKnownClass(sName);
		}

		/// <summary>
		/// Can replace instantiated class name with deinstantiated one. But cannot recognize type names in C#.
		/// </summary>
		public static string DeinstantiateQualifiedName(string sName) {
			// Only names containing '<' or '`' are rewritten, and all others are returned
			// unchanged.
			if (sName.IndexOf('<') >= 0 || sName.IndexOf('`') >= 0) {
				// Backtick arity is turned into angle form first, so "Dictionary`2" becomes
				// "Dictionary<2>".
				sName = Regex.Replace(sName, @"`(?<Count>\d+)", "<${Count}>");
				bool bDeinstantiated = Regex.IsMatch(sName, @"\<\d+\>");
				bool bInstantiated = Regex.IsMatch(sName, @"\<\D[^,]*(,\D[^,]*)*\>");
				// A name that mixes the arity and instantiated forms is rejected.
				if (bDeinstantiated)
					if (bInstantiated)
						throw new ArgumentException("The specified qualified name is neither a non-instantiated nor an instantiated generic class.", "sName");
				if (bInstantiated) {
					StringBuilder sb = new StringBuilder();
					int iOpenCount = 0;
					int iStart = 0;
					int iCommaCount = 0;
					// Example: "Map<String, List<Integer>>". At the first '<' the code appends
					// "Map". The comma at depth 1 is counted, while the nested '<' and '>' only
					// change depth. The closing '>' at depth 0 appends "<2>", giving "Map<2>".
					for (int i = 0; i < sName.Length; i++)
						switch (sName[i]) {
							case '=':
								break;
							case '<':
								if (iOpenCount == 0) {
									sb.Append(sName.Substring(iStart, i - iStart));
									iStart = i;
									iCommaCount = 0;
								}
								iOpenCount++;
								break;
							case ',':
								if (iOpenCount == 1)
									iCommaCount++;
								break;
							case '>':
								iOpenCount--;
								if (iOpenCount < 0)
									throw new ArgumentException("There is an unmatched closing angle bracked in the string.", "sName");
								if (iOpenCount == 0) {
									sb.AppendFormat("<{0}>", iCommaCount + 1);
									iStart = i + 1;
								}
								break;
						}
					// Unclosed brackets are rejected.
					if (iOpenCount != 0)
						throw new ArgumentException("There is an unmatched opening angle bracked in the string.", "sName");
					// Text after the last closing bracket is kept, so "A<B>.Inner" becomes
					// "A<1>.Inner".
					sb.Append(sName.Substring(iStart));
					sName = sb.ToString();
				}
			}
			return sName;
		}

        /// <summary>
        /// The array is trimmed in place, and callers then use the trimmed items.
        /// </summary>
        private static void TrimSpace(String[] arr){
        	for (int i = 0; i < arr.Length; i++) {
				arr[i] = (arr[i]).Trim();
			}
        }
		
		/// <summary>
		/// Compares every pair with case-sensitive Equals. Empty or single-item arrays count as
		/// unique.
		/// </summary>
		private static bool AreUnique(String[] arr){
			for (int i = 0; i < arr.Length; i++) {
				for (int j = i + 1; j < arr.Length; j++) {
					if (arr[i].Equals(arr[j])) {
						return false;
					}
				}
			}
			return true;
		}

	}
}
