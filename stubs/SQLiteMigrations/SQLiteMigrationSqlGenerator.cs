// Stand-in for the SQLite migrations support that can't be had here (see README.md): the SQLite
// provider has no MigrationSqlGenerator and no served package adds one. It writes only what the
// automatic migration reaches, creating tables and recording them in __MigrationHistory.
using System;
using System.Collections.Generic;
using System.Data.Entity.Core.Common.CommandTrees;
using System.Data.Entity.Core.Metadata.Edm;
using System.Data.Entity.Migrations.Model;
using System.Data.Entity.Migrations.Sql;
using System.Globalization;
using System.Linq;

namespace TordeNo.SQLiteMigrations
{
    /// <summary>
    /// Turns each migration operation into SQL strings, each wrapped in a MigrationStatement: a
    /// table creation gives one CREATE TABLE, a history operation gives one INSERT per command
    /// tree, and any other operation throws NotSupportedException, as do column types other than
    /// Int32, Boolean, DateTime, String and Binary.
    /// </summary>
    public class SQLiteMigrationSqlGenerator : MigrationSqlGenerator
    {
        public override IEnumerable<MigrationStatement> Generate(IEnumerable<MigrationOperation> migrationOperations, string providerManifestToken)
        {
            return migrationOperations.SelectMany(Generate).Select(sql => new MigrationStatement { Sql = sql }).ToList();
        }

        private IEnumerable<string> Generate(MigrationOperation operation)
        {
            if (operation is CreateTableOperation createTable)
            {
                return new[] { CreateTable(createTable) };
            }
            if (operation is HistoryOperation history)
            {
                return history.CommandTrees.Select(tree => Insert((DbInsertCommandTree)tree));
            }
            throw new NotSupportedException(string.Format("{0} is not supported on SQLite", operation.GetType().Name));
        }

        private static string CreateTable(CreateTableOperation operation)
        {
            var keys = operation.PrimaryKey.Columns;
            // A lone Int32 identity key becomes SQLite's INTEGER PRIMARY KEY AUTOINCREMENT column;
            // any other key is written as a separate PRIMARY KEY clause after the columns.
            var identityKey = keys.Count == 1 && operation.Columns.Any(c => c.Name == keys[0] && c.IsIdentity && c.Type == PrimitiveTypeKind.Int32);
            var lines = operation.Columns.Select(c => identityKey && c.Name == keys[0]
                ? Quote(c.Name) + " INTEGER PRIMARY KEY AUTOINCREMENT"
                : Quote(c.Name) + " " + ColumnType(c.Type) + (c.IsNullable == false ? " NOT NULL" : string.Empty)).ToList();
            if (!identityKey)
            {
                lines.Add("PRIMARY KEY (" + string.Join(", ", keys.Select(Quote)) + ")");
            }
            return string.Format("CREATE TABLE {0} ({1})", Quote(TableName(operation.Name)), string.Join(", ", lines));
        }

        private static string Insert(DbInsertCommandTree tree)
        {
            var table = ((DbScanExpression)tree.Target.Expression).Target;
            var clauses = tree.SetClauses.Cast<DbSetClause>().ToList();
            return string.Format("INSERT INTO {0} ({1}) VALUES ({2})",
                Quote(table.Table ?? table.Name),
                string.Join(", ", clauses.Select(c => Quote(((DbPropertyExpression)c.Property).Property.Name))),
                string.Join(", ", clauses.Select(c => Literal(c.Value))));
        }

        private static string ColumnType(PrimitiveTypeKind kind)
        {
            switch (kind)
            {
                case PrimitiveTypeKind.Int32: return "int";
                case PrimitiveTypeKind.Boolean: return "bit";
                case PrimitiveTypeKind.DateTime: return "datetime";
                case PrimitiveTypeKind.String: return "text";
                case PrimitiveTypeKind.Binary: return "blob";
                default: throw new NotSupportedException(string.Format("Column type {0} is not supported on SQLite", kind));
            }
        }

        private static string Literal(DbExpression value)
        {
            var constant = value as DbConstantExpression;
            if (constant == null || constant.Value == null)
            {
                return "NULL";
            }
            if (constant.Value is byte[] bytes)
            {
                return "X'" + Convert.ToHexString(bytes) + "'";
            }
            if (constant.Value is string text)
            {
                return "'" + text.Replace("'", "''") + "'";
            }
            return Convert.ToString(constant.Value, CultureInfo.InvariantCulture);
        }

        // SQLite has no schemas: "dbo.Bars" becomes "Bars", as the provider's own queries name it.
        private static string TableName(string name)
        {
            return name.Substring(name.LastIndexOf('.') + 1);
        }

        private static string Quote(string name)
        {
            return "[" + name + "]";
        }
    }
}
