/*
 * Adapts BaseChanges to a member's list of implemented interface members, reached through the
 * VB.NET language helper. The old text is the list's text, new text is written with SetText, and
 * the base offset is the earliest start among the list's specifiers. Every override goes through
 * helper to fetch the list again on each call.
 */
using com.elrevia.refactoring.plugins.util.sci;
using com.elrevia.refactoring.api;
using com.elrevia.refactoring.diagnostic;
using com.elrevia.refactoring.plugins.diagnostic;
using Elrevia.SCI;
using System;
using System.Text;

namespace com.elrevia.refactoring.plugins.changer
{
    /// <summary> This is the changes for VB's implementation list of a method in order to 
    /// support explicit implementation of an interface.
    /// 
    /// </summary>
    public class ImplementsListChanges : BaseChanges
    {
        override protected internal StringBuilder NewText
        {
            set
            {
                // The list is fetched again from the helper on each set rather than held in a
                // field.
                helper.GetInterfaceMemberList(member).SetText(value.ToString());
            }

        }
        override protected internal SciObject Base
        {
            get
            {
                return member;
            }

        }
        private SciMember member;
        private SciVBNetHelper helper;

        /// <summary> The constructor of this change.
        /// </summary>
        /// <param name="member">member this implementation list belongs to
        /// </param>

        public ImplementsListChanges(SciMember member)
        {
            this.member = member;
            // helper is assigned only when the project's language helper is a SciVBNetHelper; for
            // any other helper a severe message is logged and construction goes on to init().
            SciLanguageHelper languageHelper = member.Project.GetLanguageHelper();
            if (languageHelper is SciVBNetHelper)
            {
                this.helper = (SciVBNetHelper)languageHelper;
            }
            else
            {
                Logger.getLogger().severe("ImplementsListChanges: Language helper is not a SciVBNetHelper!");
            }
            init();
        }

        override protected internal String createOldText()
        {

            String retval = helper.GetInterfaceMemberList(member).GetText();
            return retval;
        }

        override protected internal int calculateBaseOffset()
        {
            // -1 marks that no specifier has been seen, so the first start offset always replaces
            // it; offsets 12 and 7 give 7.
            int minStartOffset = -1;
            foreach (SciInterfaceMemberSpecifier im in helper.GetInterfaceMemberList(member).InterfaceMemeberSpecifiers)
            {
                int startOffset = im.Positions.StartOffset;
                if (minStartOffset == -1 || minStartOffset > startOffset)
                {
                    minStartOffset = startOffset;
                }
            }
            // An empty list or a negative start ends here; the member's qualified name is logged
            // and 0 is returned.
            if (minStartOffset < 0)
            {
                Logger.getLogger().severe("InterfaceMemberSpecifier has wrong (negative) start offset: " + member.QualifiedName);
                return 0;
            }
            return minStartOffset;
        }

        override protected internal void dumpBaseElement()
        {
            Diagnostic.trace("Member=" + SciDiagnostic.toString(Base));
        }

    }
}
