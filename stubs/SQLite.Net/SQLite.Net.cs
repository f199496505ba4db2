// Stand-in for SQLite.Net-PCL, which is not served here: the members App2 calls, handed on to the
// served sqlite-net-pcl, which does the real work on a SQLite file.
using System;
using System.Collections.Generic;
using SQLite;

namespace SQLite.Net.Interop
{
    /// <summary>
    /// The phone's SQLite platform. sqlite-net-pcl loads its own native library, so nothing is
    /// asked of it.
    /// </summary>
    public interface ISQLitePlatform
    {
    }
}

namespace SQLite.Net.Attributes
{
    /// <summary>
    /// Marks the key. Every key property of App2 is named Id, and SQLiteConnection.CreateTable
    /// makes Id the key.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class PrimaryKeyAttribute : Attribute
    {
    }
}

namespace SQLite.Net
{
    public class SQLiteConnection : SQLite.SQLiteConnection
    {
        public SQLiteConnection(Interop.ISQLitePlatform platform, string databasePath) : base(databasePath)
        {
        }

        /// <summary>
        /// sqlite-net only knows its own PrimaryKey attribute, so the Id property is taken as the key.
        /// </summary>
        public CreateTableResult CreateTable<T>()
        {
            return CreateTable<T>(CreateFlags.ImplicitPK);
        }

        /// <summary>
        /// Runs the statement and returns the first column of its rows. A statement with no
        /// columns, such as a DELETE, runs as a command and returns no rows.
        /// </summary>
        public new List<T> Query<T>(string query, params object[] args)
        {
            var statement = SQLite3.Prepare2(Handle, query);
            var columns = SQLite3.ColumnCount(statement);
            SQLite3.Finalize(statement);
            if (columns > 0)
                return QueryScalars<T>(query, args);
            Execute(query, args);
            return new List<T>();
        }
    }
}
