/*
 * Declares the base of layout elements: an attached user object and a selection flag.
 */
using System;

namespace com.tormera.modules.impl.nlayout.alg.legacy.service.layout
{
	public interface LayoutElement
	{
		System.Object UserObject
    {
			get;
			set;
		}
		bool Selected
		{
			get;
			set;
		}
	}
}
