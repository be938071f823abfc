using System;
using System.Runtime.InteropServices;
using Elrevia.Studio.Interop;

namespace Branetec.Studio.Modeling.Interop
{
	/// <summary>
	/// Options interop interface.
	/// </summary>
	[ComVisibleAttribute(true)]
	[GuidAttribute("5E8DB495-4B43-4731-BF61-B9A223489856")]
	public interface ITogetherOptionInterop
	{
		/// <summary>
		/// Gets interop window.
		/// </summary>
		/// <param name="index">Index.</param>
		IInteropWindow GetInteropWindow(int index);

		/// <summary>
		/// Gets caption.
		/// </summary>
		/// <param name="index">Index.</param>
		string GetCaption(int index);

		/// <summary>
		/// Gets area.
		/// </summary>
		/// <param name="index">Index.</param>
		string GetArea(int index);

		/// <summary>
		/// Gets help context.
		/// </summary>
		/// <param name="index">Index.</param>
		int GetHelpContext(int index);

		/// <summary>
		/// Saves options.
		/// </summary>
		void Save();

		/// <summary>
		/// Gets count.
		/// </summary>
		int GetCount();

		/// <summary>
		/// Gets main pages count.
		/// </summary>
		int GetMainPagesCount();

		/// <summary>
		/// Gets main page caption.
		/// </summary>
		/// <param name="index">Index.</param>
		string GetMainPageCaption(int index);

		/// <summary>
		/// Gets formatter pages count.
		/// </summary>
		int GetFormatterPagesCount();
	}
}
