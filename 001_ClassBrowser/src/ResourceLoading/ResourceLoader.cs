/*
 * Applies a component's embedded .resources entries through reflection, to the objects held in its
 * fields and then to the component itself. It opens a culture-specific stream, falling back to the
 * neutral one, and reads its keys. It then collects instance fields and suspends layout on child
 * containers. Resources are applied to each field value under a resolved name, and indexed entries
 * are copied into content-serialized lists. Layout is resumed last. Every exception is swallowed,
 * so a failure leaves the component partly loaded and reports nothing.
 */
namespace ResourceLoading {
	//***************************************************************************
	//* Resources Loader
	//*   called from initializeComponent() by load_resources($this)
	//*   to force load all resources of form/control
	//***************************************************************************
	public class ResourceLoader {
		/// <summary>
		/// A null component throws at GetType inside the outer try and is silently ignored.
		/// </summary>
		public static void load_resources(object component) {
			try {
				if (component is System.Windows.Forms.Control)
					((System.Windows.Forms.Control)component).SuspendLayout();
				try {
					System.Type type = component.GetType();
					System.Reflection.MethodInfo getter = null;
					System.Globalization.CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentCulture;
					// Example: a type NS.Form1 under culture de-DE gives
					// 'NS.Form1.de-DE.resources'. The invariant culture has an empty name, giving
					// 'NS.Form1..resources', which is not found, so the neutral stream below is
					// used.
					string resourceName = type.FullName + "." + culture.Name + ".resources";
					System.IO.Stream stream = type.Assembly.GetManifestResourceStream(resourceName);
					if (stream == null)
						stream = type.Assembly.GetManifestResourceStream(type.FullName + ".resources");
					if (stream == null)
						return;
					System.Resources.ResourceSet resourceSet = new System.Resources.ResourceSet(stream);
					System.Collections.IDictionaryEnumerator resourceEnumerator = resourceSet.GetEnumerator();
					// The keys are copied into a Hashtable so later steps can test with
					// ContainsKey which entries really exist before asking the resource manager
					// for them.
					System.Collections.Hashtable resources = new System.Collections.Hashtable();
					while (resourceEnumerator.MoveNext())
						resources.Add(resourceEnumerator.Key, resourceEnumerator.Value);
					// With nothing to apply the method returns early; the finally block still
					// resumes the component's layout.
					if (resources.Count == 0)
						return;
					System.Reflection.FieldInfo[] fields;
					// For components, fields come from the type and each base type up to but not
					// including Component. Two passes are made: the first counts fields to size
					// the array, and the second fills it in the same order, most-derived type
					// first. Other objects use only their own type's declared fields.
					if (component is System.ComponentModel.Component) {
						System.Int32 count = 0;
						System.Type currentType = type;
						while (currentType != null) {
							System.Reflection.FieldInfo[] declared = currentType.GetFields(System.Reflection.BindingFlags.DeclaredOnly | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
							count += declared.Length;
							currentType = currentType.BaseType;
							if (currentType == typeof(System.ComponentModel.Component))
								break;
						}
						fields = new System.Reflection.FieldInfo[count];
						currentType = type;
						count = 0;
						while (currentType != null) {
							System.Reflection.FieldInfo[] declaredFields = currentType.GetFields(System.Reflection.BindingFlags.DeclaredOnly | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
							for (System.Int32 j = 0; j < declaredFields.Length; j++) {
								fields[count] = declaredFields[j];
								count++;
							}
							currentType = currentType.BaseType;
							if (currentType == typeof(System.ComponentModel.Component))
								break;
						}
					} else 
						fields = type.GetFields(System.Reflection.BindingFlags.DeclaredOnly | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
					// Suspends layout on every field holding a Control with children, so applying
					// many properties does not relayout after each change; the reverse loop at the
					// end resumes them.
					for (System.Int32 i = 0; i < fields.Length; i++) {
						System.Reflection.FieldInfo field = fields[i];
						if (field.FieldType.IsClass) {
							object value = field.GetValue(component);
							if (value != null && value is System.Windows.Forms.Control) {
								System.Windows.Forms.Control control = (System.Windows.Forms.Control)value;
								if (control.Controls.Count > 0)
									control.SuspendLayout();
							}
						}
					}
					// The manager looks resources up by type itself; the Hashtable above serves
					// only to check which keys exist.
					System.ComponentModel.ComponentResourceManager resourceManager = new System.ComponentModel.ComponentResourceManager(type);
					for (System.Int32 i = 0; i < fields.Length; i++) {
						System.Reflection.FieldInfo field = fields[i];
						// Value-type fields and fields marked NonSerialized get no resources.
						if (!field.IsNotSerialized && field.FieldType.IsClass) {
							object value = field.GetValue(component);
							if (value != null) {
								// The resource key prefix is resolved in order: the value's own
								// string Name property, then a property declared on the component
								// whose getter returns this very instance, then the field name.
								System.Reflection.PropertyInfo nameProperty = value.GetType().GetProperty("Name", typeof(System.String));
								System.String name = null;
								if (nameProperty != (System.Reflection.PropertyInfo)null)
									try {
										// A Name getter that throws is ignored so the next
										// fallback is tried.
										name = (System.String)nameProperty.GetValue(value, null);
									} catch {
									}
								if (name == null || name == "") {
									System.Reflection.PropertyInfo[] properties = type.GetProperties(System.Reflection.BindingFlags.DeclaredOnly | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
									for (System.Int32 k = 0; k < properties.Length; k++) {
										getter = properties[k].GetGetMethod(true);
										// Only parameterless getters whose return type exactly
										// matches the value's runtime type are invoked, and a
										// match is decided by reference equality.
										if (getter == null || getter.ReturnType != value.GetType())
											continue;
										if (getter.GetParameters().Length != 0)
											continue;
										object propertyValue = getter.Invoke(component, null);
										if (propertyValue == value) {
											name = properties[k].Name;
											break;
										}
									}
								}
								if (name == null || name == "")
									name = field.Name;
								if (name != null && name != "") {
									// Applies entries such as 'button1.Text' to the value's
									// properties under the resolved name.
									resourceManager.ApplyResources(value, name);
									System.ComponentModel.PropertyDescriptorCollection descriptors = System.ComponentModel.TypeDescriptor.GetProperties(value);
									for (System.Int32 d = 0; d < descriptors.Count; d++) {
										System.ComponentModel.PropertyDescriptor descriptor = descriptors[d];
										// List items of content-serialized properties use
										// name.Property for index 0 and name.PropertyN after that;
										// for comboBox1.Items, index 2 reads key
										// 'comboBox1.Items2'.
										if (descriptor.SerializationVisibility == System.ComponentModel.DesignerSerializationVisibility.Content) {
											object collection = descriptor.GetValue(value);
											if (collection is System.Collections.IList)
												for (System.Int32 index = 0; index < ((System.Collections.IList)collection).Count; index++) {
													System.String key = name + '.' + descriptor.Name;
													if (index > 0)
														key += index.ToString();
													// Only existing indexes below the list's Count are
													// overwritten, so no items are added; a setter that
													// throws is skipped.
													if (resources.ContainsKey(key)) {
														object item = resourceManager.GetObject(key);
														try {
															((System.Collections.IList)collection)[index] = item;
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
					try {
						// Entries prefixed '$this' describe the component itself; a failure here
						// is ignored so the layout steps still run.
						resourceManager.ApplyResources(component, "$this");
					} catch {
					}
					// A stored Size is converted to SizeF before assignment; this cast requires
					// the component to be a ContainerControl whenever this key is present.
					if (resources.ContainsKey("$this.AutoScaleDimensions")) {
						object scaleDimensions = resourceManager.GetObject("$this.AutoScaleDimensions");
						if (scaleDimensions is System.Drawing.Size)
							((System.Windows.Forms.ContainerControl)component).AutoScaleDimensions = new System.Drawing.SizeF(((System.Drawing.Size)scaleDimensions).Width, ((System.Drawing.Size)scaleDimensions).Height);
					}
					// Walks fields from last to first, mirroring the suspend loop, and resumes and
					// performs layout on each Control field that has children.
					for (System.Int32 i = fields.Length - 1; i >= 0; i--) {
						System.Reflection.FieldInfo field = fields[i];
						if (field.FieldType.IsClass) {
							object value = field.GetValue(component);
							if (value != null && value is System.Windows.Forms.Control) {
								System.Windows.Forms.Control control = (System.Windows.Forms.Control)value;
								if (control.Controls.Count > 0) {
									control.ResumeLayout(false);
									control.PerformLayout();
								}
							}
						}
					}
				} finally {
					// Resumes the component's own layout without forcing a pass, also on early
					// return or error.
					if (component is System.Windows.Forms.Control)
						((System.Windows.Forms.Control)component).ResumeLayout(false);
				}
			} catch {
			}
		}
	}
}
