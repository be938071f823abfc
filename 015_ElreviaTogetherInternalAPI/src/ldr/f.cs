/*
 * Fills an object, usually a form, and the components held in its fields with localized values
 * from the .resources embedded in its own assembly. load_resources picks the culture-specific
 * stream, falls back to the neutral one, and returns early when neither exists or it holds
 * nothing. It then suspends layout, applies resources to each named child and to the object itself
 * as "$this", and resumes layout in reverse order. Any exception is swallowed, so callers get no
 * sign of failure.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using System.Resources;
using System.Reflection;
using System.Threading;
using System.IO;
using System.Drawing;
using System.Windows.Forms;

namespace ldr
{
    public class f
    {
        public static void load_resources(Object o)
        {
            try
            {
                // Suspended here and resumed in the finally below, so even the early returns leave
                // the root control's layout running again.
                if (o is Control)
                {
                    ((Control)o).SuspendLayout();
                }
                try{
                    Type type = o.GetType();
                    MethodInfo mi;
                    CultureInfo currentCulture = Thread.CurrentThread.CurrentCulture;
                    // For type App.MainForm under culture de-DE this probes
                    // "App.MainForm.de-DE.resources", then "App.MainForm.resources"; no parent
                    // culture such as "de" is tried.
                    string resourceName = type.FullName + "." + currentCulture.Name + ".resources";
                    Stream stream = type.Assembly.GetManifestResourceStream(resourceName);
                    if ( stream == null ) {
                        stream = type.Assembly.GetManifestResourceStream(type.FullName + ".resources");
                    }
                    if ( stream == null ) {
                        return;
                    }
                    ResourceSet rs = new ResourceSet(stream);
                    IDictionaryEnumerator ide = rs.GetEnumerator();
                    // Keys found in the probed stream; the list-filling step below uses them to
                    // decide which entries have resources, and an empty set ends the work.
                    Hashtable hresources = new Hashtable();
                    while ( ide.MoveNext() ) {
                        hresources.Add(ide.Key, ide.Value);
                    }
                    if ( hresources.Count == 0 ) {
                        return;
                    }
                    FieldInfo[] fi;
                    // For components, fields of the type and each base are gathered, stopping
                    // after the class that derives directly from Component, so for a Form subclass
                    // the fields of Form, ContainerControl, ScrollableControl and Control are
                    // included too.
                    if ( o is Component ) {
                        int fieldCount = 0;
                        for ( Type ctype = type; ctype != null ; ctype = ctype.BaseType ) {
                            FieldInfo[] fis = ctype.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                            fieldCount += fis.Length;
                            if ( ctype.BaseType == typeof(Component) ) {
                                break;
                            }
                        }
                        // This second walk must use the same flags and stop rule as the counting
                        // walk, or pos would run past or fall short of fieldCount.
                        fi = new FieldInfo[fieldCount];
                        int pos = 0;
                        for ( Type ctype = type ; ctype != null ; ctype = ctype.BaseType ) {
                            FieldInfo[] fis = ctype.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                            for( int i = 0; i < fis.Length; i++) {
                                fi[pos++] = fis[i];
                            }
                            if ( ctype.BaseType == typeof(Component) ) {
                                break;
                            }
                        }
                    } else {
                        fi = type.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                    }
                    // Child controls with children of their own are suspended before any property
                    // changes; the reverse loop near the end resumes them.
                    for ( int i = 0 ; i < fi.Length; i++ ) {
                        FieldInfo f = fi[i];
                        if ( f.FieldType.IsClass ) {
                            Object co = f.GetValue(o);
                            if ( co != null ) {
                                if ( co is Control ) {
                                    Control coc = (Control)co;
                                    if ( coc.Controls.Count > 0 ) {
                                        coc.SuspendLayout();
                                    }
                                }
                            }
                        }
                    }
                    ComponentResourceManager cr = new ComponentResourceManager(type);
                    for( int i = 0 ; i < fi.Length ; i++ ) {
                        FieldInfo f = fi[i];
                        if ( f.IsNotSerialized ) {
                            continue;
                        }
                        if ( !f.FieldType.IsClass ) {
                            continue;
                        }
                        Object co = f.GetValue(o);
                        if ( co == null ) {
                            continue;
                        }
                        // A name is needed for resource keys: first the object's own string Name
                        // (errors ignored), then an owner property returning this same instance,
                        // then the field name. A field _ok holding a Button with empty Name,
                        // exposed by property OkButton, is looked up as "OkButton".
                        PropertyInfo pi = co.GetType().GetProperty("Name", typeof(string));
                        string name = null;
                        if ( pi != null ) {
                            try {
                                name = (string)pi.GetValue(co, null);
                            } catch {}
                        }
                        if ( name == null || name == "" ) {
                            PropertyInfo[] propertyInfos = type.GetProperties(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                            for( int j = 0 ; j < propertyInfos.Length ; j++ ) {
                                mi = propertyInfos[j].GetGetMethod(true);
                                // Only parameterless getters whose return type equals the object's
                                // exact runtime type are tried; an exception from one reaches the
                                // outer catch and ends all remaining work.
                                if ( mi == null || mi.ReturnType != co.GetType() || mi.GetParameters().Length != 0 ) {
                                    continue;
                                }
                                Object cro = mi.Invoke(o, null);
                                if ( cro != co ) {
                                    continue;
                                }
                                name = propertyInfos[j].Name;
                                break;
                            }
                        }
                        if ( name == null || name == "" ) {
                            name = f.Name;
                        }
                        if ( name == null || name == "" ) {
                            continue;
                        }
                        cr.ApplyResources(co, name);
                        PropertyDescriptorCollection propertyDescriptors = TypeDescriptor.GetProperties(co);
                        for( int j = 0; j < propertyDescriptors.Count; j++ ) {
                            PropertyDescriptor propertyDescriptor = propertyDescriptors[j];
                            if ( propertyDescriptor.SerializationVisibility != DesignerSerializationVisibility.Content ) {
                                continue;
                            }
                            Object value = propertyDescriptor.GetValue(co);
                            // List items are filled by position: index 0 uses "name.Prop", later
                            // ones append the index, so a comboBox1.Items list with three entries
                            // reads comboBox1.Items, comboBox1.Items1 and comboBox1.Items2.
                            // Entries are only replaced, never added, and a failed assignment is
                            // ignored.
                            if ( value is IList ) {
                                for ( int j2 = 0; j2 < ((IList)value).Count; j2++ ) {
                                    string resourceNamej = name + '.' + propertyDescriptor.Name;
                                    if ( j2 > 0 ) {
                                        resourceNamej += j2.ToString();
                                    }
                                    if  ( hresources.ContainsKey(resourceNamej) ) {
                                        Object vj = cr.GetObject(resourceNamej);
                                        try {
                                            ((IList)value)[j2] = vj;
                                        } catch {}
                                    }
                                }
                            }
                        }
                    }
                    try {
                        // Failures on "$this" are ignored so the AutoScaleDimensions step still
                        // runs.
                        cr.ApplyResources(o, "$this");
                    } catch { }
                    // ApplyResources assigns only values whose type fits the property, so a Size
                    // stored under this key is converted to SizeF here; the cast fails for objects
                    // that are not ContainerControl, and the outer catch absorbs that.
                    if ( hresources.ContainsKey("$this.AutoScaleDimensions") ) {
                        Object cro = cr.GetObject("$this.AutoScaleDimensions");
                        if ( cro is Size ) {
                            ((ContainerControl)o).AutoScaleDimensions = new System.Drawing.SizeF(((Size)cro).Width, ((Size)cro).Height);
                        }
                    }
                    // Walks fields in reverse; ResumeLayout(false) followed by PerformLayout lays
                    // out each suspended container once.
                    for( int i = fi.Length - 1; i >= 0 ; i-- ) {
                        FieldInfo f = fi[i];
                        if ( f.FieldType.IsClass ) {
                            Object co = f.GetValue(o);
                            if ( co != null ) {
                                if ( co is Control ) {
                                    Control coc = (Control)co;
                                    if ( coc.Controls.Count > 0 ) {
                                        coc.ResumeLayout(false);
                                        coc.PerformLayout();
                                    }
                                }
                            }
                        }
                    }
                }finally{
                    // Passing false leaves the root's pending layout for a later layout trigger.
                    if ( o is Control ) {
                        ((Control)o).ResumeLayout(false);
                    }
                }
            } catch {
            }
        }
    }
}
