/*
 * Base for template parameter lists, where explicit interface members forward to protected
 * abstract members. The parameter list's Parameters and the container's Objects both return the
 * same Parameters sequence. Reading, writing and checking Text go to GetText, SetText and
 * CanSetText, which subclasses supply.
 */
namespace Elrevia.SCI.Impl.Common.Source {
	using System;
	using System.Collections;
	using Elrevia.SCI;

	public abstract class SourceAbstractGenericParameterList : SciTemplateNonSpecializedParameterList, SciContainer {

		private	SciTemplateNonSpecializedParameterList AsSciTemplateNonSpecializedParameterList {
			get { return this; }
		}

		private SciContainer AsSciContainer {
			get { return this; }
		}

		/// <summary>
		/// Single source for both interface views; the subclass decides what the parameters are and
		/// in which order they come.
		/// </summary>
		protected abstract	IEnumerable	Parameters { get; }

		#region Implementation of SciTemplateNonSpecializedParameterList

		IEnumerable SciTemplateNonSpecializedParameterList.Parameters {
			get { return Parameters; }
		}

		string SciTemplateNonSpecializedParameterList.Text {
			get { return GetText(); }
			set { SetText(value); }
		}

		bool SciTemplateNonSpecializedParameterList.CanSetText(string text) {
			return CanSetText(text);
		}

		protected abstract string	GetText();

		protected abstract void		SetText(string value);

		protected abstract bool		CanSetText(string text);
		#endregion

		#region Implementation of SciContainer
		IEnumerable SciContainer.Objects {
			get { return Parameters; }
		}

		SciObject SciContainer.Paste(SciObject obj, SciObject anchor, bool before) {
			throw new Exception("The method or operation is not implemented.");
		}

		bool SciContainer.CanPaste(SciObject obj, SciObject anchor, bool before) {
			throw new Exception("The method or operation is not implemented.");
		}

		public abstract	int	Count { get; }
		#endregion
	}
}
