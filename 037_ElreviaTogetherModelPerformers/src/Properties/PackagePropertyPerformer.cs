using System;
using System.Collections;
using Elrevia.SCI;
using Elrevia.Together.ModelPerformers.Basics;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.Model.Utils.Enums;
using Elrevia.Together.OpenAPI3.Model.Utils.Properties;

namespace Elrevia.Together.ModelPerformers.Properties{
	/// <summary>
	/// Performer class  to handle set and get of the graph properties of the 'package' element.
	/// </summary>
	public class PackagePropertyPerformer : SciPropertyPerformer {
		private PropertyEnumeration EMPTY_PROPERTY_ENUMERATION = EmptyEnumeration.getPropertyEnumeration();

		private static ArrayList ourPropertySet =
			new ArrayList();
		
		static PackagePropertyPerformer() {
			ourPropertySet.Add("$name");
			ourPropertySet.Add("$Namespace");
			ourPropertySet.Add("$Package");
			ourPropertySet.Add( "$libraryImport" );
			ourPropertySet.Add( "$language" );
			ourPropertySet.Add( "$ReadOnly" );
		}

		/// <summary>
		/// Returns the value of the element's property.
		/// </summary>
		/// <param name="element">Instance of the element containing a customizable property.</param>
		/// <param name="propName">Name of the customizable property.</param>
		/// <returns>Property value or null.</returns>
		protected override string GetValue(Element element, string propName) {
			string result = null;
			SciNamespace sciNs = SciUtils.FindCodeElement(element) as SciNamespace;
			// If the code element is not found, the parent's children are enumerated once and the
			// lookup is retried, since this can make the namespace available.
			if (sciNs == null)
					{
				Entity p = element.getParent();
				if (p != null)
				{
					p.childEntities();
				}
				//try again
				sciNs = SciUtils.FindCodeElement(element) as SciNamespace;
			}

			// Without a code namespace, every property reads as null.
			if (sciNs == null)
			{
				return result;
			}

			switch (propName)
			{
				case "$name":
				case "$language":
				case "$ReadOnly":
					result = base.GetValue(element, propName);
					break;
				case "$Package":
					result = sciNs.QualifiedName;
					break;
				case "$Namespace":
					string qn=sciNs.QualifiedName;
					// The parent namespace is the part of the name before the last dot, for
					// example "A.B.C" gives "A.B". A top-level name or one with a leading dot
					// gives "".
					int p=qn.LastIndexOf(".");
					if (p>0)
					{
						result = qn.Substring(0,p);
					}
					else
					{
						result = "";
					}
					break;
				case "$qualified_name":
					result = base.GetValue(element, propName);
					break;
				case "$libraryImport":
					// An empty string marks an imported library and null means not imported, so
					// only the presence of the value carries meaning.
					result = sciNs.Project.Kind == SciProjectKind.ExternalImports ? "" : null;
					break;
				case "$profile":
					Entity project=ModelSearchHelper.FindParentByMetaclass(ModelSearchHelper.GetEntity(element), "Project", true);
					if (project == null)
					{
						break;
					}
					result= project.getPropertyValue("$profile");
					break;
				case "referenced_property":
					result = null;
					break;
				case "@url":
					goto default;
				// Unlisted properties, including "@url", are read from the default diagram's
				// reference collection, found through the design model.
				default:
					//get remaining from reference bean
					Entity refCollection=GetDefaultReferenceCollection(element, false);
					if (refCollection!=null)
					{
						result=refCollection.getPropertyValue(propName);
					}
					break;
			}
			return result;
		}
		
		/// <summary>
		/// Returns true if the element's property might be set with the given value.
		/// </summary>
		/// <param name="element">Instance of the element containing the property that might be set.</param>
		/// <param name="propName">String containing the name of the property its value might be set.</param>
		/// <param name="propValue">String containing the new property value.</param>
		/// <returns>True/false.</returns>
		protected override bool CanSetValue(Element element, string propName, string propValue, Element template) {
			// A refused change throws a VetoException instead of returning false, so callers see
			// the error message.
			bool canSet = true;

			if ("$name".Equals(propName))
			{
				SciNamespace sciNs = SciUtils.FindCodeElement(element, template) as SciNamespace;
				if (sciNs != null)
				{
					canSet = sciNs.CanSetName(propValue);
				}
			}
			else if ("@url".Equals(propName))
			{
				// A template that carries a SciElement denotes an import, and its "@url" cannot be
				// set.
				if (template != null && (template).getObjectPropertyValue("SciElement") != null)
					 //this means that is Import
				{
					return false;
				}
				Entity refCol=GetDefaultReferenceCollection(element, true);
				if (refCol!=null)
				{
					canSet=refCol.canSetPropertyValue(propName, propValue);
				}
			}
			if (!canSet)
			{
				throw new VetoException(GetErrorMessage(element, propName, propValue));
			}
		return canSet;
			
		}
		
		/// <summary>
		/// Sets the property value for the element.
		/// </summary>
		/// <param name="element">Instance of the element having the property name.</param>
		/// <param name="propName">String containing the property name.</param>
		/// <param name="propValue">String containing the value to be set.</param>
		/// <returns>True/false value.</returns>		
		protected override Property SetValue(Element element, string propName, string propValue, Element template) {
			bool found=false;
			bool postUin=false;
			Property prop=null;
			SciNamespace type = SciUtils.FindCodeElement(element, template) as SciNamespace;
			// The value is trimmed for the rename and for the returned adapter, but the reference
			// collection receives the untrimmed value.
			string str = propValue == null ? null : propValue.Trim();
			if (type == null) {
				return null;
			}
			try
			{
				switch (propName)
				{
					case "@url":
						//set but do nothing				
						break;
					case "$name":
						// The design package is prepared before the rename because the rename
						// changes the unique name.
						DesignModel.DSModel.DesignModelAccess.Model.PreparePackageForRename(element.getUniqueName().getID());
						prop = base.SetValue(element,propName,str,template);
						found=true;
						postUin=true;
						break;
				}
				if (!postUin)
				{
					// Every property except "$name" is written to the default diagram's reference
					// collection, found by scanning children.
					Entity refCol=GetDefaultReferenceCollection(element, true);
					if (refCol!=null)
					{
						refCol.setPropertyValue(propName, propValue);
						found=true;
					}
				}
			}
			catch (VetoException e)
			{
				// Vetoes are passed on to the caller; every other failure is swallowed and ends as
				// null, or as the adapter if a write already succeeded.
				throw e;
			}
			catch (Exception)
			{//just to make sure nothing happens with the indirect
			}
			if (!found)
			{
				return null;
			}
			if (postUin)
			{
				return prop;
			}
			// After a rename, the base performer's property is returned; otherwise an adapter
			// wraps the trimmed value.
			return new PropertyAdapter(propName,str,element);

		}

		/// <summary>
		/// Returns true if the element's property might be set with the given value.
		/// </summary>
		/// <param name="element">Instance of the element adding the property.</param>
		/// <param name="propName">String containing the name of the property to be added.</param>
		/// <param name="propValue">String containing the new property value.</param>
		/// <returns>True/false.</returns>
		protected override bool CanAddProperty(Element element, string propName, string propValue)
		{
			// Only "@url" can be added, and only when a default diagram exists.
			bool result=false;
			switch (propName)
			{
				case "@url":
					Entity refCol=GetDefaultReferenceCollection(element, true);
					if (refCol!=null)
					{
						result=refCol.canAddProperty(propName, propValue);
					}
					break;
			}
			return result;
		}
		/// <summary>
		/// Adds an User Defined Property with the given name and value to the 'altertemplate'.
		/// </summary>
		/// <param name="element">Instance of the parent element (on which Add Property action is executed).</param>
		/// <param name="propertyName">String containing the property name.</param>
		/// <param name="propertyValue">String containing the property value.</param>
		/// <returns>User Defined Property instance or null.</returns>
		protected override Property AddProperty(Element element, string propertyName, string propertyValue){
			Property result=null;
			switch (propertyName)
			{
				case "@url":
					Entity refCol=GetDefaultReferenceCollection(element, true);
					if (refCol!=null)
					{
						result=refCol.addProperty(propertyName, propertyValue);
					}
					break;
			}
			return result;

		}

		/// <summary>
		/// Returns list of pre-defined PropertyName strings.
		/// </summary>
		/// <param name="element">Instance of the element containing a customizable property.</param>
		/// <returns></returns>
		protected override ICollection PropertyNames(Element element) {
			return ourPropertySet;
		}

		/// <summary>
		/// Returns list of pre-defined PropertyName strings.
		/// </summary>
		/// <param name="element">Instance of the element containing a customizable property.</param>
		/// <returns></returns>
		protected override PropertyEnumeration Properties(Element element, string propName) {
			PropertyEnumeration propEnum = base.Properties(element, propName);
			PropertyEnumeration diagPart=null;
			// Diagram properties are merged in only when all properties or "@url" are requested.
			if (propName==null || propName=="@url")
			{
				Entity refCol=GetDefaultReferenceCollection(element, false);
				if (refCol!=null)
				{
					diagPart=refCol.properties(propName);
				}
			}
			return (diagPart==null)?propEnum: PropertyEnumerationMerger.createMerged(new PropertyEnumeration[] { propEnum, diagPart});
		}

		/// <summary>
		/// When bychildren is true, the last child collection with "$defaultDiagram" is used. When
		/// it is false, the first design-model child with "$defaultDiagram" is used. Deleted
		/// packages always give null.
		/// </summary>
		private Entity GetDefaultReferenceCollection(Element element, bool bychildren)
		{
			ReferenceCollection result = null;
			Entity pkg = ModelSearchHelper.GetEntity(element);
			if (pkg.isDeleted())
			{
				return null;
			}
			if (!bychildren)	//this only works for the landed packages
			{
				DesignModel.DSModel.IDSDiagram dDiag = null;
				DesignModel.DSModel.IDSPackage dPack = DesignModel.DSModel.DesignModelAccess.Model.FindByUid(pkg.getUniqueName().getUin()) as DesignModel.DSModel.IDSPackage;
				if (dPack != null)
				{
					foreach (DesignModel.DSModel.IDSElement child in dPack.GetChildElements()) 
					{
						if (child.getProperty("$defaultDiagram") != null)
						{
							dDiag = (DesignModel.DSModel.IDSDiagram) child;
							break;
						}
					}
					if (dDiag != null)
					{
						// An Id of -1 means no id, so the lookup falls back to the diagram's
						// unique name.
						if (dDiag.Id != -1)
						{
							result=(ReferenceCollection) element.getModel().findElement(dDiag.Id);
						}
						if (result == null)
						{
							result=(ReferenceCollection) element.getModel().findElement(DesignModel.DSModel.DSUtils.UinHelper.getUin(dDiag));
						}
					}
				}
			}
			else
			{
				ReferenceCollectionEnumeration en=pkg.childReferenceCollections();
				while(en.hasMoreElements())
				{
					ReferenceCollection rc=en.next();
					if (rc.hasProperty("$defaultDiagram"))
					{
						result=rc;
					}
				}
			}
			return result;
		}
	}
}
