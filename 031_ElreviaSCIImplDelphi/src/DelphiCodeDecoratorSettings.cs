/*
 * Holds the indentation and spacing options for a Delphi decorator. Defaults are spaces, tab size
 * 4, indent 2, zero counters and multi-line attributes.
 */
using System;

using Elrevia.SCI.Impl.Common;
using Elrevia.SCI.Impl.Common.Source;

namespace Elrevia.SCI.Impl.Delphi
{
	public class DelphiCodeDecoratorSettings : ICloneable
	{
		public bool KeepTabs;
		public int TabSize;
		public int IndentSize;
		public int CurrentIndent;
		public int AttributeIndent;
		public int EmptyLinesBefore;
		public int PrevIndent;
		public bool MultiLineAttribs;

		public DelphiCodeDecoratorSettings()
		{
			this.KeepTabs = false;
			this.TabSize	= 4;
			this.IndentSize = 2;
			this.AttributeIndent =	this.EmptyLinesBefore = this.PrevIndent = this.CurrentIndent = 0;
			this.MultiLineAttribs = true;
		}

		/// <summary>
		/// Copies all eight fields into a new instance, so a caller can adjust the copy's indents
		/// without changing this one.
		/// </summary>
		public virtual object Clone()
		{
			DelphiCodeDecoratorSettings ccs = new DelphiCodeDecoratorSettings();
			ccs.KeepTabs = this.KeepTabs;
			ccs.TabSize = this.TabSize;
			ccs.IndentSize = this.IndentSize;
			ccs.CurrentIndent = this.CurrentIndent;
			ccs.AttributeIndent = this.AttributeIndent;
			ccs.EmptyLinesBefore = this.EmptyLinesBefore;
			ccs.MultiLineAttribs = this.MultiLineAttribs;
			ccs.PrevIndent = this.PrevIndent;
			return ccs;
		}
	}


}
