/*
 * The module's data layer. An entity class maps to a table through BindTable and BindColumn, with
 * the key, identity, nullability and length taken from DataObjectField. Queries are written in SQL
 * Server's dialect; DAL runs them on the database type that the connection string's providerName
 * names, adapts "top N" and "newid()" for SQLite in one place, and creates the mapped tables that are
 * missing. Values of SearchParam conditions in QueryParam.Where go to the database as parameters;
 * WhereSql, In values and the string where, order and set clauses are raw SQL by contract. It uses
 * no HttpContext, since it also runs on background threads.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;

namespace CommonLibrary
{
    /// <summary>
    /// The table an entity class maps to, and the name of its connection string
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class BindTableAttribute : Attribute
    {
        public BindTableAttribute(string name) { Name = name; }
        public string Name { get; private set; }
        public string Description { get; set; }
        public string ConnName { get; set; }
    }

    /// <summary>
    /// The column a property maps to; Order gives the column order
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class BindColumnAttribute : Attribute
    {
        public BindColumnAttribute(string name) { Name = name; }
        public string Name { get; private set; }
        public string Description { get; set; }
        public string DefaultValue { get; set; }
        public int Order { get; set; }
    }
}

namespace NorteNor.Modules.PhotoAlbums
{
    using CommonLibrary;

    /// <summary>
    /// Comparison of a SearchParam
    /// </summary>
    public enum SearchType
    {
        Equal,
        Ne,
        Gt,
        GtEqual,
        Lt,
        LtEqual,
        Like,
        In
    }

    /// <summary>
    /// One condition: field, value and comparison. Like looks for the value inside the field; In takes
    /// its value as raw SQL (a list of ids, a quoted list or a sub-select), and an empty one matches nothing.
    /// </summary>
    [Serializable]
    public class SearchParam
    {
        public SearchParam(string field, object value, SearchType type)
        {
            Field = field;
            Value = value;
            Type = type;
        }

        public string Field { get; set; }
        public object Value { get; set; }
        public SearchType Type { get; set; }

        /// <summary>The condition as SQL text with the value written in, padded with spaces.</summary>
        public string ToSql()
        {
            return ToSql(null);
        }

        /// <summary>The condition as SQL; with a parameter list the value is added to it as @pN.</summary>
        internal string ToSql(List<object> parameters)
        {
            if (Type == SearchType.In)
            {
                string list = Convert.ToString(Value);
                return string.IsNullOrWhiteSpace(list) ? " 1=0 " : string.Format(" [{0}] IN ({1}) ", Field, list);
            }
            object value = Type == SearchType.Like ? "%" + Value + "%" : Value;
            if (value == null)
                return string.Format(" [{0}] {1} NULL ", Field, Type == SearchType.Ne ? "IS NOT" : "IS");
            string op;
            switch (Type)
            {
                case SearchType.Ne: op = "<>"; break;
                case SearchType.Gt: op = ">"; break;
                case SearchType.GtEqual: op = ">="; break;
                case SearchType.Lt: op = "<"; break;
                case SearchType.LtEqual: op = "<="; break;
                case SearchType.Like: op = "LIKE"; break;
                default: op = "="; break;
            }
            string sqlValue;
            if (parameters != null)
            {
                sqlValue = "@p" + parameters.Count;
                parameters.Add(value);
            }
            else
            {
                sqlValue = DAL.Literal(value);
            }
            return string.Format(" [{0}] {1} {2} ", Field, op, sqlValue);
        }
    }

    /// <summary>
    /// A query: conditions joined by AND, raw SQL ANDed to them, order, and paging
    /// </summary>
    [Serializable]
    public class QueryParam
    {
        public QueryParam()
        {
            Where = new List<SearchParam>();
            WhereSql = new StringBuilder();
            Orderfld = "";
            PageIndex = 1;
        }

        public List<SearchParam> Where { get; set; }
        public StringBuilder WhereSql { get; set; }
        /// <summary>ORDER BY text, such as "Sort desc,ID"; OrderType 0 ascending, else descending, is added after it.</summary>
        public string Orderfld { get; set; }
        public int OrderType { get; set; }
        /// <summary>1-based page; PageSize 0 means all rows.</summary>
        public int PageIndex { get; set; }
        public int PageSize { get; set; }
        public int RecordCount { get; set; }
        /// <summary>Column list that FindScalar reads.</summary>
        public string ReturnFields { get; set; }
        /// <summary>Rows shown on the first screen beyond its page, skipped before the pages.</summary>
        public int FirstScreen { get; set; }

        public int Pages
        {
            get
            {
                if (RecordCount <= 0) return 0;
                return PageSize > 0 ? (int)(((long)RecordCount + PageSize - 1) / PageSize) : 1;
            }
        }
    }

    /// <summary>
    /// A mapped column of an entity
    /// </summary>
    public class FieldItem
    {
        public string Name { get; set; }
        public string ColumnName { get; set; }
        public PropertyInfo Property { get; set; }
        public string Description { get; set; }
        public string DefaultValue { get; set; }
        public int Order { get; set; }
        public bool IsPrimaryKey { get; set; }
        public bool IsIdentity { get; set; }
        public bool IsNullable { get; set; }
        public int Length { get; set; }

        /// <summary>The mapped columns of an entity type, in column order.</summary>
        internal static List<FieldItem> Of(Type type)
        {
            List<FieldItem> fields = new List<FieldItem>();
            foreach (PropertyInfo property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                BindColumnAttribute column = (BindColumnAttribute)Attribute.GetCustomAttribute(property, typeof(BindColumnAttribute));
                if (column == null) continue;
                DataObjectFieldAttribute field = (DataObjectFieldAttribute)Attribute.GetCustomAttribute(property, typeof(DataObjectFieldAttribute));
                fields.Add(new FieldItem
                {
                    Name = property.Name,
                    ColumnName = column.Name,
                    Property = property,
                    Description = column.Description,
                    DefaultValue = column.DefaultValue,
                    Order = column.Order,
                    IsPrimaryKey = field != null && field.PrimaryKey,
                    IsIdentity = field != null && field.IsIdentity,
                    IsNullable = field == null || field.IsNullable,
                    Length = field != null ? field.Length : -1
                });
            }
            return fields.OrderBy(f => f.Order).ToList();
        }
    }

    /// <summary>
    /// Base of the entity classes: finders over the mapped table and the row's own insert, update and delete
    /// </summary>
    [Serializable]
    public abstract class Entity<TEntity> where TEntity : Entity<TEntity>, new()
    {
        /// <summary>
        /// The mapping of TEntity
        /// </summary>
        public static class Meta
        {
            public static readonly IList<FieldItem> Fields = FieldItem.Of(typeof(TEntity)).AsReadOnly();
            public static readonly string TableName = ((BindTableAttribute)Attribute.GetCustomAttribute(typeof(TEntity), typeof(BindTableAttribute))).Name;
            public static readonly string ConnName = ((BindTableAttribute)Attribute.GetCustomAttribute(typeof(TEntity), typeof(BindTableAttribute))).ConnName ?? "SiteSqlServer";
            internal static readonly FieldItem Key = Fields.FirstOrDefault(f => f.IsPrimaryKey) ?? Fields.First();

            internal static readonly string Columns = string.Join(", ", Fields.Select(f => "[" + f.ColumnName + "]"));
        }

        private static DAL Dal
        {
            get { return DAL.Create(Meta.ConnName); }
        }

        #region static finders

        public static TEntity Find(string name, object value)
        {
            return Find(new[] { name }, new[] { value });
        }

        public static TEntity Find(string[] names, object[] values)
        {
            QueryParam qp = new QueryParam();
            for (int i = 0; i < names.Length; i++)
                qp.Where.Add(new SearchParam(names[i], values[i], SearchType.Equal));
            return Find(qp);
        }

        public static TEntity Find(QueryParam qp)
        {
            return Select(qp, null, 0, 1).FirstOrDefault();
        }

        public static List<TEntity> FindAll(string name, object value)
        {
            QueryParam qp = new QueryParam();
            qp.Where.Add(new SearchParam(name, value, SearchType.Equal));
            return Select(qp, null, 0, 0);
        }

        public static List<TEntity> FindAll(string whereClause, string orderClause, string selects, int startRowIndex, int maximumRows)
        {
            string order = string.IsNullOrEmpty(orderClause) ? "[" + Meta.Key.ColumnName + "]" : orderClause;
            string sql = Dal.Page(string.IsNullOrEmpty(selects) ? Meta.Columns : selects, Meta.TableName, whereClause, order, startRowIndex, maximumRows);
            return LoadData(Dal.Query(sql, null));
        }

        /// <summary>A page of the rows; recordCount and qp.RecordCount get the number of all matching rows.</summary>
        public static List<TEntity> FindAll(QueryParam qp, out int recordCount)
        {
            recordCount = FindCount(qp);
            qp.RecordCount = recordCount;
            int pageIndex = qp.PageIndex > 0 ? qp.PageIndex : 1;
            long skip = qp.PageSize > 0 ? (long)(pageIndex - 1) * qp.PageSize + qp.FirstScreen : qp.FirstScreen;
            return Select(qp, null, skip, qp.PageSize > 0 ? qp.PageSize : 0);
        }

        public static int FindCount(string whereClause, string orderClause, string selects, int startRowIndex, int maximumRows)
        {
            return Convert.ToInt32(Dal.Scalar(string.Format("SELECT COUNT(*) FROM {0}{1}", Meta.TableName, string.IsNullOrEmpty(whereClause) ? "" : " WHERE " + whereClause), null));
        }

        public static int FindCount(QueryParam qp)
        {
            List<object> parameters = new List<object>();
            string where = WhereOf(qp, parameters);
            return Convert.ToInt32(Dal.Scalar(string.Format("SELECT COUNT(*) FROM {0}{1}", Meta.TableName, where.Length > 0 ? " WHERE " + where : ""), parameters));
        }

        public static int FindCount(string name, object value)
        {
            QueryParam qp = new QueryParam();
            qp.Where.Add(new SearchParam(name, value, SearchType.Equal));
            return FindCount(qp);
        }

        /// <summary>
        /// The first column of the first row, reading ReturnFields, else the order field when it is one column,
        /// else the key; null when there is no row or the value is NULL
        /// </summary>
        public static object FindScalar(QueryParam qp)
        {
            string column = qp.ReturnFields;
            if (string.IsNullOrEmpty(column))
                column = Regex.IsMatch(qp.Orderfld ?? "", @"^\s*\[?\w+\]?\s*$") ? qp.Orderfld.Trim() : "[" + Meta.Key.ColumnName + "]";
            List<object> parameters = new List<object>();
            string sql = Dal.Page(column, Meta.TableName, WhereOf(qp, parameters), OrderOf(qp), 0, 1);
            DataTable table = Dal.Query(sql, parameters).Tables[0];
            if (table.Rows.Count == 0 || table.Rows[0].IsNull(0)) return null;
            return table.Rows[0][0];
        }

        /// <summary>The row of the key, or a new blank entity when the key is missing, empty or not found.</summary>
        public static TEntity FindByKeyForEdit(object key)
        {
            object value;
            try
            {
                value = Convert.ChangeType(key, Meta.Key.Property.PropertyType, CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                return new TEntity();
            }
            if (value == null || value.Equals(Activator.CreateInstance(Meta.Key.Property.PropertyType)))
                return new TEntity();
            return Find(Meta.Key.ColumnName, value) ?? new TEntity();
        }

        public static int Update(string setClause, string whereClause)
        {
            return Dal.Execute(string.Format("UPDATE {0} SET {1} WHERE {2}", Meta.TableName, setClause, whereClause), null);
        }

        /// <summary>Entities of the rows of the first table; columns that are not mapped are left out.</summary>
        public static List<TEntity> LoadData(DataSet ds)
        {
            List<TEntity> list = new List<TEntity>();
            DataTable table = ds.Tables[0];
            foreach (DataRow row in table.Rows)
            {
                TEntity entity = new TEntity();
                foreach (FieldItem field in Meta.Fields)
                {
                    if (table.Columns.Contains(field.ColumnName) && !row.IsNull(field.ColumnName))
                        entity[field.ColumnName] = row[field.ColumnName];
                }
                list.Add(entity);
            }
            return list;
        }

        private static List<TEntity> Select(QueryParam qp, string columns, long skip, int take)
        {
            List<object> parameters = new List<object>();
            string sql = Dal.Page(columns ?? Meta.Columns, Meta.TableName, WhereOf(qp, parameters), OrderOf(qp), skip, take);
            return LoadData(Dal.Query(sql, parameters));
        }

        /// <summary>The conditions of Where joined by AND, and WhereSql ANDed to them.</summary>
        private static string WhereOf(QueryParam qp, List<object> parameters)
        {
            string where = string.Join(" AND ", qp.Where.Select(p => p.ToSql(parameters)));
            string sql = qp.WhereSql.ToString();
            if (string.IsNullOrWhiteSpace(sql)) return where;
            return where.Length > 0 ? "(" + where + ") AND (" + sql + ")" : sql;
        }

        /// <summary>Orderfld with the direction after it; the key when it is empty or is not a list of columns.</summary>
        private static string OrderOf(QueryParam qp)
        {
            string order = qp.Orderfld;
            if (string.IsNullOrWhiteSpace(order) || !Regex.IsMatch(order, @"^\s*(newid\(\)|\[?\w+\]?)(\s+(asc|desc))?\s*(,\s*(newid\(\)|\[?\w+\]?)(\s+(asc|desc))?\s*)*$", RegexOptions.IgnoreCase))
                order = "[" + Meta.Key.ColumnName + "]";
            return order + (qp.OrderType != 0 ? " DESC" : "");
        }

        #endregion

        #region the row

        /// <summary>Inserts the row; the new identity is written into the key and returned.</summary>
        public int Insert()
        {
            List<FieldItem> fields = Meta.Fields.Where(f => !f.IsIdentity).ToList();
            List<object> parameters = fields.Select(ValueOf).ToList();
            string sql = string.Format("INSERT INTO {0} ({1}) VALUES ({2})", Meta.TableName,
                string.Join(", ", fields.Select(f => "[" + f.ColumnName + "]")),
                string.Join(", ", fields.Select((f, i) => "@p" + i)));
            if (!Meta.Key.IsIdentity)
                return Dal.Execute(sql, parameters);
            int id = Dal.Insert(sql, parameters);
            this[Meta.Key.ColumnName] = id;
            return id;
        }

        /// <summary>Writes every mapped column of the row with its key; gives the rows changed.</summary>
        public int Update()
        {
            List<FieldItem> fields = Meta.Fields.Where(f => f != Meta.Key).ToList();
            List<object> parameters = fields.Select(ValueOf).ToList();
            parameters.Add(this[Meta.Key.ColumnName]);
            return Dal.Execute(string.Format("UPDATE {0} SET {1} WHERE [{2}] = @p{3}", Meta.TableName,
                string.Join(", ", fields.Select((f, i) => "[" + f.ColumnName + "] = @p" + i)), Meta.Key.ColumnName, fields.Count), parameters);
        }

        public int Delete()
        {
            return Dal.Execute(string.Format("DELETE FROM {0} WHERE [{1}] = @p0", Meta.TableName, Meta.Key.ColumnName), new List<object> { this[Meta.Key.ColumnName] });
        }

        /// <summary>The value to store: a date never set is now, a missing text of a NOT NULL column is empty.</summary>
        private object ValueOf(FieldItem field)
        {
            object value = field.Property.GetValue(this, null);
            if (value is DateTime && (DateTime)value == DateTime.MinValue)
                value = field.IsNullable ? null : (object)DateTime.Now;
            if (value == null && !field.IsNullable && field.Property.PropertyType == typeof(string))
                value = "";
            return value;
        }

        /// <summary>A mapped property by name; an unknown name reads null.</summary>
        public virtual object this[string name]
        {
            get
            {
                PropertyInfo property = typeof(TEntity).GetProperty(name);
                return property != null && property.GetIndexParameters().Length == 0 ? property.GetValue(this, null) : null;
            }
            set
            {
                PropertyInfo property = typeof(TEntity).GetProperty(name);
                if (property != null && property.CanWrite)
                    property.SetValue(this, Convert.ChangeType(value, property.PropertyType, CultureInfo.InvariantCulture), null);
            }
        }

        /// <summary>Called by the property setters before a value is stored; the value is always taken.</summary>
        protected bool OnPropertyChange(string fieldName, object newValue)
        {
            return true;
        }

        #endregion
    }

    /// <summary>
    /// Runs SQL on the database of a connection string; its dialect comes from the providerName
    /// </summary>
    public class DAL
    {
        private static readonly Dictionary<string, DAL> instances = new Dictionary<string, DAL>();
        private readonly ConnectionStringSettings settings;
        private readonly DbProviderFactory factory;

        private DAL(ConnectionStringSettings settings)
        {
            this.settings = settings;
            string provider = string.IsNullOrEmpty(settings.ProviderName) ? "System.Data.SqlClient" : settings.ProviderName;
            factory = DbProviderFactories.GetFactory(provider);
            DbType = provider.IndexOf("Sqlite", StringComparison.OrdinalIgnoreCase) >= 0 ? DatabaseType.SQLite : DatabaseType.SqlServer2005;
        }

        /// <summary>The DAL of a connection string; the first call creates the missing tables mapped to it.</summary>
        public static DAL Create(string connName)
        {
            lock (instances)
            {
                DAL dal;
                if (!instances.TryGetValue(connName, out dal))
                {
                    ConnectionStringSettings settings = ConfigurationManager.ConnectionStrings[connName];
                    if (settings == null) throw new ConfigurationErrorsException("No connection string " + connName);
                    dal = new DAL(settings);
                    dal.CreateTables(connName);
                    instances[connName] = dal;
                }
                return dal;
            }
        }

        public DatabaseType DbType { get; private set; }

        /// <summary>Kept for callers that switch it off around random queries; no results are cached.</summary>
        public bool EnableCache { get; set; }

        /// <summary>Runs a query given in SQL Server's dialect; the result table gets the name given.</summary>
        public DataSet Select(string sql, string tableName)
        {
            DataSet ds = Query(sql, null);
            ds.Tables[0].TableName = tableName;
            return ds;
        }

        internal DataSet Query(string sql, List<object> parameters)
        {
            using (DbConnection conn = Open())
            using (DbCommand cmd = Command(conn, sql, parameters))
            {
                DbDataAdapter adapter = factory.CreateDataAdapter();
                adapter.SelectCommand = cmd;
                DataSet ds = new DataSet();
                adapter.Fill(ds);
                return ds;
            }
        }

        internal object Scalar(string sql, List<object> parameters)
        {
            using (DbConnection conn = Open())
            using (DbCommand cmd = Command(conn, sql, parameters))
                return cmd.ExecuteScalar();
        }

        internal int Execute(string sql, List<object> parameters)
        {
            using (DbConnection conn = Open())
            using (DbCommand cmd = Command(conn, sql, parameters))
                return cmd.ExecuteNonQuery();
        }

        /// <summary>Runs an INSERT and gives the identity it made.</summary>
        internal int Insert(string sql, List<object> parameters)
        {
            sql += DbType == DatabaseType.SQLite ? "; SELECT last_insert_rowid()" : "; SELECT CAST(SCOPE_IDENTITY() AS int)";
            return Convert.ToInt32(Scalar(sql, parameters));
        }

        /// <summary>SELECT of columns with a WHERE, an ORDER BY and rows skip..skip+take (take 0: all).</summary>
        internal string Page(string columns, string table, string where, string order, long skip, int take)
        {
            string whereSql = string.IsNullOrWhiteSpace(where) ? "" : " WHERE " + where;
            if (DbType == DatabaseType.SQLite)
                return string.Format("SELECT {0} FROM {1}{2} ORDER BY {3}{4}", columns, table, whereSql, order,
                    take > 0 || skip > 0 ? string.Format(" LIMIT {0} OFFSET {1}", take > 0 ? take : -1, skip) : "");
            if (skip <= 0)
                return string.Format("SELECT {0}{1} FROM {2}{3} ORDER BY {4}", take > 0 ? "TOP " + take + " " : "", columns, table, whereSql, order);
            return string.Format("SELECT * FROM (SELECT {0}, ROW_NUMBER() OVER (ORDER BY {1}) AS [__Row] FROM {2}{3}) [__Page] WHERE [__Row] > {4}{5} ORDER BY [__Row]",
                columns, order, table, whereSql, skip, take > 0 ? " AND [__Row] <= " + (skip + take) : "");
        }

        /// <summary>SQL Server's "top N" and "newid()" in SQLite's words; other SQL is left as it is.</summary>
        internal string Adapt(string sql)
        {
            if (DbType != DatabaseType.SQLite) return sql;
            sql = Regex.Replace(sql, @"newid\(\)", "random()", RegexOptions.IgnoreCase);
            Match top = Regex.Match(sql, @"^\s*select\s+top\s+(\d+)\s+", RegexOptions.IgnoreCase);
            if (top.Success)
                sql = "SELECT " + sql.Substring(top.Length) + " LIMIT " + top.Groups[1].Value;
            return sql;
        }

        /// <summary>A value written into SQL text.</summary>
        internal static string Literal(object value)
        {
            if (value is string) return "'" + ((string)value).Replace("'", "''") + "'";
            if (value is DateTime) return "'" + ((DateTime)value).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) + "'";
            if (value is bool) return (bool)value ? "1" : "0";
            if (value is Enum) return Convert.ToInt64(value).ToString(CultureInfo.InvariantCulture);
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        private DbConnection Open()
        {
            DbConnection conn = factory.CreateConnection();
            conn.ConnectionString = settings.ConnectionString;
            conn.Open();
            return conn;
        }

        private DbCommand Command(DbConnection conn, string sql, List<object> parameters)
        {
            DbCommand cmd = conn.CreateCommand();
            cmd.CommandText = Adapt(sql);
            if (parameters != null)
            {
                for (int i = 0; i < parameters.Count; i++)
                {
                    DbParameter parameter = cmd.CreateParameter();
                    parameter.ParameterName = "@p" + i;
                    object value = parameters[i] is Enum ? Convert.ToInt32(parameters[i]) : parameters[i];
                    parameter.Value = value ?? DBNull.Value;
                    cmd.Parameters.Add(parameter);
                }
            }
            return cmd;
        }

        /// <summary>Creates every table of the module's entities on this connection that does not exist yet.</summary>
        private void CreateTables(string connName)
        {
            foreach (Type type in typeof(DAL).Assembly.GetTypes())
            {
                BindTableAttribute table = (BindTableAttribute)Attribute.GetCustomAttribute(type, typeof(BindTableAttribute));
                if (table == null || (table.ConnName ?? "SiteSqlServer") != connName) continue;
                string columns = string.Join(", ", FieldItem.Of(type).Select(ColumnSql));
                Execute(DbType == DatabaseType.SQLite
                    ? string.Format("CREATE TABLE IF NOT EXISTS [{0}] ({1})", table.Name, columns)
                    : string.Format("IF OBJECT_ID(N'{0}') IS NULL CREATE TABLE [{0}] ({1})", table.Name.Replace("'", "''"), columns), null);
            }
        }

        private string ColumnSql(FieldItem field)
        {
            Type type = Nullable.GetUnderlyingType(field.Property.PropertyType) ?? field.Property.PropertyType;
            bool sqlite = DbType == DatabaseType.SQLite;
            string sqlType;
            if (type == typeof(string))
                sqlType = sqlite ? "TEXT" : field.Length > 0 && field.Length <= 4000 ? "nvarchar(" + field.Length + ")" : "nvarchar(max)";
            else if (type == typeof(DateTime))
                sqlType = sqlite ? "DATETIME" : "datetime";
            else if (type == typeof(bool))
                sqlType = sqlite ? "INTEGER" : "bit";
            else if (type == typeof(double) || type == typeof(float) || type == typeof(decimal))
                sqlType = sqlite ? "REAL" : "float";
            else if (type == typeof(long))
                sqlType = sqlite ? "INTEGER" : "bigint";
            else
                sqlType = sqlite ? "INTEGER" : "int";
            if (field.IsIdentity)
                return string.Format("[{0}] {1}", field.ColumnName, sqlite ? "INTEGER PRIMARY KEY AUTOINCREMENT" : "int IDENTITY(1,1) PRIMARY KEY");
            return string.Format("[{0}] {1}{2}{3}", field.ColumnName, sqlType, field.IsNullable ? "" : " NOT NULL", field.IsPrimaryKey ? " PRIMARY KEY" : "");
        }
    }
}
