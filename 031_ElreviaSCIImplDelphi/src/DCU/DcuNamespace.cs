/*
 * Models a Delphi namespace as a node that holds child namespaces and, when the project has a unit
 * with the same qualified name, that unit's declared contents. The qualified name is fixed once in
 * the constructor from the owner chain. Lookups for classes, objects and names go through the
 * project's unit file for that name and its namespace declaration. Without such a unit, only child
 * namespaces are seen.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Elrevia.SCI;
using Elrevia.SCI.Impl;
using Elrevia.SCI.Impl.Common;
using Elrevia.Studio.Delphi.STAPI;
namespace Elrevia.SCI.Impl.Delphi.DCU
{
	internal class DcuNamespace : DcuElement, SciNamespace, SciLightContainer, IStampable
	{
		/// <summary>
		/// Computed once at construction, so later changes to the owner or name do not update it.
		/// </summary>
		internal String qualified;
		internal DcuProject project;
		/// <summary>
		/// Child namespaces added through AddChild, which are also returned as Namespaces.
		/// </summary>
		private ArrayList childs = new ArrayList();

		internal DcuNamespace (DcuProject project, DcuObject owner, String name):
			base (null, owner, null, name)
		{
			kind = SciElementKind.Namespace;
			this.project = project;
			qualified = GenerateQualifiedName();
		}
		SciProject SciObject.Project
		{
			get{return project;}
		}

		internal void AddChild (SciElement child)
		{
			childs.Add (child);
		}
		internal void RemoveChild (SciElement child)
		{
			childs.Remove (child);
		}
	
		internal ICollection Childs {
			get {
				return this.childs;
			}
		}

		private DcuUnitClass unitClass;
		/// <summary>
		/// Cached lazily as the first class of kind UnitClass. While none is found it stays null,
		/// and the scan repeats on each access.
		/// </summary>
		internal DcuUnitClass UnitClass {
			get
			{
				if (unitClass == null)
					foreach(SciClass cls in Classes)
						if ( cls.Kind == SciElementKind.UnitClass ) 
						{
						unitClass = (DcuUnitClass) cls ;
						break;
						}
				return unitClass;
			}
		}

		protected internal override string GetQualifiedName ()
		{
			return qualified;
		}

		/// <summary>
		/// Prefixes the owner's name only when the owner is a DcuNamespace with a non-empty name.
		/// "Classes" under "System" gives "System.Classes", but under a nameless root it stays
		/// "Classes".
		/// </summary>
		private string GenerateQualifiedName ()
		{
			if (owner == null || ! (owner is DcuNamespace) || ((DcuNamespace)owner).name.Length == 0)
				return GetName ();
			return ((SciElement)owner).QualifiedName + "." + GetName ();
		}

		#region SciNamespace Members

		public SciNamespace ParentNamespace ()
		{
			return owner as DcuNamespace;
		}

		public IEnumerable Classes	{
			get {
				if (project.ContainsUnit(qualified)){
				DcuFile dfile = (DcuFile)project.GetUnitFile(qualified);
				return ((SciNamespaceDeclaration)dfile.declaration).Classes;
				} else {
				return StubEmptyEnumerable.Instance;
				}
			}
		}

		#endregion
		#region SciNamespace Members

		public IEnumerable Namespaces {
			get {
				return this.childs;
			}
		}

		#endregion

		#region SciLightContainer Members

		bool SciContainer.CanPaste (SciObject obj, SciObject anchor, bool before)
		{
			return false;
		}

		SciObject SciContainer.Paste (SciObject obj, SciObject anchor, bool before)
		{
			return null;
		}

		/// <summary>
		/// Builds a new list on each call, with child namespaces first and then the objects of the
		/// matching unit's declaration.
		/// </summary>
		IEnumerable SciContainer.Objects {
			get {
				ArrayList l = new ArrayList ();
				foreach (SciNamespace ns in this.Namespaces)
					l.Add (ns);

				if (project.ContainsUnit(qualified)){
				DcuFile dfile = (DcuFile)project.GetUnitFile(qualified);
				foreach (SciObject o in ((SciContainer)dfile.declaration).Objects) 
				{
					
					l.Add (o);
				}
				}
				return l;
			}
		}

		#endregion

		#region SciNamespace interface implementation

		public SciElement Find (String signature)
		{
			//find Unit Class
			if ("@unitclass" == signature.ToLower ())
				return UnitClass;

			//find nested packages
            foreach (SciNamespace ns in this.Namespaces)
                if (ns.Name.Equals(signature, StringComparison.InvariantCultureIgnoreCase))
                    return ns;
 

			//find typedefs
			SciElement res = null;
			if (project.ContainsUnit (qualified))
            {
                DcuFile dfile = (DcuFile)project.GetUnitFile(qualified);
                res = dfile.declaration.Find(signature);
            }
			if (res == null && UnitClass != null)
				 res = UnitClass.Find (signature);
			return res;
		}

		#endregion

		#region SciLightContainer Members


		public void Stamp()
		{
		}
		#endregion

 


		#region IStampable Members

		public void MarkDeleted ()
		{
		}

		#endregion

		#region higher-level namespace interface
		
		public IEnumerable NamespaceDeclarations { get { throw new Exception("The method or operation is not implemented."); } }
		#endregion
}}
