// Stand-in for the EntitySpaces data layer, which no registry serves: entities, collections and
// dynamic queries over SQLite (Mono.Data.Sqlite), every value passed as a parameter.
// Not EntitySpaces' code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using EntitySpaces.Core;
using EntitySpaces.DynamicQuery;
using Mono.Data.Sqlite;

namespace EntitySpaces.DynamicQuery
{
    public enum esOrderByDirection { Ascending, Descending }
    public enum esConjunction { And, Or }

    public class esComparison
    {
        internal string Column, Operator;
        internal object Value;
    }

    public class esQueryItem
    {
        internal readonly string Column;
        internal esQueryItem(string column) { Column = column; }

        public esComparison Like(string pattern) => new esComparison { Column = Column, Operator = "LIKE", Value = pattern };
        public static esComparison operator ==(esQueryItem item, object value) => new esComparison { Column = item.Column, Operator = "=", Value = value };
        public static esComparison operator !=(esQueryItem item, object value) => new esComparison { Column = item.Column, Operator = "<>", Value = value };
    }

    /// <summary>A query on one table: where conditions joined by the default conjunction, and an order.</summary>
    public class esDynamicQuery
    {
        internal Func<esDynamicQuery, bool> Loader;
        internal readonly List<esComparison> Conditions = new List<esComparison>();
        readonly List<string> order = new List<string>();

        public esDynamicQuery es => this;
        public esConjunction DefaultConjunction { get; set; } = esConjunction.And;

        protected esQueryItem Item(string column) => new esQueryItem(column);

        public void Where(params esComparison[] comparisons) => Conditions.AddRange(comparisons);

        public void OrderBy(esQueryItem item, esOrderByDirection direction) =>
            order.Add("\"" + item.Column + "\"" + (direction == esOrderByDirection.Descending ? " DESC" : ""));

        /// <summary>Runs the query into its collection; true when a row came back.</summary>
        public bool Load() => Loader(this);

        internal string Sql(string table, SqliteCommand command)
        {
            var sql = "SELECT * FROM \"" + table + "\"";
            if (Conditions.Count > 0)
                sql += " WHERE " + string.Join(DefaultConjunction == esConjunction.Or ? " OR " : " AND ", Conditions.Select((c, i) =>
                {
                    command.Parameters.AddWithValue("@p" + i, c.Value is Guid g ? g.ToString() : c.Value);
                    return "\"" + c.Column + "\" " + c.Operator + " @p" + i;
                }));
            return order.Count > 0 ? sql + " ORDER BY " + string.Join(", ", order) : sql;
        }
    }
}

namespace EntitySpaces.Core
{
    /// <summary>A named connection; the names are registered with their SQLite database files.</summary>
    public class esConnection
    {
        static readonly Dictionary<string, string> files = new Dictionary<string, string>();

        public string Name { get; set; }

        public static void Register(string name, string databaseFile) => files[name] = databaseFile;

        internal SqliteConnection Open()
        {
            var connection = new SqliteConnection("Data Source=" + files[Name]);
            connection.Open();
            return connection;
        }
    }

    public class esColumnMetadata
    {
        public string Name { get; internal set; }
    }

    public class esMeta
    {
        public esColumnMetadataCollection Columns { get; } = new esColumnMetadataCollection();
    }

    public class esColumnMetadataCollection
    {
        public esColumnMetadata this[string name] => new esColumnMetadata { Name = name };
    }

    public class esEntityInfo
    {
        public esConnection Connection { get; internal set; } = new esConnection();
        public esMeta Meta { get; } = new esMeta();
    }

    /// <summary>One row: its column values, which of them changed, and whether it is new.</summary>
    public abstract class esEntity
    {
        internal readonly Dictionary<string, object> Values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        internal readonly HashSet<string> Modified = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        internal bool IsAdded = true;

        internal abstract string Table { get; }
        internal abstract string Key { get; }

        public esEntityInfo es { get; } = new esEntityInfo();

        protected object Get(string column) => Values.TryGetValue(column, out var v) && v != DBNull.Value ? v : null;
        protected string GetString(string column) => Get(column)?.ToString();
        protected int? GetInt(string column) => Get(column) == null ? (int?)null : Convert.ToInt32(Get(column));
        protected Guid? GetGuid(string column) => Get(column) == null ? (Guid?)null : Guid.Parse(Get(column).ToString());

        protected void Set(string column, object value)
        {
            Values[column] = value is Guid g ? g.ToString() : value;
            Modified.Add(column);
        }

        readonly Dictionary<string, esEntityCollectionBase> related = new Dictionary<string, esEntityCollectionBase>();

        /// <summary>The rows of another table whose column holds this value, on this row's connection; loaded once.</summary>
        protected T Related<T>(string column, object value, [System.Runtime.CompilerServices.CallerMemberName] string name = null)
            where T : esEntityCollectionBase, new()
        {
            if (related.TryGetValue(name, out var loaded)) return (T)loaded;
            var rows = new T();
            rows.es.Connection.Name = es.Connection.Name;
            rows.LoadWhere(new esQueryItem(column) == value);
            related[name] = rows;
            return rows;
        }

        /// <summary>
        /// Saving here happens only through the collection's Save, because this method is internal
        /// and takes the open connection. In EntitySpaces an entity also has a public Save of its
        /// own.
        /// </summary>
        internal void Save(SqliteConnection connection)
        {
            if (!IsAdded && Modified.Count == 0) return;
            var guid = GetType().GetProperties().FirstOrDefault(p => p.Name.EndsWith("GUID"))?.Name;
            if (IsAdded && guid != null && Get(guid) == null) Set(guid, Guid.NewGuid());
            using (var command = connection.CreateCommand())
            {
                var columns = Modified.Where(c => Values.ContainsKey(c)).ToList();
                for (int i = 0; i < columns.Count; i++) command.Parameters.AddWithValue("@p" + i, Values[columns[i]]);
                if (IsAdded)
                    command.CommandText = columns.Count == 0 ? "INSERT INTO \"" + Table + "\" DEFAULT VALUES" :
                        "INSERT INTO \"" + Table + "\" (" + string.Join(", ", columns.Select(c => "\"" + c + "\"")) + ") VALUES (" +
                        string.Join(", ", columns.Select((c, i) => "@p" + i)) + ")";
                else
                {
                    command.Parameters.AddWithValue("@key", Values[Key]);
                    command.CommandText = "UPDATE \"" + Table + "\" SET " + string.Join(", ", columns.Select((c, i) => "\"" + c + "\" = @p" + i)) +
                        " WHERE \"" + Key + "\" = @key";
                }
                command.ExecuteNonQuery();
            }
            if (IsAdded)
                using (var command = new SqliteCommand("SELECT last_insert_rowid()", connection))
                    Values[Key] = command.ExecuteScalar();
            IsAdded = false;
            Modified.Clear();
        }
    }

    public abstract class esEntityCollectionBase
    {
        public esEntityInfo es { get; } = new esEntityInfo();
        internal abstract bool LoadWhere(esComparison comparison);
    }

    public abstract class esEntityCollection<TEntity, TQuery> : esEntityCollectionBase, IEnumerable<TEntity>
        where TEntity : esEntity, new() where TQuery : esDynamicQuery, new()
    {
        readonly List<TEntity> rows = new List<TEntity>();
        TQuery query;

        protected esEntityCollection() { }
        protected esEntityCollection(esConnection connection) { es.Connection.Name = connection.Name; }

        public int Count => rows.Count;
        public TEntity this[int index] => rows[index];

        public TQuery Query => query ?? (query = new TQuery { Loader = Fill });

        public bool LoadAll() => Fill(new TQuery());

        internal override bool LoadWhere(esComparison comparison)
        {
            var q = new TQuery();
            q.Where(comparison);
            return Fill(q);
        }

        bool Fill(esDynamicQuery q)
        {
            rows.Clear();
            using (var connection = es.Connection.Open())
            using (var command = connection.CreateCommand())
            {
                command.CommandText = q.Sql(new TEntity().Table, command);
                using (var reader = command.ExecuteReader())
                    while (reader.Read())
                    {
                        var row = new TEntity { IsAdded = false };
                        row.es.Connection.Name = es.Connection.Name;
                        for (int i = 0; i < reader.FieldCount; i++) row.Values[reader.GetName(i)] = reader.GetValue(i);
                        rows.Add(row);
                    }
            }
            return rows.Count > 0;
        }

        public TEntity AddNew()
        {
            var row = new TEntity();
            AttachEntity(row);
            return row;
        }

        /// <summary>Takes a new row into the collection, to be inserted by Save.</summary>
        public void AttachEntity(TEntity row)
        {
            row.es.Connection.Name = es.Connection.Name;
            rows.Add(row);
        }

        /// <summary>Updates the changed rows and inserts the added ones.</summary>
        public void Save()
        {
            using (var connection = es.Connection.Open())
                foreach (var row in rows) row.Save(connection);
        }

        public IEnumerator<TEntity> GetEnumerator() => rows.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
