/*
 * Loads access-specific icons for code elements from resources embedded in this assembly into one
 * ImageList, and maps element kinds and access levels to positions in that list. The single
 * instance is built on first access to Instance, whose constructor runs loadImages; each loadImage
 * call appends one picture and its position is stored in a field. The two getElementImageIndex
 * overloads choose a position either from an element's access flags or from an explicit kind and
 * access value, falling back to the empty icon. getElementImage turns such a position into the
 * picture, and the index properties hand out the stored positions.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using System.Drawing;
using Elrevia.SCI;
using System.IO;

namespace Elrevia.Together.Refactoring.Platform.UI
{
	public class RefactoringImages
	{
		/// <summary>
		/// Shared instance, created lazily by the Instance getter; every caller sees the same
		/// ImageList and the same index values.
		/// </summary>
		private static RefactoringImages instance;
		/// <summary>
		/// The index fields are positions in this list, so removing or reordering images through
		/// the public ImageList property would shift what they point at.
		/// </summary>
		private ImageList imageList;

		/// <summary>
		/// Each index field holds the position loadImage returned for one kind and access level; a
		/// field whose icon resource is missing holds 0.
		/// </summary>
		private int classPublicIndex;
		private int classProtectedIndex;
		private int classInternalIndex;
		private int classPrivateIndex;
		private int interfacePublicIndex;
		private int interfaceProtectedIndex;
		private int interfaceInternalIndex;
		private int interfacePrivateIndex;
		private int fieldPublicIndex;
		private int fieldProtectedIndex;
		private int fieldInternalIndex;
		private int fieldPrivateIndex; 
		private int methodPublicIndex;
		private int methodProtectedIndex;
		private int methodInternalIndex;
		private int methodPrivateIndex; 
		private int propertyPublicIndex; 
		private int propertyProtectedIndex; 
		private int propertyInternalIndex; 
		private int propertyPrivateIndex; 
		private int enumPublicIndex; 
		private int enumProtectedIndex; 
		private int enumInternalIndex; 
		private int enumPrivateIndex; 
		private int structPublicIndex; 
		private int structProtectedIndex; 
		private int structInternalIndex; 
		private int structPrivateIndex; 
		private int indexerPublicIndex; 
		private int indexerProtectedIndex; 
		private int indexerInternalIndex; 
		private int indexerPrivateIndex; 
		private int eventPublicIndex;
		private int eventProtectedIndex; 
		private int eventInternalIndex; 
		private int eventPrivateIndex; 
		private int delegatePublicIndex; 
		private int delegateProtectedIndex; 
		private int delegateInternalIndex; 
		private int delegatePrivateIndex;
		/// <summary>
		/// Namespaces have a single icon with no access variants.
		/// </summary>
		private int namespaceIndex;
		/// <summary>
		/// Position of Empty.ico, returned when no kind and access combination matches; it is
		/// loaded first, so it is normally 0.
		/// </summary>
		private int emptyIndex;

		private RefactoringImages()
		{
			// Loading runs in the constructor, so every index field is set before Instance hands
			// out the object.
			loadImages();
		}

		private void loadImages()
		{
			// Resources are read from the assembly that defines this class, so the icons must be
			// embedded there.
			Assembly asm = Assembly.GetAssembly(GetType());
			imageList = new ImageList();

			// Empty.ico is loaded first so that it lands at position 0, which is also what
			// loadImage returns for a missing icon; a missing icon therefore shows as the empty
			// picture. If Empty.ico itself were absent, 0 would instead point at whichever icon
			// loaded first.
			emptyIndex = loadImage(asm, "Empty.ico");

			// The order of these calls fixes the positions: with every resource present,
			// ClassPublic gets 1, ClassProtected 2, ClassInternal 3, ClassPrivate 4, and so on in
			// groups of four up to Namespace.ico at 41.
			classPublicIndex = loadImage(asm, "ClassPublic.ico");
			classProtectedIndex = loadImage(asm, "ClassProtected.ico");
			classInternalIndex = loadImage(asm, "ClassInternal.ico");
			classPrivateIndex = loadImage(asm, "ClassPrivate.ico");

			interfacePublicIndex = loadImage(asm, "InterfacePublic.ico");
			interfaceProtectedIndex = loadImage(asm, "InterfaceProtected.ico");
			interfaceInternalIndex = loadImage(asm, "InterfaceInternal.ico");
			interfacePrivateIndex = loadImage(asm, "InterfacePrivate.ico");

			fieldPublicIndex = loadImage(asm, "FieldPublic.ico");
			fieldProtectedIndex = loadImage(asm, "FieldProtected.ico");
			fieldInternalIndex = loadImage(asm, "FieldInternal.ico");
			fieldPrivateIndex = loadImage(asm, "FieldPrivate.ico");

			methodPublicIndex = loadImage(asm, "MethodPublic.ico");
			methodProtectedIndex = loadImage(asm, "MethodProtected.ico");
			methodInternalIndex = loadImage(asm, "MethodInternal.ico");
			methodPrivateIndex = loadImage(asm, "MethodPrivate.ico");

			propertyPublicIndex = loadImage(asm, "PropertyPublic.ico");
			propertyProtectedIndex = loadImage(asm, "PropertyProtected.ico");
			propertyInternalIndex = loadImage(asm, "PropertyInternal.ico");
			propertyPrivateIndex = loadImage(asm, "PropertyPrivate.ico");

			enumPublicIndex = loadImage(asm, "EnumPublic.ico");
			enumProtectedIndex = loadImage(asm, "EnumProtected.ico");
			enumInternalIndex = loadImage(asm, "EnumInternal.ico");
			enumPrivateIndex = loadImage(asm, "EnumPrivate.ico");

			structPublicIndex = loadImage(asm, "StructPublic.ico");
			structProtectedIndex = loadImage(asm, "StructProtected.ico");
			structInternalIndex = loadImage(asm, "StructInternal.ico");
			structPrivateIndex = loadImage(asm, "StructPrivate.ico");

			indexerPublicIndex = loadImage(asm, "IndexerPublic.ico");
			indexerProtectedIndex = loadImage(asm, "IndexerProtected.ico");
			indexerInternalIndex = loadImage(asm, "IndexerInternal.ico");
			indexerPrivateIndex = loadImage(asm, "IndexerPrivate.ico");

			eventPublicIndex = loadImage(asm, "EventPublic.ico");
			eventProtectedIndex = loadImage(asm, "EventProtected.ico");
			eventInternalIndex = loadImage(asm, "EventInternal.ico");
			eventPrivateIndex = loadImage(asm, "EventPrivate.ico");

			delegatePublicIndex = loadImage(asm, "DelegatePublic.ico");
			delegateProtectedIndex = loadImage(asm, "DelegateProtected.ico");
			delegateInternalIndex = loadImage(asm, "DelegateInternal.ico");
			delegatePrivateIndex = loadImage(asm, "DelegatePrivate.ico");

			namespaceIndex = loadImage(asm, "Namespace.ico");
		}

		/// <summary>
		/// Resource names are the assembly's simple name, then ".images.", then the file name; for
		/// an assembly named Foo, "Namespace.ico" is looked up as "Foo.images.Namespace.ico".
		/// Returns the new image's position, or 0 when no such resource exists.
		/// </summary>
		private int loadImage(Assembly assembly, string name)
		{
			Stream imageStream = assembly.GetManifestResourceStream(assembly.GetName().Name + ".images." + name);
			if (imageStream != null)
			{
				// Image.FromStream throws on data it cannot decode, so an unreadable resource
				// stops loadImages and with it the constructor.
				Image img = Image.FromStream( imageStream );
			
				if ( img != null )
				{
					imageList.Images.Add( img );
					// Count minus one is the position of the image just appended.
					return imageList.Images.Count -1;
				}
			}
			return 0;
		}

		/// <summary>
		/// The first access pays for loading every icon; later calls return the same object.
		/// </summary>
		public static RefactoringImages Instance
		{
			get
			{
				if ( instance == null )
					instance = new RefactoringImages();
				return instance;
			}
		}

		/// <summary>
		/// The list the index values refer to; a control that shows these icons must use this list
		/// for the positions to match.
		/// </summary>
		public ImageList ImageList
		{
			get
			{
				return imageList;
			}
		}


		/// <summary>
		/// Unlike the indexed icons, this reads the named resource again on every call and returns
		/// a new Image, or null when no resource has that name; the result is not added to
		/// ImageList.
		/// </summary>
		public Image getImage(string name)
		{
			Assembly asm = Assembly.GetAssembly(GetType());
			String imageResourceName = asm.GetName().Name + ".images." + name;
			Stream imageStream = asm.GetManifestResourceStream(imageResourceName);

			if (imageStream != null)
				return Image.FromStream(imageStream);

			return null;
		}


		/// <summary>
		/// These helpers read access flags from the element's SciProperties.
		/// </summary>
		private bool isPublic(SciElement element)
		{
			return element.SciProperties[SciProperty.Public];
		}

		private bool isPrivate(SciElement element)
		{
			return element.SciProperties[SciProperty.Private];
		}
		
		private bool isProtected(SciElement element)
		{
			// Counts the Internal flag as protected as well as the Protected flag.
			return element.SciProperties[SciProperty.Protected] || element.SciProperties[SciProperty.Internal];
		}

		private bool isInternal(SciElement element)
		{
			// The internal test reads the Assembly flag, not the Internal flag.
			return element.SciProperties[SciProperty.Assembly];
		}

		/// <summary>
		/// Tests the flags in a fixed order, public, private, Assembly, then Protected or Internal,
		/// so the first match decides. For example, a method with only the Internal flag set fails
		/// the first three tests and gets methodProtectedIndex. A method with none of these flags
		/// set leaves its block and ends at emptyIndex.
		/// </summary>
		public int getElementImageIndex(SciElement element)
		{
			if (element.Kind == SciElementKind.Class)
			{
				if (isPublic(element) )
					return classPublicIndex;
				else if (isPrivate(element) )
					return classPrivateIndex;
				else if (isInternal(element) ) 
					return classInternalIndex;
				else if (isProtected(element) )
					return classProtectedIndex;
			}
			// This if starts a separate else-if chain from the Class block above, so a Class
			// element with no recognized flag still reaches the SciNamespace test before falling
			// back to emptyIndex.
			if (element.Kind == SciElementKind.Interface)
			{
				if (isPublic(element) )
					return interfacePublicIndex;
				else if (isPrivate(element) )
					return interfacePrivateIndex;
				else if (isInternal(element) ) 
					return interfaceInternalIndex;
				else if (isProtected(element) )
					return interfaceProtectedIndex;
			}
			else if (element.Kind == SciElementKind.Method)
			{
				if (isPublic(element) )
					return methodPublicIndex; 
				else if (isPrivate(element) )
					return methodPrivateIndex; 
				else if (isInternal(element) )
					return methodInternalIndex; 
				else if (isProtected(element) )
					return methodProtectedIndex;
			}
			else if (element.Kind == SciElementKind.Field)
			{
				if (isPublic(element) )
					return fieldPublicIndex; 
				else if (isPrivate(element) )
					return fieldPrivateIndex; 
				else if (isInternal(element) )
					return fieldInternalIndex;
				else if (isProtected(element) )
					return fieldProtectedIndex; 
	
			}
			else if (element.Kind == SciElementKind.Property)
			{
				if (isPublic(element) )
					return propertyPublicIndex; 
				else if (isPrivate(element) )
					return propertyPrivateIndex; 
				else if (isInternal(element) )
					return propertyInternalIndex; 
				else if (isProtected(element) )
					return propertyProtectedIndex; 
			}
			else if (element.Kind == SciElementKind.Struct)
			{
				if (isPublic(element) )
					return structPublicIndex; 
				else if (isPrivate(element) )
					return structPrivateIndex; 
				else if (isInternal(element) )
					return structInternalIndex; 
				else if (isProtected(element) )
					return structProtectedIndex; 
			}
			else if (element.Kind == SciElementKind.Enum)
			{
				if (isPublic(element) )
					return enumPublicIndex; 
				else if (isPrivate(element) )
					return enumPrivateIndex; 
				else if (isInternal(element) )
					return enumInternalIndex; 
				else if (isProtected(element) )
					return enumProtectedIndex; 
			}
			else if (element.Kind == SciElementKind.Event)
			{
				if (isPublic(element) )
					return eventPublicIndex; 
				else if (isPrivate(element) )
					return eventPrivateIndex; 
				else if (isInternal(element) )
					return eventInternalIndex; 
				else if (isProtected(element) )
					return eventProtectedIndex; 
			}
			else if (element.Kind == SciElementKind.Indexer)
			{
				if (isPublic(element) )
					return indexerPublicIndex; 
				else if (isPrivate(element) )
					return indexerPrivateIndex; 
				else if (isInternal(element) )
					return indexerInternalIndex; 
				else if (isProtected(element) )
					return indexerProtectedIndex; 
			}
			else if (element.Kind == SciElementKind.Delegate)
			{
				if (isPublic(element) )
					return delegatePublicIndex; 
				else if (isPrivate(element) )
					return delegatePrivateIndex; 
				else if (isInternal(element) )
					return delegateInternalIndex; 
				else if (isProtected(element) )
					return delegateProtectedIndex; 
			}
			else if (element is SciNamespace )
			{
				return namespaceIndex;
			}		
			// Reached for kinds not listed above and for listed kinds whose flags matched none of
			// the access tests.
			return emptyIndex;
		}

		/// <summary>
		/// Returns the picture at the position chosen by the kind-and-access overload; for a kind
		/// whose icon resource is missing, that is the image at position 0.
		/// </summary>
		public Image getElementImage( SciElementKind kind, SciProperty accessProperty )
		{
			return ImageList.Images[getElementImageIndex(kind, accessProperty)];
		}


		/// <summary>
		/// Compares one access value instead of reading flags: Assembly and Internal both select
		/// the internal icon, and only Protected selects the protected one. For example, (Field,
		/// Internal) returns fieldInternalIndex here, whereas a field element with only the
		/// Internal flag gets fieldProtectedIndex from the element overload.
		/// </summary>
		public int getElementImageIndex( SciElementKind kind, SciProperty accessProperty )
		{
			if (kind == SciElementKind.Class)
			{
				if (accessProperty == SciProperty.Public )
					return classPublicIndex;
				else if (accessProperty == SciProperty.Private )
					return classPrivateIndex;
				else if (accessProperty == SciProperty.Assembly || accessProperty == SciProperty.Internal)
					return classInternalIndex; 
				else if (accessProperty == SciProperty.Protected )
					return classProtectedIndex;
			}
			// As in the element overload, the Class block stands apart from this chain, so a Class
			// with an unhandled access value falls through the kind tests to emptyIndex.
			if (kind == SciElementKind.Interface)
			{
				if (accessProperty == SciProperty.Public )
					return interfacePublicIndex;
				else if (accessProperty == SciProperty.Private )
					return interfacePrivateIndex;
				else if (accessProperty == SciProperty.Assembly || accessProperty == SciProperty.Internal)
					return interfaceInternalIndex; 
				else if (accessProperty == SciProperty.Protected )
					return interfaceProtectedIndex;
			}
			else if (kind == SciElementKind.Method)
			{
				if (accessProperty == SciProperty.Public )
					return methodPublicIndex; 
				else if (accessProperty == SciProperty.Private )
					return methodPrivateIndex; 
				else if (accessProperty == SciProperty.Assembly || accessProperty == SciProperty.Internal)
					return methodInternalIndex; 
				else if (accessProperty == SciProperty.Protected )
					return methodProtectedIndex;
			}
			else if (kind == SciElementKind.Field)
			{
				if (accessProperty == SciProperty.Public )
					return fieldPublicIndex; 
				else if (accessProperty == SciProperty.Private )
					return fieldPrivateIndex; 
				else if (accessProperty == SciProperty.Assembly || accessProperty == SciProperty.Internal)
					return fieldInternalIndex;
				else if (accessProperty == SciProperty.Protected )
					return fieldProtectedIndex; 
	
			}
			else if (kind == SciElementKind.Property)
			{
				if (accessProperty == SciProperty.Public )
					return propertyPublicIndex; 
				else if (accessProperty == SciProperty.Private )
					return propertyPrivateIndex; 
				else if (accessProperty == SciProperty.Assembly || accessProperty == SciProperty.Internal)
					return propertyInternalIndex; 
				else if (accessProperty == SciProperty.Protected )
					return propertyProtectedIndex; 
			}
			else if (kind == SciElementKind.Struct)
			{
				if (accessProperty == SciProperty.Public )
					return structPublicIndex; 
				else if (accessProperty == SciProperty.Private )
					return structPrivateIndex; 
				else if (accessProperty == SciProperty.Assembly || accessProperty == SciProperty.Internal)
					return structInternalIndex; 
				else if (accessProperty == SciProperty.Protected )
					return structProtectedIndex; 
			}
			else if (kind == SciElementKind.Enum)
			{
				if (accessProperty == SciProperty.Public )
					return enumPublicIndex; 
				else if (accessProperty == SciProperty.Private )
					return enumPrivateIndex; 
				else if (accessProperty == SciProperty.Assembly || accessProperty == SciProperty.Internal)
					return enumInternalIndex; 
				else if (accessProperty == SciProperty.Protected )
					return enumProtectedIndex; 
			}
			else if (kind == SciElementKind.Event)
			{
				if (accessProperty == SciProperty.Public )
					return eventPublicIndex; 
				else if (accessProperty == SciProperty.Private )
					return eventPrivateIndex; 
				else if (accessProperty == SciProperty.Assembly || accessProperty == SciProperty.Internal)
					return eventInternalIndex; 
				else if (accessProperty == SciProperty.Protected )
					return eventProtectedIndex; 
			}
			else if (kind == SciElementKind.Indexer)
			{
				if (accessProperty == SciProperty.Public )
					return indexerPublicIndex; 
				else if (accessProperty == SciProperty.Private )
					return indexerPrivateIndex; 
				else if (accessProperty == SciProperty.Assembly || accessProperty == SciProperty.Internal)
					return indexerInternalIndex; 
				else if (accessProperty == SciProperty.Protected )
					return indexerProtectedIndex; 
			}
			else if (kind == SciElementKind.Delegate)
			{
				if (accessProperty == SciProperty.Public )
					return delegatePublicIndex; 
				else if (accessProperty == SciProperty.Private )
					return delegatePrivateIndex; 
				else if (accessProperty == SciProperty.Assembly || accessProperty == SciProperty.Internal)
					return delegateInternalIndex; 
				else if (accessProperty == SciProperty.Protected )
					return delegateProtectedIndex; 
			}
			else if (kind == SciElementKind.Namespace )
			{
				return namespaceIndex;
			}		
			// Any other kind, or an access value other than Public, Private, Assembly, Internal or
			// Protected, yields the empty icon.
			return emptyIndex;
		}


		/// <summary>
		/// Read-only views of the positions set by loadImages; callers can pass them wherever a
		/// position in ImageList is expected.
		/// </summary>
		public int ClassPublicIndex
		{
			get
			{
				return classPublicIndex;
			}
		}

		public int ClassProtectedIndex
		{
			get
			{
				return classProtectedIndex;
			}
		}
		public int ClassInternalIndex
		{
			get
			{
				return classInternalIndex;
			}
		}
		public int ClassPrivateIndex
		{
			get
			{
				return classPrivateIndex;
			}
		}
		public int InterfacePublicIndex
		{
			get
			{
				return interfacePublicIndex;
			}
		}
		public int InterfaceProtectedIndex
		{
			get
			{
				return interfaceProtectedIndex;
			}
		}
		public int InterfaceInternalIndex
		{
			get
			{
				return interfaceInternalIndex;
			}
		}
		public int InterfacePrivateIndex
		{
			get
			{
				return interfacePrivateIndex;
			}
		}

		public int FieldPublicIndex
		{
			get
			{
				return fieldPublicIndex;
			}
		}
		public int FieldProtectedIndex
		{
			get
			{
				return fieldProtectedIndex;
			}
		}
		public int FieldInternalIndex
		{
			get
			{
				return fieldInternalIndex;
			}
		}
		public int FieldPrivateIndex
		{
			get
			{
				return fieldPrivateIndex;
			}
		}

		public int MethodPublicIndex
		{
			get
			{
				return methodPublicIndex;
			}
		}
		public int MethodProtectedIndex
		{
			get
			{
				return methodProtectedIndex;
			}
		}
		public int MethodInternalIndex
		{
			get
			{
				return methodInternalIndex;
			}
		}
		public int MethodPrivateIndex
		{
			get
			{
				return methodPrivateIndex;
			}
		}

		public int PropertyPublicIndex
		{
			get
			{
				return propertyPublicIndex;
			}
		}
		public int PropertyProtectedIndex
		{
			get
			{
				return propertyProtectedIndex;
			}
		}
		public int PropertyInternalIndex
		{
			get
			{
				return propertyInternalIndex;
			}
		}
		public int PropertyPrivateIndex
		{
			get
			{
				return propertyPrivateIndex;
			}
		}
		public int EnumPublicIndex
		{
			get
			{
				return enumPublicIndex;
			}
		}
		public int EnumProtectedIndex
		{
			get
			{
				return enumProtectedIndex;
			}
		}
		public int EnumInternalIndex
		{
			get
			{
				return enumInternalIndex;
			}
		}
		public int EnumPrivateIndex
		{
			get
			{
				return enumPrivateIndex;
			}
		}
		public int StructPublicIndex
		{
			get
			{
				return structPublicIndex;
			}
		}
		public int StructProtectedIndex
		{
			get
			{
				return structProtectedIndex;
			}
		}
		public int StructInternalIndex
		{
			get
			{
				return structInternalIndex;
			}
		}
		public int StructPrivateIndex
		{
			get
			{
				return structPrivateIndex;
			}
		}
		/// <summary>
		/// The four indexer properties are private, so code outside this class reaches indexer
		/// icons only through the getElementImageIndex overloads.
		/// </summary>
		private int IndexerPublicIndex
		{
			get
			{
				return indexerPublicIndex;
			}
		}
		private int IndexerProtectedIndex
		{
			get
			{
				return indexerProtectedIndex;
			}
		}
		private int IndexerInternalIndex
		{
			get
			{
				return indexerInternalIndex;
			}
		}
		private int IndexerPrivateIndex
		{
			get
			{
				return indexerPrivateIndex;
			}
		}
		public int EventPublicIndex
		{
			get
			{
				return eventPublicIndex;
			}
		}
		public int EventProtectedIndex
		{
			get
			{
				return eventProtectedIndex;
			}
		}
		public int EventInternalIndex
		{
			get
			{
				return eventInternalIndex;
			}
		}
		public int EventPrivateIndex
		{
			get
			{
				return eventPrivateIndex;
			}
		}
		public int DelegatePublicIndex
		{
			get
			{
				return delegatePublicIndex;
			}
		}
		public int DelegateProtectedIndex
		{
			get
			{
				return delegateProtectedIndex;
			}
		}
		public int DelegateInternalIndex
		{
			get
			{
				return delegateInternalIndex;
			}
		}
		public int DelegatePrivateIndex
		{
			get
			{
				return delegatePrivateIndex;
			}
		}
		/// <summary>
		/// The same value both getElementImageIndex overloads return for a namespace.
		/// </summary>
		public int NamespaceIndex
		{
			get
			{
				return namespaceIndex;
			}
		}
		/// <summary>
		/// Fallback position, normally 0 because Empty.ico is loaded before every other icon.
		/// </summary>
		public int EmptyIndex
		{
			get
			{
				return emptyIndex;
			}
		}
	}
}
