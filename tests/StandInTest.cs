using System;
using System.Data;
using System.IO;
using Game.Kernel;
using Game.Stubs.SqlServer;

namespace Game.Tests
{
    /// <summary>
    /// 每个测试一个新的替身数据库
    /// </summary>
    public abstract class StandInTest
    {
        protected readonly string ConnectionString = "Data Source=" + Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N") + ".db");

        protected StandInTest()
        {
            SqlServerStandIn.Register();
            SqlServerStandIn.CreateDatabase(ConnectionString);
        }

        protected void Exec(string sql)
        {
            new DbHelper(ConnectionString).ExecuteNonQuery(CommandType.Text, sql);
        }

        /// <summary>
        /// A quoted date at midnight, offset days from today, ready to drop into SQL.
        /// </summary>
        protected static string Day(int offset)
        {
            return "'" + DateTime.Today.AddDays(offset).ToString("yyyy-MM-dd HH:mm:ss") + "'";
        }
    }
}
