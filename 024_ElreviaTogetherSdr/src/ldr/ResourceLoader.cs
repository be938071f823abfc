/*
 * Applies localized resources to an object at run time through reflection. load_resources picks
 * the embedded .resources stream named after the type, culture-specific first and neutral second.
 * It then gathers the instance fields and suspends layout of controls that have children. Each
 * field's value gets resources under a key taken from its Name, from a property returning the same
 * instance, or from the field name. Finally the object itself gets the "$this" resources and
 * layout resumes in reverse order. Every exception is swallowed by the outer catch, so a failure
 * leaves the object partly localized.
 */
namespace ldr
{
	using System;
	using System.Reflection;
	using System.Resources;
	using System.ComponentModel;
	using System.Collections;
	using System.Globalization;

	public class ResourceLoader
	{
		public static void
			load_resources(object c)
		{
			try
			{
				if (c is System.Windows.Forms.Control)
					((System.Windows.Forms.Control)c).SuspendLayout();
				try
				{
					Type c_type = c.GetType();
					System.Reflection.MethodInfo m;
					System.Reflection.FieldInfo[] field_infos;
					System.Reflection.FieldInfo field_info;

					CultureInfo cur_cult = System.Threading.Thread.CurrentThread.CurrentCulture;
					// For type A.B.Form1 under culture de-DE this looks for
					// "A.B.Form1.de-DE.resources" and then for "A.B.Form1.resources".
					String res_name = c_type.FullName + "." + cur_cult.Name + ".resources";
					System.IO.Stream st = c_type.Assembly.GetManifestResourceStream(res_name);
					if (st == null)
					{
						res_name = c_type.FullName + ".resources";
						st = c_type.Assembly.GetManifestResourceStream(res_name);
					}
					// Returning here still runs the finally below, so the object's own layout is
					// resumed.
					if (st == null) return;
					ResourceSet resourceSet = new ResourceSet(st);
					IDictionaryEnumerator id = resourceSet.GetEnumerator();
					// The raw keys are kept so that the collection loop can check which item keys
					// exist before it asks the manager for them.
					Hashtable hash = new Hashtable();
					while (id.MoveNext())
						hash.Add(id.Key, id.Value);
					if (hash.Count == 0) return;
					// DeclaredOnly returns just one class's fields, so for components every class
					// in the hierarchy is walked up to, but excluding, Component. The first pass
					// counts the fields to size the array, and the second fills it in the same
					// order.
					if (c is System.ComponentModel.Component)
					{
						Type cur = c_type;
						int itemNumber = 0;
						while (cur != null)
						{
							FieldInfo[] fis = cur.GetFields(BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
							itemNumber += fis.Length;
							cur = cur.BaseType;
							if (cur == typeof(System.ComponentModel.Component))
								break;
						}
						field_infos = new FieldInfo[itemNumber];
						cur = c_type;
						itemNumber = 0;
						while (cur != null)
						{
							FieldInfo[] fis = cur.GetFields(BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
							for (int i = 0; i < fis.Length; i++)
							{
								field_infos[itemNumber] = fis[i];
								itemNumber++;
							}
							cur = cur.BaseType;
							if (cur == typeof(System.ComponentModel.Component))
								break;
						}
					}
					else
						field_infos = c_type.GetFields(BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);

					//suspesd
					for (int i = 0; i < field_infos.Length; i++)
					{
						field_info = field_infos[i];
						if (field_info.FieldType.IsClass)
						{
							Object field_value = field_info.GetValue(c);
							if (field_value != null)
								if (field_value is System.Windows.Forms.Control)
								{
									System.Windows.Forms.Control controll = (System.Windows.Forms.Control)field_value;
									// The resume loop applies this same test, so each
									// SuspendLayout is paired with a ResumeLayout.
									if (controll.Controls.Count > 0)
										controll.SuspendLayout();
								}
						}
					}

					ComponentResourceManager ComponentResourceManager1 = new ComponentResourceManager(c_type);
					for (int i = 0; i < field_infos.Length; i++)
					{
						field_info = field_infos[i];
						// Fields marked NonSerialized get no resources, but the suspend and resume
						// loops still visit them.
						if (field_info.IsNotSerialized) continue;
						if (field_info.FieldType.IsClass)
						{
							Object field_value = field_info.GetValue(c);
							if (field_value != null)
							{
								//get control name
								System.Reflection.PropertyInfo pin = field_value.GetType().GetProperty("Name", typeof(string));
								string res_key_name = null;
								if (pin != null)
								{
									try
									{
										res_key_name = (string)pin.GetValue(field_value, null);
									}
									catch{}
								}
								// Without a usable Name, the search looks for a parameterless
								// getter on the object's own type whose result is the same
								// instance as the field value.
								if (res_key_name == null || res_key_name == "")
								{
									//try search property
									System.Reflection.PropertyInfo[] prop_infos = c_type.GetProperties(BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
									for (int j = 0; j < prop_infos.Length; j++)
									{
										m = prop_infos[j].GetGetMethod(true);
										if (m != null)
											if (m.ReturnType == field_value.GetType())
												if (m.GetParameters().Length == 0)
												{
													Object obj_value = m.Invoke(c, null);
													if (obj_value == field_value)
													{
														res_key_name = prop_infos[j].Name;
														break;
													}
												}
									}
								}
								if (res_key_name == null || res_key_name == "")
									res_key_name = field_info.Name;
								if (res_key_name != null && res_key_name != "")
								{
									ComponentResourceManager1.ApplyResources(field_value, res_key_name);
									//apply children collection to parent field
									PropertyDescriptorCollection proprs = TypeDescriptor.GetProperties(field_value);
									for (int j = 0; j < proprs.Count; j++)
									{
										PropertyDescriptor propr = proprs[j];
										// Content-serialized list items are read from keys
										// name.Prop, name.Prop1, name.Prop2 and so on, so
										// comboBox1.Items with three entries uses
										// "comboBox1.Items", "comboBox1.Items1" and
										// "comboBox1.Items2". An item is replaced only when its
										// key is present.
										if (propr.SerializationVisibility == DesignerSerializationVisibility.Content)
										{
											Object collect_item = propr.GetValue(field_value);
											if (collect_item is IList)
											{
												for (int k = 0; k < ((IList)collect_item).Count; k++)
												{
													string item_key_name = res_key_name + '.' + propr.Name;
													if (k > 0)
														item_key_name += k.ToString();
													if (hash.ContainsKey(item_key_name))
													{
														Object item_obj = ComponentResourceManager1.GetObject(item_key_name);
														try
														{
															((IList)collect_item)[k] = item_obj;
														}
														catch{}
													}
												}
											}
										}
									}
								}
							}
						}
					}
					try
					{
						// "$this" is the key prefix for the object itself, and a failure here is
						// ignored so that layout is still resumed.
						ComponentResourceManager1.ApplyResources(c, "$this");
					}
					catch{}
					if (hash.ContainsKey("$this.AutoScaleDimensions"))
					{
						// The stored Size is converted to the SizeF that AutoScaleDimensions
						// takes.
						Object scaleDimensions = ComponentResourceManager1.GetObject("$this.AutoScaleDimensions");
						if (scaleDimensions is System.Drawing.Size)
							((System.Windows.Forms.ContainerControl)c).AutoScaleDimensions = new System.Drawing.SizeF(((System.Drawing.Size)scaleDimensions).Width, ((System.Drawing.Size)scaleDimensions).Height);
					}
					//resume
					for (int i = field_infos.Length - 1; i >= 0; i--)
					{
						// ResumeLayout(false) defers the layout, and PerformLayout then runs it
						// once for each container.
						field_info = field_infos[i];
						if (field_info.FieldType.IsClass)
						{
							Object field_value = field_info.GetValue(c);
							if (field_value != null)
								if (field_value is System.Windows.Forms.Control)
								{
									System.Windows.Forms.Control controll = (System.Windows.Forms.Control)field_value;
									if (controll.Controls.Count > 0)
									{
										controll.ResumeLayout(false);
										controll.PerformLayout();
									}
								}
						}
					}

				}
				finally
				{
					// The top-level object is resumed here even after an early return or an
					// exception.
					if (c is System.Windows.Forms.Control)
						((System.Windows.Forms.Control)c).ResumeLayout(false);
				}
			}
			catch{}
		}
	}
}
