/*
 * Holds the model's clipboard as a set of element ids plus a flag telling whether the content was
 * copied or cut. Copy and Cut first empty the clipboard, then ask the model's launcher to accept
 * each element and record the ids of those it accepts; cut elements are also flagged as cut.
 * Reading the content resolves the ids against the model and drops those whose element is gone or
 * deleted. Paste and PasteShortcut hand the content to the model's copy helper, which copies or
 * moves it depending on the flag. Clear and the multi-element Cut run as commands through the
 * command processor.
 */
using System;
using System.Collections;

using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model;
using Elrevia.Together.OpenAPI3.Model.Extension.ModelClipboard;
using Elrevia.Together.OpenAPI3.Commands;
using Elrevia.Together.InternalAPI;
using Elrevia.Together.InternalAPI.Util;

namespace Elrevia.Together.Model3.Elements.Clipboard
{
    internal class ModelClipboard : IModelClipboard
    {
        /// <summary>
        /// Runs a multi-element cut as one command; Cut reads Result once ExecuteCommand returns.
        /// </summary>
        private class CutCommand : ICommand
        {
            public CutCommand( Element[] elements, Elrevia.Together.Model3.Elements.Clipboard.ModelClipboard clipboard )
            {
                myElements = elements;
                myClipBoard = clipboard;
            }
      
            #region ICommand Members

            public void Execute()
            {
                bool allCut =false;
                // Clears through innerClear rather than Clear, so no second command is submitted
                // from inside this one.
                myClipBoard.innerClear();
                // A null or empty array still empties the clipboard and yields false.
                if ( myElements!=null && myElements.Length>0 ) 
                {
                    allCut = true;
                    // Stops at the first element the launcher refuses, and elements cut before it
                    // stay on the clipboard. With three elements where the second fails, the loop
                    // ends after index 1, Result is false and only the first id is kept.
                    for ( int i=0; i<myElements.Length && allCut!=false; ++i )
                        allCut = myClipBoard.innerCut( myElements[i] );
                }
                myResult = allCut;

            }
            public bool Result
            {
                get 
                {
                    return myResult;
                }
            }
            private bool myResult;
            private Element[] myElements;
            private Elrevia.Together.Model3.Elements.Clipboard.ModelClipboard myClipBoard;

            #endregion
        }

        private class ClearCommand : ICommand
        {
            public ClearCommand( Elrevia.Together.Model3.Elements.Clipboard.ModelClipboard clipboard )
            {
                myClipBoard = clipboard;
            }
      
            #region ICommand Members

            public void Execute()
            {
                myClipBoard.innerClear();
            }

            private Elrevia.Together.Model3.Elements.Clipboard.ModelClipboard myClipBoard;

            #endregion
        }

        public ModelClipboard( IModelEx model )
        {
            myModel = model;
        }

        #region IModelClipboard Members

        public bool IsEmpty
        {
            get 
            {
                // Goes through GetContent, so ids whose element was deleted are pruned and do not
                // count as content.
                return (GetContent().Length == 0);
            }
        }

        public bool IsCopied
        {
            get 
            {
                return myCopying;
            }
        }

        public void Clear()
        {
            CommandProcessorAccess.CommandProcessor.ExecuteCommand( new ClearCommand( this ) );
        }

        public Element[] GetContent()
        {
            ArrayList list = new ArrayList();
            Element element;
            // Enumerates the clone so that ids can be removed from myItems inside the loop. An id
            // is dropped when the model no longer finds its element or the element is deleted, so
            // callers see only live elements.
            foreach (int id in myItems.Clone() ) 
            {
                element = myModel.findElement( id );
                if ( element==null || element.isDeleted() ) {
                    myItems.Remove( id );
                }
                else {
                    list.Add( element );
                }
            }
            return (Element[])(list.ToArray( typeof(Element) ) );
        }

        public bool CanCopy( Element element )
        {
            bool can = false;
            can = myModel.Launcher.CanCopyToClipboard( element ); 
            return can;
        }

        public bool CanCopy( Element[] elements )
        {
            bool can = false;
            if ( elements!=null && elements.Length>0 ) 
            {
                can = true;
                // True only when every element passes; a null or empty array gives false.
                for ( int i=0; i<elements.Length && can!=false; ++i )
                    can = CanCopy( elements[i] );
            }
            return can;
        }

        public bool Copy( Element element )
        {
            bool can = false;
            // Clear resets myCopying to false, so the flag is set again afterwards. A null element
            // leaves the clipboard empty and returns false.
            Clear();
            if ( element!=null )
            {
                myCopying = true;
                can = innerCopy( element );
            }
            return can;
        }

        public bool Copy( Element[] elements )
        {
            bool can = false;
            Clear();
            if ( elements!=null && elements.Length>0 ) 
            {
                myCopying = true;
                can = true;
                // As with cutting, copying stops at the first refused element, keeps the elements
                // copied before it and returns false.
                for ( int i=0; i<elements.Length && can!=false; ++i )
                    can = innerCopy( elements[i] );
            }
            return can;
        }

        public bool CanCut( Element element )
        {
            bool can = false;
            can = myModel.Launcher.CanCutToClipboard( element ); 
            return can;
            
        }

        public bool CanCut( Element[] elements )
        {
            bool can = false;
            if ( elements!=null && elements.Length>0 ) 
            {
                can = true;
                for ( int i=0; i<elements.Length && can!=false; ++i )
                    can = CanCut( elements[i] );
            }
            return can;
        }

        public bool Cut( Element element )
        {
            bool cut = false;
            // No flag is set here: Clear left myCopying false, which puts the clipboard in cut
            // mode.
            Clear();
            if ( element!=null ) 
            {
                cut = innerCut( element );
            }
            return cut;
        }

        public bool Cut( Element[] elements )
        {
            // Unlike the single-element overload, this path runs through the command processor.
            CutCommand command = new CutCommand( elements, this );
            CommandProcessorAccess.CommandProcessor.ExecuteCommand( command );
            return command.Result;
        }

        public bool CanPaste( Entity container, Entity template )
        {
            bool can = false;
            // Checks the raw id count, which may still include stale ids; GetContent prunes them
            // before the helper sees the list.
            if ( container!=null && myItems.Count>0 ) 
            {
                ICopyHelper helper = myModel.getCopyHelper();
                // In copy mode this asks whether the content can be copied into the container; in
                // cut mode, whether it can be moved there.
                can = (IsCopied) 
                    ? helper.CanCopyTo( GetContent(), container, template ) 
                    : helper.CanMoveTo( GetContent(), container, template );
            }
            return can;
        }

        public Element[] Paste( Entity container, Entity template )
        {
            Element[] pasted = null;
            if ( container!=null && myItems.Count>0 ) 
            {
                ICopyHelper helper = myModel.getCopyHelper();
                pasted = (IsCopied) 
                    ? helper.CopyTo( GetContent(), container, template ) 
                    : helper.MoveTo( GetContent(), container, template );
                // After a move the clipboard is emptied and null is returned, so only copy mode
                // hands back the pasted elements. Copied content stays on the clipboard for
                // further pastes.
                if ( !IsCopied )
                {
                    Clear();
                    pasted = null;
                }

            }
            return pasted;
        }

        public bool CanPasteShortcut( Entity container, Entity template )
        {
            bool can = false;
            // A container that is itself marked as cut cannot receive a shortcut.
            if ( container!=null && myItems.Count>0 && !container.IsCut() )
            {
                CopyHelper helper = myModel.getCopyHelper() as CopyHelper;
                can = helper.CanPasteShortcut( GetContent(), container, myCopying, template );
            }
            return can;
        }

        public bool PasteShortcut( Entity container, Entity template )
        {
            bool pasted = false;
            if ( container!=null && myItems.Count > 0 && !container.IsCut() ) 
            {
                CopyHelper helper = myModel.getCopyHelper() as CopyHelper;
                pasted = helper.PasteShortcut( GetContent(), container, myCopying, template );
            }
            // In cut mode, a successful shortcut paste removes the originals: each is unflagged
            // and then deleted, and the clipboard is emptied directly rather than through Clear.
            if ( pasted && !IsCopied ) 
            {
                // remove cut
                ElementImpl el;
                foreach ( Element element in GetContent() ) 
                {
                    el = (ElementImpl)element;
                    if ( el.IsCut() )
                        el.SetIsCut( false );
                    el.delete();
                }
                myItems.Clear();
                myCopying = false;
            }
            


            return pasted;
        }

        #endregion

        private void innerClear()
        {
            // uncut cut elements first
            ElementImpl impl;
            // Cut flags are removed while the ids can still be resolved, because once myItems is
            // cleared those elements can no longer be reached from here.
            foreach (Element element in GetContent() ) 
            {
                impl = (ElementImpl)element;
                if ( impl.IsCut() )
                    impl.SetIsCut( false ); 
            }
            myItems.Clear();
            myCopying = false;
        }

        private bool innerCut( Element element )
        {
            bool can = false;
            can = myModel.Launcher.CutToClipboard( element ); 
            if ( can ) 
            {
                // Stores the element's id rather than the element, so GetContent resolves it again
                // later.
                myItems.Add( element.getUniqueName().getID() );
                // For a reference, the cut flag goes on the entity it points to.
                ElementImpl impl = GetEntity( element ) as ElementImpl;
                if ( impl!=null )
                    impl.SetIsCut( true );
                    
            }
            return can;
         }

        private bool innerCopy( Element element )
        {
            bool can = false;
            can = myModel.Launcher.CopyToClipboard( element ); 
            if ( can ) 
            {
                myItems.Add( element.getUniqueName().getID() );
            }
            return can;
        }

        protected Entity GetEntity( Element element )
        {
            // Returns null when the element is neither a Reference nor an Entity.
            Entity entity = (element is Reference) 
            ? ((Reference)element).getEntity()
            : (element as Entity);
            return entity;
        }

        #region members

        private IModelEx myModel;
        /// <summary>
        /// True after a copy and false after a cut or a clear; Paste uses it to choose between
        /// copying and moving.
        /// </summary>
        private bool myCopying;
        private Hashset myItems = new Hashset();

        #endregion
    }
}
