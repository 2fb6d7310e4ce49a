/*
 * Exercises the entity layer directly, with no HTTP: finders, Insert, Update and Delete,
 * QueryParam filters, ordering and paging, link syncing and word search. Album stores links for a
 * new album ID and numbers photo IDs 1, 2, 3… in order. Query limits a QueryParam to that album
 * and orders it by PhotoID. Photos runs it and returns the photo IDs, so each assertion compares a
 * short list of small numbers. Because each test takes its own album ID, one test's links don't
 * show up in another's results.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace NorteNor.Modules.PhotoAlbums.Tests
{
    /// <summary>The data layer on the run's SQLite file, through the module's entity classes.</summary>
    public class DataTests
    {
        /// <summary>
        /// Shared counter for album IDs. The first Album call gives 1001, the next 1002, and so on.
        /// Tests run one at a time, because Host.cs turns off parallelization for the assembly.
        /// </summary>
        private static int lastAlbum = 1000;

        /// <summary>Links of a new album: one per photo id, with Sort = photo id * 10 and a title.</summary>
        private static int Album(params string[] titles)
        {
            // Gives the Insert calls below a module 1, user 1 request context.
            Host.Request(1, 1);
            int album = ++lastAlbum;
            // Link i gets PhotoID i+1 and Sort (i+1)*10. For example, Album("cat", "dog") stores
            // photo 1 with Sort 10 "cat" and photo 2 with Sort 20 "dog".
            for (int i = 0; i < titles.Length; i++)
                new NorteNor_PhotoAlbums_AlbumPhoto { AlbumID = album, PhotoID = i + 1, Sort = (i + 1) * 10, Title = titles[i] }.Insert();
            return album;
        }

        private static List<int> Photos(QueryParam qp)
        {
            int count;
            // The total count output is not needed here and is discarded.
            return NorteNor_PhotoAlbums_AlbumPhoto.FindAll(qp, out count).Select(l => l.PhotoID).ToList();
        }

        private static QueryParam Query(int album, SearchParam param)
        {
            QueryParam qp = new QueryParam();
            // Ordering by PhotoID keeps the returned lists comparable with fixed arrays.
            qp.Orderfld = "PhotoID";
            qp.Where.Add(new SearchParam("AlbumID", album, SearchType.Equal));
            // With a null param, the query matches every link of the album.
            if (param != null) qp.Where.Add(param);
            return qp;
        }

        [Fact]
        public void InsertGivesTheNewIdAndTheFindersReadTheRow()
        {
            int album = Album("a");
            NorteNor_PhotoAlbums_AlbumPhoto link = new NorteNor_PhotoAlbums_AlbumPhoto { AlbumID = album, PhotoID = 9 };
            // Insert returns the new ID and also sets it on the object.
            int id = link.Insert();

            Assert.True(id > 0);
            Assert.Equal(id, link.ID);
            NorteNor_PhotoAlbums_AlbumPhoto read = NorteNor_PhotoAlbums_AlbumPhoto.FindByID(id);
            Assert.Equal(9, read.PhotoID);
            // LastTime is not set by the test, so the stored row must have been given a current
            // time on insert.
            Assert.True(read.LastTime > DateTime.Now.AddMinutes(-1));
            // FindByKeyForEdit returns a fresh object with ID 0, not null, both for a missing ID
            // and for a key string that is not a number.
            Assert.Equal(0, NorteNor_PhotoAlbums_AlbumPhoto.FindByKeyForEdit(-5).ID);
            Assert.Equal(0, Entity<NorteNor_PhotoAlbums_AlbumPhoto>.FindByKeyForEdit("x").ID);
            Assert.Equal(id, Entity<NorteNor_PhotoAlbums_AlbumPhoto>.FindByKeyForEdit(id.ToString()).ID);
            Assert.Null(NorteNor_PhotoAlbums_AlbumPhoto.FindByID(id + 1000));
            // An album with no links gives null from FindScalar and 0 from FindMaxSort.
            Assert.Null(NorteNor_PhotoAlbums_AlbumPhoto.FindScalar(Query(album + 1000, null)));
            Assert.Equal(0, NorteNor_PhotoAlbums_AlbumPhoto.FindMaxSort(album + 1000));
            // The album holds Sort 10 from Album("a") and the default Sort of the link with
            // PhotoID 9. The maximum returned is 10.
            Assert.Equal(10, NorteNor_PhotoAlbums_AlbumPhoto.FindMaxSort(album));

            read.Sort = 77;
            // Update and Delete each report one affected row.
            Assert.Equal(1, read.Update());
            Assert.Equal(77, NorteNor_PhotoAlbums_AlbumPhoto.FindByID(id).Sort);
            Assert.Equal(1, read.Delete());
            Assert.Null(NorteNor_PhotoAlbums_AlbumPhoto.FindByID(id));
        }

        [Fact]
        public void SearchParamsFilterByEachComparison()
        {
            // Sorts are 10 to 50 for photos 1 to 5, and photos 1 and 4 share the title "cat".
            int album = Album("cat", "dog", "it's", "cat", "bird");

            Assert.Equal(new[] { 3 }, Photos(Query(album, new SearchParam("Sort", 30, SearchType.Equal))));
            Assert.Equal(new[] { 1, 2, 4, 5 }, Photos(Query(album, new SearchParam("Sort", 30, SearchType.Ne))));
            Assert.Equal(new[] { 4, 5 }, Photos(Query(album, new SearchParam("Sort", 30, SearchType.Gt))));
            Assert.Equal(new[] { 3, 4, 5 }, Photos(Query(album, new SearchParam("Sort", 30, SearchType.GtEqual))));
            Assert.Equal(new[] { 1, 2 }, Photos(Query(album, new SearchParam("Sort", 30, SearchType.Lt))));
            Assert.Equal(new[] { 1, 2, 3 }, Photos(Query(album, new SearchParam("Sort", 30, SearchType.LtEqual))));
            // Like matches a substring: "at" is found in both "cat" titles, so the result is
            // photos 1 and 4.
            Assert.Equal(new[] { 1, 4 }, Photos(Query(album, new SearchParam("Title", "at", SearchType.Like))));
            // A value containing an apostrophe still matches its row by equality.
            Assert.Equal(new[] { 3 }, Photos(Query(album, new SearchParam("Title", "it's", SearchType.Equal))));
            Assert.Equal(new[] { 2, 5 }, Photos(Query(album, new SearchParam("PhotoID", "2,5", SearchType.In))));
            // An empty In list matches no rows.
            Assert.Empty(Photos(Query(album, new SearchParam("PhotoID", "", SearchType.In))));
            string dogs = string.Format("select PhotoID from {0} where Title = 'dog' and AlbumID = {1}", NorteNor_PhotoAlbums_AlbumPhoto.Meta.TableName, album);
            // In also accepts a whole subquery as its value. Here the subquery selects the "dog"
            // link, photo 2.
            Assert.Equal(new[] { 2 }, Photos(Query(album, new SearchParam("PhotoID", dogs, SearchType.In))));
            Assert.Equal(5, Photos(Query(album, new SearchParam("LastTime", DateTime.Now.AddHours(-1), SearchType.GtEqual))).Count);
            // All five links were written within the last hour, so GtEqual an hour ago finds all
            // of them and LtEqual finds none.
            Assert.Empty(Photos(Query(album, new SearchParam("LastTime", DateTime.Now.AddHours(-1), SearchType.LtEqual))));
        }

        [Fact]
        public void WhereSqlIsAndedToTheConditions()
        {
            int album = Album("a", "b", "c");
            // A second album with the same titles, so an OR that escaped the album filter would
            // also pick up its rows.
            Album("a", "b", "c");
            QueryParam qp = Query(album, null);
            // The parenthesised group is ANDed with the album condition, so only this album's
            // photo 1 and its "c" link (photo 3) match.
            qp.WhereSql.Append(" ( ").Append(new SearchParam("PhotoID", 1, SearchType.Equal).ToSql()).Append(" OR ")
                .Append(new SearchParam("Title", "c", SearchType.Equal).ToSql()).Append(" ) ");

            Assert.Equal(new[] { 1, 3 }, Photos(qp));
            Assert.Equal(2, NorteNor_PhotoAlbums_AlbumPhoto.FindCount(qp));
        }

        [Fact]
        public void OrderTypeAndPagesSliceTheRows()
        {
            int album = Album("a", "b", "c", "d", "e");
            QueryParam qp = Query(album, null);
            qp.Orderfld = "Sort";
            qp.OrderType = (int)EnumOrderType.Desc;
            qp.PageSize = 2;
            // Pages count from 1. Sort descending gives 5, 4, 3, 2, 1, and page 2 of size 2 is 3,
            // 2. With 5 rows, Pages is 3, and page 4 is empty.
            qp.PageIndex = 2;
            int count;

            Assert.Equal(new[] { 3, 2 }, NorteNor_PhotoAlbums_AlbumPhoto.FindAll(qp, out count).Select(l => l.PhotoID));
            Assert.Equal(5, count);
            Assert.Equal(5, qp.RecordCount);
            Assert.Equal(3, qp.Pages);
            qp.PageIndex = 4;
            Assert.Empty(NorteNor_PhotoAlbums_AlbumPhoto.FindAll(qp, out count));
            // Page index 0 returns the first page, as page 1 would.
            qp.PageIndex = 0;
            // Orderfld can hold a whole order list. Title desc puts "e" and "d" first, so the
            // result is photos 5 and 4.
            qp.Orderfld = "Title desc,PhotoID";
            qp.OrderType = (int)EnumOrderType.Asc;
            Assert.Equal(new[] { 5, 4 }, Photos(qp));
            // An order field that is not a column list is expected still to give the first page of
            // 1 and 2, in PhotoID order.
            qp.Orderfld = "Sort; drop table x";
            Assert.Equal(new[] { 1, 2 }, Photos(qp));
            // A page size of int.MaxValue combined with page 2 is expected to give an empty
            // result, not an error.
            qp.PageSize = int.MaxValue;
            qp.PageIndex = 2;
            Assert.Empty(Photos(qp));
        }

        [Fact]
        public void AlbumLinksAreSyncedWithTheWantedIds()
        {
            int album = Album();
            new NorteNor_PhotoAlbums_AlbumPhoto { AlbumID = album, PhotoID = 3 }.Insert();
            new NorteNor_PhotoAlbums_AlbumPhoto { AlbumID = album, PhotoID = 5 }.Insert();
            // The Type = 1 link is outside the type-0 updates below and survives both of them.
            new NorteNor_PhotoAlbums_AlbumPhoto { AlbumID = album, PhotoID = 8, Type = 1 }.Insert();

            // Syncing the type-0 links to "5,7" drops 3, keeps 5 and adds 7, and returns 2. An
            // empty list removes the remaining type-0 links and returns 0.
            Assert.Equal(2, NorteNor_PhotoAlbums_AlbumPhoto.Update(album, "5,7", 0));
            Assert.Equal(new[] { 5, 7 }, NorteNor_PhotoAlbums_AlbumPhoto.FindAllByAlbumID(album, 0).Select(l => l.PhotoID).OrderBy(i => i));
            Assert.Equal(0, NorteNor_PhotoAlbums_AlbumPhoto.Update(album, "", 0));
            Assert.Equal(new[] { 8 }, NorteNor_PhotoAlbums_AlbumPhoto.FindAllByAlbumID(album, -1).Select(l => l.PhotoID));
        }

        [Fact]
        public void SearchMatchesEveryWordAndChecksTheOrder()
        {
            Album("zebra crossing", "zebra", "crossing");
            // Search needs every word and not their order, so "crossing zebra" matches only "zebra
            // crossing".
            Assert.Single(NorteNor_PhotoAlbums_AlbumPhoto.Search("crossing zebra", "Sort desc, [ID]", 0, 0));
            Assert.Equal(2, NorteNor_PhotoAlbums_AlbumPhoto.SearchCount("zebra", null, 0, 0));
            // The zebra links have Sort 20 (photo 2) and 10 (photo 1), so "Sort desc" gives 2, 1.
            // An order on the unknown column "Foo" is expected to give 1, 2.
            Assert.Equal(new[] { 2, 1 }, NorteNor_PhotoAlbums_AlbumPhoto.Search("zebra", "Sort desc", 0, 0).Select(l => l.PhotoID));
            Assert.Equal(new[] { 1, 2 }, NorteNor_PhotoAlbums_AlbumPhoto.Search("zebra", "Foo desc", 0, 0).Select(l => l.PhotoID));
        }

        [Fact]
        public void TheDashboardsRandomTagQueryRunsOnSqlite()
        {
            Host.Request(3, 1);
            // Three tags under module 77, which no test page uses, so the query below sees only
            // these rows.
            for (int i = 0; i < 3; i++)
                new NorteNor_PhotoAlbums_Tags { ModuleId = 77, PortalId = 0, ContentText = "tag" + i }.Insert();
            DAL dal = DAL.Create(NorteNor_PhotoAlbums_Tags.Meta.ConnName);
            // The statement uses top and newid(), and the test expects it to run on the connection
            // and return two of the three rows.
            string sql = string.Format("Select top {0} * From {1} Where ModuleId = {2} Order By newid() desc", 2, NorteNor_PhotoAlbums_Tags.Meta.TableName, 77);

            List<NorteNor_PhotoAlbums_Tags> tags = NorteNor_PhotoAlbums_Tags.LoadData(dal.Select(sql, NorteNor_PhotoAlbums_Tags.Meta.TableName));

            Assert.Equal(2, tags.Count);
            Assert.All(tags, t => Assert.StartsWith("tag", t.ContentText));
        }
    }
}
