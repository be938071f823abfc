/*
 * A rule finding. It is a Message whose text is a key into the reporting rule's message bundle,
 * tied to a source position, with optional auto-fixes and nested sub-messages. Severity and
 * analyzer come from the rule, and the text is formatted once and then cached. getMessage(m,
 * isXML) renders the finding either as a plain "file:line: text" line or as an XML testresult
 * element, and appends each sub-message rendered the same way.
 */
namespace com.elrevia.sapient.audit.impl
{
	using System;
	using System.Text;
	using AptDeclaration=com.elrevia.sapient.apt.AptDeclaration;
	using AptPosition=com.elrevia.sapient.apt.AptPosition;
	using IMessage=com.elrevia.sapient.core.IMessage;
	using ITemplateFormatter=com.elrevia.sapient.core.ITemplateFormatter;
	using AuditRule=com.elrevia.sapient.core.audit.AuditRule;
	using RefactoringAutofixFactory=com.elrevia.sapient.core.misc.audit.RefactoringAutofixFactory;
	using Message=com.elrevia.sapient.core.Message;
	using AutoFix=com.elrevia.sapient.core.plugin.audit.AutoFix;
	using IAuditMessage=com.elrevia.sapient.core.plugin.audit.IAuditMessage;
	using SafeArrayList=com.elrevia.sapient.util.SafeArrayList;

	public class AuditMessage : Message, IAuditMessage
	{
		private static readonly AutoFix[] NO_FIXES = new AutoFix[0];

		private static readonly IAuditMessage[] NO_MESSAGES = new IAuditMessage[0];

		private bool myLinkedSubmessages = false;

		private AptPosition position;
		private SafeArrayList subMessages;
		private SafeArrayList fixes;
		private AuditRule audit;
		private ITemplateFormatter templateFormatter;

		private string myMessage;

		/// <summary>
		/// The base severity is always 0; the Severity property reads the rule's severity instead.
		/// </summary>
		public AuditMessage(ITemplateFormatter templateFormatter, AuditRule audit, AptPosition position, string text, object[] values) : base(0, text, values)
		{
			this.templateFormatter = templateFormatter;
			this.position = position;
			this.audit = audit;
			// Reads position.StartLine only when a position is given; later code also
			// tests for null.
			int column = position != null ? position.StartLine : 0;
		}

		public virtual AptPosition Position
		{
			get
			{
				return position;
			}
		}

		public virtual com.elrevia.sapient.core.IAnalyzerDescriptor Analyzer
		{
			get
			{
				return audit.Analyzer;
			}
		}

		public virtual int Severity
		{
			get
			{
				return audit.Severity;
			}
		}

		/// <summary>
		/// Returns a new array copy on each call, or the shared empty array when no fix was added.
		/// </summary>
		public virtual AutoFix[] AutoFixes
		{
			get
			{
				int fixSize = 0;
				if (fixes != null)
				{
					fixSize = fixes.size();
				}
				if (fixSize == 0)
				{
					return NO_FIXES;
				}
				AutoFix[] fa = new AutoFix[fixSize];
				for (int i = 0; i < fixSize; i++)
				{
					fa[i] = (AutoFix) fixes.getItem(i);
				}
				return fa;
			}
		}

		/// <summary>
		/// No suppression fix is offered when there is no position or the position starts at offset
		/// 0. Otherwise the fix adds a comment at the message position carrying a marker such as
		/// "$SUP-X$" for an analyzer whose Id is X.
		/// </summary>
		public virtual AutoFix SuppressionFix
		{
			get
			{
				AptPosition pos = Position;
				if (pos == null || pos.StartOffset == 0)
				{
					return null;
				}
				String supID = "$SUP-" + Analyzer.Id + "$";
				return RefactoringAutofixFactory.createAddCommentAutofix(audit.getMessageString("SuppressionAutofix"), pos, supID);
			}
		}

		public virtual IAuditMessage[] SubMessages
		{
			get
			{
				return (subMessages == null)?NO_MESSAGES:(IAuditMessage[]) subMessages.toArray(new IAuditMessage[subMessages.size()]);
			}
		}

		public virtual void addAutoFix(AutoFix fix)
		{
			if (fixes == null)
			{
				fixes = new SafeArrayList();
			}
			fixes.add(fix);
		}

		public virtual bool addSubMessage(IAuditMessage msg)
		{
			if (subMessages == null)
			{
				subMessages = new SafeArrayList();
			}
			return subMessages.add(msg);
		}

		/// <summary>
		/// The first call formats the bundle text with the values and caches the result. Later
		/// calls return the cached string even when a different formatter is passed.
		/// </summary>
		public override string getMessage(ITemplateFormatter m)
		{
			if (myMessage == null)
			{
				myMessage = m.format(audit.MessagesBundle.getString(message), values);
			}
			return myMessage;
		}

		public override string getMessage(ITemplateFormatter m, bool isXML)
		{
			String mm = getMessage(m);
			StringBuilder isb = new StringBuilder();
			// Read before the null test; a null position gives a null path.
			String path = position != null ? position.FilePath : null;
			// XML mode writes the id, the escaped message, the enclosing package name, the file
			// and the line. The package is the nearest PACKAGE-kind scope, starting from the scope
			// itself, and stays null when there is none.
			if (isXML)
			{
				String pack = null, p = "";
				int l = 0;
				if (position != null)
				{
					p = path;
					l = position.StartLine;
					AptDeclaration scope = position.Scope;
					while (scope != null && !(scope.Kind == com.elrevia.sapient.apt.AptObject_Fields.PACKAGE))
					{ // java SIS. in c# msg params may be declaration; should be parent
						scope = (AptDeclaration) scope.getParent();
					}
					if (scope != null)
					{
						pack = scope.Name;
					}
				}
				isb.Append("<testresult>\n\t<property name=\"id\" value=\"").Append(Analyzer.Id).Append("\" />\n\t<property name=\"message\" value=\"").Append(com.elrevia.sapient.util.Util.escapeXml(mm)).Append("\" />\n\t<property name=\"package\" value=\"").Append(System.Security.SecurityElement.Escape(pack)).Append("\" />\n\t<property name=\"url\" file=\"").Append(System.Security.SecurityElement.Escape(p)).Append("\" line=\"").Append(l).Append("\" />\n");
			}
			else
			{
				// In plain mode the prefix is "path:line" when a file path is known, giving for
				// example "A.cs:12: text". Without a path, the prefix is the package name when the
				// scope is a package, or "unknown scope" otherwise. With no position at all, the
				// output begins with ": ".
				String prefix;
				if (position != null)
				{
					if (path == null)
					{
						AptDeclaration scope = position.Scope;
						if (scope is com.elrevia.sapient.apt.AptPackage)
						{
							com.elrevia.sapient.apt.AptPackage pack = (com.elrevia.sapient.apt.AptPackage) scope;
							prefix = pack.Name;
						}
						else
						{
							prefix = "unknown scope";
						}
					}
					else
					{
						prefix = path + ":" + position.StartLine;
					}
				}
				else
				{
					prefix = "";
				}
				isb.Append(prefix).Append(": ").Append(mm);
			}

			// Sub-messages follow on new lines in the same mode. In XML they end up inside this
			// element, because the closing tag is written after them.
			IAuditMessage[] list = SubMessages;
			for (int i = 0; i < list.Length; i++)
			{
				isb.Append("\n").Append(list[i].getMessage(m, isXML));
			}
			if (isXML)
			{
				isb.Append("</testresult>\n");
			}
			return isb.ToString();
		}

		/// <summary>
		/// The hash uses only the position and the message key, both of which Equals also requires
		/// to match, so equal messages hash alike.
		/// </summary>
		public override int GetHashCode()
		{
			return (position != null?position.GetHashCode():0) ^ message.GetHashCode();
		}

		/// <summary>
		/// Equality needs the same message key and equal positions (both may be null), then
		/// compares values element by element, where a null entry matches only null.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (!(obj is AuditMessage))
			{
				return false;
			}
			AuditMessage f = (AuditMessage) obj;
			if (!message.Equals(f.message))
			{
				return false;
			}
			if (position == null)
			{
				if (f.position != null)
				{
					return false;
				}
			}
			else
			{
				if (!position.Equals(f.position))
				{
					return false;
				}
			}
			if (values != null)
			{
				if (f.values == null)
				{
					return true;
				}
				if (values.Length != f.values.Length)
				{
					return false;
				}
				for (int i = 0; i < values.Length; i++)
				{
					if (values[i] != null)
					{
						if (!values[i].Equals(f.values[i]))
						{
							return false;
						}
					}
					else if (f.values[i] != null)
					{
						return false;
					}
				}
			}
			else if (f.values != null)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// The no-argument forms use the formatter given to the constructor.
		/// </summary>
		public override string getMessage()
		{
			return getMessage(templateFormatter);
		}

		public override string getMessage(bool isXml)
		{
			return getMessage(templateFormatter, isXml);
		}

		public virtual bool LinkedSubMessages
		{
			get
			{
				return myLinkedSubmessages;
			}
			set
			{
				myLinkedSubmessages = value;
			}
		}
	}
}
