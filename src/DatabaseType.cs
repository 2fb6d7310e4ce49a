/*
 * Lists database engine types. No member has an explicit value, so they number from 0 in order:
 * Access 0 through SQLite 5.
 */
using NorteNor.Modules.PhotoAlbums;

namespace NorteNor.Modules.PhotoAlbums
{
    ///<summary>
    ///Provide the enumrate for database types.
    ///</summary>
    public enum DatabaseType
    {
        Access,

        SqlServer,

        Oracle,

        MySql,
        /// <summary>
        /// ms sqlsever 2005
        /// </summary>
        SqlServer2005,
        /// <summary>
        /// lite
        /// </summary>
        SQLite
    }
}
