using System;
using com.elrevia.sapient.core;
using com.elrevia.sapient.core.misc;

namespace com.elrevia.sapient.internals.core
{
	/// <summary>
	/// Type of each parameter in the parameter registry.
	/// Provides a standard interface for all parameter object.
	/// A clone method is needed to aviod problems when an extention changes the value of a parameter
	/// </summary>
	[Serializable]
	public abstract class Parameter :IParameter, ICloneable
	{
		private string id;
		private string name;
		private int    languages;
		private string platform;
		
		// abstract methods
		public abstract string getStringValue();
		public abstract bool   setValue(string value);
		public abstract void   assign(IParameter other);
		
		/*
		* Accesses the Id of the parameter.
		* <returns> Parameter id
		* </returns>
		*/
		public string Id
		{
			get
			{
				return id;
			}
			
		}
		/*
		* Accesses the name of the parameter.
		* <returns> Parameter name
		* </returns>
		*/
		public string Name
		{
			get
			{
				return name;
			}
			
		}
		/*
		* Accesses the type of the parameter.
		* <returns> Parameter type
		* </returns>
		*/
		public abstract int Type
		{
			get;
		}

		internal Parameter(string id, string name)
		{
			this.id = id;
			this.name = name;
			// A languages value of -1 marks a parameter with no language restriction.
			languages = - 1;
			platform = null;
		}

		internal Parameter(string id, string name, string languages, string platform):this(id, name)
		{
			// Split keeps empty entries, so the array is never empty and the -1 branch below is
			// not reached; "" or ", " gives empty tokens that are still passed to the converter.
			string[] langs = languages.Split(" \n\r\t\f,".ToCharArray());
			if (langs.Length == 0)
			{
				this.languages = - 1;
			}
			else
			{
				this.languages = 0;
				for (int i = 0; i < langs.Length; i++)
				{
					// Each token contributes a flag that is ORed in, so "a, b" yields the union of
					// both languages' bits.
					this.languages |= LanguageConverter.getAptLanguage(langs[i]);
				}
			}
			this.platform = platform;
		}
		
		public virtual System.Object Clone()
		{
			// MemberwiseClone already copies every field; the assignments below only restate them,
			// and subclasses that hold reference values must copy those themselves.
			Parameter result = (Parameter) this.MemberwiseClone();
			result.languages = this.languages;
			result.id = this.id;
			result.name      = this.name;
			result.platform  = this.platform;
			return result;
		}
		
		public int supportedLanguages()
		{
			return languages;
		}
		
		public string supportedPlatform()
		{
			return platform;
		}
		
		public override bool Equals(System.Object obj)
		{
			if (!(obj is Parameter)) return false;
			Parameter param = (Parameter)obj;
			// The platform check treats two null platforms as equal and compares non-null ones by
			// value; id and name must be non-null on the argument or this throws.
			return param.languages == languages && param.id.Equals(id) && param.name.Equals(name) && ((object)param.platform == (object)platform || param.platform != null && param.platform.Equals(platform));
		}
	}
}
