/*
 * Runs a chooser dialog for editing the shortcuts shown on a diagram. The list starts filled with
 * the diagram's current references, minus automatic children of default diagrams and association
 * class link aspects. Entities removed during the session are remembered so they can be added back
 * without asking the copy helper again. After the dialog closes, AddedShortcuts and
 * RemovedShortcuts turn the base chooser's added and removed items into model enumerations, each
 * built once on first read.
 */
using System;
using System.Collections;
using System.Text;
using System.Windows.Forms;
using Elrevia.Together.InternalAPI.UI.Choosers;
using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.OpenAPI3.Config;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Extension.ModelClipboard;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.Model.Utils.Enums;
using Elrevia.Together.OpenAPI3.Resources;

namespace Elrevia.Together.DiagramExtensions {
	public class ShortcutsDlg : AdvancedElementChooser
	{
		private const string HELP_KEYWORD = "Help.Topic.ShortcutDialog";

		ReferenceCollection myDiagram;
		ArrayList myAdded;
		ArrayList myRemoved;
		/// <summary>
		/// Entities taken off the list during this dialog session. Checking this set lets a removed
		/// shortcut be re-added even if pasting it as a shortcut would otherwise be refused.
		/// </summary>
		Hashset myBeingRemoved = new Hashset();

		public ShortcutsDlg( ReferenceCollection diagram )
		{
			myDiagram = diagram;

			base.HelpKeyword = 15039;

			// A package diagram directly under the project is titled with the default displayable
			// name. Any other diagram uses its own name.
			Entity entityParent = myDiagram.getParent();
			string name;
			if (entityParent != null &&
				"Project".Equals(entityParent.getUniqueName().getMetaclass()) &&
				"Package Diagram".Equals(myDiagram.getUniqueName().getMetaclass())) {
				name = DiagramName.DEFAULT_DISPLAYABLE;
			} else {
				name = myDiagram.getUniqueName().getName();
			}

			Text = ResourcesAccess.ResManager.CallerResourceProvider().GetString( "ShortcutDlg.Title" );
			Text += name ;

			FillShortcutList();

			ModelTree.Rebuild();
			SetButtonStates();

			// Set after SetButtonStates, so OK starts disabled whatever that call decided.
			myButtonOK.Enabled = false;
		}

		private void FillShortcutList()
		{
			if( myDiagram == null )
			{
				return ;
			}

			string diagramMetaFamily = myDiagram.getMetaInfo().TheMetaFamily;

			ReferenceEnumeration enumeration = myDiagram.references();
			while( enumeration.hasMoreElements() )
			{
				Reference reference = enumeration.next();

				// In a default diagram, a reference that the diagram could hold as a child node is
				// treated as automatic and left out, unless it carries the "$imported" property.
				if(    (diagramMetaFamily == "mf:defaultDiagram")
					&& (!reference.hasProperty( "$imported" ))
					&& isAutoReference(myDiagram,reference.getMetaInfo().TheRegistrationClass)
				  ){
					continue;
				}

				if (reference.getMetaInfo().TheMetaclass == "AssociationClassLinkAspect") {
					continue;
				}
				AddToListBox( reference, true );
			}
		}

		private bool isAutoReference(ReferenceCollection rc,string regClass) {
			return rc.getMetaInfo().canHaveChildNode(regClass);
		}

		protected override bool CanAddToSelected( Element element )
		{
			bool shortcut = false ;
			
			// Starts from the base chooser's rule, so this method can only narrow what may be
			// added.
			if ( base.CanAddToSelected( element ) )
			{
				Entity modelEntity = ModelSearchHelper.GetEntity( element );
				if (myBeingRemoved.Contains(modelEntity)) {
					shortcut = true;
				} else {
					ICopyHelper helper = ModelAccess.getInstance().getCopyHelper();
					try {
						// A VetoException leaves shortcut false, so a vetoed paste simply makes
						// the element unselectable.
						shortcut = helper.CanPasteShortcut( new Element[] { modelEntity }, myDiagram, null );
					} catch( VetoException ) {
						;
					}
				}
				
			}

			return shortcut ;
		}

		protected override void RemoveFromListBox(IAdvancedListBoxItem item)
		{
			base.RemoveFromListBox (item);
			// Recorded after the base removal, so CanAddToSelected admits the entity again.
			myBeingRemoved.Add(((ShortcutListItem)item).ModelEntity);
		}

		protected override IAdvancedListBoxItem CreateListBoxItem(Element element)
		{
			return new ShortcutListItem( element );
		}

		public EntityEnumeration AddedShortcuts
		{
			get
			{
				// Built once and cached, so items added after the first read are not reflected.
				if ( myAdded == null )
				{
					myAdded = new ArrayList();

					IEnumerator enumeration = AddedItems.GetEnumerator();
					while ( enumeration.MoveNext() )
					{
						AdvancedElementChooser.ElementListItem item = 
							enumeration.Current as AdvancedElementChooser.ElementListItem;
						if ( ( item != null ) &&
							 ( item.ModelElement != null ) )
						{
							// Stores the owning model entity, not the list element itself.
							Entity modelEntity = ModelSearchHelper.GetEntity( item.ModelElement );
							myAdded.Add( modelEntity );
						}
					}
				}

				return EnumerationConverter.CreateEntityEnumeration( myAdded );
			}
		}

		public ReferenceEnumeration RemovedShortcuts
		{
			get
			{
				if ( myRemoved == null )
				{
					myRemoved = new ArrayList();

					IEnumerator enumeration = RemovedItems.GetEnumerator();
					while ( enumeration.MoveNext() )
					{
						AdvancedElementChooser.ElementListItem item = 
							enumeration.Current as AdvancedElementChooser.ElementListItem;
						if ( ( item != null ) &&
							( item.ModelElement != null ) )
						{
							// Unlike AddedShortcuts, the raw model element is kept, matching the
							// reference enumeration returned.
							myRemoved.Add( item.ModelElement );
						}
					}
				}

				return EnumerationConverter.CreateReferenceEnumeration( myRemoved );
			}
		}

		protected class ShortcutListItem : AdvancedElementChooser.ElementListItem
		{
			public ShortcutListItem ( Element element ) : base ( element)
			{
			}

			public Entity ModelEntity
			{
				get
				{
					return ModelSearchHelper.GetEntity( ModelElement ) ;
				}
			}

			/// <summary>
			/// Two items are equal when both resolve to entities with the same unique-name ID. An
			/// item without an entity equals nothing, itself included.
			/// </summary>
			public override bool Equals(object obj)
			{
				return ((obj is ShortcutListItem)   &&
					(ModelEntity != null)           &&
					(((ShortcutListItem)obj).ModelEntity != null )  &&
					(((ShortcutListItem)obj).ModelEntity.getUniqueName().getID() ==
					ModelEntity.getUniqueName().getID())  );
			}

			/// <summary>
			/// Uses the same ID as Equals, so equal items hash alike, and 0 stands for an item
			/// without an entity.
			/// </summary>
			public override int GetHashCode()
			{
				if (ModelEntity == null) {
					return 0;
				}
				return ModelEntity.getUniqueName().getID();
			}

			public override string Text
			{
				get
				{
					StringBuilder path = new StringBuilder() ;
					path.Append( ModelEntity.getPropertyValue( "$name" ) );

					Entity parent = ModelEntity.getParent() ;
					// Prefixes ancestor names up to, but not including, the "Model" root. For
					// example, Foo inside package b inside package a reads "a.b.Foo".
					while ( parent != null &&
						! "Model".Equals( parent.getUniqueName().getMetaclass() ))
					{
						path.Insert( 0, parent.getPropertyValue( "$name" ) + "." ) ;
						parent = parent.getParent() ;
					}

					return path.ToString();
				}
			}
		}
	}
}
