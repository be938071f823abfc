/*
 * Reapplies a window's embedded resources for the current thread's culture to the window itself
 * and to each object held in its instance fields, using reflection. It looks for a
 * culture-specific manifest stream named after the window's type and falls back to the neutral
 * one. It returns early if neither stream exists or the stream has no entries. Layout is suspended
 * on the window and on child controls that have children, and resumed after the resources are
 * applied. Every exception is swallowed, so a failure part-way leaves the window partly updated
 * with no signal to the caller.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Threading;

namespace ldr
{
	/// <summary>
	/// A utility class for reloading the localizable resources.
	/// </summary>
	public class ResourceLoader
	{
		/// <summary>
		/// Reloads the localizable resources.
		/// </summary>
		/// <param name="window">The window to update.</param>
		public static void load_resources(Object window)
		{
			try	{
				if (window is System.Windows.Forms.Control) {
					((System.Windows.Forms.Control) window).SuspendLayout();
				}

				try	{
					Type windowType = window.GetType();
					MethodInfo setter = null;

					CultureInfo culture = Thread.CurrentThread.CurrentCulture;

					// Example: for type A.B under culture "de-DE", the stream looked up is
					// "A.B.de-DE.resources"; if it is missing, "A.B.resources" is tried next.
					String resourceName = windowType.FullName + "." + culture.Name + ".resources";
					Stream rs = windowType.Assembly.GetManifestResourceStream(resourceName);

					if (rs == null) {
						rs = windowType.Assembly.GetManifestResourceStream(windowType.FullName + ".resources");
					}

					if (rs == null) {
						return;
					}

					ResourceSet resources = new ResourceSet(rs);
					IDictionaryEnumerator res = resources.GetEnumerator();
					Hashtable resHash = new Hashtable();

					while (res.MoveNext()) {
						// The keys are only used later to test which resource names exist; the
						// values are read again through resRes.
						resHash.Add(res.Key, res.Value);
					}

					if (resHash.Count == 0) {
						return;
					}

					FieldInfo[] fields;
					// For non-components, only fields declared on the window's own type are used.
					// For components, fields of every type up the hierarchy are gathered, derived
					// types first, stopping before System.ComponentModel.Component.
					if (window is System.ComponentModel.Component == false) {
						//Non-components don't have the base fields
						fields = windowType.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
					} else {	
						//Form is a component
						//We need to make sure child components are loaded before the parent so 
						//super classes resources are loaded after children
						int fieldCount = 0;
						// Two passes: the first counts fields to size the array, and the second
						// fills it in the same order.
						Type ft = windowType;
						while (ft != null) {
							FieldInfo[] fis = ft.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
							fieldCount += fis.Length;
							ft = ft.BaseType;
							if (ft == typeof(System.ComponentModel.Component)) {
								break;
							}
						}
						fields = new FieldInfo[fieldCount];

						ft = windowType;
						fieldCount = 0;
						while (ft != null) {
							FieldInfo[] fis = ft.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
							for (int i = 0; i < fis.Length; i++) {
								fields[fieldCount] = fis[i];
								fieldCount++;
							}
							ft = ft.BaseType;
							if (ft == typeof(System.ComponentModel.Component)) {
								break;
							}
						}
					}
					// Layout is suspended only on controls that contain children; the matching
					// resume happens in the reverse loop after all resources are set.
					for (int i = 0; i < fields.Length; i++) {
						FieldInfo fi = fields[i];
						if (fi.FieldType.IsClass) {
							Object fieldObj = fi.GetValue(window);
							if (fieldObj != null && fieldObj is System.Windows.Forms.Control) {
								System.Windows.Forms.Control fieldCtrl = (System.Windows.Forms.Control) fieldObj;
								if (fieldCtrl.Controls.Count > 0) {
									fieldCtrl.SuspendLayout();
								}
							}
						}
					}
					// apply outer resources
					ComponentResourceManager resRes = new ComponentResourceManager(windowType);
					for (int i = 0; i < fields.Length; i++) {
						FieldInfo fi = fields[i];
		
						// Fields marked NonSerialized are skipped, and only reference-typed fields
						// are considered.
						if (!fi.IsNotSerialized && fi.FieldType.IsClass) {
							Object fieldObj = fi.GetValue(window);

							if (fieldObj != null) {
								
								PropertyInfo pi = fieldObj.GetType().GetProperty("Name", typeof(String));
								String name = null;
								if (pi != null) {
									try	{
										name = (String) pi.GetValue(fieldObj, null);
									} catch {
									}
								}
								
								// The resource name is resolved in this order: the object's own
								// string Name property, then a parameterless getter on the
								// window's declared type that returns exactly this instance, then
								// the field name.
								if (name == null || name == "") {
									//Backup solution: iterate through the setter methods
									//of the form until we find the one that returns the
									//object we are looking for.
									PropertyInfo[] props = windowType.GetProperties(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
									for (int j = 0; j < props.Length; j++) {
										setter = props[j].GetGetMethod(true);
										if (setter == null || setter.ReturnType != fieldObj.GetType() || setter.GetParameters().Length != 0) {
											continue;
										}
										Object propertyValue = setter.Invoke(window, null);
										if (propertyValue == fieldObj) {
											name = props[j].Name;
											break;
										}
									}
								}

								if (name == null || name == "") {
									name = fi.Name;
								}

								if (name != null && name != "") {
									
									// apply current
									resRes.ApplyResources(fieldObj, name);
									
									// load images, etc of colllections
									PropertyDescriptorCollection pdc0 = TypeDescriptor.GetProperties(fieldObj);
									for (int j = 0; j < pdc0.Count; j++) {
										PropertyDescriptor pd = pdc0[j];
										if (pd.SerializationVisibility != DesignerSerializationVisibility.Content) {
											continue;
										}
										Object fo = pd.GetValue(fieldObj);
										if (!(fo is IList)) {
											continue;
										}
										int k = 0;
										// Items of content-serialized list properties are matched
										// to resources named, for example, "list1.Items",
										// "list1.Items1", "list1.Items2" for k = 0, 1, 2. Only
										// keys that exist are applied, and failed assignments are
										// ignored.
										while (k < ((IList) fo).Count) {
											String rn = name + '.' + pd.Name;
											if (k > 0) {
												rn += k.ToString();
											}
											if (resHash.ContainsKey(rn)) {
												Object resourceValue = resRes.GetObject(rn);
												try	{
													((IList) fo)[k] = resourceValue;
												} catch {
												}
											}
											k++;
										}
									}
								}
							}
						}
					}
					try	{
						// "$this" is the key prefix for the window's own properties. Errors here
						// are ignored so the remaining steps still run.
						resRes.ApplyResources(window, "$this");
					} catch	{
					}
					if (resHash.ContainsKey("$this.AutoScaleDimensions")) {
						Object storedDimensions = resRes.GetObject("$this.AutoScaleDimensions");
						// The stored Size is converted to a SizeF. The window is cast to
						// ContainerControl here; if it is not one, the outer catch ends the
						// method.
						if (storedDimensions is Size) {
							Size dimensions = (Size) storedDimensions;
							((System.Windows.Forms.ContainerControl) window).AutoScaleDimensions = new System.Drawing.SizeF(dimensions.Width, dimensions.Height);
						}
					}
					// load resources of children controls
					for (int i = fields.Length - 1; i >= 0; i--) {
						FieldInfo fi = fields[i];
						if (fi.FieldType.IsClass) {
							Object fieldObj = fi.GetValue(window);
							if (fieldObj != null && fieldObj is System.Windows.Forms.Control) {
								System.Windows.Forms.Control fieldCtrl = (System.Windows.Forms.Control) fieldObj;
								if (fieldCtrl.Controls.Count > 0) {
									// Runs in reverse field order, so for components the base-type
									// fields are laid out before the derived type's fields. Each
									// resumed control gets one explicit layout pass.
									fieldCtrl.ResumeLayout(false);
									fieldCtrl.PerformLayout();
								}
							}
						}
					}
				} finally	{
					// Runs even on the early returns, and resumes the window's layout without
					// forcing a layout pass.
					if (window is System.Windows.Forms.Control) {
						((System.Windows.Forms.Control) window).ResumeLayout(false); 
					}
				}
			} catch	{
			}
		}
	}
}
