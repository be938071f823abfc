using System;
using System.Collections;
using System.Text;

using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.Model.Utils.Enums;
using Elrevia.Together.OpenAPI3.Model.Utils.Properties;
using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.OpenAPI3.Model.Extension.Cache;
using Elrevia.Together.UMLDiagrams1x.Common.Utils;
using Elrevia.Together.DesignModel.DSModel;
using Elrevia.Together.ModelBasics.DesignPerformers;

namespace Elrevia.Together.UMLDiagrams1x.Common.ModelPerformers
{
	/// <summary>
	/// CombinedPropertyPerformer represents a performer that takes a set of similiar link model elements
	/// and makes them all available in one model property. It is used to deal with multiple data sources
	/// in TOGETHER's MDA implementation. In the MDA, like in Java, a type (Class) can have multiple
	/// interfaces, which each have to be mapped to its own data source link. A supplier usually shows a 
	/// number of clients, but each client only connects with one link. To build generators that generate
	/// code for a whole set of elements (categories) together (and not one category one-by-one), we need to
	/// provide the different interfaces of a type within one text property in its DSElement. As this property will
	/// then also be adapted to a generator's interface, we will eliminate a lot of special cases.
	/// There is one set of model elements which must each be a link. The set binds to a link registration 
	/// class name. One property of this model element is bound to a respective property of its associated DSElement. 
	/// When getting a value of this property, the model information of all links is fetched and concatenated 
	/// in one simple String. The individual items are search first in the model and then in the original
	/// property in the DSElement. When setting the original, all links (in the model) are removed. They 
	/// - compared to the original property (from the DS) - removed links are searched. A new link in the
	/// model is then created to this node. If a certain node cannot be found (dangling references), the value is
	/// simply written to the property in the DSElement. If the modelPerformer is in the so-called
	/// always write mode, then even those nodes that can be resolved are written to the property in the DSElement.
	/// </summary>
	public class CombinedPropertyPerformer : AdvancedPropertyPerformer
	{
		string myLinkRegClass;
		bool myAlwaysWriteDsPropertyFlag;

		/// <param name="linkRegClass">This is the class that is used to register all model links one wants to investigate. Each variable to this class represents
		/// a model element. In the example of CMP classes, the links represent the interfaces of the class.</param>
		/// <param name="propName">This is the property name of the model element, whose value given by propName will be used to build the resulting String.</param>
		/// <param name="dsPropName">This is the name of the property in the DS that is read and updated alternativly to the model element.</param>
		/// <param name="alwaysWriteDsPropertyFlag">A recalculation (model->DS update) is automatically triggered upon the PostPropertyChanged
		/// event of the initialized system property. In general, these events are sent once after the generator class has been instantiated
		/// and, if needed, a recalculation is performed. If the property has already been touched, the recalculation will not be triggered automatically.
		/// In such a case, e.g. with 2CM_Derived_DataSource, we need to force a recalculation upon reloading the model. 
		/// In CMP, the property must only be changed in the mode, in which code generation takes place. Upon updating
		/// the model (model->DS) the generators are always called with GenerationPhase=Once. This means, that all 
		/// template files, that are mapped to that category only once. In the past, we wrote to the DS for each category.
		/// In a simple CMP model without code regions, only one file per category would be generated, so that it made no difference,
		/// whether the DS was updated per template file or per category affected. This will massively change with code regions, as most of the 
		/// (sandbox) template files will be generated internally with each change after code recognize (model->DS update),
		/// even though they ultimately will not be written to the disk as the modified against original text
		/// will indicate there is nothing to do, as the protected code is preserved. To avoid any unnecessary changes in the sandbox, we 
		/// disable the writing.  In the past, the property in the DS was unconditionally modified each time.</param>
		public CombinedPropertyPerformer(String linkRegClass, String propName, String dsPropName, bool alwaysWriteDsPropertyFlag) : base(propName, dsPropName)
		{	
			this.myLinkRegClass = linkRegClass;
			this.myAlwaysWriteDsPropertyFlag = alwaysWriteDsPropertyFlag;
		}
		
		/// <summary>
		/// Builds a comma separated list of link destinations; any element that is not an entity,
		/// or lacks a DS element, yields an empty string.
		/// </summary>
		protected override String GetValue(Element element, String propName)
		{
			Entity entity = element as Entity;
			if (entity == null)
			{
			    return "";
			}
			var ret = "";
		    if (propName == PropertyName)
			{
				IDSElement ds = DMPerformerUtil.FindDSElement(entity);
				if (ds != null)
				{
					Entity[] links = PerformerUtils.FindChildLinks(entity, myLinkRegClass);
					// Keyed by the destination's qualified name; links with no destination or no
					// qualified name are left out, and a duplicate name keeps the last link.
					Hashtable mapQNameLink = new Hashtable(); // get all fqname, links from the model that are still available
					Hashtable mapOldNewName = new Hashtable();

				    foreach (Entity entTemp in links)
				    {
				        if (((Link) entTemp).Destination != null)
				        {
				            IDSElement cacheddsEntity = DMPerformerUtil.FindDSElement(entTemp);
				            string fqName =
				                ((PropertyMap)((Link) entTemp).Destination).getPropertyValue("$qualified_name");
				            if (fqName != null)
				            {
				                mapQNameLink[fqName] = entTemp;
				                // In always write mode a renamed destination is detected by
				                // comparing with the cached base name and recorded as old name to
				                // new name, so the DS list can follow the rename.
				                if (myAlwaysWriteDsPropertyFlag && cacheddsEntity != null)
				                {
				                    // In order to be able to track changes of interfaces, we need to cache the old BaseName, i.e. fqName. As we cannot assume that the original class had been generated with a newer version than 4.0 we need
				                    // to make the mda.cmp_... 3 model modifer generator backward compatible for a while.
				                    String cachedstr = cacheddsEntity.getProperty("@mod__cachedBaseName");
				                    if (cachedstr != fqName)
				                    {
				                        cacheddsEntity.setProperty("@mod__cachedBaseName", fqName);
				                        // The first time a name is cached there is no old name, so
				                        // nothing is recorded for it.
				                        if (cachedstr != null)
				                        {
				                            mapOldNewName[cachedstr] = fqName;
				                        }
				                    }
				                }
				            }
				        }
				    }

				    StringBuilder sb = new StringBuilder();
				    // In always write mode the list follows the DS property order and also keeps
				    // entries with no matching link; otherwise it lists only resolved links, in
				    // hash table order.
				    if (myAlwaysWriteDsPropertyFlag)
				    {
				        // returns properties of 2CM_Derived_DataSource in diagram order not in the order they were added.
				        foreach (IDSProperty prop in ds.GetProperties(InnerPropertyName))
				        {
				            String propvalue = prop.Value;
				            // Renamed entries are rewritten in the DS itself, not only in the
				            // returned text.
				            if (propvalue != null && mapOldNewName.Contains(propvalue))
				            {
				                //synchronize, store changed base name
				                propvalue = mapOldNewName[propvalue] as string;
				                prop.Value = propvalue;
				            }
				            // Empty or blank DS entries are skipped and never reach the list.
				            if (propvalue != null && propvalue.Trim().Length > 0)
				            {
				                String toBeWritten = propvalue;
				                if (mapQNameLink.Contains(propvalue))
				                {
				                    //append
				                    String destinationNamespaceTemp =
				                        ((PropertyMap)
				                            ((Link) mapQNameLink[propvalue]).Destination).getPropertyValue(
				                                "$Namespace");
				                    String namespaceTemp =
				                        ((PropertyMap)entity).getPropertyValue("$Namespace");
				                    // A destination in the same namespace as this entity is shown
				                    // by its short name, e.g. "a.b.Foo" in namespace "a.b" becomes
				                    // "Foo".
				                    if (namespaceTemp == destinationNamespaceTemp)
				                    {
				                        toBeWritten = ToShortForm(propvalue, namespaceTemp);
				                    }
				                }
				                sb.Append(toBeWritten);
				                sb.Append(",");
				            }
				        }
				    }
				    else
				    {
				        foreach (String fqName in mapQNameLink.Keys)
				        {
				            String toBeWritten = fqName;
				            String destinationNamespaceTemp =
				                ((PropertyMap) ((Link) mapQNameLink[fqName]).Destination).getPropertyValue(
				                    "$Namespace");
				            String namespaceTemp =
				                ((PropertyMap) entity).getPropertyValue("$Namespace");
				            if (namespaceTemp == destinationNamespaceTemp)
				            {
				                toBeWritten = ToShortForm(fqName, namespaceTemp);
				            }
				            sb.Append(toBeWritten);
				            sb.Append(",");
				        }
				    }
				    // Drops the trailing comma added after the last item; an empty list stays
				    // empty.
				    if (sb.Length > 0)
					{
						sb.Remove(sb.Length - 1, 1);
					}
					ret = sb.ToString();
				}
			}
			return ret;
		}

		/// <summary>
		/// Strips "ns." from the front; a name outside the namespace is returned unchanged, e.g.
		/// "x.Foo" with ns "a.b" stays "x.Foo".
		/// </summary>
		private String ToShortForm(String fqName, String ns)
		{
			String result = fqName;
			String nsWithDot = ns + ".";
			if (fqName.StartsWith(nsWithDot))
			{
				result = fqName.Substring(nsWithDot.Length);
			}
			return result;
		}	
		
		/// <summary>
		/// Clears the DS entries first, then matches each listed name to an existing link, creates
		/// links for new names and deletes links no longer listed.
		/// </summary>
		protected override Property SetValue(Element element, String propName, String propValue, Element aTemplate)
		{
			Property prop = null;
			Entity entity = element as Entity;
			if (entity == null)
			{
				return prop;
			}
			if (propName != PropertyName)
			{
				return prop;
			}
			IDSElement ds = DMPerformerUtil.FindDSElement(entity);
			if (ds != null)
			{
				if (InnerPropertyName != null)
				{
					foreach (IDSProperty dsProp in ds.GetProperties(InnerPropertyName))
					{
						dsProp.Value = null;
					}
				}
				Entity packageTemp = ModelSearchHelper.FindParentPackage(entity);
				// Perspective: we assume there are not many links for now, but if there are many, we should 
				// cache the set of links and implement model change listeners, that updates this cache
				Entity[] links = PerformerUtils.FindChildLinks(entity, myLinkRegClass);
				Hashset elementsToBeRemoved = new Hashset();
				Hashtable mapQNames = new Hashtable();
				// Lets a short name typed by the user, as shown by GetValue, match the existing
				// link; the full qualified name is then written to the DS.
				Hashtable mapQName2ShortName = new Hashtable();
				foreach (Entity os in links)
				{
					if (((Link) os).Destination != null)
					{
						String fqName = ((PropertyMap)((Link) os).Destination).getPropertyValue("$qualified_name");
						if (fqName != null)
						{
							mapQNames[fqName] = os;
							String shortName = ToShortForm(fqName, ((PropertyMap) ((Link) os).Destination).getPropertyValue("$Namespace"));
							mapQName2ShortName[shortName] = os;
						}
					}
				}
				if (propValue != null)
				{
					// A null value lists nothing, so every existing link is deleted below.
					foreach (String str in propValue.Split(",".ToCharArray()))
					{
						String fqName = str.Trim();
						Entity existing = mapQNames[fqName] as Entity;
						String writtenValue = fqName;
						if (existing == null)
						{
							existing = mapQName2ShortName[fqName] as Entity;
							if (existing != null)
							{
								writtenValue = ((PropertyMap)((Link)existing).Destination).getPropertyValue("$qualified_name");
							}
						}
						if (existing != null)
						{
							// A matched link is kept; this set holds the links to keep, despite
							// its name.
							elementsToBeRemoved.Add(existing);
						}
						else
						{
							// Unmatched names are looked up among the allowed link destinations; a
							// name that cannot be resolved creates no link but is still written to
							// the DS in always write mode.
							Entity trg = ProjectUtils.FindEntityByQName(fqName, packageTemp, new Hashset(MetaInfoUtils.GetMetaInfo(element).getLinkDestinations(myLinkRegClass)));
							if (trg != null)
							{
								Entity template = TemplateHelper.CreateTemplateForLink(entity, trg);
								try
								{
									entity.createChildEntity(myLinkRegClass, template);
								}
								catch (VetoException)
								{
								}
							}
						}
						if (myAlwaysWriteDsPropertyFlag)
						{
							ds.addProperty(InnerPropertyName, writtenValue);
						}
					}
				}
				// Every link not kept by a listed name is deleted; a vetoed delete leaves that
				// link in place.
				foreach (Entity os in Hashset.Subtract(new Hashset(links), elementsToBeRemoved))
				{
					try
					{
						os.delete();
					}
					catch (VetoException)
					{
					}
				}
                prop = new PropertyAdapter(propName, propValue, element);
			}
			return prop;
		}

		protected override bool CanSetValue(Element element, String propName, String propValue, Element template)
		{
			if (propName != PropertyName)
			{
				return false;
			}

			bool canSet = true;
			// Empty or null input is allowed and means removing all links; otherwise every comma
			// separated item must be a valid class name.
			if (propValue != null && propValue.Trim().Length != 0)
			{
				foreach (String str in propValue.Split(",".ToCharArray()))
				{
					String fqName = str.Trim();
					if (!PerformerUtils.IsValidClassName(fqName))
					{
						canSet = false;
						break;
					}
				}
			}
			return canSet;
		}

		protected override PropertyEnumeration Properties(Element element, String propName)
		{
			// Exposes exactly one property, carrying the combined value from GetValue.
			return EnumerationConverter.CreatePropertyEnumeration(new ArrayList(){new PropertyAdapter(PropertyName, GetValue(element, PropertyName), element)});
		}
		
		protected String LinkRegistrationClass
		{
			get
			{
				return myLinkRegClass;
			}
		}
	}
}
