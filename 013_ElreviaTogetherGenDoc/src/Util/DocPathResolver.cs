/*
 * Builds the link from one generated HTML page to the page or anchor that documents a model
 * element. getElementDocPath sorts the element with MetaInfoResolver by category and meta type. It
 * picks a package folder with getPackageFolder and a page name, plus an anchor for members and
 * diagram-only shapes. StringUtility then turns backslashes into slashes and adds one "../" per
 * folder level of the page the link sits on. Classifier and member names carry their
 * enclosing-classifier chain and a generic-parameter suffix, and operation anchors also carry a
 * parameter type list. The element, diagram and view type are fixed by the constructor and read by
 * the calls.
 */
using System;
using System.Collections.Generic;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Config;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.InternalAPI.Diagnostics;
using Elrevia.Together.XMLExport;

namespace Elrevia.Together.GenDoc.Util
{
    public class DocPathResolver
    {
        /// <summary>
        /// Extension of every page name built here, including the pages named after diagrams by
        /// getFilename.
        /// </summary>
        private const String ext = ".html";
        private Element myElement;
        /// <summary>
        /// Diagram used for a diagram-only node when ModelSearchHelper finds no diagram for the
        /// node itself.
        /// </summary>
        private Entity myDiagram;
        private String myDocumentationDirectory;
        /// <summary>
        /// True only for the toOMODEL_VIEW view type; in that case diagram-only nodes link to an
        /// anchor on their package summary instead of an anchor on a diagram page.
        /// </summary>
        private bool modelcentric;

        public DocPathResolver(Element element, string outDir, Entity diagram, NavigationViewType modelType)            
        {
            myElement = element;
            myDiagram = diagram;
            myDocumentationDirectory = outDir;
            modelcentric = NavigationViewType.toOMODEL_VIEW.Equals(modelType);
        }

        /// <summary>
        /// Takes the file name after the last backslash or slash of "$file", turns spaces into underscores
        /// and adds ".html". For example "C:\\m\\Main Diagram" gives "Main_Diagram.html".
        /// </summary>
        public static  String getFilename(ReferenceCollection refcol)
        {
            String shjar = refcol.getPropertyValue("$file");
            // LastIndexOfAny returns -1 when there is no separator, so adding 1 keeps the whole
            // value.
            return shjar.Substring(shjar.LastIndexOfAny(new char[] {'\\', '/'}) + 1).Replace(' ', '_') + ext;
        }

        public String getElementDocPath()
        {
            // "navigation.jar" contains no slash, so getRelativePath adds no "../" and the result
            // is relative to the output root.
            return getElementDocPath("navigation.jar");
        }

        /// <summary>
        /// fromFileName is the page that will hold the link. For example, an operation run with no
        /// parameters in class Checker whose package folder is "com.example" becomes
        /// "/com/example/Checker.html#run()", and from "navigation.jar" this is returned as
        /// "com/example/Checker.html#run()".
        /// </summary>
        public String getElementDocPath(String fromFileName)
        {
            String docPath = "";
            String elementName = "";
            String metaClass = myElement.getUniqueName().getMetaclass();

            // The name is built before any branch. Classifiers get the outer-class chain and
            // generics, for example "Outer(T).Inner". Members get their name plus their own
            // generics, and every other element uses only $name.
            if (MetaInfoResolver.isClassifier(myElement))
            {
                elementName = classifierName(myElement) + templateParams(myElement);
            }
            else if (MetaInfoResolver.isMember(myElement))
            {
                elementName = myElement.getPropertyValue("$name") + templateParams(myElement);
            }
            else
            {
                elementName = myElement.getPropertyValue("$name");
            }

            // The project always maps to the root overview page, which is returned without any
            // relative prefix.
            if ("Project".Equals(metaClass))
            {
                return "overview-summary.html";
            }
            else if (MetaInfoResolver.isMember(myElement))
            {
                // Members have no page of their own; they are anchors on the page of their owning
                // classifier, which cnParent names.
                Entity parent = myElement.getParent();
                String cnParent = classifierName(parent) + templateParams(parent);
                // The folder is that of the nearest Package or Project above the owner. For a
                // Project, getPackageFolder gives null and processPackageName gives "", so the
                // page sits at the root.
                docPath = StringUtility.processPackageName(getPackageFolder(FindNotClassParent(parent)));
                String mt = MetaInfoResolver.metaInfo(myElement).TheMetaType;
                
                // Source-code operation kinds take their anchor suffix from the $Parameters
                // property list. Design operations use their Parameter child entities instead. All
                // other members anchor on the bare name.
                if ("mt:Operator".Equals(mt) || "mt:Operation".Equals(mt) || "mt:Indexer".Equals(mt) || "mt:Constructor".Equals(mt) || "mt:Destructor".Equals(mt))
                {
                    docPath = StringUtility.processBackSlashes(docPath + "/" + cnParent + ext + "#" + elementName + getParenthesesSc());
                }
                else if ("mt:design:Operation".Equals(mt))
                {
                    docPath = StringUtility.processBackSlashes(docPath + "/" + cnParent + ext + "#" + elementName + getParenthesesDesign());
                }
                else
                {
                    docPath = StringUtility.processBackSlashes(docPath + "/" + cnParent + ext + "#" + elementName);
                }

                return StringUtility.getRelativePath(docPath, fromFileName);
            }
            else if (MetaInfoResolver.isNode(myElement))
            {
                // A package links to the package-summary.html inside its own folder.
                if ("Package".Equals(metaClass))
                {
                    docPath = StringUtility.processPackageName(getPackageFolder(myElement));
                    docPath = StringUtility.processBackSlashes(docPath + "/" + "package-summary.html");
                    return StringUtility.getRelativePath(docPath, fromFileName);
                }

                Entity diagram = ModelSearchHelper.FindDiagramForEntity((Entity)myElement);
                // Nodes that are neither source code nor classifiers have no page of their own.
                // They link to an "#RefID=..." anchor, either on a diagram page or, in the model
                // view, on the summary of the enclosing package.
                if (!myElement.hasProperty("$isSourceCode") && !MetaInfoResolver.isClassifier(myElement))
                {
                    if (!modelcentric) 
                    {
                        // The diagram found for the entity is used, otherwise the view diagram;
                        // with neither, the relative path is built from an empty target.
                        if (diagram == null)
                            diagram = myDiagram;
                        if (diagram != null)
                        {
                            String iddg = "";
                            if (myDiagram != null)
                                iddg = myDiagram.getPropertyValue("$name");
                            docPath = StringUtility.processPackageName(getPackageFolder(diagram.getParent()));
                            // For example, a diagram whose $file is "C:\m\Main Diagram" in package
                            // "p", holding a node whose ID is 42, gives
                            // "/p/Main_Diagram.html#RefID=42".
                            docPath = StringUtility.processBackSlashes(docPath + "/" + getFilename((ReferenceCollection)diagram) + "#Ref" + getID(myElement));
                        }
                    } else
                    {
                        docPath = StringUtility.processPackageName(getPackageFolder(ModelSearchHelper.FindParentByMetaclass((Entity)myElement, new string[] { "Package" })));
                        docPath = StringUtility.processBackSlashes(docPath + "/" + "package-summary.html");
                        docPath = docPath + "#Ref" + getID(myElement);
                    }

                    return StringUtility.getRelativePath(docPath, fromFileName);
                }
                else
                {
                    // Classifiers and source-code nodes get their own page, elementName plus
                    // ".html", which is appended after the branch chain in the folder of the
                    // nearest enclosing Package or Project.
                    Element element = FindNotClassParent(myElement);
                    docPath = StringUtility.processPackageName(getPackageFolder(element));
                }
            }
            else if (MetaInfoResolver.isDigram(myElement))
            {
                // A diagram sits in its parent's folder, and getFilename below derives its page
                // name from $file.
                docPath = StringUtility.processPackageName(getPackageFolder(myElement.getParent()));
            }

            // An element that matches none of the categories above keeps docPath as "", so its
            // page lands at the root.
            if (MetaInfoResolver.isDigram(myElement))
                docPath = StringUtility.processBackSlashes(docPath + "/" + getFilename((ReferenceCollection)myElement));
            else
                docPath = StringUtility.processBackSlashes(docPath + "/" + elementName + ext);

            return StringUtility.getRelativePath(docPath, fromFileName);
        }

        public static String getID(Element element)
        {
            return "ID=" + element.getUniqueName().getID();
        }

        /// <summary>
        /// Tries $Package, then $qualified_name, then $name, and skips null or empty values. It
        /// returns null for a null element or the Project, and processPackageName maps that null to
        /// the root folder.
        /// </summary>
        public static String getPackageFolder(Element package)
        {
            String name = null;

            if (package == null || "Project".Equals(package.getUniqueName().getMetaclass()))
            {
                return null;
            }

            if (package.hasProperty("$Package"))
            {
                name = package.getPropertyValue("$Package");
            }

            if ((name == null) || (name.Length <= 0))
            {
                if (package.hasProperty("$qualified_name"))
                {
                    name = package.getPropertyValue("$qualified_name");
                }
            }

            if ((name == null) || (name.Length <= 0))
            {
                name = package.getPropertyValue("$name");
            }

            return name;
        }

        /// <summary>
        /// Climbs recursively from the element's parent and stops at the first Package or Project.
        /// If it runs out of parents, it returns null.
        /// </summary>
        public Entity FindNotClassParent(Element element)
        {
            Entity parent = element.getParent();

            if (parent != null && !MetaInfoResolver.isNamespace(parent))
            {
                parent = FindNotClassParent(parent);
            }

            return parent;
        }
        
        /// <summary>
        /// Builds a suffix from $generic_parameters and drops duplicate names. Parameters K and V
        /// give "(K@V)", and when the export language is delphi they give "&lt;K,V&gt;(K@V)". A
        /// null element or no parameters gives "".
        /// </summary>
        private String templateParams(Element element) 
        {
            if (element == null) return "";
            PropertyEnumeration properties = element.properties("$generic_parameters");

            if (properties == null || !properties.hasMoreElements()) return "";

            System.Collections.ArrayList coll = new System.Collections.ArrayList(properties.getCount());
            String result = "";

            if ("delphi".Equals(ModelExporter.getLanguage()))
            {
                result = "<";

                while (properties.hasMoreElements())
                {
                    Property gParam = properties.next();
                    PropertyMap props = gParam.getSubproperties();
                    String paramName = props.getPropertyValue("$g$name");

                    if (!coll.Contains(paramName))
                    {
                        coll.Add(paramName);

                        result += paramName;
                        result += ",";
                    }
                }
                // Drops the trailing comma left by the loop before closing the angle list.
                result = result.Remove(result.Length - 1) + ">";
            }

            // The enumeration is fetched again because the delphi loop above reads the first one
            // to its end.
            PropertyEnumeration properties2 = element.properties("$generic_parameters");

            if (properties2 == null || !properties2.hasMoreElements()) return "";

            System.Collections.ArrayList coll2 = new System.Collections.ArrayList(properties2.getCount());
            result += "(";

            while (properties2.hasMoreElements())
            {
                Property gParam = properties2.next();
                PropertyMap props = gParam.getSubproperties();
                String paramName = props.getPropertyValue("$g$name");

                if (!coll2.Contains(paramName))
                {
                    coll2.Add(paramName);

                    result += paramName;
                    result += "@";
                }
            }
            // Drops the trailing "@" before closing the parenthesised list; the first name is
            // always added, so the list is never just "(".
            result = result.Remove(result.Length - 1) + ")";

            return result;
        }

        /// <summary>
        /// Walks up the parents and prefixes each enclosing classifier together with its generics.
        /// For example, Inner inside a generic Outer with parameter T gives "Outer(T).Inner". The
        /// walk stops at a Package or Project, at a parent with metaclass Model, or when there is
        /// no parent.
        /// </summary>
        private String classifierName(Element element)
        {
            String name = element.getPropertyValue("$name");
            Element parent = element.getParent();

            if ((parent == null) || ("Model".Equals(parent.getUniqueName().getMetaclass())))
                return name;

            if (!MetaInfoResolver.isNamespace(parent))
            {
                String cn = classifierName(parent) + templateParams(parent);
                return cn + "." + name;
            }

            return name;
        }

        /// <summary>
        /// Lists the parameter types of a design operation from its Parameter child entities,
        /// joined by "/", for example "(int/Customer)". A type reference that resolves to an entity
        /// contributes that entity's $name; otherwise $shortType is used. Any exception is traced
        /// and gives "()".
        /// </summary>
        private String getParenthesesDesign()
        {
            String paren = "(";

            try
            {
                System.Collections.ArrayList coll = new System.Collections.ArrayList();
                EntityEnumeration childEnum = ((Entity)myElement).childEntities();
                while (childEnum.hasMoreElements())
                {
                    Entity childElement = childEnum.next();

                    if ("Parameter".Equals(childElement.getUniqueName().getMetaclass()))
                    {
                        String paramType = childElement.getPropertyValue("$TypeRefElement");
                        Entity paramTypeElement = (paramType == null) ? null : findEntity(paramType);

                        paren += (paramTypeElement == null) ? childElement.getPropertyValue("$shortType") : paramTypeElement.getPropertyValue("$name");

                        if (childEnum.hasMoreElements())
                            paren += "/";
                    }
                }
            }
            catch (Exception e)
            {
                DebugMonitor.Trace(this, DebugMonitor.TraceCategory.Alert, e.Message, e.StackTrace);
                return "()";
            }

            return paren + ")";
        }

        /// <summary>
        /// Does the same as getParenthesesDesign, but reads the subproperties of each $Parameters
        /// entry instead of child entities.
        /// </summary>
        private String getParenthesesSc()
        {
            String paren = "(";

            try
            {
                System.Collections.ArrayList coll = new System.Collections.ArrayList();
                PropertyEnumeration childEnum = myElement.properties("$Parameters");
                
                while (childEnum.hasMoreElements())
                {
                    Property childElement = childEnum.next();
                    PropertyMap propertyMap = childElement.getSubproperties();
                    String paramType = propertyMap.getPropertyValue("$TypeRefElement");
                    Entity paramTypeElement = (paramType == null) ? null : findEntity(paramType);

                    if (paramTypeElement == null)
                        paren += propertyMap.getPropertyValue("$shortType");
                    else
                        paren += paramTypeElement.getPropertyValue("$name");
    
                    if (childEnum.hasMoreElements()) paren += "/";
                }
            }
            catch (Exception e)
            {
                DebugMonitor.Trace(this, DebugMonitor.TraceCategory.Alert, e.Message, e.StackTrace);
                return "()";
            }

            return paren + ")";
        }

        /// <summary>
        /// Looks the id up first as a string and then, if that finds nothing, as an int. A
        /// non-numeric id makes int.Parse throw, which is traced and gives null; a null id also
        /// gives null.
        /// </summary>
        private Entity findEntity(String id)
        {
            Entity element = null;

            try
            {
                if (id != null)
                {
                    element = (Entity)ModelAccess.getInstance().findElement(id);
                    if (element == null)
                        element = (Entity)ModelAccess.getInstance().findElement(int.Parse(id));

                    return element;
                }
            }
            catch (Exception e)
            {
                DebugMonitor.Trace(this, DebugMonitor.TraceCategory.Alert, e.Message, e.StackTrace);
                return null;
            }

            return null;
        }
    }
}
