/*
 * Applies localized resources from an assembly manifest resource to a component and to its fields.
 * It picks the resource named after the component type and the current thread culture, and falls
 * back to the culture-neutral one. It collects the fields of the component's class chain and
 * suspends layout on the component and on each child control that has controls. It then applies
 * resources to each field under a resolved name, then to the component itself under $this, and
 * finally resumes layout. Any exception is swallowed, so a failure leaves the component partly or
 * wholly unchanged.
 */
using System;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
using System.Collections;
using System.ComponentModel;
using System.IO;
using System.Threading;
using System.Globalization;

namespace ldr
{
    public class ResourceLoader
    {
        public static void load_resources( object ComponentInstance )
        {
            try {
                // Objects that are not controls skip the suspending and resuming of layout.
                Control ComponentInstanceAsControl = ComponentInstance as Control;
                if( ComponentInstanceAsControl != null )
                    ComponentInstanceAsControl.SuspendLayout();

                try {
                    Type component_type = ComponentInstance.GetType();
                    MethodInfo getmethod = null;
                    CultureInfo ci = Thread.CurrentThread.CurrentCulture;
                    // A type A.B under culture en-US gives the name A.B.en-US.resources; the
                    // invariant culture has an empty name and so gives A.B..resources.
                    String fileName = component_type.FullName + "." + ci.Name + ".resources";
                    Stream resource_stream = component_type.Assembly.GetManifestResourceStream( fileName );

                    // Falls back to the neutral A.B.resources; if neither stream exists the method
                    // returns, and the finally block still resumes layout.
                    if( resource_stream == null ) 
                           resource_stream = component_type.Assembly.GetManifestResourceStream( component_type.FullName + ".resources" );

                    if( resource_stream == null ) 
                        return; // no resources of example Button1.en-us.resources.resources file

                    ResourceSet rset = new ResourceSet(resource_stream);
                    IDictionaryEnumerator idenum = rset.GetEnumerator();
                    // The entries are copied into a table so the collection step can check which
                    // indexed resource names exist before asking the manager for them.
                    Hashtable crs = new Hashtable();
                    while( idenum.MoveNext() )
                        crs.Add( idenum.Key, idenum.Value );
                    // An empty resource set returns early, before any child layout is suspended.
                    if( crs.Count == 0 ) 
                        return;  // no resources of that culture

                    FieldInfo[] fields_arr;
                    // For a Component, fields come from the runtime type up through each base
                    // class, stopping before Component itself; the first loop counts them to size
                    // the array and the second copies them in the same order, derived class first.
                    if( ComponentInstance is Component ) {
                        int l = 0;
                        Type t = component_type;
                        while( t != null ) {
                            FieldInfo[] rr = t.GetFields( BindingFlags.DeclaredOnly | 
                                                          BindingFlags.Public | 
                                                          BindingFlags.NonPublic | 
                                                          BindingFlags.Instance );
                            l += rr.Length;

                            t = t.BaseType;
                            // Both loops must stop at the same base type, or the copy loop would
                            // write past the counted length.
                            if( t == typeof( Component ) ) 
                                break;
                        }
                        fields_arr = new FieldInfo[l];
                        t = component_type;
                        l = 0;
                        while( t != null ) {
                            FieldInfo[] rr = t.GetFields( BindingFlags.DeclaredOnly | 
                                                          BindingFlags.Public | 
                                                          BindingFlags.NonPublic | 
                                                          BindingFlags.Instance);
                            for( int i=0; i<rr.Length; i++) {
                                fields_arr[l] = rr[i];
                                l++;
                            }
                            t = t.BaseType;
                            if( t == typeof(Component) ) 
                                break;
                        }
                    } else {
                        // Objects that are not components contribute only the fields declared on
                        // their exact runtime type.
                        fields_arr = component_type.GetFields( BindingFlags.DeclaredOnly | 
                                                               BindingFlags.Public | 
                                                               BindingFlags.NonPublic | 
                                                               BindingFlags.Instance);
                    }

                    for( int i=0; i<fields_arr.Length; i++) {
                        FieldInfo field = fields_arr[i];
                        // Suspends layout on each field holding a control with children, so
                        // applying many properties does not cause repeated layouts; the matching
                        // resume runs in reverse order near the end.
                        if(field.FieldType.IsClass) {
                            Object fieldValue = field.GetValue(ComponentInstance);
                            if(fieldValue != null) {
                                Control ctrl = fieldValue as Control;
                                if(( fieldValue is Control) && ( ctrl.Controls.Count > 0)) {
                                    ctrl.SuspendLayout();
                                }
                            }
                        }
                    }
        
                    // ApplyResources on this manager resolves names with the current UI culture,
                    // while the stream check above used CurrentCulture.
                    ComponentResourceManager RM = new ComponentResourceManager( component_type );
                    for( int i=0; i<fields_arr.Length; i++) {
                        FieldInfo field = fields_arr[i];
                        // Only reference-type fields not marked NonSerialized are localized.
                        if(!field.IsNotSerialized && field.FieldType.IsClass) {
                            Object fieldValue = field.GetValue(ComponentInstance);
                            if( fieldValue != null ) {
                                String field_string_name = null;
                                // The resource prefix comes first from the value's public string
                                // Name property; an exception from that getter leaves the name
                                // unset.
                                PropertyInfo nameProperty = fieldValue.GetType().GetProperty( "Name", typeof( String ) );
                                if( nameProperty != null ) { 
                                    try {
                                        field_string_name = ( String ) nameProperty.GetValue( fieldValue, (Object[]) null ); 
                                    }
                                    catch {
                                    }
                                }
                                if( field_string_name == null || field_string_name == "" ) {
                                    // Without a usable Name, this searches the component's own
                                    // declared properties for a parameterless getter whose return
                                    // type is exactly the value's runtime type and which returns
                                    // this same instance, and uses that property's name.
                                    PropertyInfo[] pp_arr = component_type.GetProperties( BindingFlags.DeclaredOnly | 
                                                                                           BindingFlags.Public | 
                                                                                           BindingFlags.NonPublic | 
                                                                                           BindingFlags.Instance) ;
                                    for(int pi=0; pi<pp_arr.Length; pi++) {
                                        getmethod = pp_arr[pi].GetGetMethod( true );
                                        if( getmethod == null || getmethod.ReturnType!=fieldValue.GetType() || 
                                            getmethod.GetParameters().Length != 0) 
                                            continue;
                                        Object propertyValue = getmethod.Invoke( ComponentInstance, null );
                                        if( propertyValue == fieldValue ) {
                                            field_string_name = pp_arr[pi].Name;
                                            break;
                                        }
                                    }
                                }
                                // The field name is the last fallback, so every non-null field
                                // ends up with a non-empty prefix.
                                if( field_string_name == null || field_string_name == "" ) 
                                    field_string_name = field.Name;

                                if( field_string_name != null && field_string_name != "" ) {
                                    // Sets each property that has a resource named
                                    // prefix.Property, such as okButton.Text.
                                    RM.ApplyResources( fieldValue, field_string_name );
                                    PropertyDescriptorCollection pd_arr = 
                                        TypeDescriptor.GetProperties( fieldValue );
                                    for( int pi=0; pi<pd_arr.Count; pi++) {
                                        PropertyDescriptor pDesc = pd_arr[pi];
                                        // Collections serialized as content are filled one element
                                        // at a time: element 0 reads prefix.Items and element j
                                        // reads prefix.Items followed by j, so the third element
                                        // of okList reads okList.Items2.
                                        if(pDesc.SerializationVisibility == 
                                            DesignerSerializationVisibility.Content){
                                            Object objParent = 
                                                pDesc.GetValue( fieldValue );
                                            if(objParent is IList){

                                                for(int j=0; j < ((IList)objParent).Count; j++){
                                                    String resName = 
                                                        field_string_name + "."+pDesc.Name; 
                                                    if( j > 0 ) 
                                                        resName += Convert.ToString(j);
                                                    // Only names found in the copied table are fetched,
                                                    // and a failed assignment to one element is ignored
                                                    // so the remaining elements still load.
                                                    if( crs.ContainsKey( resName ) ) { 
                                                        Object obj = RM.GetObject( resName );
                                                        try {
                                                            ((IList)objParent)[j] = obj;
                                                        }
                                                        catch {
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
                    // Additional ComponentResourceManager 
                    try { 
                        // $this is the resource prefix for the component itself, and errors here
                        // are ignored so the later steps still run.
                        RM.ApplyResources( ComponentInstance, "$this" ); 
                    }
                    catch {
                    }
                    // A stored Size value is converted to SizeF and assigned to
                    // AutoScaleDimensions through a ContainerControl cast; for any other component
                    // type the cast throws, the finally block runs, and the outer catch absorbs
                    // the exception.
                    if( crs.ContainsKey( "$this.AutoScaleDimensions" ) ) {
                        Object savedDimensions = RM.GetObject( "$this.AutoScaleDimensions" );
                        if( savedDimensions is System.Drawing.Size )
                            ((ContainerControl)(ComponentInstance)).AutoScaleDimensions = 
                                         new System.Drawing.SizeF( ((System.Drawing.Size)savedDimensions).Width, 
                                                                   ((System.Drawing.Size)savedDimensions).Height );
                    }

                    // Resumes the child controls in reverse field order and forces a layout on
                    // each one, so pending changes take effect.
                    for( int i=fields_arr.Length-1; i>=0; i--) {
                        FieldInfo field = fields_arr[i];
                        if(field.FieldType.IsClass) {
                            Object fieldValue = field.GetValue( ComponentInstance );
                            if(fieldValue != null) {
                                Control ctrl = fieldValue as Control;
                                if((fieldValue is Control) && ( ctrl.Controls.Count > 0 )) {
                                    ctrl.ResumeLayout(false);
                                    ctrl.PerformLayout();
                                }
                            }
                        }
                    }
         
                }
                finally   {
                    // The component's own layout is resumed on every exit path, including the
                    // early returns, but with no immediate layout pass.
                    if( ComponentInstanceAsControl != null )
                        ComponentInstanceAsControl.ResumeLayout(false);
                }
            
            } catch {
            }

        }

    }
}
