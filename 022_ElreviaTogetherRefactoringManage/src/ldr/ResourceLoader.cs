/*
 * Applies an object's embedded .resources values to that object and to the components held in its
 * instance fields, mirroring what a designer-generated initialization would set. It first locates
 * a culture-specific resource stream (or the neutral one), collects its keys, then gathers
 * instance fields by reflection, walking base types for components. Child controls with their own
 * children are suspended, each field value gets ApplyResources under a name taken from its Name
 * property, a matching property, or the field name, and the object itself is then styled as
 * "$this". Layout is resumed in reverse order, and every exception is swallowed so callers never
 * see a failure.
 */
using System;
using System.IO;
using System.Collections;
using System.Reflection;
using System.Resources;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;
using System.Globalization;
namespace ldr
{
	public class ResourceLoader
	{	 
	 	/// <summary>
	 	/// Takes any object; only Control instances get layout suspension, and only
	 	/// ContainerControl instances can take the AutoScaleDimensions step.
	 	/// </summary>
	 	public static void load_resources(object inv)
		{
            try
            {
                // Suspended here, outside the inner try, but resumed in the inner finally so the
                // early returns below still restore layout.
                if(inv is System.Windows.Forms.Control )
                {
                    ((Control)inv).SuspendLayout();
                }				
				
                try
                {            
                    Type class_type = inv.GetType();
                    MethodInfo method=null;
                    CultureInfo ci = Thread.CurrentThread.CurrentCulture ;
					
                    // For a type MyApp.MainForm under culture de-DE this asks for
                    // "MyApp.MainForm.de-DE.resources"; under the invariant culture the name gets
                    // an empty segment and the neutral fallback below is used.
                    string resname = class_type.FullName+"."+ci.Name+".resources";				
                    Stream resst=class_type.Assembly.GetManifestResourceStream(resname);
                    if(resst == null)
                    {
                        resst=class_type.Assembly.GetManifestResourceStream(class_type.FullName+".resources");
                    }
                    // No resources at all means nothing to apply, so the method exits without
                    // touching fields.
                    if(resst == null)
                    {						
                        return ;
                    }
					
                    ResourceSet resset = new ResourceSet(resst);
                    IDictionaryEnumerator enm = resset.GetEnumerator();
					
                    // Only the keys are used later, as a quick existence test before GetObject is
                    // called for list entries and AutoScaleDimensions.
                    Hashtable names=new Hashtable ();
                    while(enm.MoveNext ())
                    {
                        names.Add(enm.Key,enm.Value);
                    }
					
					
                    if(names.Count == 0)
                    {
                        return ;
                    }
					
                    FieldInfo[] fields;
					
                    // For a component the fields of the whole inheritance chain are needed,
                    // because controls declared in a base form or control also carry resources.
                    if(inv is Component)
                    {
                        // The first walk only counts fields so the array can be sized; it stops
                        // once the next base is Component, so Component's own fields are never
                        // included.
                        int nfields=0;
                        Type basetype = class_type;
					
                        while(basetype!=null)
                        {
                            FieldInfo[] bfields = basetype.GetFields(
                                BindingFlags.Public|BindingFlags.NonPublic|
                                BindingFlags.Instance|BindingFlags.DeclaredOnly);					
                            nfields+=bfields.Length;				
                            basetype=basetype.BaseType;
                            if(basetype == typeof(System.ComponentModel.Component))
                            {
                                break;
                            }
                        }
					
                        fields = new FieldInfo[nfields];					
                        basetype = class_type;
                        nfields=0;
                        // The second walk repeats the same stopping rule, so it fills exactly the
                        // nfields slots counted by the first walk.
                        while(basetype!=null)
                        {
                            FieldInfo[] bfields = basetype.GetFields(
                                BindingFlags.Public|BindingFlags.NonPublic|
                                BindingFlags.Instance|BindingFlags.DeclaredOnly);
						
                            for(int  i=0;i< bfields.Length ;i++)
                            {
                                fields[nfields]=bfields[i];		
                                nfields++;
                            }
						
                            basetype=basetype.BaseType;
                            if(basetype == typeof(System.ComponentModel.Component))
                            {
                                break;
                            }
                        }
                    }
                    else
                    {
                        // A non-component only contributes fields declared directly on its own
                        // type.
                        fields = class_type.GetFields(
                            BindingFlags.Public|BindingFlags.NonPublic|
                            BindingFlags.Instance|BindingFlags.DeclaredOnly);
                    }
					
                    for(int i=0;i< fields.Length ;i++)
                    {
                        FieldInfo curfield=fields [i];
                        // Value-type fields cannot hold controls, so only reference-typed fields
                        // are inspected.
                        if(curfield.FieldType.IsClass == true)
                        {
                            object val = curfield.GetValue (inv);
                            if(val != null && val is Control )
                            {
                                Control curcont= (Control)val;
                                // Only controls that contain other controls are suspended, and the
                                // resume loop below uses the same test so the calls pair up.
                                if(curcont.Controls.Count >0)
                                {
                                    curcont.SuspendLayout();
                                }
                            }
                        }				
                    }
					
                    // Unlike the stream opened above, this manager resolves values itself by type
                    // and culture; the stream served only to learn which keys exist.
                    ComponentResourceManager resobj = new ComponentResourceManager (class_type);
                    for(int i=0;i< fields.Length ;i++)
                    {
                        FieldInfo curfield=fields [i];
                        // Fields marked NonSerialized are skipped, as are value-typed ones.
                        if(curfield.IsNotSerialized == false && curfield.FieldType.IsClass == true)
                        {				
                            object val = curfield.GetValue (inv);
                            if(val != null)
                            {
                                PropertyInfo nameprop= val.GetType().
                                    GetProperty("Name",typeof(string));
                                string resource_name=null;
                                if(nameprop != null)
                                {
                                    try
                                    {
                                        // A Name getter that throws is ignored and leaves the name
                                        // null for the fallbacks.
                                        resource_name = (string)nameprop.GetValue (val,null);
                                    }
                                    catch
                                    {

                                    }
                                }
							
                                // Without a usable Name, the object is matched against
                                // parameterless property getters of the declaring type whose
                                // return type equals the value's exact type and which return this
                                // very instance.
                                if(resource_name==null || resource_name == "")
                                {
                                    PropertyInfo[] props=class_type.GetProperties(
                                        BindingFlags.Public|BindingFlags.NonPublic|
                                        BindingFlags.Instance|BindingFlags.DeclaredOnly);
								
                                    for(int k=0;k< props.Length ;k++)
                                    {
                                        method = props[k].GetGetMethod (true);
                                        if(method != null && method.ReturnType == val.GetType())
                                        {
                                            if(method.GetParameters().Length==0)
                                            {
                                                object target =method.Invoke (inv,null);
                                                if(target == val)
                                                {
                                                    resource_name=props[k].Name ;
                                                    break;
                                                }
                                            }
                                        }
                                    }
								
                                }
                                if(resource_name==null || resource_name == "")
                                {
                                    // Last fallback: the field's own identifier, which is what
                                    // resource keys such as "button1.Text" are usually built from.
                                    resource_name=curfield.Name;
                                }
						
                                if(resource_name != null && resource_name != "")
                                {
                                    // ApplyResources sets every property that has a
                                    // "resource_name.Property" entry for the current culture.
                                    resobj.ApplyResources (val,resource_name);
                                    PropertyDescriptorCollection coll = TypeDescriptor.GetProperties(val);
                                    for(int k= 0;k< coll.Count ; k++)
                                    {
                                        PropertyDescriptor pd = coll [k];
                                        // Only content-serialized properties such as item
                                        // collections are scanned, since their entries are stored
                                        // as separate keys.
                                        if(pd.SerializationVisibility == DesignerSerializationVisibility.Content)
                                        {
                                            object propertyValue = pd.GetValue (val);
                                            if(propertyValue is IList && propertyValue != null)
                                            {
                                                IList list = (IList)propertyValue;
                                                for(int l=0;l< list.Count ; l++)
                                                {
                                                    // Keys follow the designer layout: for
                                                    // comboBox1.Items, index 0 reads "comboBox1.Items",
                                                    // index 1 "comboBox1.Items1", index 2
                                                    // "comboBox1.Items2".
                                                    string sn=resource_name +"."+ pd.Name;
                                                    if(l>0) sn+= l.ToString();
                                                    if(names.ContainsKey(sn))
                                                    {   
                                                        object new_val = resobj.GetObject(sn);
                                                        try
                                                        {
                                                            // Read-only or type-mismatched lists reject the
                                                            // assignment; such an entry is skipped and the rest
                                                            // of the list is still processed.
                                                            list[l]=new_val;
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
                        // "$this" is the key prefix for properties of the root object itself, such
                        // as its Text or Size.
                        resobj.ApplyResources (inv,"$this");					
                    }
                    catch
                    {
					
                    }	
				
                    if(names.ContainsKey("$this.AutoScaleDimensions")==true)
                    {
                        object resval = resobj.GetObject ("$this.AutoScaleDimensions");
                        // The stored Size is widened to the SizeF that AutoScaleDimensions
                        // expects, e.g. 6 by 13 becomes 6.0F by 13.0F.
                        if(resval is System.Drawing.Size )
                        {
                            System.Drawing.Size sizeval=(System.Drawing.Size)resval;
                            ContainerControl ccouch=(ContainerControl)inv;
                            ccouch.AutoScaleDimensions = new System.Drawing.SizeF (sizeval.Width,sizeval.Height);																			
                        }
                    }

					
                    // Resumes in reverse field order, the opposite of the suspension loop, and
                    // forces a layout pass on each container.
                    for(int i=fields.Length-1;i>=0 ;i--)
                    {
                        FieldInfo curfield=fields [i];
                        if(curfield.FieldType.IsClass == true)
                        {
                            object val = curfield.GetValue (inv);
                            if(val != null && val is Control )
                            {
                                Control curcont= (Control)val;
                                if(curcont.Controls.Count >0)
                                {
                                    curcont.ResumeLayout(false);
                                    curcont.PerformLayout ();
                                }
                            }
                        }				
                    }                    
                }
                finally
                {
                    // Runs whether the inner code returned early, finished, or threw, so the root
                    // control never stays suspended.
                    if(inv is Control )
                    {
                        ((Control)inv).ResumeLayout(false);
                    }
                }
            }
			catch
			{
			}
		}
	}
}
