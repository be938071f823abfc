/*
 * Applies localized designer resources, by reflection, to an object and to the objects held in its
 * fields. load_resources reads the manifest resource set named after the object's type and the
 * current culture, and gathers the instance fields. It applies resources to each non-null
 * class-typed field value under a resolved instance name, then to the object itself as "$this".
 * Field controls with children have layout suspended before this and resumed after it, and the
 * object's own layout stays suspended for the whole run. Any exception is swallowed, which can
 * leave resources partly applied.
 */
using System;
using System.Resources;
using System.Globalization;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections;
using System.Reflection;
using System.Threading;
using System.IO;
using System.Drawing;

namespace ldr
{
	public class b
	{
		public static void load_resources(Object obj)
		{
			try
			{
				// The object's own layout stays suspended until the finally block below.
				if (obj is Control)
				{
					((Control)obj).SuspendLayout();
				}

				try
				{
					Type type = obj.GetType();

					MethodInfo getMethod = null;

					CultureInfo culture = Thread.CurrentThread.CurrentCulture;

					// For type App.MainForm under culture de-DE the name is
					// App.MainForm.de-DE.resources, and the fallback drops the culture part to
					// give App.MainForm.resources.
					string manifestStreamName = type.FullName + "." + culture.Name + ".resources";
					Stream manifestStream = type.Assembly.GetManifestResourceStream(manifestStreamName);

					if (manifestStream == null)
					{
						// try with default culture
						manifestStreamName = type.FullName + ".resources";
						manifestStream = type.Assembly.GetManifestResourceStream(manifestStreamName);
					}

					// A missing stream or an empty resource set leaves the object unchanged.
					if (manifestStream == null)
						return;

					ResourceSet set = new ResourceSet(manifestStream);
					IDictionaryEnumerator e = set.GetEnumerator();
					// The table is used only to test whether a key exists before list items are
					// overwritten.
					Hashtable resourceTable = new Hashtable();

					while (e.MoveNext())
					{
						resourceTable.Add(e.Key, e.Value);
					}

					if (resourceTable.Count == 0)
						return; //nothing to do here ...

					FieldInfo[] fields;

					// For components, fields come from every class from the object's type up to,
					// but not including, Component. The first pass counts them so the second pass
					// can fill an array of exactly that size.
					if (obj is Component)
					{
						// Counting members
						int count = 0;

						Type dt = type;
						do
						{
							FieldInfo[] _fields = dt.GetFields(BindingFlags.Public | BindingFlags.NonPublic
								 | BindingFlags.Instance | BindingFlags.DeclaredOnly);

							count += _fields.Length;

							dt = dt.BaseType;

							if (dt == typeof(Component))
								break;
						} while (dt != null);

						fields = new FieldInfo[count];

						dt = type;
						count = 0;
						do
						{
							FieldInfo[] _fields = dt.GetFields(BindingFlags.Public | BindingFlags.NonPublic
								 | BindingFlags.Instance | BindingFlags.DeclaredOnly);

							for (int n = 0; n < _fields.Length; n++)
							{
								fields[count] = _fields[n];
								count++;
							}

							dt = dt.BaseType;

							if (dt == typeof(Component))
								break;
						} while (dt != null);
					}
					else
					{
						// Other objects contribute only the fields declared on their own type, not
						// inherited ones.
						fields = type.GetFields(BindingFlags.Public | BindingFlags.NonPublic
							| BindingFlags.Instance | BindingFlags.DeclaredOnly);
					}

					for (int _i = 0; _i < fields.Length; _i++)
					{
						FieldInfo field = fields[_i];
						// Only controls that have children are suspended here, matching the same
						// test in the resume loop at the end.
						if (field.FieldType.IsClass)
						{
							Object v = field.GetValue(obj);
							if (v != null)
							{
								if (v is Control)
								{
									Control vv = (Control)v;

									if (vv.Controls.Count > 0)
									{
										vv.SuspendLayout();
									}
								}
							}
						}
					}

					ComponentResourceManager manager = new ComponentResourceManager(type);

					for (int _i = 0; _i < fields.Length; _i++)
					{
						FieldInfo field = fields[_i];
						// Fields marked NonSerialized get no resources, though they still take
						// part in layout suspension.
						if (field.IsNotSerialized == true)
							continue;

						if (field.FieldType.IsClass)
						{
							Object v = field.GetValue(obj);
							if (v != null)
							{
								// Get the object instance name
								PropertyInfo m = v.GetType().GetProperty("Name", typeof(String));
								String ObjectInstanceName = null;
								if (m != null)
								{
									// A Name property that throws is ignored and treated as no
									// name.
									try
									{
										ObjectInstanceName = (String)m.GetValue(v, null);
									}
									catch { }
								}
								//
								if (ObjectInstanceName == null || ObjectInstanceName == "")
								{
									// Without a name, the object's own declared properties are
									// searched for a parameterless getter whose return type is
									// exactly v's runtime type and which returns this same
									// instance. That property's name is then used.
									PropertyInfo[] declaredProperties
										 = type.GetProperties(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
									for (int _m = 0; _m < declaredProperties.Length; _m++)
									{
										getMethod = declaredProperties[_m].GetGetMethod(true);
										if (getMethod == null || getMethod.ReturnType != v.GetType() || getMethod.GetParameters().Length != 0)
											continue;
										Object retvalue = getMethod.Invoke(obj, null);
										if (retvalue == v)
										{
											ObjectInstanceName = declaredProperties[_m].Name;
											break;
										}
									}
								}
								//suppose that v is named by field ...
								if (ObjectInstanceName == null || ObjectInstanceName == "")
									ObjectInstanceName = field.Name;

								if (ObjectInstanceName != null && ObjectInstanceName != "")
								{
									// Sets v's properties from the resource keys prefixed with
									// this name. List-valued Content properties are filled item by
									// item below.
									manager.ApplyResources(v, ObjectInstanceName);

									PropertyDescriptorCollection props = TypeDescriptor.GetProperties(v);

									for (int _j = 0; _j < props.Count; _j++)
									{
										PropertyDescriptor property = props[_j];
										if (property.SerializationVisibility == DesignerSerializationVisibility.Content)
										{
											Object propValue = property.GetValue(v);
											if (propValue is IList)
											{
												for (int i = 0; i < ((IList)propValue).Count; i++)
												{
													// Item 0 uses Name.Property, and later items append
													// the index with no separator. For comboBox1 with
													// three Items the keys are comboBox1.Items,
													// comboBox1.Items1 and comboBox1.Items2.
													string resourceName = ObjectInstanceName + '.' + property.Name;
													if (i > 0)
														resourceName += i.ToString();

													// Items without a matching key keep their value, and
													// a failing assignment, such as on a read-only list,
													// is skipped.
													if (resourceTable.ContainsKey(resourceName))
													{
														Object cond = manager.GetObject(resourceName);
														try
														{
															((IList)propValue)[i] = cond;
														}
														catch
														{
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
						// Keys with the $this prefix apply to the object itself, and a failure
						// here does not stop the steps after it.
						manager.ApplyResources(obj, "$this");
					}
					catch {}

					if (resourceTable.ContainsKey("$this.AutoScaleDimensions"))
					{
						Object scale = manager.GetObject("$this.AutoScaleDimensions");
						// A stored Size is converted to SizeF before it is assigned.
						if (scale is Size)
						{
							((ContainerControl)obj).AutoScaleDimensions = new SizeF(((Size)scale).Width, ((Size)scale).Height);
						}
					}

					// Layout is resumed in reverse field order, and each resumed control is laid
					// out at once.
					for (int _i = fields.Length - 1; _i >= 0; _i--)
					{
						FieldInfo field = fields[_i];
						if (field.FieldType.IsClass)
						{
							Object v = field.GetValue(obj);
							if (v != null)
							{
								if (v is Control)
								{
									Control vv = (Control)v;
									if (vv.Controls.Count > 0)
									{
										vv.ResumeLayout(false);
										vv.PerformLayout();
									}
								}
							}
						}
					}
				}
				finally
				{
					// Resumes without an immediate layout, and runs even when an early return or
					// an exception leaves the inner block.
					if (obj is Control)
					{
						((Control)obj).ResumeLayout(false);
					}
				}
			}

			catch
			{
			}
		}

	}
}
