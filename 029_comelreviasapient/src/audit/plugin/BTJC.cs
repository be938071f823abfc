/*
 * Reports every tag in a declaration's documentation comment that is not in the allowed set read
 * from the "tag-list" parameter. setParameters must run before any visitDeclaration call, because
 * checkComment calls Contains on validTags, which stays null until then.
 */
namespace com.elrevia.sapient.audit.plugin {
    using Elrevia.Together.InternalAPI.Util;
    using com.elrevia.sapient.apt;
    using com.elrevia.sapient.core;
    using com.elrevia.sapient.core.plugin.audit;

    public class BTJC : com.elrevia.sapient.audit.impl.AuditRuleImpl {
        private Hashset validTags;

        public BTJC() :
                base(DECLARATION_GRP) // declarations
        {
        }

        public override void setParameters(IParameterRegistry registry) {
            this.validTags = new Hashset();
            IListParameter param = (IListParameter)registry.getParameter("tag-list", 5); // list parameter
            if (param!=null) {
                IParameter[] elements = param.getParameters(false);
                for(int i = 0;i<elements.Length;i++) {
                    // Only entries starting with "@" are kept, so a list without such entries, or
                    // a missing parameter, leaves the set empty and every tag gets reported.
                    if (elements[i].Id.StartsWith("@"))
                        this.validTags.Add(elements[i].Id);
                }
            }
        }

        public override void visitDeclaration(AptDeclaration decl) {
            AptComment comment = decl.getComment(true);
            this.checkComment(comment);
        }

        private void checkComment(AptComment comment) {
            // Declarations without a comment produce no messages.
            if (comment==null)
                return;
            AptCommentTag[] tags = comment.Tags;
            for(int i = 0;i<tags.Length;i++) {
                if (!this.validTags.Contains(tags[i].Tag))
                    this.message(comment, "AuditBTJC.1", new object[] { tags[i].Tag});
            }
        }
    }

} // namespace com.elrevia.sapient.audit.plugin
