/*
 * Builds the source object tree from parse nodes. The file level and namespaces are filled eagerly
 * and recursively, while class bodies, inheritances, generic parameters, parameters and accessors
 * are filled through separate entry points. Each child comes from the file's element factory, and
 * each node list comes from its child performer, processed in node order. Nested class parts found
 * while filling a class are also registered with their owning class or with the project.
 */
namespace Elrevia.SCI.Impl.Common.Source
{
	public class Filler
	{
		/// <param name="f"></param>
		/// <param name="cu">the root node for the file or namespace</param>
		internal void Fill(SourceFile f, INode cu)
		{
			// There are two catch levels. A failure while building one element skips just that
			// element, while a failure in enumeration or in AdjustNode silently ends the fill.
			// Elements added so far stay in the file.
			try
			{
				SourceObject element;
				foreach(INode n in f.Helper.ChildPerformer.FileOrNamespaceElements(cu))
				try
				{
					element = f.Helper.IElementFactory.CreateElement(n, f, null);
					if(element==null)
						continue;
					
					// A namespace is added before its body is filled, so an exception inside the
					// nested fill leaves a partly filled namespace in place.
					f.childs.Add(element);

					if(element is SourceNamespaceDeclaration)
						Fill((SourceNamespaceDeclaration)element, n, f);
				}
				catch
				{
				}
				f.AdjustNode(cu);
			}
			catch
			{
			}
		}

		private void Fill(SourceNamespaceDeclaration ne, INode nn, SourceFile f)
		{
			SourceObject element;
			foreach(INode n in f.Helper.ChildPerformer.FileOrNamespaceElements(nn))
			{
				element = f.Helper.IElementFactory.CreateElement(n, f, ne);
				if(element!=null)
				{
					ne.childs.Add(element);
					if(element is SourceNamespaceDeclaration)
						Fill((SourceNamespaceDeclaration)element, n, f);
				}
			}
		}

		public void FiilClass(DelphiClassB ce, INode cn, SourceFile f)
		{
			SourceObject element;
			foreach(INode n in f.Helper.ChildPerformer.Class(cn))
			{
				element = f.Helper.IElementFactory.CreateElement(n, f, ce);
				ce.childs.Add(element);
			}
		}
		
		/// <summary>
		/// Does nothing unless the lazy child list is already allocated, which LazyChilds does
		/// right before it runs its fill delegate.
		/// </summary>
		internal void FiilClass(SourceClassPart ce, INode cn, SourceFile f, SourceClass owner)
		{
			if (!ce.childs.IsFiled())
				return;

			SourceObject element;
			foreach(INode n in f.Helper.ChildPerformer.Class(cn))
			{
				element = f.Helper.IElementFactory.CreateElement(n, f, ce);
				ce.childs.Add(element);
				SourceClassPart cpart = element as SourceClassPart;
				if (cpart != null)
				{
					// A nested part is merged into the owner's child class that has the same
					// signature, and that class is created the first time the signature is seen.
					// Without an owner, the part is registered with the project directly.
					if (owner != null)
					{
						string name = SourceClassPart.GetSignature(cpart);
						SourceClass cls = (SourceClass)SourceProject.find(owner.ChildVirtualElements, name);
						if (cls == null)
							cls = (SourceClass)owner.CreateChild(cpart, name, false);
						cls.AddClassDeclaration(cpart);
					}
					else
						f.project.AddClassDeclaration(cpart, false);
				}
			}
		}

		public void Fill(SourceClassPart ce, INode cn, SourceFile f)
		{
			FillInheritances(ce, cn, f);
		}

		internal void FillInheritances(SourceClassPart ce, INode cn, SourceFile f)
		{
			SourceInheritance inh;
			foreach(INode n in f.Helper.ChildPerformer.Inheritances(cn))
			{
				inh=f.Helper.IElementFactory.CreateInheritance(f, ce);
				inh.AdjustNode(n);
				ce.inheritances.Add(inh);
			}
		}
		/// <summary>
		/// Populates action DelphiClass, DelphiClassPart, DelphiMethodBase from provided node with type info
		/// </summary>
		public void FillGenericParameters(SourceObject owner, GenericParameters a, INode cn, SourceFile f)
		{
			SourceGenericParameter tpId;
			foreach(INode n in f.Helper.ChildPerformer.GenericParameters(cn))
			{
				tpId = f.Helper.IElementFactory.CreateGenericParam(n, f, owner);
				a.Add(tpId);
			}
		}

		/// <summary>
		/// Populates action DelphiEvent from provided node with type info
		/// </summary>
		private void Fill(SourceEvent ee, INode en, SourceFile f)
		{
			FillAccessors(ee, en, f);
		}

		/// <summary>
		/// Populates action DelphiProperty from provided node with type info
		/// </summary>
		private void Fill(SourceProperty pe, INode pn, SourceFile f)
		{	
			FillAccessors(pe, pn, f);
		}

		/// <summary>
		/// Populates action DelphiIndexer from provided node with type info
		/// </summary>
		internal void Fill(SourceIndexer ie, INode inod, SourceFile f)
		{	
			// Accessors are added before parameters, and each group is added in node order.
			FillAccessors(ie, inod, f);
			SourceParameter prmtr;
			foreach(INode par in f.Helper.ChildPerformer.Parameters(inod))
			{
				prmtr = f.Helper.IElementFactory.CreateParameter(par, f, ie);
				ie.parameters.Add(prmtr);
			}
		}

		/// <summary>
		/// Populates action DelphiDelegate from provided node with type info
		/// </summary>
		public void Fill(SourceDelegate de, INode dn, SourceFile f)
		{			
			FillGenericParameters(de, de.genericParameters, dn, f);
			SourceParameter prmtr;
			foreach (INode par in f.Helper.ChildPerformer.Parameters(dn))
			{
				prmtr = f.Helper.IElementFactory.CreateParameter(par, f, de);
				de.parameters.Add(prmtr);
			}
		}

		internal void FillAccessors(SourceCompoundMember cm, INode node, SourceFile f)
		{
			// Events map their two accessors to the add and remove kinds, while other members map
			// them to get and set. The first accessor, when present, is added before the second.
			bool is_event = cm is SourceEvent;
			INode acc = f.Helper.ChildPerformer.AcessorGet(node);
			SourceObject getAcsr;
			if (acc != null)
			{
				getAcsr = f.Helper.IElementFactory.CreateAccessor(acc, f, cm,
					is_event 
					? SciElementKind.ACCESS_ADD 
					: SciElementKind.ACCESS_GET);
				cm.accessors.Add(getAcsr);
			}
			INode acs = f.Helper.ChildPerformer.AcessorSet(node);
			if (acs != null)
			{
				SourceObject setAcsr = f.Helper.IElementFactory.CreateAccessor(acs, f, cm, 
					is_event 
					? SciElementKind.ACCESS_REM 
					: SciElementKind.ACCESS_SET);
				cm.accessors.Add(setAcsr);
			}
		}
	}
}
