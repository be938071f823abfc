/*
 * Represents one row of the member list for a member declaration: an icon key, an accessibility
 * mark string and a display text, with the flag strings as tooltip. Its Id and ParentId hash full
 * scope names the same way NanoContainerBase does, and ToString gives the "M#" line used in the
 * dump.
 */
using com.elrevia.cbuilder.parser;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Elrevia.Together.ClassBrowser.Impl.razorsharp
{
    public class ParserMemberListItem : ListViewItem, NanoMember
    {
        private CPPMemberDecl decl;
        private ListViewItem.ListViewSubItem nameSubItem;

        public ParserMemberListItem(CPPMemberDecl decl)
            : base()
        {
            this.decl = decl;
            ListViewItem.ListViewSubItem racaSubItem = new ListViewItem.ListViewSubItem(this, "*");
            racaSubItem.Text = getAccessibility(decl);
            
            nameSubItem = new ListViewItem.ListViewSubItem();
            nameSubItem.Text = getDisplayText(this.decl);

            // The item already owns its first subitem, the item text shown with the icon, so these
            // become the second and third columns.
            this.SubItems.AddRange(new ListViewItem.ListViewSubItem[] { racaSubItem, nameSubItem });
            this.ImageKey = this.getImageKey();
            this.ToolTipText = this.getTooltipText(this.decl);
        }

        private String getImageKey()
        {
            if (this.decl is CPPFunctionDecl)
            {
                // 0x01000000 picks the constructor key and 0x02000000 the destructor key, checked
                // in that order. Other functions get the method key, and non-functions get the
                // attribute key.
                if (((CPPFunctionDecl)this.decl).hasFlag(0x01000000))
                    return "constructor";
                if (((CPPFunctionDecl)this.decl).hasFlag(0x02000000))
                    return "destructor";
                return "method";
            }
            return "attribute";
        }

        private String getAccessibility(IBaseDecl decl)
        {
            // Holds pairs of mask and mark. Every pair whose mask overlaps the flags appends its
            // mark, so flags with 0x10000000 give " #" because the 0x30000000 mask matches too.
            object[] racaMethod = new object[] { 
                0x30000000,
                " ",
                0x20000000,
                "+",
                0x10000000,
                "#",
                0,
                "-"
            };
            String s = String.Empty;
            for (int i = 0; i < racaMethod.Length; i += 2)
            {
                if (0 != (decl.getFlags() & (int)racaMethod[i]))
                    s += (String)racaMethod[i + 1];
            }
            return s;
        }

        private String getTooltipText(IBaseDecl decl)
        {
            return decl.getFlagStrings();
        }

        private String removeNewlines(String s)
        {
            if (null == s)
                return s;
            return System.Text.RegularExpressions.Regex.Replace(s, "[\n\r]", String.Empty);
        }

        private String getDisplayText(CPPMemberDecl decl)
        {
            String tret = "mystery member";
            // Any 0x0F000000 bit makes the member render as type, space, name and function
            // signature; otherwise it renders as type, space and name.
            if (0 != (decl.getFlags() & 0x0F000000))
            {
                tret = decl.getTypeAsString()
                    + " " + decl.getName() +
                    ((CPPFunctionDecl)decl).getSignature();
            }
            else
            {
                tret = decl.getTypeAsString() + " " + decl.getName();
            }
            return tret;
        }

        public IBaseDecl[] ParserDecl
        {
            get { return new CPPMemberDecl[] { this.decl }; }
        }

        public string Id
        {
            get { return decl.getFullScopeName().GetHashCode().ToString(); }
        }

        public string ParentId
        {
            get { return ((IBaseDecl)this.ParserDecl[0].getScope()).getFullScopeName().GetHashCode().ToString(); }
        }

        public override string ToString()
        {
            // The result is "M#", the full scope name, "#", then the display text.
            return String.Format("M#{0}#{1}", decl.getFullScopeName(), this.getDisplayText(this.decl));
        }
    }
}
