/*
 * Exposes the properties of a class model element by reading and writing the code class that
 * SciUtils.FindCodeElement finds for it. GetValue and Properties answer a few names directly from
 * that class: namespace, inheritance lists, using list, generic parameter and constraint text,
 * files and attribute sections. Every other name goes to the base performer, and Properties merges
 * the base enumeration with its own entries. A write is first checked by CanSetValue, which raises
 * a VetoException whenever the check fails, and then applied by SetValue, which returns a
 * PropertyAdapter holding the stored value, or null on failure. Other exceptions are logged and
 * become a null or false result.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using Elrevia.SCI;
using Elrevia.Together.ModelPerformers.Basics;
using Elrevia.Together.ModelPerformers.Properties.Adapters;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.InternalAPI.Diagnostics;
using Elrevia.Together.InternalAPI.Util.Persistence;
using Elrevia.Together.OpenAPI3.Model.Utils.Enums;
using Elrevia.Together.OpenAPI3.Model.Utils.Properties;
namespace Elrevia.Together.ModelPerformers.Properties {
	/// <summary>
	/// Class Property Performer implementation.
	/// </summary>
	public class ClassPropertyPerformer : ClassifierBasePropertyPerformer {
		#region static variables
		/// <summary>
		/// Fixed property names, filled once by the static constructor and shared by every
		/// instance; PropertyNames copies them into a new list on each call, so changing the result
		/// leaves this list unchanged.
		/// </summary>
		private static ArrayList ourPropertySet;
		
		/// <summary>
		/// Static constructor that initializes properties set.
		/// </summary>
		static ClassPropertyPerformer() {
			ourPropertySet = new ArrayList();
			ourPropertySet.Add("@docComment");
			ourPropertySet.Add("$name");
			ourPropertySet.Add("$file");
			ourPropertySet.Add("$Namespace");
			ourPropertySet.Add("$abstract");
			ourPropertySet.Add("$ExtendsText");
			ourPropertySet.Add("$ImplementsText");
			ourPropertySet.Add("@visibility");
			ourPropertySet.Add("$Sealed");
			ourPropertySet.Add("@stereotype");
			ourPropertySet.Add("Alias");
			ourPropertySet.Add("@Version");
			ourPropertySet.Add("@author");
			ourPropertySet.Add("@Since");
			ourPropertySet.Add("@persistent");
			ourPropertySet.Add("$Package");
			ourPropertySet.Add("@Static");
			ourPropertySet.Add("$Body");
			ourPropertySet.Add("$ReadOnly");
			ourPropertySet.Add("@New");
			ourPropertySet.Add("$language");
			ourPropertySet.Add("$usinglist");
			ourPropertySet.Add("$attributesectionText");
			ourPropertySet.Add("$generic_parameters_text");
			ourPropertySet.Add("$generic_constraints_text");
			ourPropertySet.Add("$generic_constraints");
		}
		#endregion
		
		#region Retrieval of values
		/// <summary>
		/// Returns null when the element has no code class, or when reading throws, since the
		/// exception is logged and retVal keeps its earlier value.
		/// </summary>
		protected override string GetValue(Element element, string propName) {
			string retVal = null;
			SciClass sciClass = SciUtils.FindCodeElement(element) as SciClass;
			if (sciClass == null)
				return retVal;
			try {
				switch (propName) {
					case "$Namespace" :
						retVal = sciClass.Namespace;
						break;
					case "$ExtendsText" :
						retVal = SciUtils.GetInheritanceList(sciClass.ExtendsList.Inheritences);
						break;
					case "$ImplementsText" :
						retVal = SciUtils.GetInheritanceList(sciClass.ImplementsList.Inheritences);
						break;
					case "$Package" :
						retVal = sciClass.ContainingNamespace.QualifiedName;
						break;
					case "$Extends":
						// Only the first entry of the extends list is read; the result is the ID
						// of that class's model node as a string, or null when the entry is not a
						// class or has no model node.
						IEnumerator enumItems = sciClass.ExtendsList.Inheritences.GetEnumerator();
						if (enumItems.MoveNext()) {
							SciInheritance inher = enumItems.Current as SciInheritance;
							SciClass result = inher.ReferencedElement as SciClass;
							if (result != null) {
								Element baseNode = Elrevia.Together.OpenAPI3.SCI.SciHelperAccess.SciHelper.FindModelNode(result);
								if (baseNode != null) {
									retVal = baseNode.getUniqueName().getID().ToString();
								}
							}
						}
						break;
					case "$Implements":
						// Same lookup as "$Extends", but on the first entry of the implements
						// list.
						IEnumerator enumItem = sciClass.ImplementsList.Inheritences.GetEnumerator();
						if (enumItem.MoveNext()) {
							SciInheritance inher = enumItem.Current as SciInheritance;
							SciClass result = inher.ReferencedElement as SciClass;
							if (result != null) {
								Element baseNode = Elrevia.Together.OpenAPI3.SCI.SciHelperAccess.SciHelper.FindModelNode(result);
								if (baseNode != null) {
									retVal = baseNode.getUniqueName().getID().ToString();
								}
							}
						}
						break;
					case "$usinglist" :
						retVal = SciUtils.GetUsingText(sciClass);
						break;
					case "$generic_parameters_text" :
						// The cast requires a template; for any other class the exception is
						// logged and null is returned.
						retVal = retrieveTemplateParametersText((SciTemplate)sciClass);
						break;
					case "$generic_constraints_text" :
						retVal = retrieveTemplateConstraintsText((SciTemplate)sciClass);
						break;
					default :
						retVal = base.GetValue(element, propName);
						break;
				}
			} catch (Exception e) {
                GlobalLog.Instance.TraceException("ModelPerformers", this, e);
			}
			return retVal;
		}
		#endregion
		
		#region Setting values
		/// <summary>
		/// Never returns false: a failed check always ends in a VetoException from GetErrorMessage,
		/// so callers get either true or the exception.
		/// </summary>
		protected override bool CanSetValue(Element element, string propName, string propValue, Element template) {
			bool retVal = false;
			
			SciClass sciClass = SciUtils.FindCodeElement(element,template) as SciClass;
			if (sciClass == null)
				return false;
			try {
				switch (propName) {
					case "$ExtendsText" :
						retVal = CanSetExtendsList(sciClass, propValue);
						break;
					case "$ImplementsText" :
						retVal = CanSetImplementsList(sciClass, propValue);
						break;
					case "$usinglist" :
						// Any using-list text passes this check; SetValue reports failure through
						// the result of AddUsing instead.
						retVal = true;
						break;
					case "$generic_parameters_text" :
						retVal = ((SciTemplate)sciClass).TemplateParameterList.CanSetText(propValue);
						break;
					case "$generic_constraints_text" :
						// An empty string is checked as null, matching SetValue, which stores
						// empty constraint text as null.
						string generic_constraints_text = (propValue == System.String.Empty) ? null : propValue;
						retVal = ((SciTemplate)sciClass).Constraints.CanSetText(generic_constraints_text);
						break;
					default :
						retVal = base.CanSetValue(element, propName, propValue, template);
						break;
				}
			} catch (VetoException ve) {
				throw ve;
			}catch (Exception e) {
				// Any other exception counts as a refusal and therefore ends in the veto below.
				retVal = false;
				GlobalLog.Instance.TraceException("ModelPerformers", this, e, "Exception in ClassPropertyPerformer.CanSetValue(), false result assumed");
			}
			
			if(!retVal){
				throw new VetoException(GetErrorMessage(element, propName, propValue));
			}
			
			return retVal;
		}
		
		/// <summary>
		/// The value is trimmed before use, so " A, B " is handled as "A, B". Returns null when the
		/// element has no entity or no code class, or when the write fails or throws anything other
		/// than a VetoException.
		/// </summary>
		protected override Elrevia.Together.OpenAPI3.Model.Elements.Property SetValue(Element element, string propName, string propValue, Element template) {
			bool bResult = false;
			
			string actualRequestValue = propValue == null ? null : propValue.Trim();

			// The inheritance setters work on the model entity and the other cases work on the
			// code class, so both must be found before the switch.
			Entity ent = ModelSearchHelper.GetEntity(element);
			if (ent == null)
				return null;
			
			SciClass sciClass = SciUtils.FindCodeElement(element, template) as SciClass;
			if (sciClass == null)
				return null;
			try {

				switch (propName) {
					case "$ExtendsText" :
						bResult = SetExtendsList(ent, actualRequestValue);
						break;
					case "$ImplementsText" :
						bResult = SetImplementsList(ent, actualRequestValue);
						break;
					case "$usinglist" :
						bResult = SciUtils.AddUsing(sciClass, actualRequestValue);
						break;
					case "$generic_parameters_text" :
						((SciTemplate)sciClass).TemplateParameterList.Text = actualRequestValue;
						bResult = true;
						break;
					case "$generic_constraints_text" :
						// Empty text is stored as null, and the returned adapter then also carries
						// null.
						string generic_constraints_text = (actualRequestValue == System.String.Empty) ? null : actualRequestValue;
						actualRequestValue = generic_constraints_text;
						((SciTemplate)sciClass).Constraints.Text = actualRequestValue;
						bResult = true;
						break;
					default :
						Elrevia.Together.OpenAPI3.Model.Elements.Property retval = base.SetValue(element, propName, actualRequestValue, template);
						if (retval != null) {
							// The adapter reports the value that the base performer returned,
							// which can differ from the requested one.
							actualRequestValue = retval.getValue();
							bResult = true;
						} else {
							bResult = false;
						}
						break;
				}
			} catch (VetoException ve) {
				throw ve;
			}catch (Exception e) {
				GlobalLog.Instance.TraceException("ModelPerformers", this, e ,"Exception in ClassPropertyPerformer.SetValue(), false/null result assumed");
				bResult = false;
			}
			
			if(!bResult){
				return null;
			}
			
			// The adapter carries the trimmed, or base-returned, value rather than the raw input.
			return new PropertyAdapter(propName,actualRequestValue,element);
		}
		#endregion
		
		#region Property Names
		/// <summary>
		/// Returns the fixed names followed by this element's tag property names; duplicates
		/// between the two are not removed.
		/// </summary>
		protected override ICollection PropertyNames(Element element) {
			ArrayList resultSet = new ArrayList();
			
			resultSet.AddRange(ourPropertySet);
			resultSet.AddRange(getTagPropertyNames(element));

			return resultSet;
		}
		#endregion
		
		#region Properties enumeration
		/// <summary>
		/// A null propName selects every branch, and a specific name selects only its own branch.
		/// Each branch appends adapters to buffer. If a branch throws, the exception is logged and
		/// the entries already buffered are still merged after the base entries.
		/// </summary>
		protected override PropertyEnumeration Properties(Element element, string propName) {
			PropertyEnumeration baseEnumeration = base.Properties(element, propName);
			ArrayList buffer = new ArrayList();
			SciClass sciClass = SciUtils.FindCodeElement(element) as SciClass;
			try {
				if ((propName == null) || (propName == "$Extends")) {
					IEnumerator enumItems = sciClass.ExtendsList.Inheritences.GetEnumerator();
					while (enumItems.MoveNext()) {
						// Each base class becomes its own "$Extends" entry, built by
						// wrapInheritance.
						buffer.Add(wrapInheritance("$Extends", enumItems.Current as SciInheritance));
					}
				}
				if ((propName == null) || (propName == "$Implements")) {
					// The implements list is checked for null before its entries are read.
					SciInheritanceList implItems = sciClass.ImplementsList;
					if (implItems != null) {
						IEnumerator enumItems = implItems.Inheritences.GetEnumerator();
						while (enumItems.MoveNext()) {
							buffer.Add(wrapInheritance("$Implements", enumItems.Current as SciInheritance));
						}
					}
				}
				// Generic parameters are listed only when the class is a template.
				if (((propName == null) || (propName == "$generic_parameters")) && sciClass is SciTemplate){
					retrieveGenericParameters((SciTemplate)sciClass, buffer);
				}
				if ((propName == null) || (propName == "$file")){
					retrieveFiles(sciClass, buffer);
				}
				if ((propName == null) || (propName == "$attributesection")){
					// Each attribute string becomes a separate "$attributesection" entry.
					StringCollection attrCollection = SciUtils.GetAllAttributesForClass(sciClass);
					if(attrCollection != null){
						foreach(object attrObj in attrCollection){
							buffer.Add(new PropertyAdapter("$attributesection",(string) attrObj,element));
						}
					}
				}
			} 
			catch (Exception e) {
				GlobalLog.Instance.TraceException("ModelPerformers", this, e);
			}
			return PropertyEnumerationMerger.createMerged(new PropertyEnumeration[] {
				baseEnumeration, EnumerationConverter.CreatePropertyEnumeration(buffer)
			});
		}

		#endregion

		#region Miscellaneous Implementation Methods
		private bool SetImplementsList(Entity clazz, string sFqns) {
			if (clazz == null) {
				return false;
			}
			bool bResult = true;
			// Null or blank text gives a null array rather than an array with one empty name.
			string[] splitArr = (sFqns != null && sFqns.Trim().Length > 0) ? UniqueNameUtil.splitExtendsList(sFqns) : null;
			bResult = SciUtils.SetInheritanceList(clazz, splitArr, "Implementation Link");
			return bResult;
		}
		private bool SetExtendsList(Entity clazz, string sFqns) {
			bool bResult = true;
			if (clazz == null) {
				return false;
			}
			string[] splitArr = (sFqns != null && sFqns.Trim().Length > 0) ? UniqueNameUtil.splitExtendsList(sFqns) : null;
			// More than one base is refused unless the entity's $language is "cpp"; for example,
			// "A, B" on a "csharp" class returns false before the model is touched.
			if (splitArr != null && splitArr.Length > 1){
				if(!"cpp".Equals(((PropertyMap)clazz).getPropertyValue("$language"))){
					return false;
				}
			}
			bResult = SciUtils.SetInheritanceList(clazz, splitArr, "Generalization Link");

			return bResult;
		}
		/// <summary>
		/// Blank input is accepted. Otherwise the specialization arguments are removed with
		/// getNonspecializedQualifiedName and the rest is split on commas, and each name must
		/// resolve to a class that is not final and that CanExtendClass accepts.
		/// </summary>
		private bool CanSetExtendsList(SciClass sciClass, string inputFqns) {
			
			bool canSet = true;
			// Only C++ allows multiple base classes; for other languages, a comma list with more
			// than one name fails the check below.
			bool multiple = sciClass.Language.Equals("cpp");
			
			if (inputFqns == null || inputFqns.Trim().Length == 0) {
				canSet = true;
			} else {
				
				string args;
				string result = UniqueNameUtil.getNonspecializedQualifiedName(inputFqns, out args);
				
				string[] split = result.Split(new char[] {','});
				
				// Outside C++, this runs only for a single name, and the break at the end stops
				// the loop after that one check.
				if ((multiple || split.Length <= 1)){
					foreach (string part in split) {
						SciClass parentCandidate = null;
						// A typedef is tried first and stands for the class that its original type
						// refers to; otherwise the name is looked up as a class.
						SciTypeDef parentTypedef = SciUtils.FindTypedef(part.Trim(), sciClass);
						if (parentTypedef != null) {
							parentCandidate = ((SciReference)parentTypedef.OriginalType).ReferencedElement as SciClass;
						} else {
							parentCandidate = SciUtils.FindSciClass(part.Trim(), sciClass);
						}
						if (parentCandidate == null || parentCandidate.SciProperties[SciProperty.Final]) {
							canSet = false;
							break;
						}
						if (! SciUtils.CanExtendClass(sciClass, parentCandidate)) {
							canSet = false;
							break;
						}
						if (!multiple) {
							break;
						}
					}
				} else {
					canSet = false;
				}
			}
			
			return canSet;
		}
		/// <summary>
		/// Blank input is accepted. Otherwise each comma-separated name must resolve through
		/// FindSciClass and pass CanImplementsInterface, with no limit on the count and no typedef
		/// lookup. The first failing name stops the loop and gives false.
		/// </summary>
		private bool CanSetImplementsList(SciClass sciClass, string inputFqns) {
			
			bool bResult = false;
			if (inputFqns == null || inputFqns.Trim().Length == 0) {
				bResult = true;
			} else {
				string args;
				string result = UniqueNameUtil.getNonspecializedQualifiedName(inputFqns, out args);
				string[] split = result.Split(new char[] {','});
				bResult = true;
				for (int i = 0; i < split.Length; i++) {
					string nextName = split[i].Trim();
					SciClass parentCandidate = SciUtils.FindSciClass(nextName, sciClass);
					if (parentCandidate == null) {
						bResult = false;
						break;
					}
					bResult = SciUtils.CanImplementsInterface(sciClass, parentCandidate);
					if (!bResult) {
						break;
					}
				}
			}
			return bResult;
		}
		#endregion
	}
}
