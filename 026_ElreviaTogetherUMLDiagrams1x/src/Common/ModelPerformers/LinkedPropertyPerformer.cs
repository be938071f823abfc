/*
 * Backs a property whose value is the name of an entity reached through a child link of one
 * registered kind. Reading follows the single such link. Writing resolves the typed name, replaces
 * every existing link of that kind with one to the found entity, and copies the text into the
 * inner design-model property. When supportUnresolved is true, a name that resolves to nothing is
 * still accepted and kept as text.
 */
using System;
using System.Collections;

using Elrevia.Together.Diagram.Basics.Diagram.ShapeInplace;
using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.ModelBasics.DesignPerformers;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.Model.Utils.Enums;
using Elrevia.Together.OpenAPI3.Model.Utils.Properties;
using Elrevia.Together.UMLDiagrams1x.Common.Utils;
using Elrevia.Together.UMLDiagrams1x.DiagramClass.ModelPerformers;
using Elrevia.Together.UMLDiagrams1x.DiagramClass.Utils;

namespace Elrevia.Together.UMLDiagrams1x.Common.ModelPerformers
{
	/**
	 * Performer for LinkedProperty
	 */
	public class LinkedPropertyPerformer: AdvancedPropertyPerformer
	{
		/**Ctor creates property performer for specified part*/
		public LinkedPropertyPerformer(String linkRegClass, String propName, String dsPropName): this(linkRegClass, propName, dsPropName, true)
		{
		}

		/**Ctor creates property performer for specified part*/
		public LinkedPropertyPerformer(String linkRegClass, String propName, String dsPropName, bool supportUnresolved) : base(propName, dsPropName)
		{
			this.myLinkRegClass = linkRegClass;
			this.mySupportUnresolved = supportUnresolved;			
		}

		protected override String GetValue(Element element, String propName)
		{
			Entity entity = element as Entity;
			if(entity == null)
			{
				return "";
			}

			String value = "";
			var links = PerformerUtils.FindChildLinks(entity, myLinkRegClass);
			// A name is taken only when exactly one link exists; with none or several, the value
			// stays empty and the fallback below applies.
			if(links.Length == 1)
			{
				value = GetElementName(entity, ((Link)links[0]).Destination as Entity);
			}

			if (value == null || value.Trim().Length == 0)
			{
				// The stored text is read only when unresolved names are supported, so a name kept
				// without a link can still be shown.
				if (SupportUnresolved && InnerPropertyName != null)
				{
					var dselement = DMPerformerUtil.FindDSElement(entity);
					if(dselement != null)
					{
						value = dselement.getProperty(InnerPropertyName);
					}
				}
			}
			return value;			
		}

		protected override Property SetValue(Element element, String propName, String propValue, Element aTemplate)
		{
			if(propValue != null)
			{
				propValue = propValue.Trim();
			}

			Entity entity = element as Entity;
			if(entity == null)
			{
				return null;
			}
			// The model-wide lookup runs first; only if it fails is the name searched as a
			// qualified name from the entity's parent package.
			Entity classifier = ModelSearchHelper.GetEntity(ModelAccess.getInstance().findElement(propValue));
			if (classifier == null)
			{
				var package = ModelSearchHelper.FindParentPackage(entity);
				classifier = this.FindEntityByQName(propValue, package, entity);
			}
			if(classifier == null && !SupportUnresolved)
			{
				return null;
			}
			var childLinks = PerformerUtils.FindChildLinks(entity, this.myLinkRegClass);
			// Every old link of this kind is removed first; a vetoed deletion is ignored so the
			// remaining deletions still run.
			foreach(Entity childLink in childLinks)
			{
				try
				{
					childLink.delete();
				}
				catch(VetoException)
				{
				}
			}
			if(classifier != null)
			{
				var linkTemplate = TemplateHelper.CreateTemplateForLink(entity, classifier);
				try
				{
					entity.createChildEntity(this.myLinkRegClass, linkTemplate);
				}
				catch(VetoException)
				{
				}
			}
			var dsElement = DMPerformerUtil.FindDSElement(entity);
			// The text is written even when no classifier was found, which is what lets GetValue
			// show an unresolved name.
			if (InnerPropertyName != null)
			{
				dsElement.setProperty(InnerPropertyName, propValue);
			}
			return new PropertyAdapter(propName, propValue, element);
		}

		/**Find Entity for qualified name*/
		protected virtual Entity FindEntityByQName(String gname, Entity package, Entity subject)
		{
		    // Candidates are narrowed to the destination kinds the subject's meta info allows for
		    // this link kind before the qualified name is matched.
		    var metaInfo = MetaInfoUtils.GetMetaInfo(subject);
            var twrappers = new Hashset((ICollection)metaInfo.getLinkDestinations(this.linkRegClass));
            var result = ProjectUtils.FindEntityByQName(gname, package, twrappers);

            return result;
		}

		protected override PropertyEnumeration Properties(Element element, String propName)
		{
			if(propName != PropertyName && propName != null)
			{
				throw new ArgumentException("Wrong property name "+ propName);
			}
			// With no inner property, a single entry holding the element's own value of this
			// property is returned instead of the base enumeration.
			if(InnerPropertyName == null)
			{
				String innerValue = ((PropertyMap)element).getPropertyValue(PropertyName);
				return EnumerationConverter.CreatePropertyEnumeration(new ArrayList() {new PropertyAdapter(PropertyName, innerValue, element)});
			}
			return base.Properties(element, propName);
		}

		override protected ICollection GetInternalPropertyNames(Element element)
		{
			// Built once and cached for the performer's lifetime; it holds the inner name only
			// when that name is set and differs from the property name.
			if(myInternalPropertyNames == null)
			{
				myInternalPropertyNames = new ArrayList();
				if(PropertyName != InnerPropertyName && InnerPropertyName != null)
				{
					myInternalPropertyNames.Add(InnerPropertyName);
				}
			}
			return myInternalPropertyNames;
		}

		protected virtual String GetElementName(Entity entity, Entity referencedType)
		{
			return ClassUtils.GetClassName(entity, referencedType);
		}

		protected override bool CanSetValue(Element element, String propName, String propValue, Element aTemplate)
		{
			bool result = false;
			Entity entity = ModelSearchHelper.GetEntity(element);
			if(base.CanSetValue(element, propName, propValue, aTemplate))
			{
				var package = ModelSearchHelper.FindParentPackage(entity);
				// Unlike SetValue, only the qualified-name search is used here; a found entity
				// passes only if a link to it may be created, and an unfound name passes only when
				// unresolved names are supported.
				var classifier = this.FindEntityByQName(propValue, package, entity);
				if(classifier != null)
				{
					var template = TemplateHelper.CreateTemplateForLink(entity, classifier);
					try
					{
						result = entity.canCreateChildEntity(myLinkRegClass, template);
					}
					catch(VetoException)
					{
					}
				}
				else
				{
					result = this.SupportUnresolved;
				}
			}
			return result;
		}

		protected bool SupportUnresolved
		{
			get
			{
				return mySupportUnresolved;
			}
		}

		protected string linkRegClass
		{
			get
			{
				return myLinkRegClass;
			}
		}

		private bool mySupportUnresolved = false;
		private String myLinkRegClass;
		private ArrayList myInternalPropertyNames;
	}
}
