// Stand-in for SQL Server, which can't run here: an EF6 provider under the invariant name
// Mono.Data.Sqlite. EF's own SQL Server provider (manifest "2008") writes the SQL; this class
// rewrites it for SQLite and runs it through Mono.Data.Sqlite.
using System;
using System.Data;
using System.Data.Common;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Core.Common.CommandTrees;
using System.Data.Entity.Core.Metadata.Edm;
using System.Data.Entity.SqlServer;
using System.Linq;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace SqlServerOnSqlite
{
    public sealed class SqliteProviderServices : DbProviderServices
    {
        public static readonly SqliteProviderServices Instance = new SqliteProviderServices();
        static readonly DbProviderServices sql = SqlProviderServices.Instance;

        static SqliteProviderServices()
        {
            SqliteFunction.RegisterFunction(typeof(Lower));
        }

        /// <summary>
        /// Gives the fixed token 2008 whatever the connection, where EF's SQL Server provider reads
        /// the version from the server.
        /// </summary>
        protected override string GetDbProviderManifestToken(DbConnection connection)
        {
            return "2008";
        }

        protected override DbProviderManifest GetDbProviderManifest(string manifestToken)
        {
            return sql.GetProviderManifest(manifestToken);
        }

        protected override DbCommandDefinition CreateDbCommandDefinition(DbProviderManifest providerManifest, DbCommandTree commandTree)
        {
            DbCommand source = sql.CreateCommandDefinition(providerManifest, commandTree).CreateCommand();
            SqliteCommand cmd = new SqliteCommand(Rewrite(source.CommandText));
            foreach (DbParameter p in source.Parameters)
                cmd.Parameters.Add(new SqliteParameter(p.ParameterName, p.Value));
            return CreateCommandDefinition(cmd);
        }

        /// <summary>
        /// Turns the SQL Server dialect that EF writes for this model into SQLite's.
        /// </summary>
        static string Rewrite(string s)
        {
            s = s.Replace("[dbo].", "").Replace("@@ROWCOUNT", "changes()").Replace("scope_identity()", "last_insert_rowid()");
            s = Regex.Replace(s, @"^INSERT (.*?)\s+SELECT ", "INSERT $1;\nSELECT ", RegexOptions.Singleline);
            s = Regex.Replace(s, @"^INSERT \[", "INSERT INTO [");
            s = Regex.Replace(s, @"\bN'", "'");
            for (Match top; (top = Regex.Match(s, @"TOP \(([^)]+)\) ")).Success; )
            {
                // LIMIT goes at the end of the same SELECT: the end of the text or the parenthesis
                // that closes its subquery.
                int end = top.Index + top.Length, depth = 0;
                for (; end < s.Length && (depth += s[end] == '(' ? 1 : s[end] == ')' ? -1 : 0) >= 0; end++) { }
                s = s.Substring(0, top.Index) + s.Substring(top.Index + top.Length, end - top.Index - top.Length) + " LIMIT " + top.Groups[1].Value + s.Substring(end);
            }
            return s;
        }

        /// <summary>
        /// A SQLite file with no tables counts as no database here, where the SQL Server provider
        /// checks whether the database itself exists.
        /// </summary>
        protected override bool DbDatabaseExists(DbConnection connection, int? commandTimeout, StoreItemCollection storeItemCollection)
        {
            return Convert.ToInt64(Run(connection, "SELECT count(*) FROM sqlite_master WHERE type = 'table'", c => c.ExecuteScalar())) > 0;
        }

        /// <summary>
        /// Only creates tables in the file the connection points to, ignoring the timeout and
        /// adding no foreign keys, where the SQL Server provider creates the database itself along
        /// with its keys.
        /// </summary>
        protected override void DbCreateDatabase(DbConnection connection, int? commandTimeout, StoreItemCollection storeItemCollection)
        {
            Run(connection, DbCreateDatabaseScript(null, storeItemCollection), c => c.ExecuteNonQuery());
        }

        protected override string DbCreateDatabaseScript(string providerManifestToken, StoreItemCollection storeItemCollection)
        {
            return string.Join(";\n", storeItemCollection.GetItems<EntityContainer>()
                .SelectMany(c => c.BaseEntitySets.OfType<EntitySet>()).Select(CreateTable));
        }

        static string CreateTable(EntitySet set)
        {
            EntityType t = set.ElementType;
            bool identity = t.KeyMembers.Count == 1 && t.KeyProperties[0].StoreGeneratedPattern == StoreGeneratedPattern.Identity && t.KeyProperties[0].TypeName == "int";
            var cols = t.Properties.Select(p => "[" + p.Name + "] " + (identity && t.KeyMembers.Contains(p)
                ? "integer PRIMARY KEY AUTOINCREMENT"
                : p.TypeName.Replace("(max)", "") + (p.Nullable ? "" : " NOT NULL")));
            if (!identity)
                cols = cols.Concat(new[] { "PRIMARY KEY (" + string.Join(", ", t.KeyMembers.Select(k => "[" + k.Name + "]")) + ")" });
            return "CREATE TABLE [" + (set.Table ?? set.Name) + "] (" + string.Join(", ", cols) + ")";
        }

        static object Run(DbConnection connection, string text, Func<DbCommand, object> execute)
        {
            bool opened = connection.State != ConnectionState.Open;
            if (opened)
                connection.Open();
            try
            {
                using (DbCommand cmd = connection.CreateCommand())
                {
                    cmd.CommandText = text;
                    return execute(cmd);
                }
            }
            finally
            {
                if (opened)
                    connection.Close();
            }
        }

        /// <summary>
        /// SQL Server's LOWER for all letters; SQLite's own lowers ASCII only.
        /// </summary>
        [SqliteFunction(Name = "LOWER", Arguments = 1, FuncType = FunctionType.Scalar)]
        public class Lower : SqliteFunction
        {
            public override object Invoke(object[] args)
            {
                return (args[0] as string)?.ToLower();
            }
        }
    }
}
