/*
 * Builds and parses colon-separated identifiers (PUINs) for elements, links, projects, UML
 * packages and labels, such as "csharp:e_class:src:My|Proj:Ns.Cls". Builders join domain, element
 * type, "src" or "lib" location, project name and qualified name with megabuild, turning ':' in
 * project names into '|'; parsers turn it back. convertUin2Qualified chooses the older
 * "source:"/"project:" layout or the newer language-prefixed one by the first segment, then
 * matches the newer one against source-code, msil and UML-package patterns in turn. The static
 * constructor fills the shared domain tables and compiles those patterns. Other helpers pack
 * identifiers behind '%', recover a child's identifier from before a parent rename, and shrink
 * generic names.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Elrevia.SCI;

namespace Elrevia.Together.InternalAPI.Util.Persistence
{
    /// <summary>
    /// Declared abstract but holds only static members and nested types, so callers use it without
    /// instances.
    /// </summary>
    public abstract class UniqueNameUtil
    {

        #region Puin Domains

        /// <summary>
        /// guessVersion returns these cast to int (0 and 1), or -1 when it recognises neither;
        /// convertUin2Qualified switches on the cast values.
        /// </summary>
        public enum PUINVersion
        {
            VERSION_10,
            VERSION_X
        }

        /// <summary>
        /// Separates the segments of every PUIN. Project names have it replaced by '|' before
        /// joining, but qualified names may keep it, which is why parsers glue trailing segments
        /// back together.
        /// </summary>
        public const char PUIN_SEPARATOR_CHAR = ':';
        /// <summary>
        /// Also used by pathToNamespace, buildChildPackagePUIN and getOldUinOfChild, which appends
        /// it to parent names before rewriting a child's name.
        /// </summary>
        public const char PUIN_NEST_SEPARATOR_CHAR = '.'; // i.e. csharp.Thing.OtherThing.InnerOtherThing

        /// <summary>
        /// "design" counts as a version-X domain but matches none of the three compiled patterns,
        /// so convertUin2Qualified returns null for "design:" identifiers.
        /// </summary>
        public const string REGEX_VERSION10_DESIGN_UIN = "design:";

        /// <summary>
        /// Version-10 domains: "source" starts the old element form read by
        /// ver10_convertUin2Qualified and convertOldUin, and "project" starts the project
        /// identifiers that buildProjectPUIN produces.
        /// </summary>
        public const String PUIN_DOMAIN10_SOURCE = "source";
        public const String PUIN_DOMAIN10_PROJECT = "project";
        /// <summary>
        /// Full source-code pattern and its left part, both assembled in the static constructor
        /// from ourLanguageOnlyDomains and exposed read-only through the two properties below.
        /// </summary>
        private static readonly string _REGEX_XVERSION_SOURCECODE_UIN;
        private static readonly string _REGEX_SOURCECODE_LEFTPART;
        public static string REGEX_XVERSION_SOURCECODE_UIN { get { return _REGEX_XVERSION_SOURCECODE_UIN; } }
        public static string REGEX_SOURCECODE_LEFTPART { get { return _REGEX_SOURCECODE_LEFTPART; } }


        /// <summary>
        /// Domain names used as the first segment; _getDomain accepts element languages spelled
        /// exactly csharp, cpp, delphi, vbnet or msil and nothing else.
        /// </summary>
        public const String PUIN_DOMAIN_CSHARP = "csharp";
        public const String PUIN_DOMAIN_CPP = "cpp";
        public const String PUIN_DOMAIN_VBNET = "vbnet";
        public const String PUIN_DOMAIN_MSIL = "msil";
        public const String PUIN_DOMAIN_DESIGN = "design";
        public const String PUIN_DOMAIN_JDT = "jdt"; // this is from java
        public const String PUIN_DOMAIN_UML = "uml";
        public const String PUIN_DOMAIN_ECO = "ecosource";
        public const String PUIN_DOMAIN_DELPHI = "delphi"; 

        /// <summary>
        /// First segment of the identifiers from buildPropertyReferencePUIN;
        /// isPropertyReferencePUIN tests for this prefix.
        /// </summary>
        public const string PUIN_DOMAIN_LABEL = "label"; // id for graphic label

        /// <summary>
        /// Checked only by isAutodependencyRuntimeUin; it is in none of the domain tables, so
        /// guessVersion returns -1 for such strings.
        /// </summary>
        public const string PUIN_FAKEDOMAIN_RUNTIME_AUTODEPENDENCY = "autodependency#";

        /// <summary>
        /// Second segment of a node or link PUIN: node types come from getNodeSubdomain, link types
        /// (the "l_" values) from getLinkSubdomain.
        /// </summary>
        public const String PUIN_SUBDOMAIN_PACKAGE = "package";
        public const String PUIN_ELEMENTTYPE_CLASS = "e_class";
        public const String PUIN_ELEMENTTYPE_OPERATION = "e_method";
        public const String PUIN_ELEMENTTYPE_FIELD = "e_field";
        public const String PUIN_ELEMENTTYPE_EVENT = "event";
        public const String PUIN_ELEMENTTYPE_PROPERTY = "e_property";
        public const String PUIN_ELEMENTTYPE_ASSOCIATION = "l_ast";
        public const String PUIN_ELEMENTTYPE_DEPENDENCY = "l_dpn";
        public const String PUIN_ELEMENTTYPE_GENERALIZATION = "l_gnt";
        public const String PUIN_ELEMENTTYPE_IMPLEMENTATION = "l_impl";
        public const String PUIN_ELEMENTTYPE_CONNECTOR = "l_conn";

        /// <summary>
        /// Third segment of non-UML PUINs. The element and project builders here choose only "src"
        /// or "lib"; "bin" and "ref" reach a PUIN only through a caller-supplied location.
        /// </summary>
        public const string PUIN_LOCATION_SRC = "src";
        public const string PUIN_LOCATION_LIB = "lib";
        public const string PUIN_LOCATION_BIN = "bin";
        public const string PUIN_LOCATION_REF = "ref";

        /// <summary>
        /// Domain tables filled once in the static constructor. For the two Hashtables only a
        /// non-null value matters, so "source" mapping to the value "project" has no effect on
        /// lookups.
        /// </summary>
        private static System.Collections.Hashtable ourVersion10domains;
        private static System.Collections.Hashtable ourVersion10subdomains;
        private static Hashset ourVersionXdomains;
        private static Hashset ourSourcecodeDomains;
        private static Hashset ourLanguageOnlyDomains;
        #endregion

        #region Puin Transformations
        /// <summary>
        /// Returns the qualified name and fills the other parts, with the project decoded from '|'
        /// back to ':'. Example: "csharp:e_class:src:My|Proj:Ns.Cls" gives "Ns.Cls", project
        /// "My:Proj", domain "csharp", location "src", element type "e_class"; "project:lib:P"
        /// gives "" with project "P" and location "lib".
        /// </summary>
        public static String convertUin2Qualified(String puin, out string project, out string domain, out string location, out string elementType)
        {
            string qname = null;
            project = null;
            domain = null;
            location = null;
            elementType = null;
            int uinversion = guessVersion(puin);
            // guessVersion yields -1 for null, colon-free or unknown-domain input; no case then
            // runs and every output, including the result, stays null.
            switch (uinversion)
            {
                case (int)PUINVersion.VERSION_10:
                    qname = ver10_convertUin2Qualified(puin, out project, out domain, out location, out elementType);
                    break;
                case (int)PUINVersion.VERSION_X:
                    qname = verX_convertUin2Qualified(puin, out project, out domain, out location, out elementType);
                    break;
            }
            // Decoding applies to the project part only and to both layouts; a null project passes
            // through unchanged.
            decodeXmlChars(ref project);
            return qname;
        }

        /// <summary>
        /// Applies the same encoding the builders use, so "A:B" becomes "A|B", the form found in a
        /// built PUIN's project segment.
        /// </summary>
        public static string getExternalProjectName(string projectName)
        {
            encodeXmlChars(ref projectName);
            return projectName;
        }

        /// <summary>
        /// Reverses encodeXmlChars by turning every '|' back into ':'; null stays null.
        /// </summary>
        private static void decodeXmlChars(ref string encodedstr) 
        {
            if (encodedstr != null)
            {
                encodedstr = encodedstr.Replace('|', ':');
            }
        }

        /// <summary>
        /// Every ':' becomes '|', so the name stays one segment and REGEX_REGEX_PROJECT, which
        /// allows '|' but not ':', can match it.
        /// </summary>
        private static void encodeXmlChars(ref string rawstr)
        {
            if (rawstr != null)
            {
                rawstr = rawstr.Replace(':', '|');
            }
        }


        /// <summary>
        /// This and the next two overloads discard the outputs they do not return and otherwise
        /// behave like the five-output form.
        /// </summary>
        public static String convertUin2Qualified(String puin, out string project, out string domain, out string location)
        {
            string typedummy;
            return convertUin2Qualified(puin, out project, out domain, out location, out typedummy);
        }


        public static String convertUin2Qualified(String puin, out string project, out string elementType)
        {
            string domaindummy, locationdummy;
            return convertUin2Qualified(puin, out project, out domaindummy, out locationdummy, out elementType);
        }


        public static String convertUin2Qualified(String puin, out string project)
        {
            string typedummy, locationdummy;
            return convertUin2Qualified(puin, out project, out typedummy, out locationdummy);
        }




        /// <summary>
        /// Uses the element's own QualifiedName as the last segment; the two-argument overload
        /// decides the layout.
        /// </summary>
        public static String buildNodePUIN(SciElement sciElement)
        {
            return buildNodePUIN(sciElement, sciElement.QualifiedName);
        }

        public static String buildAssociationClassLinkAspectNodePUIN(SciElement sciElement)
        {
            // An ordinary node PUIN plus ASSOCIATION_CLASS_LINK_APECT_UIN_SUFFIX;
            // extractAssociationClassUin strips the suffix to get the node PUIN back.
            return (buildNodePUIN(sciElement) + ASSOCIATION_CLASS_LINK_APECT_UIN_SUFFIX);
        }

        /// <summary>
        /// Makes "label:&lt;text&gt;:&lt;origin&gt;", where text is propertyName mapped through
        /// LabelPropertyTable, unknown names passing as they are. Example: ("realization",
        /// "csharp:e_class:src:P:A", false) gives "label:realize:csharp:e_class:src:P:A". The
        /// origin keeps its own colons, so getPropertyReferenceOrigin drops only the first two
        /// segments to recover it.
        /// </summary>
        public static String buildPropertyReferencePUIN(string propertyName, string originPUIN, bool trimDollars)
        {
            StringBuilder result = new StringBuilder(UniqueNameUtil.PUIN_DOMAIN_LABEL);
            result.Append(UniqueNameUtil.PUIN_SEPARATOR_CHAR);
            string puinText = LabelPropertyTable.toLabelText(propertyName);
            // With trimDollars, all leading '$' and '@' characters are removed from the label
            // text, so "$@x" becomes "x"; later ones stay.
            result.Append(trimDollars ? puinText.TrimStart(new char[] { '$', '@' }) : puinText);
            result.Append(UniqueNameUtil.PUIN_SEPARATOR_CHAR);
            result.Append(originPUIN);

            return result.ToString();
        }


        /// <summary>
        /// Keeps at most the first seven colon-separated segments: Split stops at eight parts so
        /// the eighth holds all the rest, and megabuild joins indexes 0 to 6. Example:
        /// "label:realize:csharp:e_class:src:P:A:B" becomes "label:realize:csharp:e_class:src:P:A";
        /// seven or fewer segments come back unchanged.
        /// </summary>
        public static String stripPropertyReferencePUIN(String propertyReferencePUIN)
        {
            String[] strings = propertyReferencePUIN.Split(new char[] { ':' }, 8);
            return megabuild(strings, 7);
        }


        /// <summary>
        /// Drops the first two segments, the label domain and label text, and rejoins the rest with
        /// ':', so the origin's own colons survive. The copy and join need at least three segments
        /// in labelUin.
        /// </summary>
        public static String getPropertyReferenceOrigin(String labelUin)
        {
            string[] strings = labelUin.Split(new char[] { ':' });
            string[] origin = new String[strings.Length - 2];
            Array.Copy(strings, 2, origin, 0, origin.Length);
            return megabuild(origin, Int32.MaxValue);
        }

        /// <summary>
        /// Layout is language:type:location:project:qname, except for packages (domain "uml"),
        /// which use uml:package:project:location:qname, the order REGEX_XVERSION_UML_UIN expects.
        /// Example: a class "Ns.Cls" with Language "csharp" in a project "My:Proj" that is not
        /// read-only gives "csharp:e_class:src:My|Proj:Ns.Cls". A null part from an unmapped
        /// language or kind leaves an empty segment, since StringBuilder appends a null string as
        /// nothing.
        /// </summary>
        public static String buildNodePUIN(SciElement sciElement, String qname)
        {
            // A namespace with an empty qualified name stands for the project root, so it is named
            // by the project PUIN ("project:src:..." or "project:lib:...") instead of a node PUIN.
            if (sciElement is SciNamespace && sciElement.QualifiedName.Length == 0)
            {
                return buildProjectPUIN(sciElement.Project);
            }

            String language = null;
            String type = null;
            String projectName = null;
            String location = null;

            language = getLanguageDomain(sciElement);
            type = getNodeSubdomain(sciElement);
            getProject(sciElement, out projectName, out location);
            // Encoding has to happen before joining, so a ':' in the project name cannot be read
            // as a separator by the parsers.
            encodeXmlChars(ref projectName);

            String result = null;

            if (language == UniqueNameUtil.PUIN_DOMAIN_UML)
            {
                result = megabuild(new String[] { language, type, projectName, location, qname }, Int32.MaxValue);
            }
            else
            {
                result = megabuild(new String[] { language, type, location, projectName, qname }, Int32.MaxValue);
            }

            return result;
        }

        /// <summary>
        /// Same two layouts as the element overload but with caller-supplied parts; only project is
        /// encoded, so a qname or location containing ':' is joined as given. getOldUinOfChild
        /// relies on this to rebuild a PUIN from parts convertUin2Qualified had decoded.
        /// </summary>
        public static String buildNodePUIN(String domain, String elementtype, String project, String location, String qname)
        {
            String result = null;

            encodeXmlChars(ref project);

            if (domain == UniqueNameUtil.PUIN_DOMAIN_UML)
            {
                result = megabuild(new String[] { domain, elementtype, project, location, qname }, Int32.MaxValue);
            }
            else
            {
                result = megabuild(new String[] { domain, elementtype, location, project, qname }, Int32.MaxValue);
            }

            return result;
        }

        public static String buildLinkPUIN(SciElement sciElement)
        {
            return buildLinkPUIN(sciElement, null);
        }

        /// <summary>
        /// Links always use language:type:location:project:qname, with no UML ordering. A non-null
        /// forcedSubdomain replaces the type from getLinkSubdomain, which is null for kinds it does
        /// not map. Example: an implementing inheritance in C# gives
        /// "csharp:l_impl:src:&lt;project&gt;:&lt;qname&gt;".
        /// </summary>
        public static String buildLinkPUIN(SciElement sciElement, string forcedSubdomain)
        {
            String language = null;
            String type = null;
            String projectName = null;
            String location = null;
            String qname = null;

            language = getLanguageDomain(sciElement);
            type = (forcedSubdomain == null ? getLinkSubdomain(sciElement) : forcedSubdomain);
            getProject(sciElement, out projectName, out location);
            encodeXmlChars(ref projectName);
            qname = sciElement.QualifiedName;

            return megabuild(new String[] { language, type, location, projectName, qname }, Int32.MaxValue);
        }

       
        /// <summary>
        /// Encodes the name, then builds "project:src:&lt;name&gt;", or "project:lib:&lt;name&gt;"
        /// when library is true.
        /// </summary>
        public static String buildProjectPUIN(string projectName, Boolean library)
        {
            encodeXmlChars(ref projectName);
            if (!library)
            {
                return buildProjectPUIN_Source(projectName);
            }
            else
            {
                return buildProjectPUIN_Library(projectName);
            }
        }

        /// <summary>
        /// Picks "src" only for SciProjectMutable and "lib" for any other kind; getProject, used
        /// for element PUINs, tests SciProjectReadOnly instead.
        /// </summary>
        public static String buildProjectPUIN(SciProject sciProject)
        {
            String location = sciProject.Kind == SciProjectKind.SciProjectMutable ? UniqueNameUtil.PUIN_LOCATION_SRC : UniqueNameUtil.PUIN_LOCATION_LIB;
            String qname = sciProject.Name;
            encodeXmlChars(ref qname);
            return megabuild(new String[] { UniqueNameUtil.PUIN_DOMAIN10_PROJECT, location, qname }, Int32.MaxValue);
        }


        /// <summary>
        /// Does not encode projectName, unlike buildProjectPUIN_Source, so a name containing ':'
        /// must already be encoded by the caller, as buildProjectPUIN does.
        /// </summary>
        public static String buildProjectPUIN_Library(string projectName)
        {
            String domain = UniqueNameUtil.PUIN_LOCATION_LIB;
            return megabuild(new String[] { UniqueNameUtil.PUIN_DOMAIN10_PROJECT, domain, projectName }, Int32.MaxValue);
        }

 
        /// <summary>
        /// Encodes again even when called from buildProjectPUIN; that is harmless because an
        /// encoded name has no ':' left to replace.
        /// </summary>
        public static String buildProjectPUIN_Source(string projectName)
        {
            String domain = UniqueNameUtil.PUIN_LOCATION_SRC;
            encodeXmlChars(ref projectName);
            return megabuild(new String[] { UniqueNameUtil.PUIN_DOMAIN10_PROJECT, domain, projectName }, Int32.MaxValue);
        }

        /// <summary>
        /// Under a project PUIN the child becomes a top-level UML package
        /// "uml:package:&lt;project&gt;:&lt;location&gt;:&lt;packageName&gt;"; under a "uml:" PUIN
        /// it is the parent plus "." and the name; any other parent gives null. Example: parent
        /// "project:src:My|Proj" and "pkg" give "uml:package:My|Proj:src:pkg", since the project is
        /// decoded by parsing and encoded again by buildPackagePUIN.
        /// </summary>
        public static String buildChildPackagePUIN(String parentPuin, String packageName)
        {
            String result = null;

            if (isProjectPUIN(parentPuin))
            {
                string project;
                string qualifiedName;
                string location;
                convertUin2Qualified(parentPuin, out project, out qualifiedName, out location);
                result = buildPackagePUIN(project, packageName, location);
            }
            else if (isUmlPackagePUIN(parentPuin))
            {
                // Nesting uses '.', so "uml:package:P:src:a" with "b" gives
                // "uml:package:P:src:a.b", which the UML pattern still matches because its qname
                // allows dots.
                result = parentPuin + PUIN_NEST_SEPARATOR_CHAR + packageName;
            }

            return result;
        }

        /// <summary>
        /// Builds uml:package:&lt;project&gt;:&lt;location&gt;:&lt;qualifiedName&gt;; the project
        /// is encoded here, so it must be passed decoded.
        /// </summary>
        public static String buildPackagePUIN(string project, String qualifiedName, string location)
        {
            String domain = UniqueNameUtil.PUIN_DOMAIN_UML;
            String type = UniqueNameUtil.PUIN_SUBDOMAIN_PACKAGE;
            encodeXmlChars(ref project);
            String result = megabuild(new String[] { domain, type, project, location, qualifiedName }, Int32.MaxValue);

            return result;
        }

        #endregion

        #region Puin-specific business methods

        /// <summary>
        /// The '#' characters fall outside the qname class of the source-code pattern, so parsing a
        /// string with this suffix reads only the part before it.
        /// </summary>
        public static readonly string ASSOCIATION_CLASS_LINK_APECT_UIN_SUFFIX = "###associationClass";

        /// <summary>
        /// Returns the input without the suffix, or null when the input is null or does not end
        /// with it; "X###associationClass" gives "X".
        /// </summary>
        public static string extractAssociationClassUin(string assClassLinkAspectUin)
        {
            string assclassUin = null;
            if (assClassLinkAspectUin != null)
            {
                if (assClassLinkAspectUin.EndsWith(ASSOCIATION_CLASS_LINK_APECT_UIN_SUFFIX))
                {
                    assclassUin = assClassLinkAspectUin.Substring(0, (assClassLinkAspectUin.Length - ASSOCIATION_CLASS_LINK_APECT_UIN_SUFFIX.Length));
                }
            }
            return assclassUin;
        }

        #endregion

        #region Puin Conversions

        /// <summary>
        /// Rewrites an old "source:&lt;project&gt;:&lt;name&gt;" identifier into a current node
        /// PUIN by looking the element up in the loaded model; any other input, or an element that
        /// is not found, is returned unchanged.
        /// </summary>
        public static String convertOldUin(String refUin)
        {
            String result = refUin;

            if (refUin.StartsWith("source:"))
            {
                string[] splitUin = refUin.Split(new char[] { ':' });

                // ending test is required to identify version10 vs versionX
                if (isVersion10SourceUin(splitUin) && splitUin.Length > 2) // i.e. "project" ":" "package" ":" "name" (splitUin[0] is "source")
                {
                    // In this layout split[1] is the project name and split[2] the element name;
                    // further segments are ignored.
                    String project = splitUin[1];
                    String name = splitUin[2];

                    SciProject sciProject = null;
                    // Takes the first project whose Name equals the segment exactly, without
                    // decoding '|'.
                    IEnumerator pe = SciModelAccess.Model.Projects().GetEnumerator();
                    while (pe.MoveNext())
                    {
                        SciProject candidate = pe.Current as SciProject;
                        if (candidate.Name == project)
                        {
                            sciProject = candidate;
                            break;
                        }
                    }
                    if (sciProject != null)
                    {
                        // Lookup order is class, then member, then namespace; the first non-null
                        // hit is used.
                        SciElement sciElement = sciProject.FindClass(name);

                        if (sciElement == null)
                        {
                            sciElement = sciProject.FindMember(name);
                        }

                        if (sciElement == null)
                        {
                            sciElement = sciProject.FindNamespace(name);
                        }

                        if (sciElement != null)
                        {
                            result = buildNodePUIN(sciElement);
                        }
                    }
                }
            }
            return result;
        }


        #endregion

        #region Puin-specific Conversions

        /// <summary>
        /// Joins with '%', so ("r1", "o1") gives "r1%o1"; decodeReferenceUin reverses it.
        /// </summary>
        public static String encodeReferenceUin(String runtimeReferenceUid, String referenceOriginUid)
        {
            return runtimeReferenceUid + "%" + referenceOriginUid;
        }

        /// <summary>
        /// Marks the parent with the literal "%parentuin%", e.g. "A%parentuin%B"; decodeParentUin
        /// looks for that marker.
        /// </summary>
        public static String encodeParentUin(String puin, String parentPuin)
        {
            return puin + "%parentuin%" + parentPuin;
        }

        /// <summary>
        /// Splits on '%': exactly two parts give the first as result and the second as originUid;
        /// any other count leaves originUid null and returns the first part, so "a%b%c" yields "a"
        /// with no origin.
        /// </summary>
        public static String decodeReferenceUin(String runtimeReferenceUid, out String originUid)
        {
            originUid = null;
            String[] splitted = runtimeReferenceUid.Split(new char[] { '%' });
            if (splitted.Length == 2)
            {
                originUid = splitted[1];
            }
            return splitted[0];
        }

        /// <summary>
        /// Accepts only three '%'-separated parts whose middle one is "parentuin"; then parentUin
        /// is the last and the first is returned. Any other input comes back whole with parentUin
        /// null, so a '%' inside either identifier stops the decoding.
        /// </summary>
        public static String decodeParentUin(String deltaProvidedUin, out String parentUin)
        {
            parentUin = null;
            String puin = deltaProvidedUin;
            String[] splitted = deltaProvidedUin.Split(new char[] { '%' });
            if (splitted.Length == 3 && splitted[1] == "parentuin")
            {
                parentUin = splitted[2];
                puin = splitted[0];
            }
            return puin;
        }

        #endregion

        #region Internals

        #region Filesystem methods (utilities)

        /// <summary>
        /// Turns a directory below root into a dotted name using Path.DirectorySeparatorChar, or
        /// returns null when path is not under root. With '/' as separator, root "/src/" and path
        /// "/src/pkg/sub" give "pkg.sub"; "/srcx/a" gives null because the character after the root
        /// is not a separator; a path equal to the root gives "".
        /// </summary>
        public static string pathToNamespace(string path, string root)
        {
            // Trimming trailing separators makes "/src/" and "/src" behave alike for the prefix
            // and boundary test that follows.
            root = root.TrimEnd(Path.DirectorySeparatorChar);

            // do I belong here?
            if (!path.StartsWith(root) || (path.Length > root.Length && path[root.Length] != Path.DirectorySeparatorChar))
            {
                return null;
            }

            // remove the path root
            string relativePath = path.Substring(root.Length);

            // remove the first and last path separators
            string namespaceName = relativePath.Trim(Path.DirectorySeparatorChar);

            // split the string, ex: "package/subpackage"
            string[] splits = namespaceName.Split(Path.DirectorySeparatorChar);

            // Parts are joined with '.'; an empty part from a doubled separator stays, so "a//b"
            // gives "a..b".
            StringBuilder builder = new StringBuilder();
            for (int i = 0; i < splits.Length; i++)
            {
                builder.Append(splits[i]);

                // separatorChar can only be inserted at String.Length > 0
                if (i < splits.Length - 1 && builder.Length > 0)
                {
                    builder.Append(PUIN_NEST_SEPARATOR_CHAR);
                }
            }

            return builder.ToString();
        }
        #endregion

        /// <summary>
        /// Packages map to "uml" whatever their language; every other element goes through
        /// _getDomain.
        /// </summary>
        private static String getLanguageDomain(SciElement element)
        {
            if (element.Kind == SciElementKind.SciElementKindPackage)
            {
                return UniqueNameUtil.PUIN_DOMAIN_UML;
            }
            return _getDomain(element.Language);
        }


        private static String getLanguageDomain(SciProject project)
        {
            return _getDomain(project.Language);
        }

        /// <summary>
        /// Passes through only "csharp", "cpp", "delphi", "vbnet" and "msil"; any other language
        /// string, including null, gives null, which leaves the domain segment of a built PUIN
        /// empty.
        /// </summary>
        private static String _getDomain(String sciLanguage)
        {
            String result = null;
            switch (sciLanguage)
            {
                case UniqueNameUtil.PUIN_DOMAIN_CSHARP:
                    result = UniqueNameUtil.PUIN_DOMAIN_CSHARP;
                    break;
                case UniqueNameUtil.PUIN_DOMAIN_CPP:
                    result = UniqueNameUtil.PUIN_DOMAIN_CPP;
                    break;
                case UniqueNameUtil.PUIN_DOMAIN_DELPHI:
                    result = UniqueNameUtil.PUIN_DOMAIN_DELPHI;
                    break;
                case UniqueNameUtil.PUIN_DOMAIN_VBNET:
                    result = UniqueNameUtil.PUIN_DOMAIN_VBNET;
                    break;
                case UniqueNameUtil.PUIN_DOMAIN_MSIL:
                    result = UniqueNameUtil.PUIN_DOMAIN_MSIL;
                    break;
                default:
                    break;
            }
            return result;
        }

        /// <summary>
        /// Maps element kinds to the type segment: class-like kinds to "e_class", callable and
        /// related kinds (including parameter, assert, factory, unit and program) to "e_method",
        /// fields to "e_field", properties to "e_property", events to "event", packages to
        /// "package". Projects and unlisted kinds give null.
        /// </summary>
        public static String getNodeSubdomain(SciElement element)
        {
            String result = null;

            switch(element.Kind)
            {
                case SciElementKind.SciElementKindAnnotationType: 
                case SciElementKind.SciElementKindClass:
                case SciElementKind.UnitClass:
                case SciElementKind.SciElementKindEnum:
                case SciElementKind.SciElementKindInterface:
                case SciElementKind.SciElementKindReference:
                case SciElementKind.SciElementKindStructure:
                case SciElementKind.SciElementKindUsecase:
                case SciElementKind.SciElementKindObject:
                case SciElementKind.SciElementKindActor:
                case SciElementKind.SciElementKindGeneric:
                case SciElementKind.SciElementKindSymbol:
                    result = UniqueNameUtil.PUIN_ELEMENTTYPE_CLASS;
                    break;
                case SciElementKind.SciElementKindEvent:
                    result = UniqueNameUtil.PUIN_ELEMENTTYPE_EVENT;
                    break;
                case SciElementKind.SciElementKindOperation:
                case SciElementKind.SciElementKindFunction:
                    result = UniqueNameUtil.PUIN_ELEMENTTYPE_OPERATION;
                    break;
                case SciElementKind.SciElementKindField:
                    result = UniqueNameUtil.PUIN_ELEMENTTYPE_FIELD;
                    break;
                case SciElementKind.SciElementKindProperty:
                    result = UniqueNameUtil.PUIN_ELEMENTTYPE_PROPERTY;
                    break;
                case SciElementKind.SciElementKindOperator:
                case SciElementKind.SciElementKindDelegate:
                case SciElementKind.SciElementKindCallback:
                    result = UniqueNameUtil.PUIN_ELEMENTTYPE_OPERATION;
                    break;
                case SciElementKind.SciElementKindParameter:
                case SciElementKind.SciElementKindAssert:
                case SciElementKind.SciElementKindFactory:
                case SciElementKind.SciElementKindUnit:
                case SciElementKind.SciElementKindProgram:
                    result = UniqueNameUtil.PUIN_ELEMENTTYPE_OPERATION;
                    break;
                case SciElementKind.SciElementKindPackage:
                    result = UniqueNameUtil.PUIN_SUBDOMAIN_PACKAGE;
                    break;
                case SciElementKind.SciElementKindProject:
                default:
                    break;
            }

            return result;
        }

        /// <summary>
        /// Connections give "l_conn"; event, operator, property, assert and field give "l_ast";
        /// inheritance gives "l_impl" or "l_gnt" by its Implementation flag. Operations, functions
        /// and other kinds give null, leaving the type segment empty unless buildLinkPUIN gets a
        /// forced subdomain.
        /// </summary>
        private static String getLinkSubdomain(SciElement element)
        {
            String result = null;

            switch (element.Kind)
            {
                case SciElementKind.SciElementKindConnection:
                    result = UniqueNameUtil.PUIN_ELEMENTTYPE_CONNECTOR;
                    break;
                case SciElementKind.SciElementKindEvent:
                case SciElementKind.SciElementKindOperator:
                case SciElementKind.SciElementKindProperty:
                case SciElementKind.SciElementKindAssert:
                case SciElementKind.SciElementKindField:
                    result = UniqueNameUtil.PUIN_ELEMENTTYPE_ASSOCIATION;
                    break;
                case SciElementKind.SciElementKindInheritance:
                    // The cast requires every element of kind SciElementKindInheritance to be an
                    // SciInheritance.
                    SciInheritance sciInheritance = (SciInheritance)element;
                    if (sciInheritance.Implementation)
                    {
                        result = UniqueNameUtil.PUIN_ELEMENTTYPE_IMPLEMENTATION;
                    }
                    else
                    {
                        result = UniqueNameUtil.PUIN_ELEMENTTYPE_GENERALIZATION;
                    }

                    break;
                case SciElementKind.SciElementKindOperation:
                case SciElementKind.SciElementKindFunction:
                default:
                    break;
            }

            return result;
        }

        /// <summary>
        /// Location is "lib" only for SciProjectReadOnly and "src" otherwise; the name is returned
        /// raw and callers encode it.
        /// </summary>
        private static void getProject(SciElement sciElement, out String project, out String location)
        {
            SciProject sciProject = sciElement.Project;

            if (sciProject.Kind == SciProjectKind.SciProjectReadOnly)
            {
                location = UniqueNameUtil.PUIN_LOCATION_LIB;
            }
            else
            {
                location = UniqueNameUtil.PUIN_LOCATION_SRC;
            }
            project = sciProject.Name;
        }

        #endregion
       
        /// <summary>
        /// True, meaning the short "source:&lt;project&gt;:&lt;name&gt;" layout, unless there are
        /// at least five segments and the third is "node" or "link", which marks the long layout
        /// read from the fourth segment on. "source:P:Cls" gives true; "source:x:node:P:A.B" gives
        /// false.
        /// </summary>
        public static Boolean isVersion10SourceUin(String[] split)
        {
            Boolean result = true;
            if (split.Length >= 5)
            {
                string subdomain = split[2];
                if (ourVersion10subdomains[subdomain] != null)
                {
                    result = false;
                }
            }
            return result;
        }

        /// <summary>
        /// Returns 0 (VERSION_10) when the first segment is "project" or "source", 1 (VERSION_X)
        /// for csharp, cpp, vbnet, design, uml, jdt, msil, delphi or ecosource, and -1 otherwise.
        /// Null input, or input with no colon, makes the Substring call throw, which is caught as
        /// -1.
        /// </summary>
        public static int guessVersion(String puin)
        {
            int result = -1;
            String domain = null;
            try
            {
                domain = puin.Substring(0, puin.IndexOf(PUIN_SEPARATOR_CHAR));
            }
            catch (Exception)
            {
                return -1; //exception
            }
            if (ourVersion10domains[domain] != null)
            {
                result = (int)PUINVersion.VERSION_10;
            }
            else
            {
                if (ourVersionXdomains.Contains(domain))
                {
                    result = (int)PUINVersion.VERSION_X;
                }
            }

            return result;
        }

        /// <summary>
        /// True when the first segment is csharp, cpp, vbnet, msil, uml, jdt, delphi or ecosource;
        /// null, colon-free, "design", "project", "source" and "label" identifiers give false.
        /// </summary>
        public static Boolean isSourceCodePUIN(String puin)
        {
            Boolean result = false;
            String domain = null;
            if (puin != null)
            {
                int index = puin.IndexOf(UniqueNameUtil.PUIN_SEPARATOR_CHAR);
                if (index != -1)
                {
                    try
                    {
                        domain = puin.Substring(0, index);
                    }
                    catch (Exception)
                    {
                        // do nothing
                    }
                }
            }
            if (domain != null)
            {
                if (ourSourcecodeDomains.Contains(domain))
                {
                    result = true;
                }
            }
            return result;
        }

        /// <summary>
        /// Only the first segment is tested, so any "uml:" identifier counts, not just
        /// "uml:package:" ones; null or colon-free input leaves domain null and gives false.
        /// </summary>
        public static Boolean isUmlPackagePUIN(String puin)
        {
            Boolean result = false;
            String domain = null;
            if (puin != null)
            {
                int index = puin.IndexOf(UniqueNameUtil.PUIN_SEPARATOR_CHAR);
                if (index != -1)
                {
                    try
                    {
                        domain = puin.Substring(0, index);
                    }
                    catch (Exception)
                    {
                        // do nothing
                    }
                }
            }
            result = UniqueNameUtil.PUIN_DOMAIN_UML.Equals(domain);
            return result;
        }

        /// <summary>
        /// Only identifiers whose parsed location is "lib" match, such as a read-only project's
        /// element.
        /// </summary>
        public static Boolean isLibraryPUIN(string puin)
        {
            Boolean result = false;
            string project;
            string domain;
            string location;
            // Project PUINs like "project:lib:P" count, because the version-10 parser takes their
            // second segment as location; "source:" identifiers and unparseable strings leave
            // location null and do not count.
            convertUin2Qualified(puin, out project, out domain, out location);
            if (UniqueNameUtil.PUIN_LOCATION_LIB == location)
            {
                result = true;
            }
            return result;
        }



        /// <summary>
        /// Tests only the "project" prefix, without requiring the ':' that follows it.
        /// </summary>
        public static bool isProjectPUIN(string puin)
        {
            return puin != null && puin.StartsWith(UniqueNameUtil.PUIN_DOMAIN10_PROJECT);
        }

        /// <summary>
        /// Tests only the "label" prefix that buildPropertyReferencePUIN writes.
        /// </summary>
        public static bool isPropertyReferencePUIN(string puin)
        {
            return (puin != null && puin.StartsWith(UniqueNameUtil.PUIN_DOMAIN_LABEL));
        }

        public static bool isAutodependencyRuntimeUin(string uin)
        {
            return uin!=null && uin.StartsWith(UniqueNameUtil.PUIN_FAKEDOMAIN_RUNTIME_AUTODEPENDENCY);
        }

        /// <summary>
        /// Given a parent's PUIN before and after a rename or move and a child's current PUIN,
        /// rebuilds the child's PUIN as it was under the old parent, keeping the child's domain,
        /// type, project and location. Example: old "csharp:e_class:src:P:Program", new
        /// "csharp:e_class:src:P:RenamedProgram", child
        /// "csharp:e_method:src:P:RenamedProgram.RenamedProgram(System.String[])" gives
        /// "csharp:e_method:src:P:Program.Program(System.String[])". All three inputs must parse,
        /// as their qualified names are used without null checks.
        /// </summary>
        public static string getOldUinOfChild(string oldParentUin, string newParentUin, string newChildUin)
        {
            ExplodedUniqueName e_oldparent = new ExplodedUniqueName();
            e_oldparent.QualifiedName = convertUin2Qualified(oldParentUin, out e_oldparent.Project, out e_oldparent.Domain, out e_oldparent.Location, out e_oldparent.ElementType);
            ExplodedUniqueName e_newparent = new ExplodedUniqueName();
            e_newparent.QualifiedName = convertUin2Qualified(newParentUin, out e_newparent.Project, out e_newparent.Domain, out e_newparent.Location, out e_newparent.ElementType);
            ExplodedUniqueName e_newchild = new ExplodedUniqueName();
            e_newchild.QualifiedName = convertUin2Qualified(newChildUin, out e_newchild.Project, out e_newchild.Domain, out e_newchild.Location, out e_newchild.ElementType);
            // A '(' marks an operation; only then are constructors and destructors detected, from
            // the dotted name before it.
            int parenthesis = e_newchild.QualifiedName.IndexOf('(');
            bool methodIsConstructor = false;
            bool methodIsDestructor = false;
            string constructorSearchString=null;
            string constructorReplaceString=null;
            if (parenthesis != -1)
            {
                string[] operationTokens=e_newchild.QualifiedName.Substring(0,parenthesis).Split('.');
                int len=operationTokens.Length;
                if (len>1)
                {
                    // A constructor repeats the class name as its last token ("C.C"); a
                    // destructor's last token starts with "~". The search text is ".<token>(" and
                    // the replacement uses the old parent's short name, so ".~RenamedProgram("
                    // becomes ".~Program(". Without this step only the class prefix would change
                    // and "Program.RenamedProgram(...)" would remain.
                    methodIsConstructor=operationTokens[len-1]==operationTokens[len-2];
                    methodIsDestructor=operationTokens[len-1].StartsWith("~");
                    if (methodIsConstructor||methodIsDestructor)
                    {
                        constructorSearchString=String.Format(".{0}(",operationTokens[len-1]);
                        constructorReplaceString=String.Format(methodIsDestructor?".~{0}(":".{0}(",getShortNameOfClass(e_oldparent.QualifiedName));
                    }
                }
            }

            // With '.' appended, "Wtf.MooClass." becomes "ConsoleApplication1.Program." inside the
            // child's name, and a longer name such as "Wtf.MooClassX" is left alone.
            if (e_oldparent.QualifiedName != String.Empty)
            {
                e_oldparent.QualifiedName = e_oldparent.QualifiedName + UniqueNameUtil.PUIN_NEST_SEPARATOR_CHAR;
            }
            if (e_newparent.QualifiedName != String.Empty)
            {
                e_newparent.QualifiedName = e_newparent.QualifiedName + UniqueNameUtil.PUIN_NEST_SEPARATOR_CHAR;
            }
            // String.Replace rewrites every occurrence of the new parent's name, including any
            // inside the parameter list, not only the leading one.
            string oldChildQname = e_newchild.QualifiedName.Replace(e_newparent.QualifiedName, e_oldparent.QualifiedName);
            if (methodIsConstructor || methodIsDestructor)
            {
                oldChildQname = oldChildQname.Replace(constructorSearchString, constructorReplaceString);
            }

            // project was decoded by parsing and is encoded again inside buildNodePUIN, so the
            // result carries the same project segment as the input.
            return (buildNodePUIN(e_newchild.Domain, e_newchild.ElementType, e_newchild.Project, e_newchild.Location, oldChildQname));
        }

        /// <summary>
        /// Takes the last '.'-separated token before any '(', so "ConsoleApplication1.Program"
        /// gives "Program" and "A.B.m(x.y)" gives "m".
        /// </summary>
        private static string getShortNameOfClass(string qualifiedName)
        {
            int parenthesis = qualifiedName.IndexOf('(');
            string[] qnameTokens=parenthesis == -1 ?
                qualifiedName.Split(PUIN_NEST_SEPARATOR_CHAR) : 
                qualifiedName.Substring(0,parenthesis).Split(PUIN_NEST_SEPARATOR_CHAR);
            return (qnameTokens[qnameTokens.Length - 1]);
        }

        #region Internals (.....)

        /// <summary>
        /// Re-glues tokens that got splitted by SEPARATOR_CHAR
        /// </summary>
        /// <param name="start">index of first token that's part of qualified name
        /// Example: "csharp:class:project:qualified:name" => start = 3!</param>
        private static String glueSplit(String[] split, int start)
        {
            // A start at or past the end gives an empty string; ["a","b","c"] from 1 gives "b:c".
            StringBuilder buf = new StringBuilder();
            for (int i = start; i < split.Length; i++)
            {
                buf.Append(split[i]);
                if (i + 1 < split.Length)
                {
                    buf.Append(UniqueNameUtil.PUIN_SEPARATOR_CHAR);
                }
            }

            return buf.ToString();
        }

        /// <summary>
        /// Reads only the two version-10 forms, "source:..." and
        /// "project:&lt;location&gt;:&lt;name&gt;", and returns null for anything else. domain and
        /// type stay null here, and location is set only for project identifiers.
        /// </summary>
        private static String ver10_convertUin2Qualified(String uin, out String project, out String domain, out String location, out String type)
        {
            String result = null;
            project = null;
            domain = null;
            location = null;
            type = null;

            if (uin != null && uin.StartsWith("source:"))
            {
                if (uin.IndexOf(":") != -1)
                {
                    String[] split = uin.Split(':');

                    // Short form: "source:P:Cls" gives project "P" and "Cls". Long form, with
                    // "node" or "link" third: "source:x:node:P:A:B" gives project "P" and "A:B",
                    // glued back together from index 4.
                    if (isVersion10SourceUin(split))
                    {
                        project = split[1];
                        result = split[2];
                    }
                    else
                    {
                        result = glueSplit(split, 4);
                        project = split[3];
                    }
                }
            }
            else if (uin != null && uin.StartsWith(UniqueNameUtil.PUIN_DOMAIN10_PROJECT + UniqueNameUtil.PUIN_SEPARATOR_CHAR))
            {
                // A project identifier names no element, so the qualified name is empty rather
                // than null.
                result = "";
                try
                {
                    string[] tokens = uin.Split(UniqueNameUtil.PUIN_SEPARATOR_CHAR);
                    // Three tokens is the normal "project:src:P"; more come from an unencoded ':'
                    // in the name and are glued back, so "project:src:A:B" gives project "A:B".
                    // With "project:" alone both project and location come out empty.
                    if (tokens.Length == 3)
                    {
                        project = tokens[2];
                    }
                    else
                    {
                        /*that was the case with project names that contained separator chars*/
                        project = glueSplit(tokens, 2);
                    }
                    location = tokens[1];
                }
                catch (IndexOutOfRangeException)
                {
                    ; // this means it's no valid project PUIN. do nothing
                }
            }

            return result;
        }

        /// <summary>
        /// Tries the source-code pattern, then msil, then UML package; the first match fills all
        /// outputs, and no match or an exception such as one from a null input leaves them null.
        /// Each pattern is anchored only at the start, so the qualified name ends at the first
        /// character outside its class and the rest is dropped.
        /// </summary>
        private static String verX_convertUin2Qualified(String uin, out string project, out string domain, out string location, out string type)
        {
            String result = null;
            project = null;
            domain = null;
            location = null;
            type = null;

            try
            {
                // Example: "csharp:e_field:src:Project20!$'(),;=@[]^_`~{}:Class1.moo" gives type
                // "e_field", location "src", project "Project20!$'(),;=@[]^_`~{}" and
                // "Class1.moo". The project class excludes ':', so the next colon ends the
                // project, while the qname class keeps further colons. Without the type and
                // location pair, "csharp:P:A.B" still matches with project "P".
                Match match = REGEX_COMPILED_SOURCECODE.Match(uin);

                if (match.Success)
                {
                    result = match.Result(REGEX_MATCH_QNAME);
                    project = match.Result(REGEX_MATCH_PROJECT);
                    // Source-code identifiers report the location text they carry, "lib" for a
                    // read-only project's element; one written without a location reports "src".
                    location = match.Groups["location"].Success ? match.Result(REGEX_MATCH_LOCATION) : UniqueNameUtil.PUIN_LOCATION_SRC;
                    // The domain is cut from the string because the pattern's language alternation
                    // is not a named group.
                    domain = uin.Substring(0, uin.IndexOf(UniqueNameUtil.PUIN_SEPARATOR_CHAR));
                    type = match.Result(REGEX_MATCH_ELEMENTTYPE);
                }
                else
                {
                    // Reached for "msil:<type>:<location>:<project>:<qname>", since msil is not in
                    // the source-code alternation; domain is set directly.
                    match = REGEX_COMPILED_BYTECODE.Match(uin);

                    if (match.Success)
                    {
                        result = match.Result(REGEX_MATCH_QNAME);
                        project = match.Result(REGEX_MATCH_PROJECT);
                        domain = UniqueNameUtil.PUIN_DOMAIN_MSIL;
                        location = match.Result(REGEX_MATCH_LOCATION);
                        type = match.Result(REGEX_MATCH_ELEMENTTYPE);
                    }
                    else
                    {
                        // UML identifiers carry project before location: "uml:package:P:src:a.b"
                        // gives project "P", location "src" and "a.b".
                        match = REGEX_COMPILED_UML.Match(uin);

                        if (match.Success)
                        {
                            result = match.Result(REGEX_MATCH_QNAME);
                            project = match.Result(REGEX_MATCH_PROJECT);
                            domain = UniqueNameUtil.PUIN_DOMAIN_UML;
                            location = match.Result(REGEX_MATCH_LOCATION);
                            type = match.Result(REGEX_MATCH_ELEMENTTYPE);
                        }
                    }
                }
            }
            catch (Exception)
            {
                //do nothing
            }

            return result;
        }
        #endregion


        #region Reg-Ex related stuff

        private static readonly Regex TEST = new Regex(@"^(csharp|vbnet):(?<elementtype>\w*):(?<location>\w+):(?<project>[-\w\s\.\+\!,;\'\`\$\(\)\=\@\[\]\^_`\~\{\}]+):(?<qname>[\(\)\.,\@\&\[\]\w\s]+)", RegexOptions.Compiled | RegexOptions.CultureInvariant);
        private static readonly Regex TEST2 = new Regex(@"^(csharp|vbnet):(?<elementtype>\w*):(?<location>\w+):(?<project>[-\w\s\.\+\!\,\'\(\)\;\=\@\[\]\^_`\~\{\}]+):(?<qname>[\(\)\.,\@\&\[\]\w\s]+)", RegexOptions.Compiled | RegexOptions.CultureInvariant);

        /// <summary>
        /// Assigned in the static constructor: the source-code one from the pattern built out of
        /// ourLanguageOnlyDomains, the other two from the constant patterns below.
        /// </summary>
        private static readonly Regex REGEX_COMPILED_SOURCECODE;
        private static readonly Regex REGEX_COMPILED_BYTECODE;
        private static readonly Regex REGEX_COMPILED_UML;

        public const string REGEX_CAPTURE_PROJECT = "project";
        /// <summary>
        /// Project characters include '|', the encoded ':', and exclude ':' itself, which is why
        /// builders encode project names.
        /// </summary>
        public const string REGEX_REGEX_PROJECT_CHARS = @"[-\w\s\.\+\!,;\'\|\$\(\)\=\@\[\]\^_`\~\{\}\\]+";
        public const string REGEX_REGEX_PROJECT = @"(?<project>[-\w\s\.\+\!,;\'\|\$\(\)\=\@\[\]\^_`\~\{\}\\]+)";
        public const string REGEX_MSIL_LEFTPART = @"^msil:(?<elementtype>\w+):(?<location>\w+):";
        /// <summary>
        /// The qualified-name class allows ':', '&lt;', '&gt;' and operator symbols, so generic,
        /// nested and operator names can follow the project segment.
        /// </summary>
        public const string REGEX_SOURCECODE_RIGHTPART = @":(?<qname>[\<\>\:\(\)\.,\@\$\&\[\]\w\s\+\-\!\~\%\/\=\*`]+)";
        public const string REGEX_XVERSION_UML_UIN_LEFTPART = @"uml:package:";
        public const string REGEX_XVERSION_UML_UIN_RIGHTPART = @":(?<location>\w+):(?<qname>[\w\.]+)";

        /// <summary>
        /// Substitution strings for Match.Result, each giving the text captured by the named group.
        /// </summary>
        public const string REGEX_MATCH_ELEMENTTYPE = "${elementtype}";
        public const string REGEX_MATCH_LOCATION = "${location}";
        public const string REGEX_MATCH_PROJECT = "${project}";
        public const string REGEX_MATCH_QNAME = "${qname}";
        /// <summary>
        /// Order here is project then location, matching buildPackagePUIN and the UML branch of
        /// buildNodePUIN; the qname allows only word characters and '.'.
        /// </summary>
        public const string REGEX_XVERSION_UML_UIN = @"^uml:package:(?<project>[-\w\s\.\+\!,;\'\|\$\(\)\=\@\[\]\^_`\~\{\}\\]+):(?<location>\w+):(?<qname>[\w\.]+)";
        public const string REGEX_XVERSION_DESIGN_UIN = REGEX_VERSION10_DESIGN_UIN;
        /// <summary>
        /// Unlike the source-code pattern, element type and location are both required here.
        /// </summary>
        public const string REGEX_XVERSION_MSIL_UIN = @"^msil:(?<elementtype>\w+):(?<location>\w+):(?<project>[-\w\s\.\+\!,;\'\|\$\(\)\=\@\[\]\^_`\~\{\}\\]+):(?<qname>[\<\>\:\(\)\.,\@\$\&\[\]\w\s\+\-\!\~\%\/\=\*`]+)";

        /// <summary>
        /// Static field initializers run before this body; afterwards the tables and compiled
        /// patterns are only read by the members above.
        /// </summary>
        static UniqueNameUtil()
        {
            ourVersion10domains = new System.Collections.Hashtable();
            ourVersion10subdomains = new System.Collections.Hashtable();
            ourVersionXdomains = new Hashset();
            ourSourcecodeDomains = new Hashset();
            ourLanguageOnlyDomains = new Hashset();

            // Dotnet versions 10/X shared UINs
            String linkName = ("link" + UniqueNameUtil.PUIN_SEPARATOR_CHAR).Substring(0, ("link" + UniqueNameUtil.PUIN_SEPARATOR_CHAR).Length - 1);
            // Both names come out as the bare words "link" and "node": the separator is appended
            // and then cut off again.
            String nodeName = ("node" + UniqueNameUtil.PUIN_SEPARATOR_CHAR).Substring(0, ("node" + UniqueNameUtil.PUIN_SEPARATOR_CHAR).Length - 1);

            // These are the subdomains isVersion10SourceUin looks for in the third segment of a
            // "source:" identifier.
            ourVersion10subdomains.Add(nodeName, nodeName);
            ourVersion10subdomains.Add(linkName, linkName);

            ourVersion10domains.Add(UniqueNameUtil.PUIN_DOMAIN10_PROJECT, UniqueNameUtil.PUIN_DOMAIN10_PROJECT);
            ourVersion10domains.Add(UniqueNameUtil.PUIN_DOMAIN10_SOURCE, UniqueNameUtil.PUIN_DOMAIN10_PROJECT);

            ourVersionXdomains.Add(UniqueNameUtil.PUIN_DOMAIN_CSHARP);
            ourVersionXdomains.Add(UniqueNameUtil.PUIN_DOMAIN_CPP);
            ourVersionXdomains.Add(UniqueNameUtil.PUIN_DOMAIN_VBNET);
            ourVersionXdomains.Add(UniqueNameUtil.PUIN_DOMAIN_DESIGN);
            ourVersionXdomains.Add(UniqueNameUtil.PUIN_DOMAIN_UML);
            ourVersionXdomains.Add(UniqueNameUtil.PUIN_DOMAIN_JDT);
            ourVersionXdomains.Add(UniqueNameUtil.PUIN_DOMAIN_MSIL);
            ourVersionXdomains.Add(UniqueNameUtil.PUIN_DOMAIN_DELPHI);
            ourVersionXdomains.Add(UniqueNameUtil.PUIN_DOMAIN_ECO);

            ourSourcecodeDomains.Add(UniqueNameUtil.PUIN_DOMAIN_CSHARP);
            ourSourcecodeDomains.Add(UniqueNameUtil.PUIN_DOMAIN_CPP);
            ourSourcecodeDomains.Add(UniqueNameUtil.PUIN_DOMAIN_VBNET);
            ourSourcecodeDomains.Add(UniqueNameUtil.PUIN_DOMAIN_MSIL);
            ourSourcecodeDomains.Add(UniqueNameUtil.PUIN_DOMAIN_UML);
            ourSourcecodeDomains.Add(UniqueNameUtil.PUIN_DOMAIN_JDT);
            ourSourcecodeDomains.Add(UniqueNameUtil.PUIN_DOMAIN_DELPHI);
            ourSourcecodeDomains.Add(UniqueNameUtil.PUIN_DOMAIN_ECO);

            ourLanguageOnlyDomains.Add(UniqueNameUtil.PUIN_DOMAIN_CSHARP);
            ourLanguageOnlyDomains.Add(UniqueNameUtil.PUIN_DOMAIN_CPP);
            ourLanguageOnlyDomains.Add(UniqueNameUtil.PUIN_DOMAIN_VBNET);
            ourLanguageOnlyDomains.Add(UniqueNameUtil.PUIN_DOMAIN_JDT);
            ourLanguageOnlyDomains.Add(UniqueNameUtil.PUIN_DOMAIN_DELPHI);
            ourLanguageOnlyDomains.Add(UniqueNameUtil.PUIN_DOMAIN_ECO);

            // Builds "^(<domains>):((?<elementtype>\w*):(?<location>\w+):)?" from
            // ourLanguageOnlyDomains in the order its ToArray returns. msil, uml and design are
            // left out, so their identifiers fail this pattern and fall to the msil or UML
            // pattern, or to none.
            StringBuilder stb = new StringBuilder("^(");
            string[] domains = (string[])ourLanguageOnlyDomains.ToArray(typeof(string));
            stb.Append(String.Join("|",domains));
            stb.Append("):((?<elementtype>\\w*):(?<location>\\w+):)?");
            _REGEX_SOURCECODE_LEFTPART = stb.ToString();

            // The left part was copied out of the builder first; appending to the same builder
            // then yields the full pattern with project and qualified name.
            _REGEX_XVERSION_SOURCECODE_UIN = stb.Append(REGEX_REGEX_PROJECT).Append(REGEX_SOURCECODE_RIGHTPART).ToString();
            REGEX_COMPILED_SOURCECODE = new Regex(REGEX_XVERSION_SOURCECODE_UIN, RegexOptions.Compiled | RegexOptions.CultureInvariant);
            REGEX_COMPILED_BYTECODE = new Regex(REGEX_XVERSION_MSIL_UIN, RegexOptions.Compiled | RegexOptions.CultureInvariant);
            REGEX_COMPILED_UML = new Regex(REGEX_XVERSION_UML_UIN, RegexOptions.Compiled | RegexOptions.CultureInvariant);

        }

        /// <summary>
        /// Console demo: prints one parse and five getOldUinOfChild results covering an ordinary
        /// method, constructors of a moved and of a renamed class, and a destructor.
        /// </summary>
        public static void Main(string[] argv)
        {
            String project;
            String domain;
            String location;
            String elementType;

            // Expected output is project "Project20!$'(),;=@[]^_`~{}" and qualified name
            // "Class1.moo".
            String uin = verX_convertUin2Qualified("csharp:e_field:src:Project20!$'(),;=@[]^_`~{}:Class1.moo", out project, out domain, out location, out elementType);
            System.Console.WriteLine("Project=[" + project + "]; qualified name=[" + uin + "]");

            // Moving Program to Wtf.MooClass maps Main back to
            // "ConsoleApplication1.Program.Main(System.String[])".
            System.Console.WriteLine(getOldUinOfChild(
                "csharp:e_class:src:ConsoleApplication1:ConsoleApplication1.Program",
                "csharp:e_class:src:ConsoleApplication1:Wtf.MooClass",
                "csharp:e_method:src:ConsoleApplication1:Wtf.MooClass.Main(System.String[])"));

            // Constructor case: "Wtf.MooClass.MooClass(System.String[])" becomes
            // "ConsoleApplication1.Program.Program(System.String[])".
            System.Console.WriteLine(getOldUinOfChild(
                "csharp:e_class:src:ConsoleApplication1:ConsoleApplication1.Program",
                "csharp:e_class:src:ConsoleApplication1:Wtf.MooClass",
                "csharp:e_method:src:ConsoleApplication1:Wtf.MooClass.MooClass(System.String[])"));

            System.Console.WriteLine(getOldUinOfChild(
                "csharp:e_class:src:ConsoleApplication1:Program",
                "csharp:e_class:src:ConsoleApplication1:RenamedProgram",
                "csharp:e_method:src:ConsoleApplication1:RenamedProgram.RenamedProgram(System.String[])"));

            System.Console.WriteLine(getOldUinOfChild(
                "csharp:e_class:src:ConsoleApplication1:Program",
                "csharp:e_class:src:ConsoleApplication1:RenamedProgram",
                "csharp:e_method:src:ConsoleApplication1:RenamedProgram.~RenamedProgram()"));
            System.Console.WriteLine(getOldUinOfChild(
                "csharp:e_class:src:ClassLibrary4:ClassLibrary4.Class1",
                "csharp:e_class:src:ClassLibrary4:ClassLibrary4.Class2",
                "csharp:e_method:src:ClassLibrary4:ClassLibrary4.Class2.Class2()"));
        }

        /// <summary>
        /// Escapes only '&lt;' and '&gt;'; '&amp;' and quotes pass through unchanged.
        /// </summary>
        public static string encodeXmlSpecialChars(string normalString)
        {
            return normalString.Replace("<", "&lt;").Replace(">", "&gt;");
        }

        /// <summary>
        /// Replaces trailing generic arguments with their count and returns the arguments through
        /// genericParams. "List&lt;String&gt;" gives "List&lt;1&gt;" with "String";
        /// "Dictionary&lt;K,List&lt;V&gt;&gt;" gives "Dictionary&lt;2&gt;", since commas inside
        /// nested brackets are not counted. A name without a trailing '&gt;' block is returned
        /// unchanged with genericParams empty.
        /// </summary>
        public static string getNonspecializedQualifiedName(string qname, out string genericParams)
        {
            genericParams = string.Empty;
            // The greedy match runs from the first '<' to a '>' that ends the string, so
            // "A<B>.C<D>" takes "B>.C<D" as its arguments and becomes "A<1>".
            Regex regex = new Regex(@"\<(?<gparam>.+)\>$", RegexOptions.CultureInvariant);
            Match m = regex.Match(qname);
            if (m.Success)
            {
                genericParams = m.Result("${gparam}");
                // A purely numeric argument, as in "Arr<5>", is not treated as generic: the name
                // is returned as is and genericParams reset to empty.
                try
                {
                    /*if we can parse the string to number, it means it's not a generic params but for example, a number in an array declaration...*/
                    int.Parse(genericParams);
                    genericParams = string.Empty;
                    return qname;

                }
                catch (Exception) { }
            }

            string corrector = qname;
            // genericParams is empty, not null, when nothing matched; Replace then finds no match
            // and returns qname unchanged.
            if (genericParams != null)
            {
                int gpCount = countGenericParams(genericParams);
                corrector = regex.Replace(qname, moo => new StringBuilder().Append('<').Append(gpCount).Append('>').ToString());
            }
            return corrector;
        }

        /// <summary>
        /// Counts top-level arguments: the first ordinary character sets the count to one and each
        /// ',' outside nested '&lt;' '&gt;' adds one. "K,List&lt;V&gt;" gives 2; an empty string
        /// gives 0.
        /// </summary>
        private static int countGenericParams(string genericParams)
        {
            char[] genericParamsChars = genericParams.ToCharArray();
            int count = 0;
            int specCounter = 0;
            for (int i = 0; i < genericParamsChars.Length; i++)
            {
                switch (genericParamsChars[i])
                {
                    case '<':
                        specCounter++;
                        continue;
                    case '>':
                        specCounter--;
                        continue;
                    case ',':
                        if (specCounter == 0)
                        {
                            count++;
                        }
                        continue;
                    default:
                        count = (count == 0 ? 1 : count);
                        continue;
                }
            }
            return count;
        }

        /// <summary>
        /// Splits a list such as "Base, IFoo&lt;T,U&gt;" into "Base" and "IFoo&lt;T,U&gt;"; spaces
        /// and commas between entries are skipped because each match starts at the next word or dot
        /// character. Generic arguments run to the first '&gt;'.
        /// </summary>
        public static string[] splitExtendsList(string extendsList)
        {
            Regex regex = new Regex(@"(?<classqn>[\w\.]+)(\<(?<gparam>[^\>]+)\>)?\,?");
            List<String> pierun = new List<String>();
            for (Match m = regex.Match(extendsList); m.Success; m = m.NextMatch())
            {
                string classqn=m.Result("${classqn}");
                string gparam=m.Result("${gparam}");
                // An optional group that did not take part substitutes as empty, so names without
                // arguments get no "<>".
                string replacement=gparam==string.Empty?"{0}":"{0}<{1}>";
                string placementBIG=string.Format(replacement,classqn,gparam);
                pierun.Add(placementBIG);
            }
            return (string[])pierun.ToArray();
        }


        /// <summary>
        /// Joins components with ':' up to but not including index maxnumComponents; Int32.MaxValue
        /// joins all. At least one component is needed, and null components become empty segments.
        /// ["a","b","c"] with 2 gives "a:b".
        /// </summary>
        private static string megabuild(string[] components, int maxnumComponents)
        {
            StringBuilder compositor = new StringBuilder(components[0]);
            for (int i = 1; i < components.Length && i < maxnumComponents; i++)
            {
                compositor.Append(':');
                compositor.Append(components[i]);
            }
            return compositor.ToString();
        }


        /// <summary>
        /// Holds the five outputs of convertUin2Qualified for one identifier in getOldUinOfChild;
        /// its fields are passed directly as out arguments.
        /// </summary>
        private struct ExplodedUniqueName
        {
            public string QualifiedName;
            public string Project;
            public string Domain;
            public string Location;
            public string ElementType;
        }

        /// <summary>
        /// Maps property names to the label words written into property-reference PUINs.
        /// </summary>
        private class LabelPropertyTable
        {
            private static Hashtable ourLabelPropertyTable;
            /// <summary>
            /// Alternating pairs, property name then label text; the static constructor reads them
            /// two at a time, so the array needs an even length.
            /// </summary>
            private static string[] propertyToLabel = {
                "includes","includes",
                "realization","realize",
                "deploy","deploy",
				"manifestation","manifest",
                "extend", "extends"};

            static LabelPropertyTable()
            {
                ourLabelPropertyTable = new Hashtable();
                for (int i = 0; i < propertyToLabel.Length / 2; i++)
                {
                    ourLabelPropertyTable[propertyToLabel[2 * i]] = propertyToLabel[2 * i + 1];
                }
            }

            /// <summary>
            /// Returns the mapped label, e.g. "extend" gives "extends", or the property name itself
            /// when it has no entry.
            /// </summary>
            internal static string toLabelText(string propertyName)
            {
                string result = (string)ourLabelPropertyTable[propertyName];
                if (result == null)
                {
                    result = propertyName;
                }
                return result;
            }
        }
        #endregion
    }

}
