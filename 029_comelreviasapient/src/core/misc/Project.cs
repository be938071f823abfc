/*
 * Holds a named analysis project: its model, language code, full flag, a lazily created log, and a
 * set of top-level declarations. addDeclaration keeps that set free of nesting. It refuses a
 * declaration that is already present or has an ancestor present, and it drops stored descendants
 * of the one it adds. forgetModel releases the model and empties the set, while the name, language
 * and log stay.
 */
namespace com.elrevia.sapient.core.misc
{
	using System;
	using System.Collections;
	using System.Text;
	using Elrevia.Together.InternalAPI.Util;
	using com.elrevia.sapient.apt;
	using com.elrevia.sapient.internals.core;
	
	public class Project:IProject
	{
		public string ProjectName
		{
			get
			{
				return name;
			}
			
			set
			{
				name = value;
			}
		}
		public ILog Log
		{
			get
			{
				// Created on first access, so a Project copied from another shares that project's
				// log.
				if (log == null)
				{
					log = new Log();
				}
				return log;
			}
			
		}
		public AptDeclaration[] Declarations
		{
			get
			{
				// Builds a new array on each call, in the hash set's enumeration order.
				return (AptDeclaration[]) declarations.ToArray(typeof(AptDeclaration));
			}
			
		}
		public bool Full
		{
			get
			{
				return isFull;
			}
			
		}
		public AptModel Model
		{
			get
			{
				return model;
			}
			
		}
		public int ProjectLanguage
		{
			get
			{
				return language;
			}
			
		}
		protected internal Hashset declarations = new Hashset();
		private System.String name;
		private ILog log;
		private bool isFull;
		private AptModel model;
		private int language;
		
		public Project(System.String name, AptModel model, bool isFull, int language)
		{
			this.name = name;
			this.model = model;
			this.isFull = isFull;
			this.language = language;
		}

		/// <summary>
		/// Copies name, model, flag, language and log, but the declarations set starts empty.
		/// </summary>
		public Project(IProject project) : this(project.ProjectName,project.Model,project.Full,project.ProjectLanguage)
		{
			log = project.Log;
		}
		
		public override System.String ToString()
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder("Project [\n");
			AptDeclaration[] decls = Declarations;
			for (int i = 0; i < decls.Length; i++)
			{
				sb.Append("\t").Append(decls[i]).Append('\n');
			}
			sb.Append("]");
			
			return sb.ToString();
		}
		
		public bool addDeclaration(AptDeclaration decl)
		{
			// A null or duplicate declaration returns false and leaves the set unchanged.
			if (decl == null || declarations.Contains(decl))
			{
				return false;
			}
			
			//check whether the parent of the new declaration
			//is already in the project
			AptObject parent = decl.getParent();
			while (parent != null)
			{
				if (declarations.Contains(parent))
				{
					return false;
				}
				parent = parent.getParent();
			}
			
			//remove the resolved children declarations
			System.Collections.ArrayList snapshot = new System.Collections.ArrayList((System.Collections.ICollection) declarations);
			System.Collections.IEnumerator iter = snapshot.GetEnumerator();
			while (iter.MoveNext())
			{
				AptDeclaration cd = (AptDeclaration) iter.Current;
				parent = cd.getParent();
				// For example, with method M stored, adding its class C removes M, because C is
				// found on M's parent chain.
				while (parent != null)
				{
					if (parent == decl)
					{
						declarations.Remove(cd);
						break;
					}
					parent = parent.getParent();
				}
			}
			
			declarations.Add(decl);
			return true;
		}
		
		public void  forgetModel()
		{
			model = null;
			// A fresh empty set replaces the old one.
			declarations = new Hashset();
		}
	}
}
