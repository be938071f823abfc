/*
 * Gives a Delphi generic type parameter its constraint and declaration text by looking it up in
 * its owner's parsed node. Both getConstraint and DeclarationText get an updater from the file and
 * convert the owner's node to a class node. They then scan each type-parameter group and item for
 * one whose name matches this parameter, ignoring case. A match yields either a constraint object
 * over that group and item, or the name followed by the group's constraints as formatted by
 * GetConstraintsText.
 */
using System;
using System.Text;
using Elrevia.SCI.Impl.Common;
using Elrevia.SCI.Impl.Common.Source;
using SciElementKind = Elrevia.SCI.SciElementKind;
using SciTemplateParameterConstraint = Elrevia.SCI.SciTemplateParameterConstraint;
using Elrevia.SCI;
using Elrevia.Delphi;

namespace Elrevia.SCI.Impl.Delphi
{
	internal class DelphiGenericParameter : SourceGenericParameter, SciElement, SciObject
	{
		#region Constructors
		internal DelphiGenericParameter( SourceFile file, SourceObject owner )
			: base( file, owner )
		{
		}
		#endregion

		#region Abstract Overrides
		protected override void doDelete()
		{
			throw new Exception( "The method or operation is not implemented." );
		}

		/// <summary>
		/// clone the instance and place it within the given owner and file
		/// </summary>
		/// <remarks>
		/// This method is impl[emented by deriving classes so that they can
		/// have access to the correct strongly typed versions of the
		/// parameters.
		/// </remarks>
		public override SourceObject CloneTo( SourceFile file, SourceObject owner )
		{
			throw new Exception( "The method or operation is not implemented." );
		}

		protected override Elrevia.SCI.SciTemplateParameterConstraint getConstraint()
		{
			// The using block disposes the updater on every return path, including the early
			// return from inside the nested loops.
			using( IFileUpdater updater = file.GetUpdater() )
			{
				// When the owner's node is not a class node, the as-cast yields null and the
				// method returns null.
				Elrevia.Delphi.ClassNode clsNode = NewParserHelper.Convert(updater.Get(Owner)) as Elrevia.Delphi.ClassNode;
				if( clsNode != null )
				{
					foreach( TypeParamNode typeParamNode in clsNode.name.GenericParms )
					{
						foreach( TypeParameterItemNode typeParamItemNode in typeParamNode )
						{
							if( typeParamItemNode != null &&
								String.Equals( Elrevia.Delphi.Node.NameOf( typeParamItemNode.name ), this.GetName(), StringComparison.InvariantCultureIgnoreCase ) )
							{
								return new DelphiTemplateParameterConstraint( typeParamNode, typeParamItemNode, file, this );
							}
						}
					}
				}
				return null;
			}
		}

		string SciElement.DeclarationText
		{
			get
			{
				using( IFileUpdater updater = file.GetUpdater() )
				{
					Elrevia.Delphi.ClassNode clsNode = NewParserHelper.Convert(updater.Get(Owner)) as Elrevia.Delphi.ClassNode;
					if( clsNode != null )
					{
						foreach( TypeParamNode typeParamNode in clsNode.name.GenericParms )
						{
							foreach( TypeParameterItemNode typeParamItemNode in typeParamNode )
							{
								if( String.Equals( Elrevia.Delphi.Node.NameOf( typeParamItemNode.name ), this.GetName(), StringComparison.InvariantCultureIgnoreCase ) )
								{
									// The constraints come from the whole group, so every name
									// declared in the same group gets the same suffix.
									return this.GetName() + GetConstraintsText( typeParamNode.constraints );
								}
							}
						}
					}
					return String.Empty;
				}
			}
		}

		private string GetConstraintsText( NodeList nodeList )
		{
			if( nodeList == null || nodeList.Count <= 0 )
			{
				return String.Empty;
			}

			StringBuilder sb = new StringBuilder();
			foreach( Node constraint in nodeList )
			{
				// The first pass writes the " : " prefix and each later pass a comma separator, so
				// class then constructor gives " : class, constructor".
				if( sb.Length > 0 )
				{
					sb.Append( ", " );
				}
				if( sb.Length == 0 )
				{
					sb.Append( " : " );
				}
				switch( constraint.kind )
				{
				case Node.Kind.ConstraintClass: // class
					sb.Append( "class" ); break;
				case Node.Kind.ConstraintConstructor: // constructor
					sb.Append( "constructor" ); break;
				case Node.Kind.ConstraintRecord: // record
					sb.Append( "record" ); break;
				default:
					// Any other constraint kind, such as a named type, is written by its name.
					sb.Append( Elrevia.Delphi.Node.NameOf( constraint ) ); break;
				}
			}
			return sb.ToString();
		}
		#endregion
	}
}
