/*
 * Models an owning element's parameter list. It can read the list's source text, replace it, and
 * paste single parameters into it. Subclasses supply the parameter collection, the file, the
 * owner, and whether a new signature must be checked against sibling members. Setting text is
 * gated by CanSetText: the text is parsed and validated before SetText swaps the source span.
 * SetText then queues the owner for adjustment and marks the old parameter objects deleted.
 * Pasting first writes the parameter text into the syntax tree, then inserts a clone of the
 * parameter object at the same anchor in the model collection.
 */
using System;
using System.Collections;
using System.Text;
using System.Collections.Generic;
using Elrevia.SCI;

namespace Elrevia.SCI.Impl.Common.Source
{
    public abstract class SourceAbstractParameterList : SciParameterList, SciContainer
    {
        protected abstract Parameters Parameters { get; }
        protected abstract SourceFile File { get; }
        protected abstract SourceElement Owner { get; }
        protected abstract bool SignatureComparisionNeeded();
        protected abstract string CompliteSig(string parametersSignature);

        /// <summary>
        /// Joins the parameters in declaration order, comma separated, using each type's canonical
        /// text. An out or ref modifier becomes an "out@" or "ref@" prefix. Parameter names are
        /// left out. For example, parameters of types T1 and out T2 give "T1,out@T2".
        /// </summary>
        public virtual string GetParametersSignature()
        {
            StringBuilder res = new StringBuilder();
            foreach (SourceParameter par in this.Parameters)
            {
                // The comma goes only before the second and later entries, so an empty list yields
                // an empty string.
                if (res.Length != 0) res.Append(',');
                if (SourceElement.HaveProperty(par.modifiers, SciProperty.Out)) res.Append("out@");
                if (SourceElement.HaveProperty(par.modifiers, SciProperty.Ref)) res.Append("ref@");
                res.Append(((SciType)par.Type).GetCanonicalText());
            }
            return res.ToString();
        }

        /// <summary>
        /// Asks the helper for the parameter-list span of the owner's current node and cuts it from
        /// the file text. Substring length is EndOffset minus StartOffset, so EndOffset is treated
        /// as one past the last character.
        /// </summary>
        private string GetText()
        {
            using (IFileUpdater up = Owner.file.GetUpdater())
            {
                INode node = up.Get(Owner);
                SciTextPositions pos = Owner.file.Helper.Characteristics.GetParameterListPositions(node);
                return Owner.file.Text.Substring(pos.StartOffset, pos.EndOffset - pos.StartOffset);
            }
        }

        /// <summary>
        /// After the span is replaced, the existing parameter objects describe text that is gone,
        /// so each one is marked deleted. Queuing the owner on the adjust list and calling
        /// FixChanged both happen inside the same updater scope.
        /// </summary>
        protected virtual void SetText(string newText)
        {
            using (IFileUpdater up = Owner.file.GetUpdater())
            {
                INode node = up.Get(Owner);
                SciTextPositions pos = Owner.file.Helper.Characteristics.GetParameterListPositions(node);
                up.Replace(pos.StartOffset, pos.EndOffset, newText);
                up.AddToAdjustList(Owner);
                Owner.FixChanged();
                foreach (SourceParameter par in Parameters) par.MarkDeleted();
            }
        }

        public int Count
        {
            get
            {
                return AlgUtil.Count(this.Parameters);
            }
        }

        /// <summary>
        /// Rejects the text when parsing returns null, when any parameter lacks a type node, or
        /// when a node fails validation. It also rejects duplicate names: "A x, B x" fails on the
        /// second x. The Hashtable is used only as a set of names already seen.
        /// </summary>
        private bool CanSetText(string newText)
        {
            Helper charHelper = Owner.file.Helper;
            IEnumerable pars = charHelper.ParseParameterListText(newText);
            if (pars == null) return false;
            Hashtable names = new Hashtable();
            foreach (INode parNode in pars)
            {
                string name = charHelper.Characteristics.GetName(parNode);
                if (names.ContainsKey(name)) return false;  // two parameters have equal names
                if (charHelper.Characteristics.GetTypeNode(parNode) == null) return false; // Parameter without type is not allowed
                names[name] = name;
                if (!charHelper.Validation.IsValidParameterNode(parNode)) return false;
            }
            // Only when the subclass asks for it, the complete signature built from the new text
            // is compared with every other member of the owner's containing class, and an equal
            // signature rejects the text. The check runs only if the owner is a SourceMember; the
            // owner itself is skipped.
            if (SignatureComparisionNeeded())
            {
                string sig = CompliteSig(NodeUtil.parametersSignature(pars, Owner, charHelper));
                if (Owner is SourceMember)
                {
                    SciClass containingClass = ((SourceMember)Owner).GetContainingClass();
                    foreach (SourceMember member in containingClass.Members)
                        if (member != Owner && member.Signature.Equals(sig))
                            return false;
                }
            }
            return true;
        }

        string SciParameterList.Text
        {
            get
            {
                return GetText();
            }
            set
            {
                // Invalid text is dropped silently with no exception, so callers that need to know
                // should call CanSetText first.
                if (!CanSetText(value))
                    return;

                SetText(value);
            }
        }

        bool SciParameterList.CanSetText(string text)
        {
            return CanSetText(text);
        }

        IEnumerable SciParameterList.Parameters
        {
            get
            {
                return this.Parameters.NewChildsContainer();
            }
        }

        /// <summary>
        /// Accepts any object and anchor without inspecting them.
        /// </summary>
        bool SciContainer.CanPaste(SciObject obj, SciObject anchor, bool before)
        {
            return true;
        }

        /// <summary>
        /// A pos of -1 leaves the anchor node null. Otherwise pos is an index into the parameter
        /// nodes of the owner's current node, and the text is pasted before or after that node.
        /// </summary>
        protected virtual void doPaste(SourceParameter obj, int pos, bool before)
        {
            using (IFileUpdater up = File.GetUpdater())
            {
                string text = obj.GetTextToPaste(default(SciElementKind));
                INode node = up.Get(Owner);
                INode anchorNode = null;
                if (pos >= 0)
                {
                    IEnumerable nodes = File.Helper.ChildPerformer.Parameters(node);
                    anchorNode = (INode)AlgUtil.Nth(nodes, pos);
                }
                File.Helper.Write.PasteParameter(node, text, anchorNode, before, up);
            }
        }

        /// <summary>
        /// Order matters here. The anchor's index is taken before anything changes, the text is
        /// written to the file, and then a clone is inserted into the model collection at the same
        /// anchor. The clone is returned, not the object that was passed in. The owner must
        /// implement ParametersHolder for the anchor lookup.
        /// </summary>
        SciObject SciContainer.Paste(SciObject obj, SciObject anchor_, bool before)
        {
            using (IFileUpdater up = File.GetUpdater())
            {
                SourceParameter parm = (SourceParameter)obj;
                SourceParameter anchor = (SourceParameter)anchor_;
                int pos = -1;
                if (anchor != null) pos = ((ParametersHolder)Owner).GetParameters().Find(anchor);
                doPaste(parm, pos, before);
                SourceObject ret = parm.CloneTo(File, Owner);
                Parameters.Paste(ret, anchor, before);
                up.AddToAdjustList(Owner);
                Owner.FixChanged();
                return ret;
            }
        }

        IEnumerable SciContainer.Objects
        {
            get
            {
                return Parameters;
            }
        }

        private SciContainer AsSciContainer
        {
            get
            {
                return this;
            }
        }

        private SciParameterList AsSciParameterList
        {
            get
            {
                return this;
            }
        }

    }
}
