/*
 * Builds the one-line text shown for UML class members, association ends, ports and parts. It
 * reads string properties from a model Element and joins the ones that are present. Every public
 * method fills parallel arrays of flags, prefixes, values and suffixes and passes them to
 * createString, which keeps an entry only when its flag and value are non-empty. Some methods call
 * createString twice: the inner call builds a comma-separated property list, and the outer call
 * wraps that list in braces as one more entry. Keyword text such as ordered, unique or redefines
 * comes from the caller's resource provider.
 */
using System;
using System.Text;

using Elrevia.Together.OpenAPI3.Resources;
using Elrevia.Together.OpenAPI3.Model.Elements;

using Elrevia.Together.InternalAPI.Util;

namespace Elrevia.Together.UMLDiagrams1x.Common.Utils
{
    public class ComplexLabelTextUtil
    {
        /// <summary>
        /// Joins the entries whose flag is non-null and non-empty and whose value is non-empty,
        /// writing each as prefix + value + suffix. Entries are separated by ", " or a single
        /// space, with nothing before the first. So a flag of " " means include and null means
        /// skip. values[i] is read only when its flag passes, and every array must be at least as
        /// long as flags. Example: flags {"a", null, "c"}, values {"a", "x", "c"}, empty prefixes
        /// and suffixes and insertCommas true give "a, c"; if every entry is skipped the result is
        /// "".
        /// </summary>
        private static string createString(string[] flags, string[] prefixes, string[] values, string[] suffixes, bool insertCommas)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < flags.Length; i++)
            {
                if (flags[i] != null && flags[i].Length != 0 && values[i].Length != 0)
                {
                    if (sb.Length > 0)
                    {
                        sb.Append(insertCommas ? ", " : " ");
                    }
                    sb.Append(prefixes[i] + values[i] + suffixes[i]);
                }
            }

            return sb.ToString();
        }

        public static string createClassMemberComplexProperty(Element elem)
        {
            IResProvider rp = ResourcesAccess.ResManager.CallerResourceProvider();

            // The sign is trimmed so that a blank sign has length zero and drops out of the label
            // instead of leaving a leading space.
            string strVis = InplaceUtils.GetVisibilitySign( elem.getPropertyValue("@visibility") ).Trim();
            // A boolean setting counts as set only when the property text equals bool.TrueString
            // ("True") exactly, using a case-sensitive comparison.
            bool isDerived = bool.TrueString.Equals(elem.getPropertyValue("@isDerived"));
            string strName = elem.getPropertyValue("$name");
            string strType = elem.getPropertyValue("$typeName");
            string strMult = elem.getPropertyValue("@multiplicity");
            string strInitValue = elem.getPropertyValue("$InitialValue");

            string strAgg;
            // Only the two aggregation values map to keyword text. Any other value leaves strAgg
            // null, so that entry is skipped in the property list.
            switch ( elem.getPropertyValue("@aggregationKind") )
            {
                case "$aggregationComposite":
                    strAgg = rp.GetString("aggregation.composite");
                    break;
                case "$aggregationShared":
                    strAgg = rp.GetString("aggregation.shared");
                    break;
                default:
                    strAgg = null;
                    break;
            }

            string strRedefines = elem.getPropertyValue("@redefines");
            string strSubsets = elem.getPropertyValue("@subsets");
            bool isReadOnly = bool.TrueString.Equals(elem.getPropertyValue("$ReadOnly"));
            bool isUnion = bool.TrueString.Equals(elem.getPropertyValue("@isDerivedUnion"));
            bool isOrdered = bool.TrueString.Equals(elem.getPropertyValue("@isOrdered"));
            bool isUnique = bool.TrueString.Equals(elem.getPropertyValue("@isUnique"));

            // In the inner property list, the string properties act as their own flags. Boolean
            // settings become " " when present and null when absent, because createString only
            // tests a flag for being non-empty.
            string[] partsVis = new string[] {
                    strAgg,
                    strRedefines,
                    strSubsets,
                    isReadOnly ? " " : null,
                    isUnion ? " " : null,
                    isOrdered ? " " : null,
                    isUnique ? " " : null
                };
            string[] prefixesV = new string[] {
                    "",
                    rp.GetString("AttributeShape.Redefines") + " ",
                    rp.GetString("AttributeShape.Subsets") + " ",
                    "",
                    "",
                    "",
                    ""
                };
            string[] valuesV = new string[] {
                    strAgg,
                    strRedefines,
                    strSubsets,
                    rp.GetString("AttributeShape.readOnly"),
                    rp.GetString("AttributeShape.union"),
                    rp.GetString("AttributeShape.ordered"),
                    rp.GetString("AttributeShape.unique")
                };
            // Inner call with commas. Composite aggregation plus isOrdered gives "<composite
            // text>, <ordered text>", and redefines "base" gives "<redefines text> base". If
            // nothing applies the result is "" and the braced entry below drops out.
            string strVisProps = createString(partsVis, prefixesV, valuesV, new string[] {
                "", "", "", "", "", "", ""
            }, true);

            // Outer entries in display order: visibility, derived slash, name, ": type",
            // "[multiplicity]", "= initial value" and "{properties}".
            string[] parts = new string[] {
                    strVis,
                    isDerived ? " " : null,
                    strName,
                    strType,
                    strMult,
                    strInitValue,
                    strVisProps
                };
            string[] prefixes = new string[] {
                    "",
                    "",
                    "",
                    ": ",
                    "[",
                    "= ",
                    "{"
                };
            string[] values = new string[] {
                    strVis,
                    "/",
                    strName,
                    strType,
                    strMult,
                    strInitValue,
                    strVisProps
                };

            // Joined with single spaces. Visibility "+", derived, name "count", type "int",
            // multiplicity "1", initial value "0" and no properties give "+ / count : int [1] =
            // 0". An empty type or multiplicity vanishes together with its brackets.
            string sRes = createString(parts, prefixes, values, new string[] {
                "", "", "", "", "]", "", "}"
            }, false);
            return sRes;
        }

        public static string createAssociationLinkUpperLabel(Element elem, bool client)
        {
            IResProvider rp = ResourcesAccess.ResManager.CallerResourceProvider();

            // client selects the client-end properties of the association; otherwise the
            // supplier-end ones are read.
            string strMult = elem.getPropertyValue(client?"@clientCardinality":"@supplierCardinality");
            bool isOrdered = bool.TrueString.Equals(elem.getPropertyValue(client?"@clientIsOrdered":"@supplierIsOrdered"));
            bool isUnique = bool.TrueString.Equals(elem.getPropertyValue(client?"@clientIsUnique":"@supplierIsUnique"));

            string[] parts = new string[] {
                    isOrdered ? " " : null,
                    isUnique ? " " : null
                };
            string[] prefixes = new string[] {
                    "",
                    ""
                };
            string[] values = new string[] {
                    rp.GetString("AssociationLinkShape20.Ordered"),
                    rp.GetString("AssociationLinkShape20.Unique")
                };
            string strChilds = createString(parts, prefixes, values, new string[] {
                "", ""
            }, true);

            // The second flag is always " ", so the braced list appears whenever strChilds is
            // non-empty and fails the value test when it is empty. Multiplicity "0..*" with only
            // isOrdered set gives "0..* {<ordered text>}"; with neither set the result is just
            // "0..*".
            string[] partsV = new string[] {
                    strMult,
                    " "
                };
            string[] prefixesV = new string[] {
                    "",
                    "{"
                };
            string[] valuesV = new string[] {
                    strMult,
                    strChilds
                };
            string sRes = createString(partsV, prefixesV, valuesV, new string[] {
                "", "}"
            }, false);
            return sRes;
        }

        public static string createAssociationLinkLowerLabel(Element elem, bool client)
        {
            IResProvider rp = ResourcesAccess.ResManager.CallerResourceProvider();

            string strRedefines = elem.getPropertyValue(client?"@clientRedefines":"@supplierRedefines");
            string strSubsets = elem.getPropertyValue(client?"@clientSubsets":"@supplierSubsets");
            // The derived-union setting controls the union keyword.
            bool isDerivedUnion = bool.TrueString.Equals(elem.getPropertyValue(client?"@clientIsDerivedUnion":"@supplierIsDerivedUnion"));

            // Redefines and subsets act as their own flags and carry their keyword as a prefix, so
            // "<redefines text> base" appears only when the property is non-empty.
            string[] parts = new string[] {
                    strRedefines,
                    strSubsets,
                    isDerivedUnion ? " " : null
                };
            string[] prefixes = new string[] {
                    rp.GetString("AssociationLinkShape20.Redefines") + " ",
                    rp.GetString("AssociationLinkShape20.Subsets") + " ",
                    ""
                };
            string[] values = new string[] {
                    strRedefines,
                    strSubsets,
                    rp.GetString("AssociationLinkShape20.Union")
                };
            string sRes = createString(parts, prefixes, values, new string[] {
                "", "", ""
            }, true);
            // "{{{0}}}" escapes to a literal brace on each side, so "<subsets text> a, <union
            // text>" becomes "{<subsets text> a, <union text>}". With no entries the result stays
            // empty rather than "{}".
            if (sRes != String.Empty) return String.Format("{{{0}}}", sRes); else return string.Empty;
        }

        public static string createAssociationLinkRoleLabel(Element elem, bool client)
        {
            IResProvider rp = ResourcesAccess.ResManager.CallerResourceProvider();

            // strDerived is "/" only when the end's IsDerived property is "True"; it then serves
            // as the flag for the slash entry.
            string strDerived = bool.TrueString.Equals(elem.getPropertyValue(client ? "@clientIsDerived" : "@supplierIsDerived")) ? "/" : string.Empty;
            string strName = elem.getPropertyValue(client ? "@clientRole" : "@supplierRole");
            string strVisibility = InplaceUtils.GetVisibilitySign(elem.getPropertyValue(client ? "@clientVisibility" : "@supplierVisibility")).Trim();

            // The visibility entry always has the flag " ", so only an empty trimmed sign removes
            // it. Sign "-", derived and role "owner" give "- / owner".
            string[] partsV = new string[] {
                    " ",
                    string.Equals(strDerived, "/") ? "/" : null,
                    strName
                };
            string[] prefixesV = new string[] {
                    "",
                    "",
                    ""
                };
            string[] valuesV = new string[] {
                    strVisibility,
                    "/",
                    strName
                };
            string sRes = createString(partsV, prefixesV, valuesV, new string[] {
                "", "", ""
            }, false);
            return sRes;
        }

        public static string createPortLabel(Element elem)
        {
            // Each property is trimmed when non-null so that a whitespace-only value becomes empty
            // and is skipped. A null value fails the flag test directly.
            string strName = elem.getPropertyValue("$name");
            if (strName != null) strName = strName.Trim();
            string strType = elem.getPropertyValue("$elementType");
            if (strType != null) strType = strType.Trim();
            string strMult = elem.getPropertyValue("@multiplicity");
            if (strMult != null) strMult = strMult.Trim();

            string[] parts = new string[] {
                    strName,
                    strType,
                    strMult,
                };
            string[] prefixes = new string[] {
                    "",
                    ": ",
                    "[",
                };
            string[] values = new string[] {
                    strName,
                    strType,
                    strMult,
                };
            // Name "p", type "Data" and multiplicity "2" give "p : Data [2]"; without a type the
            // result is "p [2]".
            string sRes = createString(parts, prefixes, values, new string[] {
                "", "", "]",
            }, false);
            return sRes;
        }

        public static string createPartLabel(Element elem)
        {
            IResProvider rp = ResourcesAccess.ResManager.CallerResourceProvider();

            string strName = elem.getPropertyValue("$name");
            string strType = elem.getPropertyValue("$elementType");
            string strMult = elem.getPropertyValue("@multiplicity");
            bool isOrdered = bool.TrueString.Equals(elem.getPropertyValue("@isOrdered"));
            bool isUnique = bool.TrueString.Equals(elem.getPropertyValue("@isUnique"));

            string[] partsV = new string[] {
                    isOrdered ? " " : null,
                    isUnique ? " " : null
                };
            string[] prefixesV = new string[] {
                    "",
                    ""
                };
            string[] valuesV = new string[] {
                    rp.GetString("AssociationLinkShape20.Ordered"),
                    rp.GetString("AssociationLinkShape20.Unique")
                };
            // Builds the same ordered/unique list as for association ends, reusing the
            // AssociationLinkShape20 resource keys.
            string strChilds = createString(partsV, prefixesV, valuesV, new string[] {
                "", ""
            }, true);

            string[] parts = new string[] {
                    strName,
                    strType,
                    strMult,
                    strChilds
                };
            string[] prefixes = new string[] {
                    "",
                    " : ",
                    "[",
                    "{"
                };
            string[] values = new string[] {
                    strName,
                    strType,
                    strMult,
                    strChilds
                };
            // Name, " : type", "[multiplicity]" and "{ordered, unique}" are joined with spaces.
            // Each part drops out on its own when empty, and an empty strChilds leaves no braces.
            string sRes = createString(parts, prefixes, values, new string[] {
                "", "", "]", "}"
            }, false);
            return sRes;
        }
    }
}
