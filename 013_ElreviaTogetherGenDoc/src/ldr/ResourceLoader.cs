/*
 * Applies a type's embedded .resources entries at run time to an already constructed object, such
 * as a Windows Forms control. load_resources finds the resource set for the current culture or the
 * neutral one, then collects the object's instance fields. For each field's object it calls
 * ComponentResourceManager.ApplyResources under a name taken from that object's Name property,
 * from a property of the owner returning it, or from the field itself. List-valued content
 * properties are then filled item by item, the object's own $this entries are applied, and layout
 * suspended on the way in is resumed. Any exception is swallowed, so a failure can leave the
 * object partly updated.
 */
using System;

namespace ldr
{
	public class ResourceLoader 
	{
                /// <summary>
                /// Fields holding null are skipped, so obj's components must already be created for
                /// their resources to apply.
                /// </summary>
                public static void load_resources(Object obj) {
                        try {
                                if ((obj is System.Windows.Forms.Control)) {
                                 ((System.Windows.Forms.Control)obj).SuspendLayout();
                                }
                                try {
                                        Type control_type = obj.GetType();
                                        System.Reflection.MethodInfo method = null;
					// The lookup uses CurrentCulture, not CurrentUICulture. With culture de-DE,
					// type A.B.Form1 looks for A.B.Form1.de-DE.resources. Under the invariant
					// culture the name is empty, giving A.B.Form1..resources, which then falls
					// back to the neutral name.
					System.Globalization.CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentCulture;

                                        String resourceName = control_type.FullName + "." + culture.Name + ".resources";
                                        System.IO.Stream stream = control_type.Assembly.GetManifestResourceStream(resourceName);

                                        if (stream == null) {

						// Fallback to invariant culture (this happens when you do culture-overriding in testing scenarios).
						stream = control_type.Assembly.GetManifestResourceStream(control_type.FullName + ".resources");
						// With neither resource present nothing changes, but the finally block
						// still resumes obj's layout.
						if (stream == null) {
							return;
						}
                                        }

                                        System.Resources.ResourceSet rs = new System.Resources.ResourceSet(stream);
                                        System.Collections.IDictionaryEnumerator de = rs.GetEnumerator();
                                        // The keys are collected only to test which entries exist;
                                        // the values are read later through the resource manager.
                                        System.Collections.Hashtable names = new System.Collections.Hashtable();

                                        while (de.MoveNext()) {

                                                names.Add(de.Key, de.Value);
                                        }

                                        if (names.Count == 0) {
                                                return;
                                        }

                                        System.Reflection.FieldInfo[] fields;

                                        // For a component, the declared instance fields of every
                                        // class from the runtime type up to, but not including,
                                        // Component are collected, most derived first. The first
                                        // pass counts them to size the array and the second copies
                                        // them in the same order. Other objects get only their own
                                        // type's fields.
                                        if ((obj is System.ComponentModel.Component)) {
                                                int fieldCount = 0;
                                                Type type = control_type;

                                                while (type != null) {

                                                        System.Reflection.FieldInfo[] fieldarray = type.GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly | System.Reflection.BindingFlags.Instance);
                                                        fieldCount += fieldarray.Length;
                                                        type = type.BaseType;
                                                        if (type == typeof(System.ComponentModel.Component)) {
                                                                break;
                                                        }
                                                }

                                                fields = new System.Reflection.FieldInfo[fieldCount];
                                                type = control_type;

                                                fieldCount = 0;
                                                while (type != null) {

                                                        System.Reflection.FieldInfo[] fieldarray = type.GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly | System.Reflection.BindingFlags.Instance);

                                                        for (int i = 0; i < fieldarray.Length; i++) {
                                                                fields[fieldCount] = fieldarray[i];
                                                                fieldCount++;
                                                        }
                                                        type = type.BaseType;
                                                        if (type == typeof(System.ComponentModel.Component)) {
                                                                break;
                                                        }
                                                }
                                        } else {

                                                fields = control_type.GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly | System.Reflection.BindingFlags.Instance);
                                        }
                                        // Child controls that contain controls have layout
                                        // suspended before resources change them; the reverse loop
                                        // at the end resumes them.
                                        for (int i = 0; i < fields.Length; i++) {
                                                System.Reflection.FieldInfo fi = fields[i];
                                                if (fi.FieldType.IsClass) {
                                                        Object fieldValue = fi.GetValue(obj);
                                                        if (fieldValue != null) {
                                                                if ((fieldValue is System.Windows.Forms.Control)) {
                                                                        System.Windows.Forms.Control c = (System.Windows.Forms.Control)fieldValue;
                                                                        if (c.Controls.Count > 0) {

                                                                                c.SuspendLayout();
                                                                        }
                                                                }
                                                        }
                                                }
                                        }
                                        // The manager is built for the runtime type, so it reads
                                        // resources under that type's name, as the lookup above
                                        // does.
                                        System.ComponentModel.ComponentResourceManager rm = new System.ComponentModel.ComponentResourceManager(control_type);

                                        for (int i = 0; i < fields.Length; i++) {
                                                System.Reflection.FieldInfo fi = fields[i];

                                                // Fields marked NonSerialized and fields of value
                                                // type are skipped here, although the suspend loop
                                                // above did not skip the NonSerialized ones.
                                                if (!fi.IsNotSerialized && fi.FieldType.IsClass) {
                                                        Object fieldValue = fi.GetValue(obj);

                                                        if (fieldValue != null) {
                                                                // The key prefix comes first from a public string
                                                                // Name property of the held object; an error in its
                                                                // getter leaves the name null.
                                                                System.Reflection.PropertyInfo pi = fieldValue.GetType().GetProperty("Name", typeof(String));
                                                                String name = null;

                                                                if (pi != null) {
                                                                        try {
                                                                                name = (String)pi.GetValue(fieldValue, null);
                                                                        }  catch {
                                                                        }
                                                                }

                                                                if (name == null || name == "") {

                                                                        // Failing that, the code looks for a property
                                                                        // declared on obj's own type, not its bases, whose
                                                                        // parameterless getter returns exactly the field's
                                                                        // runtime type and yields the very same instance;
                                                                        // that property's name becomes the prefix.
                                                                        System.Reflection.PropertyInfo[] props = control_type.GetProperties(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly | System.Reflection.BindingFlags.Instance);

                                                                        for (int j = 0; j < props.Length; j++) {

                                                                                method = props[j].GetGetMethod(true);
                                                                                if (method == null) {
                                                                                        continue;
                                                                                }

                                                                                if (method.ReturnType != fieldValue.GetType()) {
                                                                                        continue;
                                                                                }

                                                                                if (method.GetParameters().Length > 0) {
                                                                                        continue;
                                                                                }

                                                                                Object value = method.Invoke(obj, null);
                                                                                if (value == fieldValue) {

                                                                                        name = props[j].Name;
                                                                                        break;
                                                                                }
                                                                        }
                                                                }

								// The last resort is the field name, so from here on name is set.
								if (name == null || name == "") {
									name = fi.Name;
								}

								if (name != null && name != "") {
									// Applies each resource entry keyed by name, a dot and a
									// property name to that property, for example button1.Text
									// onto button1's Text.
									rm.ApplyResources(fieldValue, name);

									System.ComponentModel.PropertyDescriptorCollection coll = System.ComponentModel.TypeDescriptor.GetProperties(fieldValue);
									for (int j = 0; j < coll.Count; j++) {
										System.ComponentModel.PropertyDescriptor desc = coll[j];
										// Collections stored as content get their items from
										// numbered keys. For listBox1.Items, item 0 reads
										// listBox1.Items, item 1 reads listBox1.Items1 and item 2
										// reads listBox1.Items2.
										if (desc.SerializationVisibility == System.ComponentModel.DesignerSerializationVisibility.Content) {
											Object subObj = desc.GetValue(fieldValue);
											if ((subObj is System.Collections.IList)) {
												for (int k = 0; k < ((System.Collections.IList)subObj).Count; k++) {
													String key = name + '.' + desc.Name;
													if (k > 0) {
														key += (k).ToString();
													}
													// Only items whose key exists are replaced, and the
													// list keeps its length; a failing assignment, such
													// as one into a read-only list, is ignored.
													if (names.ContainsKey(key)) {
														// could use reflection here... just use a setvalue to force it to the resource value.
														Object value = rm.GetObject(key);
														try {
															((System.Collections.IList)subObj)[k] = value;
														} catch {
														}
													}
												}
											}
										}
									}
								}
							}
						}
					}
					try {
						// Entries keyed $this apply to obj itself; failures here are ignored, so
						// the layout steps below still run.
						rm.ApplyResources(obj, "$this");
					} catch {
					}

					// A stored integer Size is widened to SizeF. The assignment casts obj to
					// ContainerControl, so obj is expected to be one whenever this key exists.
					if (names.ContainsKey("$this.AutoScaleDimensions")) {
						Object autoScaleDimensions = rm.GetObject("$this.AutoScaleDimensions");
						if ((autoScaleDimensions is System.Drawing.Size)) {
							((System.Windows.Forms.ContainerControl)obj).AutoScaleDimensions = new System.Drawing.SizeF(((System.Drawing.Size)autoScaleDimensions).Width, ((System.Drawing.Size)autoScaleDimensions).Height);
						}
					}

					// Layout is resumed in reverse field order, and each such container is laid
					// out at once with PerformLayout.
					for (int i = fields.Length-1; i >= 0; i--) {
						System.Reflection.FieldInfo fi = fields[i];
						if (fi.FieldType.IsClass) {
							Object fieldValue = fi.GetValue(obj);
							if (fieldValue != null) {
								if ((fieldValue is System.Windows.Forms.Control)) {
									System.Windows.Forms.Control c = (System.Windows.Forms.Control)fieldValue;
									if (c.Controls.Count > 0) {
										c.ResumeLayout(false);
										c.PerformLayout();
									}
								}
							}
						}
					}

				} finally {
					// obj's own layout is resumed without an immediate layout pass; this runs even
					// after an early return or an exception.
					if ((obj is System.Windows.Forms.Control)) {
						((System.Windows.Forms.Control)obj).ResumeLayout(false);
					}
				}
			} catch {
                }
        }
    }
}
