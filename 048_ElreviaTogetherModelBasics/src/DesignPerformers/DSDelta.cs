/*
 * Collects the identifiers of design elements added, changed and deleted during one save cycle and
 * exposes them through the ExternalDelta enumerations. Callers register elements either as
 * IDSElement objects or as ready-made strings, and every registration goes through PutAdded,
 * PutChanged or PutDeleted. Those methods refuse all input while the delta is frozen. freeze
 * closes a cycle and reset reopens it without emptying the collections, while clear empties them
 * without touching the frozen flag, so starting a new cycle needs both reset and clear.
 */
using System;
using System.Collections.Generic;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Extension.Update;
using Elrevia.Together.DesignModel.DSModel;
using UinHelper = Elrevia.Together.DesignModel.DSModel.DSUtils.UinHelper;
using Elrevia.Together.OpenAPI3.Model.Utils.Enums;
using Elrevia.Together.InternalAPI.Diagnostics;
using Elrevia.Together.InternalAPI.Util;

namespace Elrevia.Together.ModelBasics.DesignPerformers
{
    internal class DSDelta : ExternalDelta
    {
        internal void freeze()
        {
            myIsFrozen = true;
        }

        internal bool isFrozen()
        {
            return myIsFrozen;
        }

        internal bool isEmpty()
        {
            // True only when all three collections are empty; the frozen flag plays no part.
            return myAdded.Count == 0 && myChanged.Count == 0 && myDeleted.Count == 0;
        }

        internal void reset()
        {
            myIsFrozen = false;
        }

        internal void clear()
        {
            myAdded.Clear();
            myChanged.Clear();
            myDeleted.Clear();
        }

        #region ExternalDelta implementation

        public StringEnumeration addedElements()
        {
            return EnumerationConverter.CreateStringEnumeration( myAdded );
        }

        public StringEnumeration changedElements()
        {
            return EnumerationConverter.CreateStringEnumeration( myChanged );
        }

        public StringEnumeration deletedElements()
        {
            return EnumerationConverter.CreateStringEnumeration( myDeleted );
        }

        #endregion

        /// <summary>
        /// Non-reference elements are recorded by the uin that UinHelper derives from them, and
        /// reference elements by their raw Uid. registerChanged and registerDeleted follow the same
        /// rule.
        /// </summary>
        public void registerAdded( IDSElement added )
        {
            if ( ! added.IsReference )
                PutAdded( UinHelper.getUin( added ) );
            else
                PutAdded( added.Uid );
        }

        /// <summary>
        /// The string is stored exactly as given, with no uid-to-uin conversion.
        /// </summary>
        public void registerAdded( string uin )
        {
            PutAdded( uin );
        }

        public void registerChanged( IDSElement changed )
        {
            if ( ! changed.IsReference )
                PutChanged( UinHelper.getUin( changed ) );
            else
                PutChanged( changed.Uid );
        }

        public void registerChanged( string uin )
        {
            PutChanged( uin );
        }

        public void registerDeleted( IDSElement deleted )
        {
            if ( ! deleted.IsReference )
                PutDeleted( UinHelper.getUin( deleted ) );
            else
                PutDeleted( deleted.Uid );
        }

        public void registerDeleted( string uin )
        {
            PutDeleted( uin );
        }

        /// <summary>
        /// Single gate for all three Put methods: a frozen delta logs a trace and drops the
        /// registration quietly instead of throwing.
        /// </summary>
        private bool canSaveChanges()
        {
            if ( isFrozen() )
            {
                GlobalLog.Instance.Trace( 5, "Info", "ModelBasics", this, "DSDeltaProvider.canSaveChanges() can not",
                    "DSDelta is frozen, can not save changes" );
                return false;
            }

            return true;
        }

        /// <summary>
        /// An added element leaves the changed collection, so added and changed in either order
        /// ends up only as added. PutDeleted does the same for changed. Neither removes from the
        /// other's collection, so an element added and then deleted is listed in both.
        /// </summary>
        private void PutAdded( string uin )
        {
            if ( ! canSaveChanges() )
                return;
            myChanged.Remove( uin );
            myAdded.Add( uin );
        }

        private void PutDeleted( string uin )
        {
            if ( ! canSaveChanges() )
                return;
            myChanged.Remove( uin );
            myDeleted.Add( uin );
        }

        /// <summary>
        /// A change is kept only for elements not already recorded as added or deleted. Example:
        /// registerDeleted("x") followed by registerChanged("x") leaves x only in deleted.
        /// </summary>
        private void PutChanged( string uin )
        {
            if ( ! canSaveChanges() )
                return;
            if ( !myAdded.Contains( uin ) && ! myDeleted.Contains( uin ) )
                myChanged.Add( uin );
        }

        private Hashset myAdded = new Hashset();
        private Hashset myChanged = new Hashset();
        private Hashset myDeleted = new Hashset();
        private bool myIsFrozen = false;
    }
}
