/*
 * Base for creators of node elements. createElement takes the XMI element's name and builds an
 * entity template on the parent's model. It fills the template's ElementProperties table from the
 * fillObjectPropertiesTable hook, or with just the name. It asks the subclass's getmetaclass for
 * the metaclass and creates the child under the parent Entity. Delphi properties that carry a
 * getter or setter reference go through createDelphiProperty and the SCI Delphi helper instead.
 * Errors other than XMIException are logged and rethrown as XMIException carrying the name and the
 * original message.
 */
using System;
using System.Collections;
using Elrevia.SCI;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.SCI;
using Elrevia.Together.XMIExchange.elements;
using Elrevia.Together.XMIExchange.util;
using Elrevia.Together.XMIExchange.Registry;

namespace Elrevia.Together.XMIExchange.creators
{
	/// <summary>
	/// Common class for all node element creators.
	/// </summary>
	public abstract class StandardNodeCreator : IXMIElementCreator{

        /// <summary>
        /// Return metaclass name.
        /// </summary>
		protected internal abstract string getmetaclass(XMIElement parent, XMIElement element);

        /// <summary>
        /// Create node element on TogetherJ.
        /// </summary>
        public virtual void createElement(XMIElement parent, XMIElement element) {

            // The cast sits outside the try, so an element of another type fails with
            // InvalidCastException rather than XMIException.
            XMIAbstractElement xmiAbstractElement = (XMIAbstractElement)element;
            string name = xmiAbstractElement.getAttributeValue("name");
            try {
                Diagnostic.print("createElement " + name + " on " + parent + " " + parent.GetType().FullName);
                Entity iParent = parent.getRwiElement();
                if (iParent == null) {
                    // The XMIException raised here passes through the first catch unchanged.
                    throw new XMIException("xmi.import.error.cannot.create.null", name);
                }

                // The parent is recorded before creation, so the element refers to it even when
                // creation fails later.
                xmiAbstractElement.setParent(iParent);
                
                Entity template = iParent.getModel().createEntityTemplate();
                XMIImportUtils.setPropertySilent(template, XMIPropertySet.NAME, name);
                // The hook gets null and returns either null or its own table; the default returns
                // null.
                Hashtable ht = fillObjectPropertiesTable(null, parent, element);
                // With no hook table and SET_NAME_IN_TEMPLATE true (the default), the template
                // gets a table holding only the name. When that flag is false, no table is
                // attached at all.
                if (ht != null)
                    template.setObjectPropertyValue("ElementProperties", ht);
                else
                    if (SET_NAME_IN_TEMPLATE)
                    {
                        ht = new Hashtable();
                        ht[XMIPropertySet.NAME]= name;
                        template.setObjectPropertyValue("ElementProperties", ht);
                    }
                
                // For example, AttributesCreatorSC returns "rc:Property" for interface members and
                // for property attributes.
                string metaclass = getmetaclass(parent, element);
                Entity iChild = null;
                // Handle as a special case delphi properties:
                if (metaclass == "rc:Property" && "delphi".Equals(iParent.getPropertyValue(XMIPropertySet.LANGUAGE)))
                {
                    // Need to add as member; then set attributes
                    Hashtable properties = template.getObjectPropertyValue("ElementProperties") as Hashtable;
                    string getterRef = xmiAbstractElement.getAttributeValue("getterReference");
                    string seterRef = xmiAbstractElement.getAttributeValue("setterReference");
                    // Only a Delphi property with at least one accessor reference takes the SCI
                    // path.
                    if (getterRef != null || seterRef != null )
                    {
                        if (getterRef != null)
                        {
                            properties["getterReference"] = getterRef;
                            // A getter such as "GetCount" is flagged as a method, while "FCount"
                            // is not. The flag reaches the child through the copy loop in
                            // createDelphiProperty.
                            if (getterRef.StartsWith("Get"))
                            {
                                properties["getterIsMethod"] = "true";
                            }
                        }
                        if (seterRef != null)
                        {
                            properties["setterReference"] = seterRef;
                        }

                        iChild = createDelphiProperty(iParent, template);
                    }
                    else
                    {
                        // A Delphi property without accessors takes the same generic path as any
                        // other metaclass.
                        iChild = XMIImportUtils.createChildThrow(metaclass, template, iParent);
                    }
                }
                else
                {
                    iChild = XMIImportUtils.createChildThrow(metaclass, template, iParent);
                }                
                // A null child is only logged. It is still stored below, and setEntityProperties
                // still runs.
                if (iChild != null){
                    // now the element was successfully created                    
                    Diagnostic.print(iChild.getUniqueName().getMetaclass() + " '" + iChild.getPropertyValue(XMIPropertySet.NAME) + "' created successfully: " + iChild);
                }else{
                    Diagnostic.print("Error by creating child element. Metaclass=" + metaclass + " for parent " + iParent);
                }
                              
                xmiAbstractElement.setRwiElement(iChild);
                element.setEntityProperties();
            } catch (XMIException e) {
                // XMIException passes through, so its message key is not wrapped a second time.
                throw e;
            } catch (Exception e) {
                Diagnostic.printError(e);
                // Any other failure is logged, then reported under the generic creation key with
                // the element name and the original message.
                throw new XMIException("xmi.import.error.cannot.create.exc", name, e.Message);
            }
        }

        /// <summary>
        /// Finds the SciClass for the parent and passes the name, type and accessor references from
        /// the template to the Delphi helper as a new property member. It maps the result back to a
        /// model Entity, then copies the remaining template values onto it.
        /// </summary>
        private Entity createDelphiProperty(Entity parent, Entity template)
        {
            Entity iChild = null;
            // look for the corresponding class
            SciClass scicl = SciHelperAccess.SciHelper.FindSciElement(parent) as SciClass;
            // create with sci to get the set/get properly set
            Hashtable properties = new Hashtable();

            Hashtable templateProperties = template.getObjectPropertyValue("ElementProperties") as Hashtable;
            string propName = templateProperties[XMIPropertySet.NAME] as string;
            string type = templateProperties["$typeName"] as string;
            string getterReference = templateProperties["getterReference"] as string;
            string setterReference = templateProperties["setterReference"] as string;

            // Only values that are present are added, so the helper receives just the keys
            // supplied.
            if ( propName != null)
            {
                properties.Add("name", propName);
            }
            if (type != null)
            {
                properties.Add("type", type);
            }
            if (getterReference != null)
            {
                properties.Add("getterReference", getterReference);
            }
            if (setterReference != null)
            {
                properties.Add("setterReference", setterReference);
            }

            SciDelphiHelper helper = scicl.Project.GetLanguageHelper() as SciDelphiHelper;
            SciMember member = helper.PasteNewMember(SciElementKind.SEK_PROPERTY, scicl, properties);
            iChild = SciHelperAccess.SciHelper.FindModelNode(member) as Entity;
 
            try {
                // Keys already given to the helper are skipped. Each other string value is set
                // only if it differs from the child's current value and canSetPropertyValue allows
                // it; for example, getterIsMethod "true".
                IDictionaryEnumerator enumerator = templateProperties.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    DictionaryEntry entry = enumerator.Entry;
                    string key = entry.Key as string;
                    string value = entry.Value as string;
                    // filter a bit
                    if (key != null && !XMIPropertySet.NAME.Equals(key) && !"$typeName".Equals(key)
                        && !"getterReference".Equals(key) && !"setterReference".Equals(key) )
                    {
                        // for access to PropertyMap
                        string currentValue = iChild.getPropertyValue(key);
                        if (value != null && ! value.Equals(currentValue) && iChild.canSetPropertyValue(key, value, template)) 
                        {
                            iChild.setPropertyValue(key, value, template);
                        }
                    }
                }
            }
            catch { }


			// Errors in the copy loop are swallowed, so a partly updated child is still returned.
			return iChild;
        }

        /// <summary>
        /// the SET_NAME_IN_TEMPLATE must be set to true for all types where the property name is writable
        /// external and has some checks. If it is not set the check cannot be done for th egiven property.
        /// By default the real test on the setting of this property is implemented there. If false no template 
        /// is set and the name cannot be changed afterwards. This is the case for all (originaly) opentogether
        /// objects. With true, the setting for openapi is done externally.
        /// </summary>
        public bool SET_NAME_IN_TEMPLATE = true;

	    /// <summary>
	    /// Hook for subclasses to add template properties. ClassCreatorSC, for example, adds the
	    /// extended stereotype, creating the table when it is null.
	    /// </summary>
	    protected internal virtual Hashtable fillObjectPropertiesTable(Hashtable ht, XMIElement parent, XMIElement element)
	    {
	        return ht;
	    }

        /// <summary>
        /// All node creators report priority 0 unless a subclass overrides this.
        /// </summary>
        public virtual int getPriority() {
            return 0;
        }
    }
}
