using System;
using System.Text.RegularExpressions;
using Elrevia.SCI;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.DesignPatterns.Model.Utils
{
	/// <summary>
	/// An operation signature as typed in a pattern parameter: "Name(params): Type" (UML and
	/// Delphi form) or "Type Name(params)" (C-like form). A signature that can't be read is marked
	/// IsError.
	/// </summary>
	public class Signature
	{
		private static readonly Regex ourUmlForm = new Regex(@"^\s*(?<name>[A-Za-z_][\w.]*)\s*(<(?<template>[^()]*)>)?\s*(\((?<params>[^()]*)\))?\s*(:\s*(?<type>[^:()]+?))?\s*;?\s*$");
		private static readonly Regex ourCForm = new Regex(@"^\s*(?<type>[A-Za-z_][\w.<>,\[\] ]*?)\s+(?<name>[A-Za-z_][\w.]*)\s*(<(?<template>[^()]*)>)?\s*\((?<params>[^()]*)\)\s*(where\s+(?<constraint>[^;]+?))?\s*;?\s*$");

		private string m_sName;
		private string m_sType;
		private string m_sParams = "";
		private string m_sTemplate;
		private string m_sConstraint;
		private bool m_bError;

		public Signature(Entity entity, string text)
		{
			Match match = text == null ? Match.Empty : ourUmlForm.Match(text);
			if (!match.Success && text != null)
			{
				match = ourCForm.Match(text);
			}
			if (!match.Success)
			{
				m_bError = true;
				return;
			}
			m_sName = match.Groups["name"].Value;
			m_sType = match.Groups["type"].Success ? match.Groups["type"].Value.Trim() : null;
			m_sTemplate = match.Groups["template"].Success ? match.Groups["template"].Value.Trim() : null;
			m_sConstraint = match.Groups["constraint"].Success ? match.Groups["constraint"].Value.Trim() : null;
			if (match.Groups["params"].Success)
			{
				m_sParams = match.Groups["params"].Value.Trim();
			}
			string language = entity == null ? null : entity.getPropertyValue("$language");
			string[][] parameters = ParametersUtil.getParametersList(m_sParams, language);
			foreach (string[] parameter in parameters)
			{
				// A parameter without a name can't be declared.
				if (parameter == null || parameter.Length < 2 || String.IsNullOrEmpty(parameter[1]))
				{
					m_bError = true;
				}
			}
		}

		public bool IsError
		{
			get { return m_bError; }
		}

		public string Name
		{
			get { return m_sName; }
		}

		/// <summary>
		/// The return type, or null when the signature names none.
		/// </summary>
		public string Type
		{
			get { return m_sType; }
		}

		/// <summary>
		/// The parameter list as written between the parentheses.
		/// </summary>
		public string ParamsText
		{
			get { return m_sParams; }
		}

		/// <summary>
		/// The generic parameters written after the name ("T, U" of "Foo&lt;T, U&gt;"), or null.
		/// </summary>
		public string Template
		{
			get { return m_sTemplate; }
		}

		/// <summary>
		/// The generic constraints of a trailing where clause, or null.
		/// </summary>
		public string Constraint
		{
			get { return m_sConstraint; }
		}

		/// <summary>
		/// The signature in UML form with single spaces, so equal signatures give equal text.
		/// </summary>
		public override string ToString()
		{
			string parameters = Regex.Replace(m_sParams, @"\s*([,;:])\s*", "$1 ").Trim();
			return m_sName + (m_sTemplate == null ? "" : "<" + m_sTemplate + ">") + "(" + parameters + ")" + (m_sType == null ? "" : ": " + m_sType);
		}

		/// <summary>
		/// The generic parameter list of a template as written in its source, or null without one.
		/// </summary>
		public static string GetTemplateParameters(SciTemplate template)
		{
			SciTemplateNonSpecializedParameterList list = template.TemplateParameterList;
			return list == null || list.Count == 0 ? null : list.Text;
		}

		/// <summary>
		/// The generic constraints of a template as written in its source, or null without any.
		/// </summary>
		public static string GetTemplateConstraint(SciTemplate template)
		{
			SciTemplateParameterConstraintsList constraints = template.Constraints;
			return constraints == null || String.IsNullOrEmpty(constraints.Text) ? null : constraints.Text;
		}
	}
}
