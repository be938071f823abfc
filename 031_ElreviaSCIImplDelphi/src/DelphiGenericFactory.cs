/*
 * Builds Delphi source text around code fragments and reads results back out of the parsed file,
 * as the Delphi side of the shared generic factory. Each Wrap method embeds a fragment in a
 * minimal compilable unit. CreateFile turns that text into a DelphiSourceFile backed by the
 * in-memory PlatformFileImpl. The Get methods then pull the first type or class out of that file's
 * namespace declarations. isTemporary recognises such files by their backing class.
 */
using System;
using System.Collections;
using VFS;
using SCI = Elrevia.SCI;
using SourceImpl = Elrevia.SCI.Impl.Common.Source;

namespace Elrevia.SCI.Impl.Delphi
{
	internal class DelphiGenericFactory : SourceImpl.AbstractGenericFactory
	{
		/// <summary>
		/// The project handed to every file this factory creates; it is exposed through Project.
		/// </summary>
		DelphiProject project;

		internal DelphiGenericFactory(DelphiProject project)
		{
			this.project = project;
		}

		protected override SourceImpl.SourceProject Project
		{
			get
			{
				return project;
			}
		}

		/// <summary>
		/// Scans only the children of namespace declarations and returns the first SciTypeDef
		/// found, or null; top-level elements outside a namespace are never returned.
		/// </summary>
		protected override SCI.SciTypeDef GetTypeDef(SCI.SciFile file)
		{
			foreach (SCI.SciObject sciObject in file.DeclaredElements)
			{
				SourceImpl.SourceNamespaceDeclaration nsDecl = sciObject as SourceImpl.SourceNamespaceDeclaration;
				if (nsDecl != null)
				{
					foreach (SCI.SciObject i in nsDecl.childs)
					{
						if (i is SCI.SciTypeDef)
						{
							return ((SCI.SciTypeDef)i);
						}
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Returns the first usable class in the file, or null. A SourceClassPart is turned into a
		/// full class through CreateClass, and class objects whose kind is nskOverload are skipped.
		/// </summary>
		protected override SCI.SciClass GetClass(SCI.SciFile file)
		{
			foreach (SCI.SciObject sciObject in file.DeclaredElements)
			{
				SourceImpl.SourceNamespaceDeclaration nsDecl = sciObject as SourceImpl.SourceNamespaceDeclaration;
				if (nsDecl != null)
				{
					foreach (SCI.SciObject i in nsDecl.childs)
					{
						if (i is SourceImpl.SourceClassPart)
						{
							return (CreateClass((SourceImpl.SourceClassPart)i));
						}
						else if ((i is SCI.SciClass) && ((SCI.SciClass)i).Kind != SCI.SciElementKind.nskOverload)
						{
							return ((SCI.SciClass)i);
						}
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Lazy iterator with the same filtering as GetClass, but it yields every match. It walks
		/// file.childs rather than DeclaredElements.
		/// </summary>
		protected override IEnumerable GetClasses(SourceImpl.SourceFile file)
		{
			foreach (SCI.SciObject i in file.childs)
			{
				SourceImpl.SourceNamespaceDeclaration nsDecl = i as SourceImpl.SourceNamespaceDeclaration;
				if (nsDecl == null)
				{
					continue;
				}
				foreach (SCI.SciObject j in nsDecl.childs)
				{
					if (j is SourceImpl.SourceClassPart)
					{
						yield return (CreateClass((SourceImpl.SourceClassPart)j));
					}
					else if ((j is SCI.SciClass) && ((SCI.SciClass)j).Kind != SCI.SciElementKind.nskOverload)
					{
						yield return (j);
					}
				}
			}
		}

		/// <summary>
		/// Puts the text in the interface type section of an otherwise empty unit named Untitled,
		/// so the result parses as a whole unit.
		/// </summary>
		protected override string WrapClass(string text)
		{
			return "unit Untitled;\n\ninterface\n type " + text + "\n\nimplementation\nend.";
		}

		/// <summary>
		/// The text becomes the generic parameter list of an empty class; for example "T" gives
		/// "TempClass_...&lt;T&gt; = class end;".
		/// </summary>
		protected override string WrapTemplateParameters(string text)
		{
			return WrapClass("TempClass_1F3F1794_C052_4253_B59E_75CE3728D5B2<" + text + "> = class end;");
		}


		protected override string WrapMembers(string text, Elrevia.SCI.SciClass context)
		{
			// Holds the context's template parameters in angle brackets, or stays empty; for
			// example a parameter list with text "T" gives "<T>".
			string tplParamList = "";
			if (context != null)
			{
				SCI.SciTemplate sciTempl = context as SCI.SciTemplate;
				if (sciTempl != null)
				{
					SCI.SciTemplateNonSpecializedParameterList parList = sciTempl.TemplateParameterList;
					if (parList != null)
					{
						string s = parList.Text;
						if (s.Length > 0)
							tplParamList = "<" + sciTempl.TemplateParameterList.Text + ">";
					}
				}
				// Enums take the text as their value list and drop any template parameters.
				// Interface kinds wrap it in an interface body. Every other kind, and a null
				// context, falls through to a class body.
				switch (context.Kind)
				{
					case SCI.SciElementKind.nskEnum:
						return WrapClass("TempEnum_1F3F1794_C052_4253_B59E_75CE3728D5B2 = (" + text + ");");
					case SCI.SciElementKind.nskIface:
					case SCI.SciElementKind.nskInstIface:
						return WrapClass("TempClass_1F3F1794_C052_4253_B59E_75CE3728D5B2" + tplParamList + " = interface\n" + text + "\nend;");
					default:
						break;
				}
			}
			return WrapClass("TempClass_1F3F1794_C052_4253_B59E_75CE3728D5B2" + tplParamList + " = class\n" + text + "\nend;");
		}

		/// <summary>
		/// The expression becomes the initialiser of an integer field declared inside a class; for
		/// example "1+2" gives "var\ni : integer = 1+2;\n".
		/// </summary>
		protected override string WrapExpression(string text)
		{
			return WrapMembers("var\ni : integer = " + text + ";\n", null);
		}

		/// <summary>
		/// The text becomes the parameter list of a dummy procedure declared in a class.
		/// </summary>
		protected override string WrapParameter(string text)
		{
			return WrapMembers("procedure Method1(" + text + ");", null);
		}

		/// <summary>
		/// Declares a class with one method and places the text right after that method's header in
		/// the implementation section, so the text has to supply the method body.
		/// </summary>
		protected override string WrapCodeBlock(string text)
		{
			return "unit Untitled;\n\ninterface\ntype TempClass_1F3F1794_C052_4253_B59E_75CE3728D5B2 = class procedure Meth1; end;\nimplementation\nprocedure TempClass_1F3F1794_C052_4253_B59E_75CE3728D5B2.Meth1;\n" +
				text + "\n end.";
		}

		/// <summary>
		/// The text becomes the declared type of a single field.
		/// </summary>
		protected override string WrapType(string text)
		{
			return "unit Untitled;\ninterface\ntype TempClass_1F3F1794_C052_4253_B59E_75CE3728D5B2 = class var Field: "
				+ text + "\n; \nend;\nimplementation\nend.";
		}

		protected override SCI.SciExpression createExpression(string text)
		{
			return new Elrevia.SCI.Impl.Delphi.DeepObjects.Expressions.DelphiTextExpression(text);
		}

		protected override VFS.PlatformFile CreatePlatformFile(string name, string text)
		{
			return new DelphiGenericFactory.PlatformFileImpl(name, text);
		}

		protected override SourceImpl.SourceFile CreateFile(string text)
		{
			// We need to create the file without parsing so that classes are not
			// actually added to the project...this does mean things like class decls
			// will not be available from the generic factory...
			return new DelphiSourceFile(
				CreatePlatformFile("FromGenericFactory", text),
				Project);
		}

		/// <summary>
		/// True only for files whose backing object came from CreatePlatformFile.
		/// </summary>
		internal static bool isTemporary(SourceImpl.SourceFile f)
		{
			return ((f.platformFile is DelphiGenericFactory.PlatformFileImpl));
		}

		/// <summary>
		/// A back-end file implementation that is used to create temporary files that
		/// aren't part of the project/file system.
		/// </summary>
		internal class PlatformFileImpl : VFS.PlatformFile, VFS.PlatformEntity
		{
			readonly string name;
			string text;

			/// <summary>
			/// Text is kept in memory and can be replaced through the setter. The name is fixed at
			/// construction because the Name setter discards its value.
			/// </summary>
			internal PlatformFileImpl(string name, string text)
			{
				this.name = name;
				this.text = text;
			}

			string VFS.PlatformFile.Text
			{
				get
				{
					return (text);
				}
				set
				{
					text = value;
				}
			}

			/// <summary>
			/// Reports zero, has no parent, and Remove and Move do nothing, so the file can't be
			/// saved, moved or deleted.
			/// </summary>
			long VFS.PlatformFile.TimeStamp
			{
				get
				{
					return (0);
				}
			}

			bool VFS.PlatformFile.SingleByteEncoding
			{
				get
				{
					return (false);
				}
			}

			void VFS.PlatformFile.Remove()
			{
			}

			bool VFS.PlatformFile.Move(string newPath)
			{
				return false;
			}

		    /// <summary>
		    /// This public property returns null. Calls made through the PlatformEntity interface
		    /// reach the explicit implementation further down instead.
		    /// </summary>
		    public VFS.PlatformProject Project
		    {
		        get { return null; }
		    }

            VFS.EntityKind VFS.PlatformEntity.Kind
            {
                get
                {
                    return VFS.EntityKind.File;
                }
            }
            string VFS.PlatformEntity.FullName
            {
                get
                {
                    return (name);
                }
            }
            string VFS.PlatformEntity.Name
            {
                get
                {
                    return (name);
                }
                set
                {
                }
            }
            VFS.PlatformEntity VFS.PlatformEntity.Parent
            {
                get
                {
                    return (null);
                }
            }
			string VFS.PlatformEntity.OldContent
            {
                get
                {
                    return null;
                }
            }

            bool VFS.PlatformFile.IsSource
            {
                get { throw new Exception("The method or operation is not implemented."); }
            }

            VFS.PlatformProject VFS.PlatformEntity.Project
            {
                get { throw new Exception("The method or operation is not implemented."); }
            }
        }
	}
}
