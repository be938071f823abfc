/*
 * Declares how alias names are read, tested and set for each metaclass and name pair, plus a save
 * operation.
 */
using System.Xml.Serialization;

namespace Elrevia.Together.Transformations.TransformToSource.NameMapping
{
	public interface AliasMap
	{
        string getAlias( string metaclass, string name );

		bool hasAlias( string metaclass, string name );

        void setAlias( string metaclass, string name, string defaultName );

		void save();
	}
}
