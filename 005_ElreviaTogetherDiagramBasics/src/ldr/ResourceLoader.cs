/*
 * load_resources suspends the target's layout if the target is a Control, runs ApplyAllResources,
 * and resumes layout. ApplyAllResources finds the resource stream and lists its keys, then gathers
 * the fields. It applies each field's resources under a name chosen by ResolveObjectName and fills
 * list properties through ApplyCollectionResources. Last it applies the $this entries to the
 * target. Field controls that hold child controls are suspended before this work and resumed
 * afterwards in reverse order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Threading;
using System.Windows.Forms;

namespace ldr {

    // Applies the localized resources of a component's type to its fields and to the component itself.
    public class ResourceLoader {
        /// <summary>
        /// Limits reflection to members declared on the inspected type itself, public or not, and
        /// never static.
        /// </summary>
        private const BindingFlags DeclaredInstanceMembers =
            BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        public ResourceLoader() {
        }

        public static void load_resources(object target) {
            // Every exception inside is caught and discarded, so work stops where it failed and
            // the caller sees no error.
            try {
                Control targetControl = target as Control;
                if (targetControl != null) {
                    targetControl.SuspendLayout();
                }
                try {
                    ApplyAllResources(target);
                } finally {
                    if (targetControl != null) {
                        // Passing false defers the layout pass, so the target is not laid out
                        // here.
                        targetControl.ResumeLayout(false);
                    }
                }
            } catch {
            }
        }

        private static void ApplyAllResources(object target) {
            Type targetType = target.GetType();
            // The stream is picked by CurrentCulture. For type App.MainForm under de-DE the first
            // name tried is App.MainForm.de-DE.resources, then App.MainForm.resources; no parent
            // culture such as de is tried.
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            Stream stream = targetType.Assembly.GetManifestResourceStream(targetType.FullName + "." + culture.Name + ".resources");
            if (stream == null) {
                stream = targetType.Assembly.GetManifestResourceStream(targetType.FullName + ".resources");
            }
            if (stream == null) {
                return;
            }

            // The stream serves only to learn which keys exist; later steps check this table
            // before asking the manager for a value.
            Hashtable availableKeys = new Hashtable();
            ResourceSet resourceSet = new ResourceSet(stream);
            IDictionaryEnumerator entries = resourceSet.GetEnumerator();
            while (entries.MoveNext()) {
                availableKeys.Add(entries.Key, entries.Value);
            }
            if (availableKeys.Count == 0) {
                return;
            }

            // Suspending the field controls that have children keeps each property change from
            // triggering a layout.
            FieldInfo[] fields = CollectFields(target, targetType);

            foreach (FieldInfo field in fields) {
                Control child = GetContainerControl(target, field);
                if (child != null) {
                    child.SuspendLayout();
                }
            }

            // Values come from this manager's own lookup for targetType, not from the stream
            // opened above.
            ComponentResourceManager resources = new ComponentResourceManager(targetType);

            foreach (FieldInfo field in fields) {
                if (field.IsNotSerialized || !field.FieldType.IsClass) {
                    continue;
                }
                object fieldValue = field.GetValue(target);
                if (fieldValue == null) {
                    continue;
                }
                string objectName = ResolveObjectName(target, targetType, field, fieldValue);
                resources.ApplyResources(fieldValue, objectName);
                ApplyCollectionResources(resources, availableKeys, fieldValue, objectName);
            }

            try {
                resources.ApplyResources(target, "$this");
            } catch {
            }

            // A stored Size becomes a SizeF of the same width and height, so 6 by 13 gives 6F by
            // 13F; this step casts the target to ContainerControl.
            if (availableKeys.ContainsKey("$this.AutoScaleDimensions")) {
                object dimensions = resources.GetObject("$this.AutoScaleDimensions");
                if (dimensions is Size) {
                    Size size = (Size)dimensions;
                    ((ContainerControl)target).AutoScaleDimensions = new SizeF(size.Width, size.Height);
                }
            }

            // Controls are resumed in reverse of the suspension order, each field is read again,
            // and PerformLayout runs the pending layout now.
            for (int index = fields.Length - 1; index >= 0; index--) {
                Control child = GetContainerControl(target, fields[index]);
                if (child != null) {
                    child.ResumeLayout(false);
                    child.PerformLayout();
                }
            }
        }

        private static FieldInfo[] CollectFields(object target, Type targetType) {
            // A non-Component gets only the fields declared on its own type. A Component's
            // hierarchy is walked up to but excluding Component, so a Form also yields the fields
            // of Form, Control and the classes between them.
            if (!(target is Component)) {
                return targetType.GetFields(DeclaredInstanceMembers);
            }
            List<FieldInfo> fields = new List<FieldInfo>();
            Type current = targetType;
            while (current != null) {
                fields.AddRange(current.GetFields(DeclaredInstanceMembers));
                current = current.BaseType;
                if (current == typeof(Component)) {
                    break;
                }
            }
            return fields.ToArray();
        }

        private static Control GetContainerControl(object target, FieldInfo field) {
            // Returns a control only if it has at least one child, so controls without children
            // are never suspended.
            if (!field.FieldType.IsClass) {
                return null;
            }
            Control control = field.GetValue(target) as Control;
            if (control != null && control.Controls.Count > 0) {
                return control;
            }
            return null;
        }

        private static string ResolveObjectName(object target, Type targetType, FieldInfo field, object fieldValue) {
            // The name is chosen in this order: the value's string Name property, such as a button
            // named okButton; else a declared property of the target whose parameterless getter
            // has exactly the value's type and returns the same reference; else the field name.
            string name = null;
            PropertyInfo nameProperty = fieldValue.GetType().GetProperty("Name", typeof(string));
            if (nameProperty != null) {
                try {
                    name = (string)nameProperty.GetValue(fieldValue, null);
                } catch {
                }
            }

            if (string.IsNullOrEmpty(name)) {
                foreach (PropertyInfo property in targetType.GetProperties(DeclaredInstanceMembers)) {
                    MethodInfo getter = property.GetGetMethod(true);
                    if (getter == null || getter.ReturnType != fieldValue.GetType() || getter.GetParameters().Length != 0) {
                        continue;
                    }
                    // The == here compares object references, so an equal but distinct instance
                    // does not match.
                    if (getter.Invoke(target, null) == fieldValue) {
                        name = property.Name;
                        break;
                    }
                }
            }

            if (string.IsNullOrEmpty(name)) {
                name = field.Name;
            }
            return name;
        }

        private static void ApplyCollectionResources(ComponentResourceManager resources, Hashtable availableKeys, object fieldValue, string objectName) {
            PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(fieldValue);
            for (int propertyIndex = 0; propertyIndex < properties.Count; propertyIndex++) {
                PropertyDescriptor property = properties[propertyIndex];
                if (property.SerializationVisibility != DesignerSerializationVisibility.Content) {
                    continue;
                }
                IList items = property.GetValue(fieldValue) as IList;
                if (items == null) {
                    continue;
                }
                for (int itemIndex = 0; itemIndex < items.Count; itemIndex++) {
                    // The key for item 0 is objectName.Property, and later items get their index
                    // appended: three items give comboBox1.Items, comboBox1.Items1 and
                    // comboBox1.Items2.
                    string key = objectName + "." + property.Name;
                    if (itemIndex > 0) {
                        key += itemIndex.ToString();
                    }
                    // Items without a key keep their value, and an assignment the list rejects,
                    // such as on a read-only list, is ignored.
                    if (!availableKeys.ContainsKey(key)) {
                        continue;
                    }
                    object item = resources.GetObject(key);
                    try {
                        items[itemIndex] = item;
                    } catch {
                    }
                }
            }
        }
    }
}
