/*
 * Two string property types change how a value counts as default. MetaInfoConverter reads the
 * pattern meta model from the pattern manager on every access and filters its metaclasses into
 * name lists or hashtables by their diagram, container and link flags. MetaInfoLoader fills one
 * PatternMetaInfo by handing it to two info constructors in a fixed order. MetaInfoUtils checks
 * each known metaclass name against the modeling layer's meta info and the templet compiler
 * tables. It builds registration-method source text and per-entity property fill methods as
 * strings, and writes findings through the tracer at info level.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Elrevia.Together.DesignPatterns.Core;
using Elrevia.Together.DesignPatterns.Core.Templet.Compiler;
using Elrevia.Together.OpenAPI3.DesignPatterns;
using Elrevia.Together.OpenAPI3.DesignPatterns.Templet;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using ModelingAccess=Elrevia.Together.OpenAPI3.Model.Elements.ModelAccess;
using ModelMetaInfo=Elrevia.Together.OpenAPI3.Model.Elements.MetaInfo;

namespace Elrevia.Together.DesignPatterns.MetaInfo
{   //////////////////////////////////////
    // Some classes for 3.0 MetaInfo
    /// <summary>
    /// Property with default value
    /// </summary>
    public class StringPropertyDefault : StringProperty
    {
        /// <summary>
        /// Extra value that also counts as default, besides whatever the base class accepts.
        /// </summary>
        private string def;
        public StringPropertyDefault(string name, string display, string id, bool template, string def)
            : base(name, display, id, template)
        {
            this.def = def;
        }
        /// <summary>
        /// The base check runs first; otherwise the value is default only when it equals def with
        /// ordinal, case-sensitive string equality.
        /// </summary>
        public override bool IsDefaultValue(string internalValue)
        {
            if (base.IsDefaultValue(internalValue))
            {
                return true;
            }
            return internalValue.Equals(def);
        }
    }

    /// <summary>
    /// 3.1 version of the property "name" that was StringPropertyEcoName in 3.0
    /// </summary>
    public class StringPropertyEcoName : StringProperty
    {
        public StringPropertyEcoName(string name, string display, string id, bool template)
            : base(name, display, id, template)
        {
        }
        /// <summary>
        /// Replaces the base check entirely: only a null value is default, so any non-null string
        /// is treated as set.
        /// </summary>
        public override bool IsDefaultValue(string internalValue)
        {
            return internalValue == null;
        }
    }

    ////////////////////////////
    //  MetaInfoConverter
    ////////////////////////////
    /// <summary>
    /// Access to the pattern MetaInfo
    /// </summary>
    public static class MetaInfoConverter
    {
        /// <summary>
        /// Read from the manager on each access and cast with `as`, so it is null if the manager
        /// holds another meta info type; every property below enumerates it anew and rebuilds its
        /// collection per call.
        /// </summary>
        public static PatternMetaInfo PatternMetaInfo => PatternManagerAccess.Manager.PatternMetaInfo as PatternMetaInfo;


        /// <summary>
        /// Array of diagram metaclass names (full names)
        /// </summary>
        public static string[] DiagramMetaclasses
        {
            get
            {
                var names = new List<string>();
                // Each element of the pattern meta info is enumerated as a metaclass descriptor.
                foreach (IPatternMetaMetaclass metaclass in PatternMetaInfo)
                {
                    if (metaclass.IsDiagram)
                    {
                        names.Add(metaclass.Metaclass);
                    }
                }
                return names.ToArray();
            }
        }
        /// <summary>
        /// Array of diagram metaclass names (full names) acting as containers
        /// </summary>
        public static string[] ContainerNodeMetaclasses
        {
            get
            {
                var names = new List<string>();
                foreach (IPatternMetaMetaclass metaclass in PatternMetaInfo)
                {
                    // Diagrams are excluded even when they are containers, so a diagram container
                    // shows up only in DiagramMetaclasses.
                    if (!metaclass.IsDiagram && metaclass.IsContainer)
                    {
                        names.Add(metaclass.Metaclass);
                    }
                }
                return names.ToArray();
            }
        }
        /// <summary>
        /// Hashtable of link metaclass names (full names)
        /// </summary>
        public static IDictionary LinkMetaclasses
        {
            get
            {
                var names = new Hashtable();
                foreach (IPatternMetaMetaclass metaclass in PatternMetaInfo)
                {
                    if (metaclass.IsLink)
                    {
                        // Only the keys matter here, as a lookup set; Hashtable.Add throws
                        // ArgumentException if the same metaclass name occurs twice.
                        names.Add(metaclass.Metaclass, "");
                    }
                }
                return names;
            }
        }
        /// <summary>
        /// Hashtable of non-diagram metaclass names (full names)
        /// </summary>
        public static IDictionary CreatedMetaclasses
        {
            get
            {
                var names = new Hashtable();
                foreach (IPatternMetaMetaclass metaclass in PatternMetaInfo)
                {
                    // Everything that is not a diagram is included, so links and containers are
                    // also in this table.
                    if (!metaclass.IsDiagram)
                    {
                        names.Add(metaclass.Metaclass, "");
                    }
                }
                return names;
            }
        }
        /// <summary>
        /// Hashtable for metaclasses
        /// </summary>
        public static IDictionary AllMetaclasses
        {
            get
            {
                var names = new Hashtable();
                foreach (IPatternMetaMetaclass metaclass in PatternMetaInfo)
                {
                    // Maps each metaclass name to its persistent id; a duplicate name throws as
                    // with Add above.
                    names.Add(metaclass.Metaclass, metaclass.PersistentId);
                }
                return names;
            }
        }
        /// <summary>
        /// Collection of all the properties
        /// </summary>
        public static ICollection AllProperties
        {
            get
            {
                var names = new Hashtable();
                foreach (IPatternMetaMetaclass metaclass in PatternMetaInfo)
                {
                    // Each metaclass is itself enumerable as its property descriptors.
                    foreach (IPatternMetaProperty prop in (IEnumerable<IPatternMetaProperty>)metaclass)
                    {
                        // The first property seen under a name wins; same-named properties on
                        // later metaclasses are skipped, and the returned Values have no defined
                        // order.
                        if (!names.ContainsKey(prop.Name))
                        {
                            names[prop.Name] = prop;
                        }
                    }
                }
                return names.Values;
            }
        }
    }
    #region "Loader"

    /// <summary>
    /// DD 3.1
    /// </summary>
    public class MetaInfoLoader
    {
        /// <summary>
        /// Shared target that the constructor's info objects receive and that MetaInfo exposes.
        /// </summary>
        private PatternMetaInfo list = new PatternMetaInfo();
        #region Construction
        public MetaInfoLoader()
        {
            // order is important!!
            new SourceCodeInfo(list);
            // Both constructors receive the same list and the created objects are discarded, so
            // any effect they have reaches callers only through that list.
            new DiagramInfo(list);
        }
        #endregion Construction

        /// <summary>
        /// Returns the same instance each time, not a copy.
        /// </summary>
        public PatternMetaInfo MetaInfo => list;
    }
    #endregion Loader

    #region "Utils class"
    internal class MetaInfoUtils
    {
        #region "Write meta model into Model"

        /// <summary>
        /// Add 3.2 meta model for detecting acting as loaded
        /// </summary>
        /// <param name="language"></param>
        public static void writeMetaModel(string language)
        {
            // One builder per category gathers registration call lines for metaclasses that the
            // templet tables lack.
            var addDiagram = new StringBuilder();
            var addContainer = new StringBuilder();
            var addNode = new StringBuilder();
            var addLink = new StringBuilder();
            // process defined metaclasses
            IEnumerator enumM = MetaInfoConstants.MetaclassNames.Values.GetEnumerator();
            // The values of MetaclassNames are the metaclass names checked, one per iteration.
            while (enumM.MoveNext())
            {
                var mline = enumM.Current as string;
                ModelMetaInfo minfo = null;
                // Without a modeling instance minfo stays null, and the metaclass can then produce
                // at most a trace line and no registration call.
                if (ModelingAccess.getInstance() != null)
                {
                    minfo = ModelingAccess.getInstance().getMetaInfo(mline, language);
                }
                // A null templet means the templet compiler tables do not know this metaclass, so
                // a registration line may be generated for it.
                var templet = CompilerTables.GetTempletMetaclass(mline);
                if (templet == null)
                {
                    // missing metaclass
                    if (minfo != null)
                    {
                        if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.INFO)
                        {
                            Tracer.Trace(Tracer.INFO, "Missing model metaclass in pattern meta model " + MetaInfoConstants.MetaclassValues[mline] + "=" + mline);
                        }
                        // A metaclass counts as a container when its model meta info has at least
                        // one child node.
                        var container = (minfo.ChildNodes != null && minfo.ChildNodes.Length > 0);
                        // The category string picks the builder; project is handled like node, and
                        // any other category is ignored.
                        if ("Category_Diagram".Equals(minfo.TheMetaCategory))
                        {
                            // Emits text such as `addDiagram(RegistrationClass.X, "Use Case
                            // 2.0");`, where X comes from MetaclassValues and the quoted name from
                            // templateMetaclassName.
                            addDiagram.Append("\naddDiagram(RegistrationClass." + MetaInfoConstants.MetaclassValues[mline] + ", \"" + templateMetaclassName(mline) + "\");");
                        }
                        else if ("Category_Node".Equals(minfo.TheMetaCategory) || "Category_Project".Equals(minfo.TheMetaCategory))
                        {
                            if (container)
                            {
                                addContainer.Append("\naddContainer(RegistrationClass." + MetaInfoConstants.MetaclassValues[mline] + ", \"" + templateMetaclassName(mline) + "\");");
                            }
                            else
                            {
                                addNode.Append("\naddNode(RegistrationClass." + MetaInfoConstants.MetaclassValues[mline] + ", \"" + templateMetaclassName(mline) + "\");");
                            }
                        }
                        else if ("Category_Link".Equals(minfo.TheMetaCategory))
                        {
                            addLink.Append("\naddLink(RegistrationClass." + MetaInfoConstants.MetaclassValues[mline] + ", \"" + templateMetaclassName(mline) + "\");");
                        }
                    }
                }
                else
                {
                    // check categories
                    if (minfo != null)
                    {
                        var container = (minfo.ChildNodes != null && minfo.ChildNodes.Length > 0);
                        // A warning is traced only when the pattern meta model has this metaclass
                        // and its container flag disagrees with the model's child nodes.
                        if (MetaInfoConverter.PatternMetaInfo[mline] != null && MetaInfoConverter.PatternMetaInfo[mline].IsContainer != container)
                        {
                            if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.INFO)
                            {
                                if (container)
                                {
                                    Tracer.Trace(Tracer.INFO, "Should be container metaclass " + MetaInfoConstants.MetaclassValues[mline] + "=" + mline + ", Design Template metaclass=" + templet);
                                }
                                else
                                {
                                    Tracer.Trace(Tracer.INFO, "Should be node metaclass " + MetaInfoConstants.MetaclassValues[mline] + "=" + mline + ", Design Template metaclass=" + templet);
                                }
                            }
                        }
                    }
                    else if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.INFO)
                    {
                        Tracer.Trace(Tracer.INFO, "Missing model meta info for metaclass " + MetaInfoConstants.MetaclassValues[mline] + "=" + mline + ", Design Template metaclass=" + templet);
                    }
                }
            }
            // Groups are wrapped as registerDiagram1, registerContainer1, registerNode1 and
            // registerLink1 in that fixed order; empty groups produce no method.
            var addMethod = new StringBuilder();
            if (addDiagram.Length > 0)
            {
                addMethod.Append("\nprivate void registerDiagram1(){");
                addMethod.Append(addDiagram.ToString());
                addMethod.Append("\n}");
            }
            if (addContainer.Length > 0)
            {
                addMethod.Append("\nprivate void registerContainer1(){");
                addMethod.Append(addContainer.ToString());
                addMethod.Append("\n}");
            }
            if (addNode.Length > 0)
            {
                addMethod.Append("\nprivate void registerNode1(){");
                addMethod.Append(addNode.ToString());
                addMethod.Append("\n}");
            }
            if (addLink.Length > 0)
            {
                addMethod.Append("\nprivate void registerLink1(){");
                addMethod.Append(addLink.ToString());
                addMethod.Append("\n}");
            }
            // The assembled text leaves this method only through this trace call.
            if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.INFO && addMethod.Length > 0)
            {
                Tracer.Trace(Tracer.INFO, "Add to registre pattern meta model " + addMethod.ToString());
            }
        }
        /// <summary>
        /// Turns a metaclass name into a spaced display name. Example: "UseCase20" first becomes
        /// "UseCase 2.0", then a space goes before 'C', giving "Use Case 2.0".
        /// </summary>
        private static string templateMetaclassName(string name)
        {
            if (name.EndsWith("20"))
            {
                name = name.Substring(0, name.Length - 2) + " 2.0";
            }
            var buff = new StringBuilder();
            for (var i = 0; i < name.Length; i++)
            {
                var c = name[i];
                // A space is inserted only before an uppercase letter whose predecessor is not
                // uppercase, '_' or space. So "XMLFile" stays unchanged, while "A1B" becomes "A1
                // B" because a digit is below 'A'.
                if (i > 0 && c >= 'A' && c <= 'Z')
                {
                    var p = name[i - 1];
                    if (p < 'A' || p > 'Z')
                    {
                        if (p != '_' && p != ' ')
                        {
                            buff.Append(' ');
                        }
                    }
                }
                // Underscores become spaces after that check, so "Class_Diagram" yields "Class
                // Diagram" with no doubled space.
                if (c == '_')
                {
                    c = ' ';
                }
                buff.Append(c);
            }
            return buff.ToString();
        }
        /// <summary>
        /// Collect strings for adding properties meta info to registry
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        public static string writePropertyMetaModel(Entity entity)
        {
            // The entity's "$registrationClass" value selects the metaclass; when MetaclassValues
            // has no name for it, no fill method is written and null is returned.
            var meta = ((PropertyMap)entity).getPropertyValue("$registrationClass");
            var metaName = MetaInfoConstants.MetaclassValues[meta] as string;
            if (metaName == null)
            {
                return null;
            }
            // Output has the form `private void fill<metaName>(PatternMetaMetaclass meta) { ...
            // }`, with one Add call per property.
            var buff = new StringBuilder();
            buff.Append("\nprivate void fill");
            buff.Append(metaName);
            buff.Append("(PatternMetaMetaclass meta)\n");
            buff.Append("{\n");
            PropertyEnumeration enumP = ((PropertyMap)entity).properties();
            // The loop test goes through the Enumeration interface, while each element is taken
            // with the enumeration's own next().
            while (((Enumeration)enumP).hasMoreElements())
            {
                Property prop = enumP.next();
                var name = prop.getName();
                var pname = MetaInfoConstants.PropertyValues[name] as string;
                var val = prop.getValue();
                // Only values exactly equal to "True" or "False" produce AddBoolean; "true" in
                // lower case is written as AddString.
                var isBoolean = ((bool.FalseString).Equals(val) || (bool.TrueString).Equals(val));
                if (isBoolean)
                {
                    buff.Append("AddBoolean(meta,");
                }
                else
                {
                    buff.Append("AddString(meta,");
                }
                // The first argument comes from one of three sources. A PropertyValues entry gives
                // `PropertySet.<pname>`. An SDPropertyValues entry is written as the table value
                // itself. Otherwise the raw name is quoted.
                if (pname == null)
                {
                    // Not known property
                    pname = MetaInfoConstants.SDPropertyValues[name] as string;
                    if (pname != null)
                    {
                        buff.Append(pname);
                        // Keeps only the text after the first '.', so "Group.Color" becomes
                        // "Color"; with no dot, IndexOf gives -1 and the whole string is kept.
                        pname = pname.Substring(pname.IndexOf('.') + 1);
                    }
                    else
                    {
                        buff.Append('"');
                        buff.Append(name);
                        buff.Append('"');
                    }
                }
                else
                {
                    buff.Append("PropertySet.");
                    buff.Append(pname);
                }
                buff.Append(",");
                // The display argument comes from PatternPropertyValues only when the templet
                // tables know the property, and it may still be null.
                var propName = CompilerTables.GetTempletPropertyName(name);
                string display = null;
                if (propName != null)
                {
                    display = MetaInfoConstants.PatternPropertyValues[propName] as string;
                }
                // The fallback emits `(pname="name")`; if neither table knew the name, pname is
                // null and StringBuilder appends nothing for it, giving `(="name")`.
                if (propName == null)
                {
                    buff.Append("(");
                    buff.Append(pname);
                    buff.Append("=\"");
                    buff.Append(name);
                    buff.Append("\")");
                }
                else
                {
                    buff.Append(display);
                }
                // Every generated Add call ends with a false third argument.
                buff.Append(",false);\n");
            }
            buff.Append("}\n");
            return buff.ToString();
        }
        #endregion "Write meta model into Model"
    }
    #endregion "Utils class"
}
