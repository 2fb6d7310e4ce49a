/*
 * Names a parameterless method that returns a list of one entity type.
 */
using System.Collections.Generic;

namespace NorteNor.Modules.PhotoAlbums
{
    public delegate IList<TEntity> FillListDelegate<TEntity>()
        where TEntity : Entity<TEntity>, new();
}
