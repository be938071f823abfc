using System;
using com.elrevia.sapient.apt;
using com.elrevia.sapient.audit.impl;
using com.elrevia.sapient.core.misc.audit;
using com.elrevia.sapient.core.plugin.audit;

namespace com.elrevia.sapient.audit.plugin
{
	/// <summary>
	/// This rule detects references to a property value via ResourceBundle.getString, but that value is
	/// not located in the ResourceBundle.  
	/// </summary>
	public class RNFIB:AuditRuleImpl 
    {
	    /// <summary> This audit data is placed on variables bound to a
	    /// resource bundle. It describes the state of the resource
	    /// bundle that is referenced. In
	    /// addition to the data about the resource bundle, the
	    /// accesses data keeps a track of the constant keys that the
	    /// variable has used to retrieve data from the bundle.
	    /// 
	    /// In addition to holding the state of a resource bundle
	    /// variable we also use bundles as a marker of which resource
	    /// bundle variables we know of. As soon as a bundle variable
	    /// is found it is put to a linked bundleList and taken out of
	    /// the list after the analysis. To manage the list the next
	    /// field points to the next bundle on the list.  
	    /// </summary>
	    internal class Bundle: AptAuditData
	    {
	        /// <summary> This keeps track of the key accesses of a variable. Each time
	        /// a static key is used to access some value in the bundle
	        /// we record the position and the key in the list.
	        /// The audit messages from the
	        /// accesses are combined into one when they are processed. 
	        /// <p>
	        /// The accesses object is a linked list of access
	        /// records. Accesses records are not stored anywhere as
	        /// such, but only through this list held by a bundle.
	        /// </summary>
	        internal class Access
	        {
	            /// <summary> This field holds the next key access on the chain. If
	            /// there are no more nodes this field holds a null.
	            /// </summary>
	            internal Access next;
	            /// <summary> This field holds the static key that is used to access
	            /// the resource bundle.
	            /// </summary>
	            internal String key;
	            /// <summary> The position of the key access method call, such as
	            /// getString, getObject or getStringArray.
	            /// </summary>
	            internal AptPosition pos;
	            /// <summary> Creates and initializes a new node for the accesses linked
	            /// list. Technically this is a reference to the used
	            /// resource bundle key, but the reference is not stored
	            /// anywhere.
	            /// <p>
	            /// The key access properties are set to the given
	            /// values. The given chain object is set as the next node on
	            /// the list.
	            /// </summary>
	            //* @param key   the key that combined with the bundle is used to access a value in the bundle
	            //* @param pos   the position of the key access
	            //* @param chain the next element on the linked list of accesses
	            internal Access(String key, AptPosition pos, Access chain)
	            {
	                // The new node becomes the head and the given chain its tail, so each access
	                // is prepended and the list runs newest first.
	                next = chain;
	                this.key = key;
	                this.pos = pos;
	            }
	        }
	        /// <summary> This field holds a next pointer to the next resource bundle on
	        /// the list. The field is updated when a new variable is
	        /// found and placed on the list. 
	        /// A node that is at the end of the list has the next
	        /// field with a null value.
	        /// </summary>
	        internal Bundle next;

	        /// <summary> This field holds the path of the resource bundle property
	        /// file if one could be found.
	        /// </summary>
	        internal String filePath;

	        /// <summary> This holds the properties of the resource bundle if the
	        /// resource bundle file was found. 
	        /// </summary>
	        internal System.Collections.Specialized.NameValueCollection props;
	        /// <summary> This field holds a reference to the creation point of the
	        /// bundle, which is the getBundle call. 
	        /// </summary>
	        internal AptPosition created;

	        /// <summary> This field holds a reference to the first element of the
	        /// accesses linked list. If there are no accesses made when
	        /// the bundle is referenced this field stays empty. The
	        /// accesses are added to the beginning of the list.
	        /// </summary>
	        internal Access accesses;

	        /// <summary> This method adds a node to the beginning of the list of key accesses
	        /// set to this resource bundle. The added node does not hold a
	        /// reference to the key or anything else in the tree.
	        /// </summary>
	        //* @param key the key that was referenced in access of the resource bundle
	        //* @param pos the position of the key access operation
	        public void  addKey(String key, AptPosition pos)
	        {
	            // Prepending keeps insertion constant time; the analysis reports accesses in
	            // reverse order of discovery.
	            accesses = new Access(key, pos, accesses);
	        }

	        public Bundle()
	        {
	        }
	    }
	    /// <summary> This field holds an object that is used to keep a track of the
	    /// resource bundle references known to this rule object. All
	    /// the resource bundle objects that are created are placed to a
	    /// linked list via their <code>next</code> field. By sequencing
	    /// through the list all resource bundle objects found can be
	    /// accessed. When analysis completes and resource bundles are
	    /// taken care of the bundleList field is set to hold a null
	    /// value, which means an empty list.
	    /// </summary>
	    private Bundle bundleList;

	    public RNFIB() : base(AST_MODEL.Value)
	    {
	    }

	    /// <summary> This method is invoked for all the method call expressions
	    /// before their sub expressions. This method traps resource bundle
	    /// method calls and if a resource bundle reference is found collects
	    /// the data needed for auditing. 
	    /// <p>
	    /// First a check is made and if the call being visited is not a
	    /// relevant resource bundle method call the method returns and no
	    /// change is made to the audit data. If the method call is relevant,
	    /// an attempt to find and statically resolve the key is made.
	    /// <p>
	    /// If the key is static and we are dealing with a call to one of the
	    /// access methods (getObject, getString, getStringArray) the data
	    /// for auditing is updated to the reference in the variable on which
	    /// the method call is made.
	    /// <p>
	    /// If the method call is for setting up the resource bundle an
	    /// attempt is made to locate the resource bundle file relative to
	    /// the compilation unit. If the file is found a resource bundle
	    /// object is created and its properties are read from that
	    /// file.
	    /// </summary>
	    /// <param name="expr">This is the method call to check.</param>
	    public override void visitMethodCallExpression(AptMethodCallExpression expr)
	    {
	        // Local codes for the four recognised ResourceBundle methods; type stays -1 only until
	        // a name matches, and any other name returns early.
	        const int GETSTRING = 1;
	        const int GETOBJECT = 2;
	        const int GETSTRINGARRAY = 3;
	        const int GETBUNDLE = 4;
	        int type = - 1;
	        AptMethod method = expr.Method;
	        if (method == null)
	            return ;
	        AptExpression[] arguments = expr.getArguments();
	        if (arguments.Length == 0)
	            return ;
	        // Only a constant first argument can be checked against a bundle file, so calls with
	        // computed keys are ignored.
	        if (!arguments[0].Constant)
	            return ;
	        AptExpression key = arguments[0];
	        AptVariable refvar = key.ReferencedVariable;
	        // A constant that refers to a final variable is replaced by that variable's
	        // initializer, so the literal behind the name is what gets checked.
	        if (refvar != null && refvar.Final)
	            key = refvar.InitValue;
	        // After the substitution the key must be a string literal; anything else, including a
	        // non-string constant, is skipped.
	        if (!(key is AptLiteralExpression))
	            return ;
	        if (!key.Type.IsString)
	            return ;
	        String keyData = ((AptLiteralExpression) key).StringValue;
	        if (keyData == null)
	            return ;
	        String refName = method.QualifiedName;
	        if ("java.util.ResourceBundle.getString".Equals(refName))
	            type = GETSTRING;
	        else if ("java.util.ResourceBundle.getObject".Equals(refName))
	            type = GETOBJECT;
	        else if ("java.util.ResourceBundle.getStringArray".Equals(refName))
	            type = GETSTRINGARRAY;
	        else if ("java.util.ResourceBundle.getBundle".Equals(refName))
	            type = GETBUNDLE;
	        else
	            return ;
	        // The access calls record a key on the bundle variable, while getBundle attaches the
	        // file data to the variable being assigned.
	        if (type != GETBUNDLE)
	        {
	            AptExpression target = expr.Target;
	            if (target == null)
	                return ;
	            // Accesses are grouped by the variable the call is made on; calls on expressions
	            // without a variable cannot be tied to a bundle.
	            refvar = target.ReferencedVariable;
	            if (refvar == null)
	                return ;
	            Bundle bundle = (Bundle) refvar.getAuditData(typeof(Bundle));
	            if (bundle == null)
	            {
	                // The bundle is linked into bundleList at the same time as it is attached, so
	                // analyzeModel reaches every bundle created here.
	                bundle = new Bundle();
	                bundle.next = bundleList;
	                bundleList = bundle;
	                refvar.setAuditData(bundle);
	            }
	            bundle.addKey(keyData, expr.Position);
	        }
	        else
	        {
	            // getBundle is only followed when its result is assigned or used to initialize a
	            // variable; otherwise there is nothing to attach the data to.
	            AptObject parent = expr.getParent();
	            AptVariable var = null;
	            if (parent is AptAssignmentExpression)
	                var = ((AptAssignmentExpression) parent).LeftOperand.ReferencedVariable;
	            else if (parent is AptVariable)
	                var = (AptVariable) parent;
	            if (var == null)
	                return ;
	            String filename = keyData;
	            // The dotted bundle name becomes a relative file path, e.g. "a.b.Msgs" gives
	            // "a/b/Msgs.properties" with the platform separator.
	            filename = filename.Replace('.', System.IO.Path.DirectorySeparatorChar) + ".properties";
	            String packpath = null;
	            String filepath = filename;
	            // packpath keeps everything up to and including the last separator ("a/b/"),
	            // filepath the bare file name ("Msgs.properties").
	            int lastslash = filename.LastIndexOf(System.IO.Path.DirectorySeparatorChar);
	            if (lastslash >= 0)
	            {
	                packpath = filename.Substring(0, (lastslash + 1) - (0));
	                filepath = filename.Substring(lastslash + 1);
	            }
	            // The loop climbs to the enclosing compilation unit; the file is looked up
	            // relative to its directory.
	            while (!(parent is AptCompilationUnit))
	                parent = parent.getParent();
	            String cupath = ((AptCompilationUnit) parent).QualifiedName;
	            lastslash = cupath.LastIndexOf(System.IO.Path.DirectorySeparatorChar);
	            // path keeps the compilation unit's directory with its trailing separator, or is
	            // empty when the name has no separator.
	            String path = cupath.Substring(0, (lastslash + 1) - (0));
	            String filelocation;
	            // A bundle name with no package is looked up in the same directory as the
	            // compilation unit.
	            if (packpath == null)
	                filelocation = path + filepath;
	            else
	            {
	                filelocation = filepath;
	                // While the source directory does not end with the package path, the last
	                // package segment is moved onto filelocation and the last directory is dropped
	                // from path, until the remaining package path matches the end of path.
	                while (!path.EndsWith(packpath))
	                {
	                    // Searching from Length - 2 skips packpath's own trailing separator so the
	                    // previous one is found; lastslash of -1 takes the whole remaining
	                    // segment.
	                    lastslash = packpath.LastIndexOf(System.IO.Path.DirectorySeparatorChar, packpath.Length - 2);
	                    filelocation = packpath.Substring(lastslash + 1) + filelocation;
						packpath = packpath.Substring(0, (lastslash + 1) - (0));
						lastslash = path.Length < 2 ? -1 : path.LastIndexOf(System.IO.Path.DirectorySeparatorChar, path.Length - 2);
						path = path.Substring(0, (lastslash + 1) - (0));
	                }
	                // The matching package suffix is removed from path and the collected tail
	                // appended, giving the root directory plus the relative file location.
	                filelocation = path.Substring(0, (path.Length - packpath.Length) - (0)) + filelocation;
	            }
	            try
	            {
	                System.IO.FileInfo file = new System.IO.FileInfo(filelocation);
	                if (System.IO.File.Exists(file.FullName) || System.IO.Directory.Exists(file.FullName))
	                {
	                    System.Collections.Specialized.NameValueCollection bc = new System.Collections.Specialized.NameValueCollection();
	                    // The properties are read from the bundle file; an exception here skips
	                    // the bundle entirely.
	                    System.IO.FileStream fs = new System.IO.FileStream(file.FullName, System.IO.FileMode.Open, System.IO.FileAccess.Read);
	                    try
	                    {
	                        bc = loadProperties(fs);
	                    }
	                    finally
	                    {
	                        fs.Close();
	                    }
	                    // An access call may already have created the bundle data for this
	                    // variable; in that case it is reused so recorded keys and file data end
	                    // up together.
	                    Bundle bundle = (Bundle) var.getAuditData(typeof(Bundle));
	                    if (bundle == null)
	                    {
	                        bundle = new Bundle();
	                        bundle.next = bundleList;
	                        bundleList = bundle;
	                        var.setAuditData(bundle);
	                    }
	                    bundle.props = bc;
	                    bundle.filePath = filelocation;
	                    bundle.created = expr.Position;
	                }
	            }
	            catch (Exception)
	            {
	            }
	        }
	    }
		
	    /// <summary> This method is invoked after an AptModel has been processed. This method
	    /// verifies that all the found static keys are found from the resource bundle
	    /// files that have been read. If any unfound keys are found a message
	    /// is reported.
	    /// </summary>
	    //* @param model the AptModel object that holds the API tree
		
	    public override void analyzeModel(AptModel model)
	    {
	        // Bundles are reported after the whole model is visited because accesses and the
	        // getBundle call may be found in either order.
	        Bundle the_bundle = bundleList;
	        while (the_bundle != null)
	        {
	            IAuditMessage msg = null;
	            Bundle.Access chain = the_bundle.accesses;
	            while (chain != null)
	            {
	                // Bundles without props are skipped, since their keys cannot be checked.
	                if (the_bundle.props != null && !com.elrevia.sapient.util.SupportClass.ContainsKeySupport(the_bundle.props, chain.key))
	                {
	                    // One parent message per bundle is created lazily at the first missing
	                    // key, placed at the getBundle call, and each missing key becomes a
	                    // sub-message.
	                    if (msg == null)
	                        msg = message(the_bundle.created, "AuditRNFIB.1", new String[]{the_bundle.filePath});
	                    if (msg != null)
	                        message(msg, chain.pos, "AuditRNFIB.2", new String[]{chain.key});
	                }
	                chain = chain.next;
	            }
	            the_bundle = the_bundle.next;
	        }
	        // Clearing the list lets the next model start with no bundles from this one.
	        bundleList = null;
	    }

	    /// <summary> Reads the key and value pairs of a properties file from the given stream.
	    /// </summary>
	    private static System.Collections.Specialized.NameValueCollection loadProperties(System.IO.Stream stream)
	    {
	        System.Collections.Specialized.NameValueCollection props = new System.Collections.Specialized.NameValueCollection();
	        System.IO.StreamReader reader = new System.IO.StreamReader(stream, System.Text.Encoding.GetEncoding("ISO-8859-1"));
	        String line;
	        String more;
	        while ((line = reader.ReadLine()) != null)
	        {
	            line = line.TrimStart();
	            if (line.Length == 0 || line[0] == '#' || line[0] == '!')
	                continue;
	            while (line.EndsWith("\\") && (more = reader.ReadLine()) != null)
	                line = line.Substring(0, line.Length - 1) + more.TrimStart();
	            int sep = line.IndexOfAny(new char[]{'=', ':', ' ', '\t', '\f'});
	            if (sep < 0)
	                props[line] = "";
	            else
	                props[line.Substring(0, sep)] = line.Substring(sep + 1).Trim();
	        }
	        return props;
	    }
	}
}
