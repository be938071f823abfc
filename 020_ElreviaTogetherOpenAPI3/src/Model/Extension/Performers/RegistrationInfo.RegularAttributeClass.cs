/*
 * Attribute, allowed several times on one field, that holds an ordered list of string tokens.
 * Tokens are read by index, and an index out of range throws from the array.
 */
using System;

namespace Elrevia.Together.OpenAPI3.Model.Extension.Performers
{
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public class RegistrationInfo : Attribute
	{
		private readonly string[] tokens;

		public string this[int index]
		{
			get
			{
				return tokens[index];
			}
		}

		public int Count
		{
			get
			{
				return tokens.Length;
			}
		}

		public RegistrationInfo(params string[] tokens)
		{
			this.tokens = tokens;
		}
	}
}
