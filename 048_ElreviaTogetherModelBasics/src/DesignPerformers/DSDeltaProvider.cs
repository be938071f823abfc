/*
 * Feeds design model change notifications into one reusable DSDelta. attach subscribes
 * DSChangeHandler to DesignModelAccess.Model.Changed and marks the provider initialized, and
 * startSavingChanges creates or reopens the delta. The handler copies created, changed and deleted
 * uids into the delta and then freezes it, and finishSavingChanges fires the model's change event
 * and freezes the delta. release unsubscribes and empties the delta. The delta's frozen flag
 * decides whether registrations are accepted, so startSavingChanges must run before any change can
 * be recorded.
 */
using Elrevia.Together.OpenAPI3.Model.Extension.Update;
using Elrevia.Together.DesignModel.DSModel;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Utils.Enums;
using Elrevia.Together.InternalAPI.Diagnostics;

namespace Elrevia.Together.ModelBasics.DesignPerformers
{
    public class DSDeltaProvider : DeltaProvider
    {
        public DSDeltaProvider()
        {
            myInitializedFlag = false;
        }

        public int Priority
        {
            get { return 2; }
        }

        /// <summary>
        /// Runs on every design model change event, but does nothing until attach() and the first
        /// startSavingChanges() have run. The finally block freezes the delta even when
        /// registration throws, so later registrations are refused until startSavingChanges resets
        /// it.
        /// </summary>
        private void DSChangeHandler(IDSDelta delta)
        {
            if ( ! isInitialized() || getDelta() == null )
                return;

            try
            {
                // fill in delta
                foreach ( string newUid in delta.getCreatedElements() )
                {
                    // Ids from the IDSDelta go through the string overloads as given, so no uin
                    // conversion happens here.
                    getDelta().registerAdded( newUid );
                }
                
                foreach ( string modUid in delta.getChangedElements() )
                {
                    getDelta().registerChanged( modUid );
                }

                foreach ( string remUid in delta.getDeletedElements() )
                {
                    getDelta().registerDeleted( remUid );
                }
            }
            finally
            {
                getDelta().freeze();
            }
        }

        /// <summary>
        /// Creates the delta on first call and reuses the same instance afterwards. Reset and clear
        /// run under a lock on the provider. A delta that is still unfrozen at this point means the
        /// previous cycle never reached a freeze, which is only logged.
        /// </summary>
        public ExternalDelta startSavingChanges()
        {
            if ( myDelta == null )
            {
                myDelta = new DSDelta();
            }

            // do reset
            lock ( this )
            {
                if ( ! myDelta.isFrozen() )
                    GlobalLog.Instance.Trace( 5, "Logic error", "ModelBasics", this, "CAUTION", "Resetting unfrozen delta: myDelta is not frozen while in startSavingChanges()" );
                myDelta.reset();
                myDelta.clear();
            }

            return myDelta;
        }

        /// <summary>
        /// Deltas of other types, and calls before attach, are ignored. FireChangeEvent runs before
        /// freeze so that any registrations it leads to are still accepted; freezing first would
        /// make the Put methods drop them.
        /// </summary>
        public void finishSavingChanges( ExternalDelta delta )
        {
            if ( ! isInitialized() ) return;
            if ( ! ( delta is DSDelta ) )
                // we do not do anything with foreign deltas
                return;

            DesignModelAccess.Model.FireChangeEvent();

            ( ( DSDelta ) delta ).freeze();
        }

        /// <summary>
        /// Keeps the delegate in myDSChangeHandler so that release can unsubscribe the same
        /// instance.
        /// </summary>
        public void attach()
        {
            myDSChangeHandler = new DSChangeHandler( DSChangeHandler );
            DesignModelAccess.Model.Changed += myDSChangeHandler;
            myInitializedFlag = true;      
        }

        /// <summary>
        /// Unsubscribes before firing the change event, so this provider's handler does not receive
        /// it. The delta, if one was created, is left unfrozen and empty.
        /// </summary>
        public void release()
        {
            if ( isInitialized() )
            {
                DesignModelAccess.Model.Changed -= myDSChangeHandler;
                DesignModelAccess.Model.FireChangeEvent();
                myInitializedFlag = false;
            }
            if ( myDelta != null ) 
            {
                myDelta.reset();
                myDelta.clear();
            }
        }

        /// <summary>
        /// Requires startSavingChanges to have created the delta first.
        /// </summary>
        public void clear()
        {
            myDelta.clear();
        }

        internal DSDelta getDelta()
        {
            return myDelta;
        }

        internal bool isInitialized()
        {
            return myInitializedFlag;
        }

        private bool myInitializedFlag;
        private DSDelta myDelta;
        private event DSChangeHandler myDSChangeHandler;
    }
}
