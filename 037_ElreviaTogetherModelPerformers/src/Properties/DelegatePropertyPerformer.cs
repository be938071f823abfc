/*
 * Exposes properties of a delegate code element through the class performer it extends. A fixed
 * set of language-independent names plus tag names is offered. Return type, return type reference,
 * parameter text and the subroutine flag are read from and written to the delegate itself, and
 * every other name goes to the base. Reads log failures and yield null, checks turn any refusal
 * into a VetoException, and writes report failure by returning null. Properties adds one parameter
 * entry per delegate parameter to the inherited list.
 */
using System;
using System.Collections;

using Elrevia.SCI;
using Elrevia.Together.DesignModel.DSModel;

using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils.Properties;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Utils.Enums;

using ModelSearchHelper = Elrevia.Together.OpenAPI3.Model.Utils.ModelSearchHelper; 
using SciHelperAccess = Elrevia.Together.OpenAPI3.SCI.SciHelperAccess;
using Elrevia.Together.OpenAPI3.SCI;

using Elrevia.Together.ModelBasics.BasicPerformers;
using Elrevia.Together.ModelPerformers.Basics;
using Elrevia.Together.InternalAPI.Diagnostics;

namespace Elrevia.Together.ModelPerformers.Properties
{
	public class DelegatePropertyPerformer : ClassPropertyPerformer
	{
		/// <remarks>Language-independent properties</remarks>
		static ArrayList	ourPropertySet;

		/// <summary>
		/// Filled once per type; PropertyNames copies it, so callers never receive the shared list.
		/// </summary>
		static DelegatePropertyPerformer()
		{
			ourPropertySet = new ArrayList();
			ourPropertySet.Add(SciProperties.PROP_ALIAS);
			ourPropertySet.Add(SciProperties.PROP_AUTHOR);
			ourPropertySet.Add(SciProperties.PROP_DOCCOMMENT);
			ourPropertySet.Add(SciProperties.PROP_FILE);
			ourPropertySet.Add(SciProperties.PROP_ISSUBROUTINE);
			ourPropertySet.Add(SciProperties.PROP_LANGUAGE);
			ourPropertySet.Add(SciProperties.PROP_NAME);
			ourPropertySet.Add(SciProperties.PROP_NAMESPACE);
			ourPropertySet.Add(SciProperties.PROP_NEW);
			ourPropertySet.Add(SciProperties.PROP_PACKAGE);
			ourPropertySet.Add(SciProperties.PROP_READ_ONLY);
			ourPropertySet.Add(SciProperties.PROP_SINCE);
			ourPropertySet.Add(SciProperties.PROP_STEREOTYPE);
			ourPropertySet.Add(SciProperties.PROP_VERSION);
			ourPropertySet.Add(SciProperties.PROP_VISIBILITY);
			ourPropertySet.Add(SciProperties.PROP_SHORT_TYPE);
			ourPropertySet.Add(SciProperties.PROP_TYPE_NAME);
			ourPropertySet.Add(SciProperties.PROP_RETURN_TYPE);
			ourPropertySet.Add(SciProperties.PROP_RETURN_TYPE_REF);
			ourPropertySet.Add(SciProperties.PROP_PARAMS);

            ourPropertySet.Add(SciProperties.PROP_ATTRIBUTECONTAINER_CODE);
            ourPropertySet.Add(SciProperties.PROP_ATTRIBUTECONTAINER_CONTAINER);
            
            ourPropertySet.Add(SciProperties.PROP_GENERIC_PARAMETERS_TEXT);
            ourPropertySet.Add(SciProperties.PROP_GENERIC_CONSTRAINTS_TEXT);
            ourPropertySet.Add(SciProperties.PROP_GENERIC_PARAMETERS);
            
        }

		// reading
		protected override String GetValue(Element element, String propName)
		{
			String res = null;
			// If the element is not a delegate the cast gives null; in any of the cases below the
			// member access then throws and the catch logs it, leaving null as the result, while
			// the default case does not touch it.
			SciDelegate elt = SciUtils. FindCodeElement(element) as SciDelegate;
			try
            {
				switch (propName)
				{
					// Type name, short type and return type all report the same text: the
					// delegate's return type resolved against its namespace.
					case SciProperties.PROP_TYPE_NAME:
					case SciProperties.PROP_SHORT_TYPE:
						{
							res = GetRightTypeName(elt.Namespace,elt.ReturnType);
						}
						break;
					case SciProperties.PROP_RETURN_TYPE:
						{
							res = GetRightTypeName(elt.Namespace,elt.ReturnType);
						}
						break;
					case SciProperties.PROP_RETURN_TYPE_REF:
						{
							// The reference is answered as the referenced model node's numeric ID,
							// or "-1" when no model node matches.
							Element refElem = SciHelperAccess.SciHelper.FindModelNode( ((SciReference)elt.ReturnType).ReferencedElement );
							res = (refElem == null) ? "-1" : refElem.getUniqueName().getID().ToString();
						}
						break;
					case SciProperties.PROP_PARAMS:
						{
							// Parameter text is returned with comments removed.
							res = EraseCommentOut(elt.ParameterList.Text);
						}
						break;
					case SciProperties.PROP_ISSUBROUTINE:
						{
							res = elt.SciProperties[SciProperty.IsSub].ToString();
						}
						break;
					default: res = base.GetValue(element,propName);
						break;
				}
			}
			catch(Exception ex)
			{
				GlobalLog.Instance.TraceException("ModelPerformers",this,ex);
			}
			return res;
		}

		// writing
		protected override bool CanSetValue(Element element, String propName, String propValue, Element template)
		{
			// The check never returns false: any refusal, including a failed lookup or an
			// exception other than a veto, ends in a VetoException carrying the error message, so
			// true is the only normal return.
			bool res = false;
			SciDelegate elt = SciUtils.FindCodeElement(element, template) as SciDelegate;
			try
            {
				switch (propName)
				{
					case SciProperties.PROP_SHORT_TYPE:
					case SciProperties.PROP_RETURN_TYPE:
						{
							res = ((SciReference)elt.ReturnType).CanSetReferenceText(propValue);
						}
						break;
					case SciProperties.PROP_PARAMS:
						{
							res = elt.ParameterList.CanSetText(propValue);
						}
						break;
					// A value that is not an integer becomes -1, and -1 leaves the result false,
					// so "-1", which GetValue reports for an unresolved reference, is always
					// vetoed; a number too large for an int throws past the FormatException catch
					// and is vetoed through the general catch.
					case SciProperties.PROP_RETURN_TYPE_REF:
						{
							int refInt;
							try
							{
								refInt = Convert.ToInt32(propValue);
							}
							catch(FormatException)
							{
								refInt = -1;
							}
							if (refInt == -1)
								break;
							
							Element mNode = ModelAccess.getInstance().findElement(refInt);
							SciElement sElem = SciUtils.FindCodeElement(mNode);
							res = (((SciReference)elt.ReturnType).CanSetReferencedElement(sElem));
						}
						break;
					default: res = base.CanSetValue(element, propName, propValue, template);
						break;
				}
			}
			catch (VetoException vex)
			{
				throw vex;
			}
			catch(Exception e)
			{
				res = false;
				GlobalLog.Instance.TraceException("ModelPerformers",this,e);
			}
			if (!res)
				throw new VetoException(GetErrorMessage(element, propName, propValue));
			
			return res;
		}

		/// <summary>
		/// Failures come back as null, names routed to the base come back as the base's own result,
		/// and the cases handled here return a new adapter holding the trimmed value.
		/// </summary>
		protected override Property SetValue(Element element, String propName, String propValue, Element template)
		{
			bool ok = false;
			Property res = null;
			bool isBaseClassCalled = false;
			// Only the base call and the returned adapter use the trimmed text; return type and
			// parameter writes pass the value as given.
			string trimmedPropValue = propValue == null ? null : propValue.Trim();
			SciDelegate elt = SciUtils.FindCodeElement(element, template) as SciDelegate;
			try
            {
				switch (propName)
				{
					case SciProperties.PROP_SHORT_TYPE:
					case SciProperties.PROP_RETURN_TYPE:
						{
							SciUtils.SetType(elt, propValue, elt.ReturnType);
							ok = true;
							// The type-related cache is cleared after the return type changes, so
							// later reads recompute the type names.
							ClearTypePropertiesCache(element);
							break;
						}
					case SciProperties.PROP_RETURN_TYPE_REF:
						{
							int refInt;
							try
							{
								refInt = Convert.ToInt32(propValue);
								Element refElem = ModelAccess.getInstance().findElement(refInt);
								SciElement refSciElem = SciUtils.FindCodeElement(refElem);
								((SciReference)elt.ReturnType).ReferencedElement = refSciElem;
								ok = true;
							}
							catch(FormatException)
							{
								ok = false;
							}
							ClearTypePropertiesCache(element);
						}
						break;
					case SciProperties.PROP_PARAMS:
						{
							elt.ParameterList.Text = propValue;
							ok = true;
							break;
						}
					default: 
						res = base.SetValue(element, propName, trimmedPropValue, template);
						isBaseClassCalled = true;
						ok = true;
						break;
				}
			}
			catch (VetoException vex)
			{
				throw vex;
			}
			catch(Exception e)
			{
				GlobalLog.Instance.TraceException("ModelPerformers",this,e);
				ok = false;
			}
			if (!ok)
				return null;
			else if (isBaseClassCalled)
				return res;
			else
				return new Elrevia.Together.OpenAPI3.Model.Utils.Properties.PropertyAdapter(propName, trimmedPropValue, element);
		}

		/// <summary>
		/// A fresh list is built on each call so appending tag names never alters the shared static
		/// set.
		/// </summary>
		protected override System.Collections.ICollection PropertyNames(Element element)
		{
			ArrayList names = new ArrayList();
			names.AddRange(ourPropertySet);
			names.AddRange(getTagPropertyNames(element));
			return names;
		}

		protected override PropertyEnumeration Properties(Element element, String propName)
		{
			PropertyEnumeration enumeration = base.Properties(element, propName);
			SciDelegate del = SciUtils.FindCodeElement(element) as SciDelegate;
			ArrayList paramsBuff = new ArrayList();
			try
            {
				// A request for all properties or for the parameters adds one adapter per delegate
				// parameter; if the lookup throws, it is logged and the parameter part stays
				// empty.
				if (propName == null || propName == "$Parameters") 
				{
					IEnumerator p = del.ParameterList.Parameters.GetEnumerator();
					while (p.MoveNext())
					{
						paramsBuff.Add(new ParamsPropertyAdapter(p.Current as SciParameter, element));
					}
				}
			}
			catch(Exception ex)
			{
				GlobalLog.Instance.TraceException("ModelPerformers",this,ex);
			}
			
			PropertyEnumeration pEnum = EnumerationConverter.CreatePropertyEnumeration(paramsBuff);
			// When the base returns no enumeration only the parameter entries are returned;
			// otherwise both are merged with the base entries first.
			if (enumeration != null)
			{
				return PropertyEnumerationMerger.createMerged(new PropertyEnumeration[]{enumeration, pEnum});
			}
			else
				return pEnum;
			
		}
	}
}
