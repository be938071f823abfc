/*
 * Holds one named property of a templet statement: its name, raw value and kind are fixed at
 * construction, while the operation starts null and is attached afterwards through SetOperation.
 * Context is not stored but read through the owning statement on each access.
 */
#region Elrevia Usings


using Elrevia.Together.DesignPatterns.Core.Templet.Compiler;
using Elrevia.Together.DesignPatterns.Core.Templet.Engine;
using Elrevia.Together.DesignPatterns.InternalAPI.Templet;

#endregion

namespace Elrevia.Together.DesignPatterns.Core.Templet
{
    internal class TempletStatementProperty : ITempletStatementProperty
    {
        public string Name => m_sName;

        public string Value => m_sValue;

        public TempletStatementPropertyKind Kind => m_enKind;

        public ITempletOperation Operation => m_objOperation;

        /// <summary>
        /// Reads the owner's context on every call, so a property built with a null owner throws
        /// here.
        /// </summary>
        internal TempletContext Context => m_objOwner.Context;

        internal TempletStatement Owner => m_objOwner;

        public TempletStatementProperty(string sName, string sValue, TempletStatementPropertyKind enKind, TempletStatement objOwner)
        {
            m_sName = sName;
            m_sValue = sValue;
            m_enKind = enKind;
            m_objOwner = objOwner;
        }
        
        /// <summary>
        /// Replaces any earlier operation; until this is called, Operation returns null.
        /// </summary>
        internal void SetOperation(TempletOperation objOperation)
        {
            m_objOperation = objOperation;
        }

        // Attributes
        private string m_sName;

        private string m_sValue;

        private TempletStatementPropertyKind m_enKind;

        private TempletStatement m_objOwner;

        private TempletOperation m_objOperation;
    }
}
