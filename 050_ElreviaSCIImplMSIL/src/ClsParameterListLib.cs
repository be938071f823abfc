/*
 * Base for method, indexer and delegate parameter lists. Subclasses fill _parameters in their
 * constructors, then CreateSignature must be called to cache the comma-separated type signature.
 * Sig and Text only return that cached string and are null before it is set.
 */
using System;
using System.Collections;
using System.Reflection.Emit;
using System.Text;

namespace Elrevia.SCI.Impl.MSIL
{
	[Serializable]
	internal abstract class ClsParameterListLib : SciParameterList
	{
		private readonly ClsObjectLib owner_;
		protected string signature;

		public ClsParameterListLib(ClsObjectLib owner)
		{
			owner_ = owner;
		}

		protected ArrayList _parameters = new ArrayList();

		internal IEnumerable Params
		{
			get
			{
				return _parameters;			
			}
		}

		public ClsObjectLibSite Site
		{
			// The site is read from the owner on every access, so it follows the owner's current
			// site.
			get { return owner_.Site; }
		}
                
        internal string Sig
        {
        	get { return signature; }
        }
        
        internal void CreateSignature()
        {
        	this.signature = GetSignature();
        }
        
        private string GetSignature()
        {
        	// Example: (int a, string b) gives the two types' canonical texts joined by a comma
        	// with no space. An empty list gives an empty string.
        	bool comma = false;
        	System.Text.StringBuilder sig = new StringBuilder();
        	foreach(ClsParameterLib p in _parameters)
        	{
        		if (comma)
        			sig.Append(',');
        		else
        			comma = true;
        		sig.Append(p.type.GetCanonicalText());
        	} 
        	return sig.ToString();
        }


		IEnumerable SciParameterList.Parameters
		{
			get 
			{
				// Returns a copy, so callers cannot alter this list through it.
				return new ArrayList(_parameters);
			}
		}

		string SciParameterList.Text
		{
			get { return this.signature; }
			set {}
		}



		

		bool SciParameterList.CanSetText(string text)
		{
			return false;
		}


		IEnumerable SciContainer.Objects
		{
			get { return AsSciParameterList.Parameters; }
		}


		/// Remnant of a time when SCI function params were containers.

		SciObject SciContainer.Paste(SciObject obj, SciObject anchor, bool before)
		{
			return null;
		}

		bool SciContainer.CanPaste(SciObject obj, SciObject anchor, bool before)
		{
			return false;
		}



		/// return interface pointer to myself
		///		- in order to enable access to filed,
		///		  but hide method with same name		
		private SciParameterList AsSciParameterList
		{
		get
		{
			return this;
		}
	
		}
		private SciContainer AsSciContainer
		{
		get
		{
			return this;
		}
		}
	
		/// end return interface pointer to myself
	}
}
