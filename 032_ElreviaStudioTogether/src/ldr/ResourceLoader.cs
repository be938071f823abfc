/*
 * Applies localized values from an embedded .resources stream to an object and to the objects held
 * in its fields, in the manner of designer-generated component code. It picks the stream for the
 * current culture or the neutral one and gathers instance fields by reflection. It then suspends
 * layout, applies resources to each field under a name it works out, fills list-valued content
 * properties, applies "$this" to the parent and resumes layout. Any exception is caught and
 * discarded by the outer handler.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Threading;
using System.Windows.Forms;

namespace ldr
{
	public class ResourceLoader
	{
		public static void load_resources(Object parent)
		{
			try 
			{
				MethodInfo mi			= null;

				if(parent is Control) 
				{
					((Control)parent).SuspendLayout();
				}

				try {

					Type ptype				= parent.GetType();

					CultureInfo ci			= Thread.CurrentThread.CurrentCulture;

					// do the default
					string rname				= ptype.FullName + "." + ci.Name + ".resources";

					// Example: type App.MainForm under culture de-DE looks for
					// "App.MainForm.de-DE.resources" first and falls back to
					// "App.MainForm.resources".
					Stream stream			= ptype.Assembly.GetManifestResourceStream(rname);
			
					if(stream == null) 
					{
						stream				= ptype.Assembly.GetManifestResourceStream(ptype.FullName + ".resources");
					}

					if(stream == null) 
					{
						return;
					}
			
					ResourceSet pset		= new ResourceSet(stream);
			
					IDictionaryEnumerator en= pset.GetEnumerator();

					// The key table is only used to test which keys exist, and values are read
					// later through ComponentResourceManager. Without a stream or with no entries
					// the method returns, and the finally still resumes the parent's layout.
					Hashtable ht			= new Hashtable();

					while(en.MoveNext()) 
					{
						ht.Add(en.Key, en.Value);
					}

					if(ht.Count == 0) 
					{
						return;
					}
					
					FieldInfo[] fa;

					// For a Component, fields come from the type and each base type up to but not
					// including Component, in two passes: one counts them to size the array and
					// one fills it, so both must walk the same types.
					if(parent is  System.ComponentModel.Component) 
					{
						int		bindex			= 0;

						Type	baset			= ptype;

						while(baset != null) 
						{
							FieldInfo[]	tmp		= baset.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);

							bindex				+= tmp.Length;

							baset				= baset.BaseType;

							if(baset == typeof(System.ComponentModel.Component)) 
							{
								break;
							}
						}

						fa						= new FieldInfo[bindex];

						baset					= ptype;

						bindex					= 0;

						while(baset != null) 
						{
							FieldInfo[] tmp		= baset.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);

							for(int i = 0; i < tmp.Length; i++) 
							{
								fa[bindex]		= tmp[i];
							
								bindex			= bindex + 1;
							}

							baset				= baset.BaseType;

							if(baset == typeof(System.ComponentModel.Component)) 
							{
								break;
							}
						}
					}
					else 
					{
						fa						= ptype.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
					}

					for(int i = 0; i < fa.Length; i++) 
					{
						FieldInfo fc			= fa[i];
					
						// Child controls that contain controls have layout suspended before any
						// resource is applied.
						if(fc.FieldType.IsClass) 
						{
							object o			= fc.GetValue(parent);
						
							if(o != null)
							{
								if(o is Control) 
								{
									Control co	= (Control)o;

									if(co.Controls.Count > 0) 
									{
										co.SuspendLayout();
									}
								}
							}
						}
					}

					ComponentResourceManager cv = new ComponentResourceManager(ptype);
				
					for(int i = 0; i < fa.Length; i++) 
					{
						FieldInfo fc			= fa[i];
					
						// Fields marked NonSerialized and value-type fields are skipped.
						if(!fc.IsNotSerialized && fc.FieldType.IsClass) 
						{
							object o = fc.GetValue(parent);

							if(o != null)
							{
								PropertyInfo pn = o.GetType().GetProperty("Name", typeof(string));
							
								string name		= null;
							
								if(pn != null) 
								{
									try 
									{
										name	= (string)pn.GetValue(o, null);
									}
									catch 
									{
									}
								}

								// The resource name is the object's own Name property, else the
								// name of a parameterless property of the parent whose getter
								// returns this very object, else the field name.
								if( (name == null) || (name == ""))
								{
									PropertyInfo[]	pa = ptype.GetProperties(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);

									for(int h = 0; h < pa.Length; h++)
									{
										mi			= pa[h].GetGetMethod(true);

										if(mi == null) 
										{
											continue;
										}

										if(mi.ReturnType != o.GetType()) 
										{
											continue;
										}

										ParameterInfo[] pi = mi.GetParameters();

										if(pi.Length != 0) 
										{
											continue;
										}
							
										Object ret		= mi.Invoke(parent, null);
							
										if(ret == o) 
										{
											name		= pa[h].Name;
										
											break;
										}
									}
								}

								if((name == null) || (name == "")) 
								{
									name				= fc.Name;
								}
					
								if((name != null) && (name != "")) 
								{
									cv.ApplyResources(o, name);
								
									PropertyDescriptorCollection pd	= TypeDescriptor.GetProperties(o);
								
									for(int f = 0; f < pd.Count; f++)
									{
										PropertyDescriptor pc = pd[f];
									
										if(pc.SerializationVisibility == DesignerSerializationVisibility.Content) 
										{
											Object cvalues = pc.GetValue(o);
									
											// List items take keys such as listBox1.Items for
											// index 0, then listBox1.Items1, listBox1.Items2;
											// items without a key keep their value, and a failing
											// assignment is ignored.
											if(cvalues is IList)
											{
												for(int ff = 0; ff < ((IList)cvalues).Count; ff++) 
												{
													string res = name + '.' + pc.Name;
								
													if(ff > 0) 
													{
														res	= res + ff.ToString();
													}
								
													if(ht.ContainsKey(res)) 
													{
														object newValue = cv.GetObject(res);
								
														try 
														{
															((IList)cvalues)[ff] = newValue;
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

					try 
					{
						cv.ApplyResources(parent, "$this");
					}
					catch 
					{
					}
			
					if(ht.ContainsKey("$this.AutoScaleDimensions")) 
					{
						 object o = cv.GetObject("$this.AutoScaleDimensions");
						
						// A stored Size is converted to SizeF, and the cast assumes the parent is
						// a ContainerControl.
						if(o is Size)
						{
							((ContainerControl)parent).AutoScaleDimensions = new SizeF(((Size)o).Width, ((Size)o).Height);
						}
					}
			
					// Layout resumes in reverse field order, each child control performing its
					// layout, before the finally resumes the parent without forcing layout.
					for(int i = fa.Length-1; i >= 0 ; i--) 
					{
						FieldInfo fc = fa[i];
						
						if(fc.FieldType.IsClass) 
						{
							object o = fc.GetValue(parent);
							
							if (o != null)
							{
								if( o is Control)
								{
									Control co	= (Control)o;

									if(co.Controls.Count > 0)
									{
										co.ResumeLayout(false);
										co.PerformLayout();
									}
					
								}
							}
						}
					}
				
				}
				finally 
				{
					if(parent is Control) 
					{
						((Control)parent).ResumeLayout(false);
					}
				}
			}
			catch 
			{
			}
		}
	}
}
