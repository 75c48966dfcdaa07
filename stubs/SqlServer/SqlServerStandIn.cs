// Stand-in for SQL Server and the platform's databases: hands the providers' SQL on to SQLite.
using System;
using System.Data.Common;
using System.Globalization;
using System.IO;
using Microsoft.Data.Sqlite;

namespace Game.Stubs.SqlServer
{
    /// <summary>
    /// SQL Server 的替身：以 System.Data.SqlClient 注册的提供程序工厂，连接 SQLite 数据库
    /// </summary>
    public class SqlServerStandIn : DbProviderFactory
    {
        public static readonly SqlServerStandIn Instance = new SqlServerStandIn();

        /// <summary>
        /// 以 System.Data.SqlClient 的名字注册替身
        /// </summary>
        public static void Register()
        {
            DbProviderFactories.RegisterFactory("System.Data.SqlClient", Instance);
        }

        /// <summary>
        /// 在连接字符串指向的 SQLite 文件中建表
        /// </summary>
        public static void CreateDatabase(string connectionString)
        {
            using (Stream stream = typeof(SqlServerStandIn).Assembly.GetManifestResourceStream("schema.sql"))
            using (StreamReader reader = new StreamReader(stream))
            using (SqliteConnection connection = new SqliteConnection(connectionString))
            {
                connection.Open();
                SqliteCommand command = connection.CreateCommand();
                command.CommandText = reader.ReadToEnd();
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// 创建连接，并注册 GETDATE() 与 DateDiff('day', a, b)
        /// </summary>
        public override DbConnection CreateConnection()
        {
            SqliteConnection connection = new SqliteConnection();
            connection.CreateFunction("GETDATE", () => DateTime.Now.ToString(StandInCommand.DateFormat));
            connection.CreateFunction("DateDiff", (string unit, string start, string end) =>
                start == null || end == null ? (int?)null : (ParseDate(end) - ParseDate(start)).Days);
            return connection;
        }

        /// <summary>
        /// 创建命令
        /// </summary>
        public override DbCommand CreateCommand()
        {
            return new StandInCommand();
        }

        /// <summary>
        /// 创建参数
        /// </summary>
        public override DbParameter CreateParameter()
        {
            return new StandInParameter();
        }

        private static DateTime ParseDate(string value)
        {
            return DateTime.Parse(value, CultureInfo.InvariantCulture).Date;
        }
    }
}
