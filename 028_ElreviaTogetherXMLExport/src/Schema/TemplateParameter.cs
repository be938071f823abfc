/*
 * TemplateParameter carries a paramName attribute and any number of nested TemplateConstraint
 * children. ParameterConstraint is a string value built either from a ConstraintKind, which is
 * turned into a keyword, or from a type name; TemplateConstraint writes that string into its type
 * or typeref attribute. Constraints are added ahead of "Property" children and are read, counted
 * and removed by index among children named TemplateConstraint.
 */
using Elrevia.Together.XMLExport.Schema.Dom;
using Elrevia.Together.XMLExport.Schema.BaseTypes;
using System;
namespace Elrevia.Together.XMLExport.Schema
{
    public class TemplateParameter : XMLNode
    {
        public class ParameterConstraint : XSString
        {
            public enum ConstraintKind
            {
                NEW,
                CLASS,
                STRUCT,
                CLASSIFIER
            }
            /// <summary>
            /// Maps CLASS, NEW and STRUCT to "class", "new" and "struct"; CLASSIFIER has no case,
            /// so it falls through and the empty initial string is returned and passed to the base.
            /// </summary>
            private static System.String kindToString(ParameterConstraint.ConstraintKind kind)
            {
                System.String kStr = "";
                switch (kind)
                {
                    case ParameterConstraint.ConstraintKind.CLASS:
                        {
                            kStr = "class";
                            break;
                        }
                    case ParameterConstraint.ConstraintKind.NEW:
                        {
                            kStr = "new";
                            break;
                        }
                    case ParameterConstraint.ConstraintKind.STRUCT:
                        {
                            kStr = "struct";
                            break;
                        }
                }
                return kStr;
            }
            /// <summary>
            /// Defaults to CLASSIFIER, which is what Kind reports for a constraint built from a
            /// type name, since only the kind constructor overwrites it.
            /// </summary>
            private ParameterConstraint.ConstraintKind myKind = ConstraintKind.CLASSIFIER;
            private System.String myType;
            /// <summary>
            /// kindToString runs as the base-constructor argument, so the stored string is the
            /// keyword while myKind keeps the enum value.
            /// </summary>
            public ParameterConstraint(ParameterConstraint.ConstraintKind kind) : base(kindToString(kind))
            {
                this.myKind = kind;
            }
            /// <summary>
            /// Stores the type name as the string value and leaves Kind at CLASSIFIER; for example,
            /// new ParameterConstraint("IComparable") reports Kind CLASSIFIER.
            /// </summary>
            public ParameterConstraint(System.String typeName) : base(typeName)
            {
            }
            public ParameterConstraint.ConstraintKind Kind
            {
                get
                {
                    return myKind;
                }
            }
        }

        public class TemplateConstraint : XMLNode
        {
            public TemplateConstraint() : base("TemplateConstraint")
            {
            }
            /**
         * Setter for <code>type</code> attribute of TemplateConstraint
         */
            public void setConstraintType(ParameterConstraint constr)
            {
                // Writes the constraint's string form, a keyword or a type name, into type;
                // setConstraintTypeRef writes that same string form into typeref instead.
                setAttribute("type", constr.asString());
            }

            /**
         * Setter for <code>typeref</code> attribute of TemplateConstraint
         */
            public  void setConstraintTypeRef(ParameterConstraint constr)
            {
                setAttribute("typeref", constr.asString());
            }


            /**
         * Gets the value of <code>type</code> attribute of TemplateConstraint
         */
            public  XSString getConstraintType()
            {
                return new XSString(getAttribute("type"));
            }

            /**
         * Gets the value of <code>typeref</code> attribute of TemplateConstraint
         */
            public  XSString getConstraintTypeRef()
            {
                return new XSString(getAttribute("typeref"));
            }

        }

        public TemplateParameter() : base("TemplateParameter")
        {
        }
        /**
     * Gets the value of <code>paramName</code> attribute of TemplateParameter
     */
        public XSString getParamName()
        {
            return new XSString(getAttribute("paramName"));
        }

        /**
     * Setter for <code>paramName</code> attribute of TemplateParameter
     */
        public void setParamName(XSString value)
        {
            setAttribute("paramName", value.asString());
        }


        /**
     * Returns the <code>TemplateConstraint</code> element of given index
     */
        public TemplateConstraint getConstraintAt(System.Int32 index)
        {
            // Returns the index-th child named "TemplateConstraint", typed as the nested
            // TemplateConstraint class.
            return (TemplateParameter.TemplateConstraint)getElementAt(typeof(TemplateParameter.TemplateConstraint), null, "TemplateConstraint", index);
        }

        /**
     * @return the count of <code>TemplateConstraint</code> element
     */
        public int getConstraintsCount()
        {
            return getElementsCount(null, "TemplateConstraint");
        }

        /**
     * Add <code>TemplateConstraint</code> element
     */
        public void addConstraint(TemplateParameter.TemplateConstraint element)
        {
            // New constraints are placed before the "Property" children, the same anchor Method
            // uses for its parameters.
            addElementBefore(element, null, "Property");
        }

        /**
     * Remove <code>TemplateConstraint</code> element at <code>index</code>
     */
        public void removeConstraintAt(int index)
        {
            // This removes children named "TemplateConstraint", the name constraints are added under.
            // Index counting follows the "TemplateConstraint" name.
            removeElementAt(null, "TemplateConstraint", index);
        }

        /**
     *    @return the maximum occurrence of <code>TemplateConstraint</code> element
     */
        public int getMaximumConstraintsCount()
        {
            // Int32.MaxValue marks the number of constraints as unbounded.
            return System.Int32.MaxValue;
        }
    }
}
