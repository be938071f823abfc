/*
 * Reads and writes named model properties on the code element found for a model element, covering
 * modifiers, name, parameters, return type and doc comment tags. Reads go through GetValue, and
 * Properties also uses it to list values. Writes are checked first by CanSetValue, which throws
 * VetoException with text from GetErrorMessage, and are then applied by SetValue. AddProperty
 * appends parameter text, pastes a new parameter, or pastes a new doc comment tag. Return type
 * writes clear cached type properties on the model element so that later reads see the new type.
 */
using System;
using System.Collections;
using System.Text;
using Elrevia.Together.ModelBasics.BasicPerformers;
using Elrevia.Together.ModelPerformers.Basics;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Extension.Cache;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.Model.Utils.Enums;
using Elrevia.Together.OpenAPI3.Model.Utils.Properties;
using Elrevia.Together.OpenAPI3.SCI;
using Elrevia.Together.InternalAPI.Diagnostics;
using Elrevia.Together.InternalAPI.Util;
using Elrevia.SCI;

namespace Elrevia.Together.ModelPerformers.Properties
{
	/// <summary>
	/// Subclasses can narrow or reshape the behaviour by overriding canSetDocComment,
	/// GetErrorMessage, GetTextForRightTypeName and GetRightParameters.
	/// </summary>
	public abstract class SciPropertyPerformer : BasicPropertyPerformer
	{
		/// <summary>
		/// Filled once by GetInternalPropertyNames from the first element passed to it; every later
		/// call returns this same list, whatever element it is given.
		/// </summary>
		private System.Collections.ArrayList myInnerPropertyNames;

		#region GetValue
		/// <summary>
		/// Returns null when no code element is found, and for properties that don't apply to the
		/// element, such as parameters on a non-function. Modifier flags come from SciProperties
		/// turned into text. Any name not listed falls back to a doc comment tag looked up ignoring
		/// case.
		/// </summary>
		protected override string GetValue(Element element, string propName)
		{
			string result = null;
			SciElement sciElement = SciUtils.FindCodeElement(element);
			if (sciElement == null) return result;
			switch (propName)
			{
				case Constants.PROP_ABSTRACT:
					result = sciElement.SciProperties[SciProperty.Abstract].ToString();
					break;
				case Constants.PROP_BODY:
					result = sciElement.GetText();
					break;
				case Constants.PROP_DOC_COMMENT:
					// The comment is fetched through the helper for the element's own language;
					// the result stays null when the element has no comment.
					SciComment sciComment = SciModelAccess.Model.GetLanguageHelper(sciElement.Language).GetComment(sciElement, true);
					if (sciComment != null)
						result = sciComment.Contents;
					break;
				case Constants.PROP_ALIAS:
				case Constants.PROP_POSTCONDITIONS:
				case Constants.PROP_PRECONDITIONS:
					result = SciUtils.GetChangedDocCommentProperty(sciElement, propName);
					break;
				case Constants.PROP_ASSOCIATES:
				case Constants.PROP_AUTHOR:
				case Constants.PROP_SINCE:
				case Constants.PROP_STEREOTYPE:
				case Constants.PROP_VERSION:
				case Constants.PROP_OUTPUT:
				case Constants.PROP_SEMANTICS:
					result = SciUtils.GetDocCommentPropertyIgnoreCase(sciElement, propName);
					break;
				case Constants.PROP_EXTERN:
					result = sciElement.SciProperties[SciProperty.Extern].ToString();
					break;
				case Constants.PROP_FILE:
					// For a class declared in several parts, only the file of Parts[0] is
					// reported, so the property holds a single file name.
					if (sciElement is SciClass)
					{
						SciClass sciClass = sciElement as SciClass;
						if (sciClass.IsSingleParted)
						{
							result = sciElement.ContainingFile.QualifiedName;
						}
						else
						{
							result = sciClass.Parts[0].ContainingFile.QualifiedName;
						}
					}
					else
					{
						result = sciElement.ContainingFile.QualifiedName;
					}
					break;
				case Constants.PROP_LANGAUGE:
					result = sciElement.Language;
					break;
				case Constants.PROP_NAME:
					result = sciElement.Name;
					break;
				case Constants.PROP_NEW:
					result = sciElement.SciProperties[SciProperty.New].ToString();
					break;
				case Constants.PROP_OVERRIDE:
					result = sciElement.SciProperties[SciProperty.Override].ToString();
					break;
				case Constants.PROP_PARAMS:
					// Non-functions leave the result null; block comments are stripped from the
					// raw parameter text before it is returned.
					if (!(sciElement is SciFunction)) break;
					result = EraseCommentOut(((SciFunction)sciElement).ParameterList.Text);
					break;
				case Constants.PROP_PERSISTENT:
					// The PROP_PERSISTENT tag is read first, then a PROP_PERSISTENCE2 tag
					// overrides it when its boolean reading is non-null. Example: with only
					// PROP_PERSISTENCE2 present, its value is returned.
					result = SciUtils.GetBooleanDocCommentPropertyIgnoreCase(sciElement, propName);
					string docCommentPropertyIgnoreCase = SciUtils.GetDocCommentPropertyIgnoreCase(sciElement, Constants.PROP_PERSISTENCE2);
					if (docCommentPropertyIgnoreCase != null)
					{
						docCommentPropertyIgnoreCase = SciUtils.GetBooleanDocCommentPropertyIgnoreCase(sciElement, Constants.PROP_PERSISTENCE2);
					}
					result = ((docCommentPropertyIgnoreCase == null) ? result : docCommentPropertyIgnoreCase);
					break;
				case Constants.PROP_READ_ONLY:
					// True when the element is a library element or its project is read-only;
					// string concatenation gives "True" or "False".
					result = IsReadOnly(element) + "";
					break;
				case Constants.PROP_STATIC:
					result = sciElement.SciProperties[SciProperty.Static].ToString();
					break;
				case Constants.PROP_SEALED:
					result = sciElement.SciProperties[SciProperty.Sealed].ToString();
					break;
				case Constants.PROP_TYPE_NAME:
				case Constants.PROP_RETURN_TYPE_NAME:
					// Stays null for non-functions and when the return type has no resolved
					// referenced element.
					if (!(sciElement is SciFunction)) break;
					SciElement referencedElement = ((SciFunction)sciElement).ReturnType.ReferencedElement;
					if (referencedElement != null)
						result = referencedElement.QualifiedName;
					break;
				case Constants.PROP_RETURN_TYPE_REF_ELEMENT:
					// "-1" means no referenced model node, and CanSetValue rejects the same value.
					if (!(sciElement is SciFunction))
					{
						result = "-1";
						break;
					}
					// The return type's referenced code element is mapped back to its model node,
					// whose unique ID is returned as text.
					Element modelNode = SciHelperAccess.SciHelper.FindModelNode((SciObject)((SciFunction)sciElement).ReturnType.ReferencedElement);
					result = ((modelNode != null) ? modelNode.getUniqueName().getID().ToString() : "-1");
					break;
				case Constants.PROP_VIRTUAL:
					result = sciElement.SciProperties[SciProperty.Virtual].ToString();
					break;
				case Constants.PROP_VISIBILITY:
					// Access is computed relative to the code element of the model element's
					// parent entity.
					SciElement codeElement = SciUtils.FindCodeElement(ModelSearchHelper.GetEntity(element).getParent());
					result = SciUtils.GetSciElementAccess(sciElement, codeElement);
					break;
				case Constants.PROP_QUALIFIED_NAME:
					result = SciHelperAccess.SciHelper.GetElementFQN(element);
					break;
				case Constants.PROP_ATTRIBUTE_SECTIONTEXT:
					result = SciUtils.GetAllAttributesText(sciElement);
					break;
				case Constants.PROP_LIBRARY_IMPORT:
					// Library import and nullable are always reported as null here.
					result = null;
					break;
				case Constants.PROP_NULLABLE:
					result = null;
					break;
				default:
					result = SciUtils.GetDocCommentPropertyIgnoreCase(sciElement, propName);
					break;
			}
			return result;
		}
		#endregion

		#region SetValue
		/// <summary>
		/// Never returns false: it either returns true or throws VetoException. Boolean flags count
		/// as set only when propValue equals bool.TrueString exactly, so "True" enables a flag
		/// while "true" or "yes" is treated as false. Names not listed are allowed.
		/// </summary>
		protected override bool CanSetValue(Element element, string propName, string propValue, Element template)
		{
			bool can = false;
			// The template, when given, takes part in finding the code element; the parent is
			// fetched before the null check.
			SciElement sciElement = SciUtils.FindCodeElement(element, template);
			SciElement sciParent = SciHelperAccess.SciHelper.GetParent(element as Entity);
			if (sciElement == null) return can;
			switch (propName)
			{
				case Constants.PROP_ABSTRACT:
					can = SciUtils.CanSetSciProperty(sciElement, sciParent, SciProperty.Abstract,
						bool.TrueString.Equals(propValue));
					break;
				case Constants.PROP_BODY:
					// The body can't be changed through this property.
					can = false;
					break;
				case Constants.PROP_ALIAS:
				case Constants.PROP_AUTHOR:
				case Constants.PROP_PERSISTENT:
				case Constants.PROP_SINCE:
				case Constants.PROP_STEREOTYPE:
				case Constants.PROP_VERSION:
				case Constants.PROP_POSTCONDITIONS:
				case Constants.PROP_PRECONDITIONS:
				case Constants.PROP_OUTPUT:
				case Constants.PROP_SEMANTICS:
					can = canSetDocComment(sciElement, propName, propValue);
					break;
				case Constants.PROP_ASSOCIATES:
					// The shared doc comment check runs first. A blank value is then accepted.
					// Otherwise the text must resolve to an entity whose meta type is one of the
					// six type kinds listed below.
					can = canSetDocComment(sciElement, propName, propValue);
					//always valid if null or 0 lenght string
					if (!can)
					{
						//nothing to do
					}
					else if ((propValue == null) || (propValue.Trim().Length == 0))
					{
						can = true;
					}
					else
					{
						Entity entity = SciHelperAccess.SciHelper.FindClassByFQName(propValue, element);
						if (entity != null)
						{
							((PropertyMap)entity).getPropertyValue("$registrationClass");
							MetaInfo metaInfo = ModelAccess.getInstance().getMetaInfo(entity);
							can = metaInfo.TheMetaType == "mt:Class" ||
								metaInfo.TheMetaType == "mt:Struct" ||
								metaInfo.TheMetaType == "mt:Interface" ||
								metaInfo.TheMetaType == "mt:Delegate" ||
								metaInfo.TheMetaType == "mt:Enum" ||
								metaInfo.TheMetaType == "mt:Union";
						}
					}
					break;
				case Constants.PROP_EXTERN:
					can = SciUtils.CanSetSciProperty(sciElement, sciParent, SciProperty.Extern,
						bool.TrueString.Equals(propValue));
					break;
				case Constants.PROP_NAME:
					// A null or blank name leaves can false, which ends in VetoException.
					if (((propValue == null) || (propValue.Trim().Length <= 0))) break;
					can = sciElement.CanSetName(propValue);
					break;
				case Constants.PROP_NEW:
					can = SciUtils.CanSetSciProperty(sciElement, sciParent,
						SciProperty.New, bool.TrueString.Equals(propValue));
					break;
				case Constants.PROP_OVERRIDE:
					can = SciUtils.CanSetSciProperty(sciElement, sciParent, SciProperty.Override,
						bool.TrueString.Equals(propValue));
					break;
				case Constants.PROP_PARAMS:
					if (!(sciElement is SciFunction)) break;
					can = ((SciFunction)sciElement).ParameterList.CanSetText(propValue);
					break;
				case Constants.PROP_STATIC:
					can = SciUtils.CanSetSciProperty(sciElement, sciParent, SciProperty.Static,
						bool.TrueString.Equals(propValue));
					break;
				case Constants.PROP_SEALED:
					can = SciUtils.CanSetSciProperty(sciElement, sciParent, SciProperty.Sealed,
						bool.TrueString.Equals(propValue));
					break;
				case Constants.PROP_SHORT_TYPE:
				case Constants.PROP_TYPE_NAME:
				case Constants.PROP_RETURN_TYPE_NAME: //function return type name
				case Constants.PROP_RETURN_VALUE: //delegate return type
					if (!(sciElement is SciFunction)) break;
					can = ((SciFunction)sciElement).ReturnType.CanSetText(propValue);
					// When the text can't be set directly, a template instantiation is built from
					// the text, and it is accepted if the return type can reference it.
					if (!can)
					{
						SciTemplateInstantiation type = SciUtils.Generics.instantiateTemplate(propValue, sciElement);
						if (type != null)
							can = ((SciFunction)sciElement).ReturnType.CanSetReferencedElement(type);
					}

					break;
				case Constants.PROP_RETURN_TYPE_REF_ELEMENT:
					if (!(sciElement is SciFunction))
					{
						can = false;
					}
					else
					{
						// Non-numeric text maps to -1, the same value GetValue uses for no node,
						// so both are rejected before any lookup.
						int nref;
						try
						{
							nref = System.Convert.ToInt32(propValue);
						}
						catch (System.FormatException)
						{
							nref = -1;
						}

						can = (nref != -1);
						if (can)
						{
							// The numeric ID is resolved to a model element and then to its code
							// element, which the return type must be able to reference.
							Element refel = ModelAccess.getInstance().findElement(nref);
							SciElement scirefel = SciUtils.FindCodeElement(refel);
							can = ((SciFunction)sciElement).ReturnType.CanSetReferencedElement(scirefel);
						}
					}

					break;
				case Constants.PROP_VIRTUAL:
					can = SciUtils.CanSetSciProperty(sciElement, sciParent, SciProperty.Virtual,
						bool.TrueString.Equals(propValue));
					break;
				case Constants.PROP_VISIBILITY:
					can = SciUtils.CanSetSciElementAccess(sciElement, sciParent, propValue);
					break;
				case Constants.PROP_ATTRIBUTE_SECTIONTEXT:
					can = SciUtils.CanSetAttributesText(sciElement, propValue);
					break;
				default:
					can = true;
					break;
			}
			// Every refusal above ends here, so callers see a VetoException with a
			// property-specific message.
			if (!can)
			{
				throw new VetoException(GetErrorMessage(element, propName, propValue));
			}
			return can;
		}

		/// <summary>
		/// Base hook that accepts any doc comment value; CanSetValue and CanAddProperty both
		/// consult it.
		/// </summary>
		protected virtual bool canSetDocComment(SciElement sciElement, string propName, string propValue)
		{
			return true;
		}

		/// <summary>
		/// Called when setting a property value throws a VetoException. In order for this method to be called, CanSetValue(Element, String, String) must have thrown
		/// a VetoException.
		/// </summary>
		/// <param name="element">the element on which the property was set</param>
		/// <param name="propName">the name of the property</param>
		/// <param name="propValue">the value of the property</param>
		/// <returns>the error message</returns>
		protected virtual string GetErrorMessage(Element element, string propName, string propValue)
		{
			// Type and short type share one message, return type and visibility have their own,
			// and all other names get the generic message.
			string result;
			switch (propName)
			{
				case Constants.PROP_SHORT_TYPE:
				case Constants.PROP_TYPE_NAME:
					result = InplaceUtils.GetCannotSetTypeMessage(propValue);
					break;
				case Constants.PROP_RETURN_TYPE_NAME:
					result = InplaceUtils.GetCannotSetReturnTypeMessage(propValue);
					break;
				case Constants.PROP_VISIBILITY:
					result = InplaceUtils.GetCannotSetVisibilityMessage(propValue, element);
					break;
				default:
					result = InplaceUtils.GetCannotSetPropertyMessage(propName, propValue, element);
					break;
			}
			return result;
		}

		/// <summary>
		/// Returns null when no code element is found or when the change did not take effect.
		/// Otherwise it returns an adapter built from the requested value, not re-read from code.
		/// </summary>
		protected override Elrevia.Together.OpenAPI3.Model.Elements.Property SetValue(Element element, string propName, string propValue, Element aTemplate)
		{
			SciElement sciElement = SciUtils.FindCodeElement(element, aTemplate);
			if (sciElement == null) return null;

			bool set = false;
			SciElement sciParent = SciHelperAccess.SciHelper.GetParent(element as Entity);
			switch (propName)
			{
				case Constants.PROP_ABSTRACT:
					set = SciUtils.SetSciProperty(sciElement, SciProperty.Abstract,
						bool.TrueString.Equals(propValue));
					break;
				case Constants.PROP_PERSISTENT:
					// Removes any PROP_PERSISTENCE2 tag first, because GetValue prefers that tag
					// and would otherwise keep reporting its old value. A true value writes the
					// tag with an empty value; any other value passes null.
					SciTag persistenceTag = sciElement.TagList.GetTag(SciUtils.ReplaceNonXmlChars(Constants.PROP_PERSISTENCE2));
					if (persistenceTag != null)
						SciUtils.RemoveSciTag(persistenceTag);
					set = SciUtils.SetBooleanDocCommentPropertyLowercase(sciElement, propName,
						bool.TrueString.Equals(propValue) ? "" : null);
					break;
				case Constants.PROP_ALIAS:
				case Constants.PROP_POSTCONDITIONS:
				case Constants.PROP_PRECONDITIONS:
					set = SciUtils.SetChangedDocCommentProperty(sciElement, propName, propValue);
					break;
				case Constants.PROP_AUTHOR:
				case Constants.PROP_OUTPUT:
				case Constants.PROP_SEMANTICS:
				case Constants.PROP_SINCE:
				case Constants.PROP_STEREOTYPE:
				case Constants.PROP_VERSION:
				case Constants.PROP_ASSOCIATES:
					set = SciUtils.SetDocCommentPropertyLowercase(sciElement, propName, propValue);
					break;
				case Constants.PROP_EXTERN:
					set = SciUtils.SetSciProperty(sciElement, SciProperty.Extern, bool.TrueString.Equals(propValue));
					break;
				case Constants.PROP_NAME:
					// Any exception from renaming becomes a VetoException carrying that
					// exception's message.
					try
					{
						sciElement.Name = propValue;
					}
					catch (Exception e)
					{//a bit simplistic: Corese or SCI exception
						throw new VetoException(e.Message);
					}
					set = true;
					break;
				case Constants.PROP_NEW:
					// The new modifier is applied only when the parent entity is a class,
					// interface or struct; otherwise set stays false and null is returned.
					Entity containingClass = ModelSearchHelper.GetEntity(element).getParent();
					MetaInfo metainfo = ModelAccess.getInstance().getMetaInfo(containingClass);
					if (("mt:Class" == metainfo.TheMetaType) || ("mt:Interface" == metainfo.TheMetaType) || ("mt:Struct" == metainfo.TheMetaType))
					{
						set = SciUtils.SetSciProperty(sciElement, SciProperty.New, bool.TrueString.Equals(propValue));
					}
					break;
				case Constants.PROP_OVERRIDE:
					set = SciUtils.SetSciProperty(sciElement, SciProperty.Override,
						bool.TrueString.Equals(propValue));
					break;
				case Constants.PROP_PARAMS:
					if (!(sciElement is SciFunction))
					{
						set = false;
					}
					else
					{
						((SciFunction)sciElement).ParameterList.Text = propValue;
						set = true;
					}
					break;
				case Constants.PROP_STATIC:
					set = SciUtils.SetSciProperty(sciElement, SciProperty.Static,
						bool.TrueString.Equals(propValue));
					break;
				case Constants.PROP_SEALED:
					set = SciUtils.SetSciProperty(sciElement, SciProperty.Sealed,
						bool.TrueString.Equals(propValue));
					break;
				case Constants.PROP_SHORT_TYPE:
				case Constants.PROP_TYPE_NAME:
				case Constants.PROP_RETURN_TYPE_NAME: //function return type name
				case Constants.PROP_RETURN_VALUE: //delegate return type
					if (!(sciElement is SciFunction))
					{
						break;
					}
					// Tries a plain type change first, then falls back to a template instantiation
					// built from the text.
					set = SciUtils.SetType(sciElement, propValue, ((SciFunction)sciElement).ReturnType);
					if (!set)
					{
						SciTemplateInstantiation type = SciUtils.Generics.instantiateTemplate(propValue, sciElement);
						if (type != null)
						{
							((SciFunction)sciElement).ReturnType.ReferencedElement = type;
							set = ((SciFunction)sciElement).ReturnType.ReferencedElement == type;
						}
					}
					// Cached type name, short type, type reference and return type values on the
					// element are dropped so that later reads reflect the change.
					ClearTypePropertiesCache(element);
					set = true;
					break;
				case Constants.PROP_RETURN_TYPE_REF_ELEMENT:
					if (!(sciElement is SciFunction))
					{
						set = false;
						break;
					}
					try
					{
						// The text is the model element ID that GetValue produces; it is resolved
						// to a code element and assigned as the referenced return type.
						// Non-numeric text leaves set false, but the cache is still cleared.
						int nref = System.Convert.ToInt32(propValue);
						Element refel = ModelAccess.getInstance().findElement(nref);
						SciElement scirefel = SciUtils.FindCodeElement(refel);
						((SciFunction)sciElement).ReturnType.ReferencedElement = scirefel;
						set = true;
					}
					catch (System.FormatException)
					{
						set = false;
					}
					ClearTypePropertiesCache(element);
					break;
				case Constants.PROP_VIRTUAL:
					set = SciUtils.SetSciProperty(sciElement, SciProperty.Virtual,
						bool.TrueString.Equals(propValue));
					break;
				case Constants.PROP_VISIBILITY:
					set = SciUtils.SetSciElementAccess(sciElement, sciParent, propValue);
					break;
				case Constants.PROP_ATTRIBUTE_SECTIONTEXT:
					set = SciUtils.SetAttributesText(sciElement, propValue);
					break;
				default:
					// Unlisted names are written as doc comment tags.
					set = SciUtils.SetDocCommentPropertyLowercase(sciElement, propName, propValue);
					break;
			}
			return set ? new PropertyAdapter(propName, propValue, element) : null;
		}

		/// <summary>
		/// When no code element is found, reading ReadOnly throws; the exception is logged and the
		/// result stays false.
		/// </summary>
		protected override bool CanAddProperty(Element element, string propName, string propValue)
		{
			bool can = false;
			SciElement sciElement = SciUtils.FindCodeElement(element);

			try
			{
				can = !sciElement.ReadOnly && canSetDocComment(sciElement, propName, propValue);
			}
			catch (Exception e)
			{
				GlobalLog.Instance.TraceException("ModelPerformers", this, e);
			}
			return can;
		}

		/// <summary>
		/// Parameter text, a single new parameter, and any other name as a doc comment tag are
		/// handled on separate paths. The result is null when nothing could be added.
		/// </summary>
		protected override Elrevia.Together.OpenAPI3.Model.Elements.Property AddProperty(Element element, string propName, string propValue)
		{
			Elrevia.Together.OpenAPI3.Model.Elements.Property newProperty = null;
			SciElement sciElement = SciUtils.FindCodeElement(element);

			if (sciElement != null)
			{
				if (Constants.PROP_PARAMS.Equals(propName))
				{
					if (sciElement is SciFunction)
					{
						// The new text is appended to the comment-stripped existing parameters,
						// separated by ";" for delphi and "," otherwise. Example: "int a" plus
						// "int b" gives "int a,int b".
						string parameters = EraseCommentOut(((SciFunction)sciElement).ParameterList.Text);
						if (parameters == null || parameters.Trim().Length == 0)
						{
							parameters = propValue;
						}
						else
						{
							if ("delphi".Equals(sciElement.Language))
								parameters = parameters + ";" + propValue;
							else
								parameters = parameters + "," + propValue;
						}
						if (((SciFunction)sciElement).ParameterList.CanSetText(parameters))
							((SciFunction)sciElement).ParameterList.Text = parameters;
						newProperty = new PropertyAdapter(propName, propValue, element);
					}
				}
				else if (Constants.PROP_PARAMETERS.Equals(propName))
				{
					// Works for both functions and delegates: a new parameter named by propValue
					// is pasted into the list, and a null paste result leaves the return value
					// null.
					SciParameterList parameterList = null;
					if (sciElement is SciFunction)
						parameterList = ((SciFunction)sciElement).ParameterList;
					else if (sciElement is SciDelegate)
						parameterList = ((SciDelegate)sciElement).ParameterList;
					if (parameterList != null)
					{
						SciParameter newParameter = sciElement.Project.GetFactory().NewParameter();
						newParameter.Name = propValue;
						SciParameter sciParam = (SciParameter)parameterList.Paste(newParameter, null, false);
						if (sciParam != null)
							newProperty = new ParamsPropertyAdapter(sciParam, element);
					}
				}
				else
				{
					// The name is made XML-safe; the tag escapes the value when it writes the doc
					// comment.
					string newName = SciUtils.ReplaceNonXmlChars(propName);

					try
					{
						SciTagList tagList = sciElement.TagList;

						if (tagList != null)
						{
							SciTag tag = SciUtils.GetSciFactory(sciElement).NewTag();
							if (tagList.CanPaste(tag, null, false))
							{
								tag = (SciTag)tagList.Paste(tag, null, false);
								tag.Name = newName;
								tag.Value = propValue;
								newProperty = new SciTagPropertyAdapter(tag, element);
							}
						}
					}
					catch (System.Exception e)
					{
						newProperty = null;
						GlobalLog.Instance.TraceException("ModelPerformers", "SciUtils.AddDocCommentProperty()", e);
					}
				}
			}
			return newProperty;
		}

		/// <summary>
		/// Lists the names of every tag on the code element, skipping unnamed tags; the list is
		/// empty when there is no code element or tag list.
		/// </summary>
		protected virtual System.Collections.ICollection getTagPropertyNames(Element element)
		{
			ArrayList res = new ArrayList();
			SciElement sel = SciUtils.FindCodeElement(element);
			if (sel != null && sel.TagList != null)
			{
				foreach (SciTag tag in sel.TagList.Tags())
				{
					if (tag.Name != null)
						res.Add(tag.Name);
				}
			}
			return res;
		}

		#endregion

		#region implementation of Collection methods

		/// <summary>
		/// With no name, every property from PropertyNames that has a non-null value is returned,
		/// plus tags whose names are in the internal name list. With a name, only tags stored under
		/// that name are returned.
		/// </summary>
		protected override PropertyEnumeration Properties(Element element, string propName)
		{
			IList properties = new ArrayList();
			if (propName == null || string.Empty.Equals(propName))
			{
				foreach (string pname in this.PropertyNames(element))
				{
					string value = this.GetValue(element, pname);
					if (value != null)
						properties.Add(new PropertyAdapter(pname, value, element));
				}
				// Only tags whose names are in the doc comment format list are included here.
				ArrayList internalPropNames = new ArrayList(this.GetInternalPropertyNames(element));
				SciElement sciElement = SciUtils.FindCodeElement(element);
				if (sciElement != null && sciElement.TagList != null)
				{
					foreach (SciTag tag in sciElement.TagList.Tags())
					{
						if (tag.Name != null && internalPropNames.Contains(tag.Name))
						{
							properties.Add(new SciTagPropertyAdapter(tag, element));
						}
					}
				}
			}
			else
			{
				SciElement sciElement = SciUtils.FindCodeElement(element);
				try
				{
					if (sciElement != null && sciElement.TagList != null)
					{
						// The name is made XML-safe and then escaped, so it matches the form under
						// which tags are looked up.
						string escapedPropName = SciUtils.EscapeString(SciUtils.ReplaceNonXmlChars(propName));
						System.Collections.IEnumerable tags = sciElement.TagList.Tags(escapedPropName);
						if (tags != null)
						{
							foreach (SciTag tag in tags)
							{
								properties.Add(new SciTagPropertyAdapter(tag, element));
							}
						}
					}
				}
				catch (System.Exception e)
				{
					// Lookup failures are logged, and whatever was collected so far is returned.
					GlobalLog.Instance.TraceException("ModelPerformers", this, e);
				}
			}
			// The cast holds because the list was created as an ArrayList above.
			return EnumerationConverter.CreatePropertyEnumeration((ArrayList)properties);
		}

		/// <summary>
		/// Keeps only names that change when converted to doc comment format, stored in their
		/// converted form; names that convert to themselves are left out.
		/// </summary>
		protected override System.Collections.ICollection GetInternalPropertyNames(Element element)
		{
			if (this.myInnerPropertyNames == null)
			{
				this.myInnerPropertyNames = new System.Collections.ArrayList();
				foreach (string name in this.PropertyNames(element))
				{
					string replacedName = SciUtils.ConvertPropertyNameToDocCommentFormat(name);
					if (name != replacedName)
					{
						this.myInnerPropertyNames.Add(replacedName);
					}
				}

			}
			return this.myInnerPropertyNames;
		}

		#endregion

		/// <summary>
		/// Library elements are read-only; other elements take the read-only flag of their code
		/// element's project, and default to false when no code element is found.
		/// </summary>
		protected bool IsReadOnly(Element element)
		{
			bool isReadOnly = LibraryUtils.IsLibraryElement(element);
			if (!isReadOnly)
			{
				SciElement sciElement = SciHelperAccess.SciHelper.FindSciElement(element);
				if (sciElement != null)
				{
					isReadOnly = sciElement.Project.ReadOnly;
				}
			}
			return isReadOnly;
		}

		protected virtual string GetTextForRightTypeName(SciType type)
		{
			return type.GetText();
		}

		/// <summary>
		/// Drops the namespace prefix when it equals the given namespace. Example: with
		/// "Acme.Core", "Acme.Core.Widget" becomes "Widget", while "Acme.Util.Widget" is kept
		/// whole. The split uses the last dot, and a leading dot at position 0 is not treated as a
		/// prefix.
		/// </summary>
		protected string GetRightTypeName(string nameSpace, SciType type)
		{
			if (type == null)
			{
				return null;
			}
			string typeInText = GetTextForRightTypeName(type);
			string typeNameSpace = null;
			if (typeInText != null)
			{
				int pos = typeInText.LastIndexOf('.');
				if (pos > 0)
				{
					typeNameSpace = typeInText.Substring(0, pos);
					if (nameSpace.Equals(typeNameSpace))
						typeInText = typeInText.Substring(pos + 1, typeInText.Length - (pos + 1));
				}
			}
			return typeInText;
		}

		/// <summary>
		/// Joins parameter types, plus names when asked, with commas and no spaces. Example:
		/// "int,string" without names, or "int a,string b" with them. Entries that aren't
		/// SciParameter are skipped, and the trailing comma is removed only when something was
		/// appended.
		/// </summary>
		protected virtual string GetRightParameters(SciParameterList parameterList, string nameSpace, bool showParamNames)
		{
			bool first = true;
			StringBuilder sb = new StringBuilder();
			System.Collections.IEnumerator enumer = parameterList.Parameters.GetEnumerator();
			while (enumer.MoveNext())
			{
				SciParameter param = enumer.Current as SciParameter;
				if (param != null)
				{
					string typeName = GetRightTypeName(nameSpace, param.Type);
					sb.Append(typeName);
					if (showParamNames)
					{
						sb.Append(" ");
						sb.Append(param.Name);
					}
					sb.Append(",");
					first = false;
				}
			}
			if (!first)
				sb.Remove(sb.Length - 1, 1);
			return sb.ToString();
		}

		/// <summary>
		/// Null counts as empty; only spaces, newlines, carriage returns and tabs are trimmed
		/// before the length test.
		/// </summary>
		protected bool IsBodyEmpty(string body)
		{
			bool empty = true;
			if (body != null)
			{
				string charsToTrim = " \n\r\t";
				empty = (body.Trim(charsToTrim.ToCharArray()).Length == 0);
			}
			return empty;
		}

		/// <summary>
		/// Elements that don't implement PropertyCache are left untouched.
		/// </summary>
		protected void ClearTypePropertiesCache(Element element)
		{
			PropertyCache propertyCache = element as PropertyCache;
			if (propertyCache != null)
			{
				propertyCache.ClearPropertyCache(Constants.PROP_TYPE_NAME, true);
				propertyCache.ClearPropertyCache(Constants.PROP_SHORT_TYPE, true);
				propertyCache.ClearPropertyCache(Constants.PROP_TYPE_REF_ELEMENT, true);
				propertyCache.ClearPropertyCache(Constants.PROP_RETURN_TYPE_NAME, true);
			}
		}

		/// <summary>
		/// Whether the element is an instantiation of System.Nullable with one type parameter.
		/// </summary>
		protected static bool IsNullableInstantiation(SciElement e)
		{
			return e is SciTemplateInstantiation && ((SciTemplateInstantiation)e).InstantiatedTemplate.QualifiedName == "System.Nullable<1>";
		}

		protected string EraseCommentOut(string text)
		{
			string result = text;
			if (text != null)
			{
				try
				{
					int startBlock = text.IndexOf(Constants.START_BLOCK_COMMENT);
					while (startBlock > -1)
					{
						int endBlock = result.IndexOf(Constants.END_BLOCK_COMMENT, startBlock);
						if (endBlock == -1)
							break;
						result = result.Remove(startBlock, endBlock - startBlock + Constants.END_BLOCK_COMMENT.Length);
						startBlock = result.IndexOf(Constants.START_BLOCK_COMMENT);
					}
				}
				catch (System.Exception e)
				{
					GlobalLog.Instance.TraceException("ModelPerformers", this, e);
				}
			}
			return result;
		}
	}
}
