/*
 * Property performers that map model element properties onto source code elements or onto the
 * design model. InterfacePropertyPerformer reads and writes interface data: namespace, inheritance
 * list, and generic parameters and constraints. It delegates every other property to its base, and
 * CanSetValue turns any refusal into a VetoException. IsSourcePropertyPerformer exposes a
 * read-only $isSourceCode flag. MultiTagPropertyPerformer exposes doc-comment tags of the code
 * element as properties. NamespaceDesignPropertyPerformer stores namespace properties on the
 * matching design-model package rather than in code.
 */
using System;
using System.Collections;
using Elrevia.Together.InternalAPI.Diagnostics;
using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.ModelBasics;
using Elrevia.Together.ModelBasics.BasicPerformers;
using Elrevia.Together.ModelPerformers.Basics;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.Model.Utils.Enums;
using Elrevia.Together.OpenAPI3.SCI;
using Elrevia.Together.OpenAPI3.Model.Utils.Properties;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.ModelBasics.DesignPerformers;
using Elrevia.SCI;

namespace Elrevia.Together.ModelPerformers.Properties {

	/// <remarks>
	///		Title: InterfacePropertyPerformer<br>
	/// </remarks>
	public class InterfacePropertyPerformer : ClassifierBasePropertyPerformer {

		/// <summary>
		/// All the properties 
		/// </summary>
		private static IList ourPropertyNames;

		/// <summary>
		/// Fixed list of property names, filled once per type. PropertyNames copies it and appends
		/// the element's tag names.
		/// </summary>
		static InterfacePropertyPerformer() {
			ourPropertyNames = new ArrayList();
			ourPropertyNames.Add("$name");			
			ourPropertyNames.Add("@docComment");
			ourPropertyNames.Add("$file");

			ourPropertyNames.Add("$Namespace");
			ourPropertyNames.Add("$ExtendsText");
			ourPropertyNames.Add("@visibility");

			ourPropertyNames.Add("@stereotype");
			ourPropertyNames.Add("Alias");
			ourPropertyNames.Add("@author");

			ourPropertyNames.Add("@Version");
			ourPropertyNames.Add("@Since");
			ourPropertyNames.Add("@persistent");

			ourPropertyNames.Add("$Package");
			ourPropertyNames.Add("$Body");
			ourPropertyNames.Add("$Extends");

			ourPropertyNames.Add("$ReadOnly");
			ourPropertyNames.Add("$attributesectionText");
			ourPropertyNames.Add("$generic_parameters_text");
			ourPropertyNames.Add("$generic_constraints_text");
			ourPropertyNames.Add("$generic_parameters");
		}

		///<param name="element">must be an Entity</param>
		///<param name="propName">property name</param>
		///<returns>property</returns>
		protected override string GetValue(Element element, string propName) {
			// Elements whose code element is not a SciClass yield null. Any exception is logged,
			// and the value computed so far, normally null, is returned.
			string propRtnVal = null;
			SciClass sciClass = SciUtils.FindCodeElement(element) as SciClass;
			if(sciClass == null) { return propRtnVal; }

			try {
                switch (propName) {
                    case "$Namespace":
                        propRtnVal = sciClass.Namespace;
                        break;
                    case "$ExtendsText" :
                        propRtnVal = SciUtils.GetInheritanceList(sciClass.ExtendsList.Inheritences);
                        break;
                    case "$Package" :
                        propRtnVal = sciClass.ContainingNamespace.QualifiedName;
                        break;
                    // Only the first entry of the inheritance list is used. The result is the ID
                    // of its model node, or null if that entry is not a class or has no model
                    // node.
                    case "$Extends" :
                        IEnumerator inheritances = sciClass.ExtendsList.Inheritences.GetEnumerator();
                        if(inheritances.MoveNext()){
                            SciInheritance inheritance = (SciInheritance)inheritances.Current;
                            SciClass extendsSciClass = inheritance.ReferencedElement as SciClass;
                            if(extendsSciClass != null){
                                OpenAPI3.Model.Elements.Element extendsClass = SciHelperAccess.SciHelper.FindModelNode(extendsSciClass);
                                if(extendsClass != null){
                                    propRtnVal = extendsClass.getUniqueName().getID().ToString();
                                }
                            }							
                        }
                        break;
                    // Casts to SciTemplate, so a non-template class throws here, and the exception
                    // is logged, giving null.
                    case "$generic_parameters_text" :
                        propRtnVal = retrieveTemplateParametersText((SciTemplate)sciClass);
                        break;
                    case "$generic_constraints_text" :
                        propRtnVal = retrieveTemplateConstraintsText((SciTemplate)sciClass);
                        break;			
                    default:
                        propRtnVal = base.GetValue(element, propName);
                        break;
                }
			}catch (Exception e) {
				GlobalLog.Instance.TraceException("ModelPerformers", this, e);
			}
			return propRtnVal;
		}

		/// <summary>
		/// Only $ExtendsText is checked here; everything else goes to the base. A false result or
		/// any exception other than VetoException is turned into a VetoException carrying
		/// GetErrorMessage. The method therefore either returns true or throws.
		/// </summary>
		protected override bool CanSetValue(Element element, string propName, string propValue, Element template) {
			bool canDo = false;
			SciClass sciClass = SciUtils.FindCodeElement(element, template) as SciClass;
			try {
                switch (propName) {
                    case "$ExtendsText" :
                        canDo = CanSetExtendsList(sciClass, propValue);
                        break;
                    default :
                        canDo = base.CanSetValue(element, propName, propValue, template);
                        break;
                }
			}catch (VetoException x) {
				throw x;
			}catch (Exception e) {
				canDo = false;
				GlobalLog.Instance.TraceException("ModelPerformers", this, e);
			}
			if(!canDo){
				throw new VetoException(GetErrorMessage(element, propName, propValue));
			}
			return canDo;
		}

		/// <remarks>
		/// <param name="propName">property name</param>
		/// <param name="propValue">property Value</param>
		/// <returns>do return property if succeed </returns>
		/// </remarks>
		protected override Property SetValue(Element element, string propName, string propValue, Element template) {
			// baseRet marks that the base handled the property, so its result is returned as is,
			// even if null. The cases handled here return a new PropertyAdapter with the trimmed
			// value. A null propValue stays null.
			bool isOk = true;
			bool baseRet = false;
			Property propRtnVal = null;

			string newpropValue = (propValue == null) ? (null) : (propValue.Trim());
			SciClass sciClass = SciUtils.FindCodeElement(element, template) as SciClass;
			try {
				switch (propName){
				case "$ExtendsText":
					isOk = SetExtendsList(sciClass, newpropValue);
					break;
				// The generic parameter and constraint texts are written straight into the
				// template's source text.
				case "$generic_parameters_text" :
					((SciTemplate)sciClass).TemplateParameterList.Text = newpropValue;
					isOk = true;
					break;
				case "$generic_constraints_text" :
					((SciTemplate)sciClass).Constraints.Text = newpropValue;
					isOk = true;
					break;			
				default:
					propRtnVal = base.SetValue(element, propName, newpropValue, template);
					isOk = true;
					baseRet = true; // to avoid the instance creation below
					break;
				}
			}catch (VetoException x) {
				throw x;
			}catch (Exception e) {
				isOk = false;
				GlobalLog.Instance.TraceException("ModelPerformers", this, e);
			}

			if(!isOk) {
				return null;
			}

			if(baseRet) {
				return propRtnVal;
			} else {
				return new PropertyAdapter(propName, newpropValue, element);
			}
		}

		/// <summary>
		/// A null propName collects every extra property. Each inheritance becomes one $Extends
		/// entry, generic parameters are added only for templates, and files and attribute sections
		/// follow. An exception is logged, and whatever was collected before it is still merged
		/// after the base properties.
		/// </summary>
		protected override PropertyEnumeration Properties(Element element, string propName) {

			PropertyEnumeration propertyEnum = base.Properties(element, propName);

			SciClass sciClass = SciUtils.FindCodeElement(element) as SciClass;
			ArrayList moreProps = new ArrayList();

			try{
				if(propName == null || propName == "$Extends") {
					IEnumerator inheritances = sciClass.ExtendsList.Inheritences.GetEnumerator();
					while(inheritances.MoveNext()) {
						moreProps.Add(wrapInheritance("$Extends", inheritances.Current as SciInheritance));
					}
				}
				if((propName == null || propName == "$generic_parameters") && sciClass is SciTemplate) {
					retrieveGenericParameters((SciTemplate)sciClass, moreProps);
				}
				if(propName == null || propName == "$file"){
					retrieveFiles(sciClass, moreProps);
				}
				if(propName == null || propName == "$attributesection"){
					System.Collections.Specialized.StringCollection attributeStringCollection = SciUtils.GetAllAttributesForClass(sciClass);
					if(attributeStringCollection != null){
						foreach(string attributeSection in attributeStringCollection){
							moreProps.Add(new PropertyAdapter("$attributesection", attributeSection, element));
						}
					}
				}
			}catch(Exception e) {
				GlobalLog.Instance.TraceException("ModelPerformers", this, e);
			}
			return PropertyEnumerationMerger.createMerged(new PropertyEnumeration[]{propertyEnum, EnumerationConverter.CreatePropertyEnumeration(moreProps)});
		}

		/// <summary>
		/// Empty or whitespace input passes a null list, and otherwise the text is split on commas.
		/// Example: "IA, IB" yields "IA" and " IB", handed as is to SetInheritanceList with the
		/// link kind "Generalization Link". A missing class or model node gives false.
		/// </summary>
		private bool SetExtendsList(SciClass sciClass, string sFqns) {
			bool isSet = true;
			if(sciClass == null) return false;
			Entity entity = SciHelperAccess.SciHelper.FindModelNode(sciClass) as Entity;
			if(entity == null) return false;

			string[] classNames = ((sFqns != null) && (sFqns.Trim().Length > 0)) ? 
				(sFqns.Split(',')) : (null);

			isSet = SciUtils.SetInheritanceList(entity, classNames, "Generalization Link");
			return isSet;
		}
		
		/// <summary>
		/// Empty input is accepted, since it clears the list. Each trimmed name is resolved against
		/// the class. A name that does not resolve to a class passes only if the project knows it
		/// as a SciClass or SciTypeDef. A resolved class must pass CanExtendsInterface. The first
		/// failure stops the loop; for example, "IA, Foo" with Foo unknown gives false.
		/// </summary>
		private bool CanSetExtendsList(SciClass sciClass, string sFqns) {
			bool canSet = false;
			if(sciClass != null) { 
				Entity entity = SciHelperAccess.SciHelper.FindModelNode(sciClass) as Entity;
				if(entity != null) {
					if(sFqns == null || sFqns.Trim().Length == 0) {
						canSet = true;
					} else {
						string[] classNames = sFqns.Split(',');
						canSet = true;
						for(int i = 0; i < classNames.Length; ++i) {
							string cname = classNames[i].Trim();
							SciClass refsc = SciUtils.FindSciClass(cname, sciClass);
							if(refsc == null) {
								SciElement refse = sciClass.Project.FindKnownElement(cname);
								if(refse is SciClass || refse is SciTypeDef) {
									canSet = true;
									continue;
								} else {
									canSet = false;
									break;
								}
							} else {
								canSet = SciUtils.CanExtendsInterface(sciClass, refsc);
							}
							if(!canSet) break;
						}
					}
				}
			}
			return canSet;
		}

		/// <summary>
		/// Copies the static list so that appending tag names never changes the shared list.
		/// </summary>
		protected override ICollection PropertyNames(Element element) {
			ArrayList propNames = new ArrayList();
			propNames.AddRange(ourPropertyNames);
			propNames.AddRange(getTagPropertyNames(element));
			return propNames;
		}
	}

	/// <remarks>
	/// This property performer introduces read-only property "$isSourceCode". It then be used as a
	/// filter criteria against some linkParty element. If the value is 'true' then
	/// the element is source code one.
	/// Title: The IsSourcePropertyPerformer<br>
	/// </remarks>
	public class IsSourcePropertyPerformer : SciPropertyPerformer{
		/// <summary>
		/// All the properties 
		/// </summary>
		private static IList ourPropertyNames;

		/// <summary>
		/// GetValue returns "True" whenever the element has a code element and null otherwise,
		/// never "False". CanSetValue always refuses, so the property is read-only.
		/// </summary>
		static IsSourcePropertyPerformer() {
			ourPropertyNames = new ArrayList();
			ourPropertyNames.Add("$isSourceCode");
		}

		protected override string GetValue(Element element, string propertyName) {
			if(SciHelperAccess.SciHelper.FindSciElement(element) != null) {
				return bool.TrueString;
			}
			return null;
		}

		protected override bool CanSetValue(Element element, string propertyName, string propertyValue, Element template) {
			return false;
		}
		
		protected override ICollection PropertyNames(Element element) {
			return ourPropertyNames;
		}
	}

	/// <remarks>
	/// Title: MultiTagPropertyPerformer
	/// </remarks>
	public class MultiTagPropertyPerformer : SciPropertyPerformer {
		/// <summary>
		/// Reads the doc-comment tag whose name matches propName, ignoring case. Errors are logged
		/// and give null.
		/// </summary>
		protected override string GetValue(Element element, string propName) {
			string propRtnVal = null;
			SciElement sciElement = SciUtils.FindCodeElement(element);
			if(sciElement != null) {
				try {
					propRtnVal = SciUtils.GetDocCommentPropertyIgnoreCase(sciElement, propName);
				}catch (Exception e) {
					GlobalLog.Instance.TraceException("ModelPerformers", this, e);
				}
			}
			return propRtnVal;
		}

		/// <summary>
		/// Setting requires a writable code element and canSetDocComment's approval. Any exception
		/// is logged and gives false.
		/// </summary>
		protected override bool CanSetValue(Element element, string propName, string propValue, Element template) {
			bool canDo = false;
			SciElement sciElement = SciUtils.FindCodeElement(element, template);
			if(sciElement != null) {
				try {
					canDo = !sciElement.ReadOnly && canSetDocComment(sciElement, propName, propValue);
				}catch (Exception e) {
					GlobalLog.Instance.TraceException("ModelPerformers", this, e);
				}
			}
			return canDo;
		}

		/// <summary>
		/// The value is trimmed before being stored. A false result or an exception gives null.
		/// </summary>
		protected override Property SetValue(Element element, string propName, string propValue, Element template) {
			bool isOk = false;
			string newPropValue = (propValue == null) ? (null) : (propValue.Trim());
			SciElement sciElement = SciUtils.FindCodeElement(element, template);
			if(sciElement != null) {
				try {
					isOk = SciUtils.SetDocCommentProperty(sciElement, propName, newPropValue);
				}catch (Exception e) {
					GlobalLog.Instance.TraceException("ModelPerformers", this, e);
				}
			}
			if(!isOk) {
				return null;
			}
			return new PropertyAdapter(propName, newPropValue, element);
		}

		protected override bool CanAddProperty(Element element, string propName, string propValue) {
			bool canDo = false;
			SciElement sciElement = SciUtils.FindCodeElement(element);
			if(sciElement != null) {
				try {
					canDo = !sciElement.ReadOnly && canSetDocComment(sciElement, propName, propValue);
				}catch (Exception e) {
					GlobalLog.Instance.TraceException("ModelPerformers", this, e);
				}
			}
			return canDo;
		}

		/// <summary>
		/// Creates a new tag and wraps it. The checks of CanAddProperty are not repeated here.
		/// </summary>
		protected override Property AddProperty(Element element, string propertyName, string propertyValue) {
			Property propertyRtnVal = null;
			SciElement sciElement = SciUtils.FindCodeElement(element);
			if(sciElement != null) {
				try {
					SciTag tag = SciUtils.CreateSciTag(sciElement, propertyName, propertyValue);
					propertyRtnVal = new SciTagPropertyAdapter(tag, element);
				}catch (Exception e) {
					GlobalLog.Instance.TraceException("ModelPerformers", this, e);
				}
            }
            return propertyRtnVal;
        }

        /// <summary>
        /// Tags are filtered by propName after ReplaceNonXmlChars, or all tags are listed when
        /// propName is null. The finally block always converts the collected list, so tags gathered
        /// before an exception are still returned.
        /// </summary>
        protected override PropertyEnumeration Properties(Element element, string propName) {
			ArrayList tagPropertyList = new ArrayList();
			PropertyEnumeration tagPropertyEnumeration = EmptyEnumeration.getPropertyEnumeration();

			SciElement sciElement = SciUtils.FindCodeElement(element);
			try {
                if(sciElement != null) {
                    SciTagList tagList = sciElement.TagList;
                    if(tagList != null) {
                        IEnumerator tags;
                        if(propName != null) {
                            tags = tagList.Tags(SciUtils.ReplaceNonXmlChars(propName)).GetEnumerator();
                        } else {
                            tags = tagList.Tags().GetEnumerator();
                        }
                        while(tags.MoveNext()) {
                            SciTag tag = (SciTag)tags.Current;
                            tagPropertyList.Add(NewTagProperty(tag, element));
                        }
                    }
                }
			}catch (Exception e) {
				GlobalLog.Instance.TraceException("ModelPerformers", this, e);
			} finally {
                                      tagPropertyEnumeration = EnumerationConverter.CreatePropertyEnumeration(tagPropertyList);
                          }
                          return tagPropertyEnumeration;
                  }

                  /// <summary>
                  /// Overridable so subclasses can wrap each tag in a different property type.
                  /// </summary>
                  protected virtual Property NewTagProperty(SciTag tag, Element element) {
                          return new SciTagPropertyAdapter(tag, element);
                  }

                  /// <summary>
                  /// No fixed names are reported, because tag properties come from the element's
                  /// doc comment.
                  /// </summary>
                  protected override ICollection PropertyNames(Element element) {
                          return BasicPropertyPerformer.EMPTY_STRING_COLLECTION;
                  }

          }

        //---------------------------------------------------------------------------------------------------------------

        /// <remarks>
        /// The PM works with design models, not with code ones. This is why any call to the
        /// looping methods will loop in design models.
        /// Title: NamespaceDesignPropertyPerformer<br>
        /// </remarks>
        public class NamespaceDesignPropertyPerformer : PropertyPerformer {
                  public NamespaceDesignPropertyPerformer(String propName):base(propName){
                  }

                  /// <summary>
                  /// Answers only for elements whose code element is a SciNamespace. If no design
                  /// package is found, the result is an empty string rather than null.
                  /// </summary>
                  protected override string GetValue(Element element, string propName) {
                          string propRtnVal = null;
                          SciNamespace ns = SciUtils.FindCodeElement(element) as SciNamespace;
                          if(ns != null) {
                                  propRtnVal = GetDSProperty(element, propName);
                          }
                          return propRtnVal;
                  }

                  /// <summary>
                  /// Allowed when there is no template or the template carries no "SciElement"
                  /// object.
                  /// </summary>
                  protected override bool CanSetValue(Element element, string propName, string propValue, Element template) {
                          return template == null || template.getObjectPropertyValue("SciElement") == null;
                  }

                  /// <summary>
                  /// Any exception from SetDSProperty is swallowed and gives null.
                  /// </summary>
                  protected override Property SetValue(Element element, string propName, string propValue, Element template) {
                          bool isOk = false;
                          SciNamespace ns = SciUtils.FindCodeElement(element) as SciNamespace;
                          string newpropValue = (propValue == null) ? (null) : (propValue.Trim());
                          if(ns != null) {
                                  try {
                                          isOk = SetDSProperty(element, propName, propValue);
                                  } catch (Exception) {
                                  }
                          }
                          if(!isOk) {
                                  return null;
                          }
                          return new PropertyAdapter(propName, newpropValue, element);
                  }

                  /// <summary>
                  /// Adds the property on the design package. The result is null if the package or
                  /// the new property is missing.
                  /// </summary>
                  protected override Property AddProperty(Element element, string propName, string propValue) {
                          Property propRtnVal = null;
                          DesignModel.DSModel.IDSElement thePackageRef = FindPackageRef(element);
                          if(thePackageRef != null) {
                                  DesignModel.DSModel.IDSProperty dsprop = thePackageRef.addProperty(propName, propValue);
                                  if(dsprop != null) {
                                          propRtnVal = DesignModel.DSModel.DSUtils.CreateProperty(dsprop, element);
                                  }
                          }
                          return propRtnVal;
                  }

                  /// <summary>
                  /// Only named lookups reach the design model; a null name yields an empty
                  /// enumeration.
                  /// </summary>
                  protected override PropertyEnumeration Properties(Element element, string propName) {
                          if (propName != null) {
                                  DesignModel.DSModel.IDSElement thePackageRef = FindPackageRef(element);
                                  return DesignModel.DSModel.DSUtils.GenerateDSProperties(propName, element, thePackageRef);
                          }
                          return EmptyEnumeration.getPropertyEnumeration();
                  }

                  /// <summary>
                  /// The design element found for the entity is cast to IDSPackage, so any other
                  /// kind of design element throws here.
                  /// </summary>
                  private DesignModel.DSModel.IDSElement FindPackageRef(Element thePackage) {
                          OpenAPI3.Model.Elements.Entity entity = ModelSearchHelper.GetEntity(thePackage);
                          return (DesignModel.DSModel.IDSPackage)DMPerformerUtil.FindDSElement(entity);
                  }

                  private string GetDSProperty(Element element, string propName){
                          string propRtnVal = "";
                          DesignModel.DSModel.IDSElement thePackageRef = FindPackageRef(element);

                          if(thePackageRef != null) {
                                  propRtnVal = thePackageRef.getProperty(propName);
                          }
                          return propRtnVal;
                  }

                  /// <summary>
                  /// Returns true even when no package is found, so SetValue then reports success.
                  /// </summary>
                  private bool SetDSProperty(Element element, string propName, string sPropertyValue) {
                          DesignModel.DSModel.IDSElement thePackageRef = FindPackageRef(element);

                          if(thePackageRef != null) {
                                  thePackageRef.setProperty(propName, sPropertyValue);
                          }
                          return true;
                  }

                  /// <summary>
                  /// Returns the first child reference collection whose $defaultDiagram value
                  /// equals bool.TrueString, or null if none does.
                  /// </summary>
                  private OpenAPI3.Model.Elements.Entity GetDefaultReferenceCollection(Element element) {
                          OpenAPI3.Model.Elements.Entity entity = ModelSearchHelper.GetEntity(element);
                          ReferenceCollectionEnumeration refCols = entity.childReferenceCollections();
                          while(refCols.hasMoreElements()) {
                                  OpenAPI3.Model.Elements.ReferenceCollection refCol = refCols.next();
                                  if(bool.TrueString == refCol.getPropertyValue("$defaultDiagram")) {
                                          return refCol;
                                  }
                          }
                          return null;
                  }
          }

}
