/*
 * Applies the embedded .resources of an object's type at run time. It reads the culture-specific
 * stream, or else the neutral one, into a key table. It then collects the object's fields,
 * suspends layout on child containers, and applies resources to each field's value under a
 * resolved name, including indexed list entries. Finally it applies the "$this" keys and
 * AutoScaleDimensions to the object itself and resumes layout in reverse order. Any exception is
 * swallowed, so a failed load keeps whatever was already applied.
 */
using System;
using System.Threading;
using System.Reflection;
using System.IO;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Globalization;
using System.Resources;
using System.Drawing;
using System.Windows.Forms;

namespace ldr
{
    /// <summary>
    /// Loads form resources at runtime.
    /// </summary>
    public class Ldr {
        /// <summary>
        /// The Ldr is a custom deserializer:
        /// This tool provides functionality to load form resources at runtime.
        /// </summary>
        /// <param name="instance">The instance we want to load resources for.</param>
        public static void LoadResources(object instance) {
            // This outer catch swallows every exception, so callers get no sign of a failed or
            // partial load.
            try {
                // The finally block below resumes this layout with ResumeLayout(false) on every
                // exit path, including the early returns.
                if (instance is Control) {
                    ((Control)instance).SuspendLayout();
                }
                try {
                    Type t = instance.GetType();
                    MethodInfo result = null;
                    CultureInfo culture = Thread.CurrentThread.CurrentCulture;
                    // Tries the culture-specific resource first, e.g.
                    // "Elrevia.Together.ModelView.ModelView.de-DE.resources" when CurrentCulture
                    // is de-DE.
                    string resource_name = t.FullName + "." + culture.Name + ".resources";
                    Stream stream = t.Assembly.GetManifestResourceStream(resource_name);
                    // The neutral name drops the culture part, for example
                    // "Elrevia.Together.ModelView.ModelView.resources".
                    if (stream == null) {

                        //Suppress globalization.
                        stream = t.Assembly.GetManifestResourceStream(t.FullName + ".resources");
                    }
                    // With no resource stream at all, nothing is applied.
                    if (stream == null) {
                        return;
                    }
                    ResourceSet set = new ResourceSet(stream);
                    IDictionaryEnumerator dict = set.GetEnumerator();
                    // The table is used only to test which keys exist; the values themselves are
                    // later read through the ComponentResourceManager.
                    Hashtable resourceEntries = new Hashtable();
                    while (dict.MoveNext()) {
                        resourceEntries.Add(dict.Key, dict.Value);
                    }
                    // An empty resource set also ends the load early.
                    if (resourceEntries.Count == 0) {
                        return;
                    }
                    FieldInfo[] all_f;
                    // For Components, fields come from the type and every base type up to, but not
                    // including, Component. The first loop counts them and the second copies them,
                    // so the array fits exactly because both walks use the same flags and stop.
                    if (instance is Component) {
                        int max = 0;
                        Type max_t = t;
                        while (max_t != null) {
                            FieldInfo[] max_f = max_t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                            max += max_f.Length;
                            max_t = max_t.BaseType;
                            // The check runs after moving to the base type, so Component's own
                            // fields are never included.
                            if (max_t == typeof(Component)) {
                                break;
                            }
                        }
                        all_f = new FieldInfo[max];
                        max_t = t;
                        int start_ptr = 0;
                        while (max_t != null) {
                            FieldInfo[] max_fi = max_t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                            for (int id = 0; id < max_fi.Length; id++) {
                                all_f[start_ptr] = max_fi[id];
                                start_ptr++;
                            }
                            max_t = max_t.BaseType;
                            if (max_t == typeof(Component)) {
                                break;
                            }
                        }
                    }
                    else {
                        // For objects that are not Components, only fields declared on the exact
                        // runtime type are used.
                        all_f = t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                    }
                    for (int all_fc = 0; all_fc < all_f.Length; all_fc++) {
                        FieldInfo fld = all_f[all_fc];
                        // Value-type fields cannot hold controls, so they are skipped.
                        if (!fld.FieldType.IsClass) {
                            continue;
                        }
                        object current_ctl = fld.GetValue(instance);
                        if (current_ctl == null || !(current_ctl is Control)) {
                            continue;
                        }
                        Control cctl;
                        cctl = (Control)current_ctl;
                        // Only controls that have children are suspended. The resume pass at the
                        // end uses the same tests, so each suspend is paired with a resume.
                        if (cctl.Controls.Count == 0) {
                            continue;
                        }
                        cctl.SuspendLayout();
                    }
                    // This manager finds resources by type t on its own; the stream read above
                    // only supplies the key table.
                    ComponentResourceManager mgr = new ComponentResourceManager(t);
                    for (int i = 0; i < all_f.Length; i++) {
                        FieldInfo fi = all_f[i];
                        // This pass skips fields marked NotSerialized, although the suspend and
                        // resume passes do not.
                        if (fi.IsNotSerialized || !fi.FieldType.IsClass) {
                            continue;
                        }
                        object v = fi.GetValue(instance);
                        if (v != null) {
                            //Search for the "Name" property
                            PropertyInfo piName = v.GetType().GetProperty("Name", typeof(string));
                            string name = null;
                            if (piName != null) {
                                // A Name getter that throws leaves name null, and the next
                                // strategy is tried.
                                try {
                                    name = (string)piName.GetValue(v, null);

                                }
                                catch {
                                }
                            }
                            // The second strategy looks for a parameterless property declared on t
                            // whose getter has v's exact runtime type and returns the same
                            // reference as the field. The name of that property is then used.
                            if (name == null || name == "") {
                                //Try using the get function of the property
                                PropertyInfo[] all_pi = t.GetProperties(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                                for (int pic = 0; pic < all_pi.Length; pic++) {
                                    result = all_pi[pic].GetGetMethod(true);
                                    if (result == null) {
                                        continue;
                                    }
                                    Type return_type = v.GetType();
                                    MethodInfo getter = result;
                                    Type getter_type = getter.ReturnType;
                                    // The types must match exactly, so a property declared with a
                                    // base type of v never matches.
                                    if (getter_type != return_type) {
                                        continue;
                                    }
                                    ParameterInfo[] getter_params = getter.GetParameters();
                                    if (getter_params.Length != 0) {
                                        continue;
                                    }
                                    object retVal = result.Invoke(instance, null);
                                    // The == here compares object references.
                                    if (retVal == v) {
                                        name = all_pi[pic].Name;
                                        break;
                                    }
                                }
                            }
                            // The field name is the last fallback. For example, ModelView sets its
                            // toolbar's Name to "toolBar1", so its keys are looked up as
                            // "toolBar1.*" and not under the field name myToolbar.
                            if (name == null || name == "") {
                                name = fi.Name;
                            }
                            if (name == null || name == "") {
                                continue;
                            }
                            // ApplyResources sets each property of v that has a "name.Property"
                            // key.
                            mgr.ApplyResources(v, name);
                            PropertyDescriptorCollection pdc = TypeDescriptor.GetProperties(v);
                            for (int pdc_c = 0; pdc_c < pdc.Count; pdc_c++) {
                                PropertyDescriptor pd = pdc[pdc_c];
                                // Only properties serialized as Content are handled, and among
                                // those only ones whose value is an IList.
                                if (pd.SerializationVisibility != DesignerSerializationVisibility.Content) {
                                    continue;
                                }
                                object comp = pd.GetValue(v);
                                // Element keys have no suffix for index 0, then the index number.
                                // For a control x with a list property Items, the keys are
                                // "x.Items", "x.Items1", "x.Items2".
                                if (comp is IList) {
                                    for (int j = 0; j < ((IList)comp).Count; j++) {
                                        string cprop = name + '.' + pd.Name;
                                        if (j > 0) {
                                            cprop += j.ToString();
                                        }
                                        // Only elements that have a key are replaced. Other
                                        // elements stay as they are, and the list length never
                                        // changes.
                                        if (resourceEntries.ContainsKey(cprop)) {
                                            object val = mgr.GetObject(cprop);
                                            // A failed assignment, for example to a read-only list
                                            // or with a value of the wrong type, is ignored for
                                            // that element only.
                                            try {
                                                ((IList)comp)[j] = val;
                                            }
                                            catch {
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    try {
                        // If applying the "$this" keys fails, the failure is ignored, so the
                        // AutoScaleDimensions step still runs.
                        mgr.ApplyResources(instance, "$this");
                    }
                    catch {
                    }
                    // When this key exists, instance must be a ContainerControl; otherwise the cast
                    // throws and the outer catch ends the load.
                    if (resourceEntries.ContainsKey("$this.AutoScaleDimensions")) {
                        // The value is applied only when it is a Size, and its width and height
                        // are converted to a SizeF.
                        object dim = mgr.GetObject("$this.AutoScaleDimensions");
                        if (dim is Size) {
                            Size size = (Size)dim;
                            ContainerControl ctl = (ContainerControl)instance;
                            ctl.AutoScaleDimensions = new SizeF(size.Width, size.Height);
                        }
                    }
                    // Resumes in reverse order of suspension. ResumeLayout(false) defers layout,
                    // and PerformLayout then lays out each child container explicitly.
                    for (int all_fc = all_f.Length - 1; all_fc >= 0; all_fc--) {
                        FieldInfo fld = all_f[all_fc];
                        if (!fld.FieldType.IsClass) {
                            continue;
                        }
                        object current_ctl = fld.GetValue(instance);
                        if (current_ctl == null || !(current_ctl is Control)) {
                            continue;
                        }
                        Control cctl;
                        cctl = (Control)current_ctl;
                        if (cctl.Controls.Count == 0) {
                            continue;
                        }
                        cctl.ResumeLayout(false);
                        cctl.PerformLayout();
                    }
                }
                finally {
                    // The instance itself is resumed last and without an immediate layout.
                    if (instance is Control) {
                        ((Control)instance).ResumeLayout(false);
                    }
                }
            }
            catch {
            }
        }
    } //class
} //namespace ldr
