/*
 * Runs the data providers end to end against a fresh database. It registers the SQLite-backed
 * provider factory under the SqlClient name and builds the schema. It then seeds two news rows and
 * one account with a score of 1000, reads the top news list, and loads the first item by its ID.
 * Finally it deposits 300 into the bank and prints each result.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using Game.Data;
using Game.Entity.NativeWeb;
using Game.Entity.Treasure;
using Game.Kernel;
using Game.Stubs.SqlServer;

namespace Game.Example
{
    /// <summary>
    /// 示例：在 SQL Server 替身上存入新闻，再通过网站数据访问类读出，并存入银行
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            // A new GUID in the file name gives each run its own empty SQLite file in the temp
            // folder.
            string connectionString = "Data Source=" + Path.Combine(Path.GetTempPath(), "game-example-" + Guid.NewGuid().ToString("N") + ".db");
            // Must run before any DbHelper is built, because DbHelper's constructor looks up the
            // factory registered under System.Data.SqlClient.
            SqlServerStandIn.Register();
            SqlServerStandIn.CreateDatabase(connectionString);

            DbHelper database = new DbHelper(connectionString);
            database.ExecuteNonQuery(CommandType.Text,
                "INSERT INTO News (Title, Body, ShowOrder, DateCreated) VALUES ('Server opens', 'The new server opens today.', 2, GETDATE()), ('Weekly event', 'Double score all weekend.', 1, GETDATE());"
                + "INSERT INTO AccountsInfo VALUES (1, 'player', 'secret'); INSERT INTO GameScoreInfo VALUES (1, 1000, 0)");

            NativeWebDataProvider provider = new NativeWebDataProvider(connectionString);
            IList<News> topNews = provider.GetTopNewsList(1, 0, 0, 5);
            foreach (News item in topNews)
            {
                Console.WriteLine("{0} {1} ({2:yyyy-MM-dd})", item.NewsID, item.Title, item.DateCreated);
            }
            // Relies on the list holding at least one item; topNews[0] throws on an empty list.
            News news = provider.GetNewsByNewsID(topNews[0].NewsID, 1);
            Console.WriteLine("{0}: {1} (visits: {2})", news.Title, news.Body, news.VisitCount);

            Message deposit = new TreasureDataProvider(connectionString).InsureIn(1, 300, 100, "127.0.0.1", "example");
            // The cast assumes InsureIn put a GameScoreInfo first in EntityList.
            GameScoreInfo score = (GameScoreInfo)deposit.EntityList[0];
            Console.WriteLine("Deposited 300: score {0}, bank {1}", score.Score, score.InsureScore);
        }
    }
}
