using System.Collections.Generic;
using System.Data;
using System.Linq;
using Game.Data;
using Game.Entity.NativeWeb;
using Game.Kernel;
using Xunit;

namespace Game.Tests
{
    public class NativeWebDataProviderTests : StandInTest
    {
        private readonly NativeWebDataProvider _provider;

        public NativeWebDataProviderTests()
        {
            _provider = new NativeWebDataProvider(ConnectionString);
        }

        /// <summary>
        /// Inserts one news row, where created is a day offset from today (-3 dates the row three
        /// days back); showTime goes into the SQL as is, so it must be NULL or a quoted literal
        /// like the one Day returns. Titles must hold no apostrophe, since each is placed between
        /// quotes unchanged.
        /// </summary>
        private void AddNews(string title, int newsType = 1, int top = 0, int showOrder = 0, int showType = 0, string showTime = "NULL", int created = 0, int isValidity = 30)
        {
            Exec(string.Format("INSERT INTO News (Title, Body, NewsType, [Top], ShowOrder, ShowType, ShowTime, DateCreated, IsValidity) VALUES ('{0}', 'body of {0}', {1}, {2}, {3}, {4}, {5}, {6}, {7})",
                title, newsType, top, showOrder, showType, showTime, Day(created), isValidity));
        }

        /// <summary>
        /// Keeps the order in which rows came back, so an equality check on the result also checks
        /// the ordering.
        /// </summary>
        private static string Titles(IEnumerable<News> news)
        {
            return string.Join(",", news.Select(n => n.Title));
        }

        [Fact]
        public void TopNewsListTakesTheFirstRowsOfTheType()
        {
            // The rows are inserted out of order, so the result shows sorting by ShowOrder,
            // highest first, cut to the count of 2; a count of 0 returns no rows.
            AddNews("low", showOrder: 1);
            AddNews("high", showOrder: 3);
            AddNews("mid", showOrder: 2);

            Assert.Equal("high,mid", Titles(_provider.GetTopNewsList(1, 0, 0, 2)));
            Assert.Empty(_provider.GetTopNewsList(1, 0, 0, 0));
        }

        [Fact]
        public void NewsListHoldsTodaysAndPinnedNews()
        {
            // Only today's news and pinned news qualify: "old" is three days old and not pinned,
            // so it is left out, and the pinned row comes ahead of today's.
            AddNews("today");
            AddNews("pinned", top: 1, created: -3);
            AddNews("old", created: -3);

            Assert.Equal("pinned,today", Titles(_provider.GetNewsList()));
        }

        [Fact]
        public void PagedNewsListCountsAndSkipsBody()
        {
            AddNews("a", showOrder: 3);
            AddNews("b", showOrder: 2);
            AddNews("c", showOrder: 1);

            // Three rows at two per page give a RecordCount of 3 and a PageCount of 2; the second
            // page holds only "c", the lowest ShowOrder, and the paged table carries no Body
            // column.
            PagerSet page = _provider.GetNewsList(2, 2);

            Assert.Equal(3, page.RecordCount);
            Assert.Equal(2, page.PageCount);
            DataTable table = page.PageSet.Tables[0];
            Assert.Equal("c", Assert.Single(table.Rows.Cast<DataRow>())["Title"]);
            Assert.False(table.Columns.Contains("Body"));
        }

        [Fact]
        public void NewsDetailCountsVisitsOnlyInMode1()
        {
            // The first read with mode 1 raises VisitCount to 1, and later reads with modes 2 and
            // 0 leave it there; mode 2 returns the body, and mode 0 returns the title with a null
            // Body.
            AddNews("detail");

            Assert.Equal(1, _provider.GetNewsByNewsID(1, 1).VisitCount);
            News mode2 = _provider.GetNewsByNewsID(1, 2);
            Assert.Equal(1, mode2.VisitCount);
            Assert.Equal("body of detail", mode2.Body);
            News mode0 = _provider.GetNewsByNewsID(1, 0);
            Assert.Equal(1, mode0.VisitCount);
            Assert.Equal("detail", mode0.Title);
            Assert.Null(mode0.Body);
        }

        [Fact]
        public void NoticeAndSettingAreReadByKey()
        {
            Exec("INSERT INTO Notice (NoticeID, Subject, Body) VALUES (7, 'maintenance', 'tonight')");
            Exec("INSERT INTO SystemSetInfo (SetName, SetValue) VALUES ('A', '1'), ('SiteName', 'Game')");

            Assert.Equal("maintenance", _provider.GetNotice(7).Subject);
            Assert.Equal("Game", _provider.GetSystemSetInfoByName("SiteName").SetValue);
            // An unknown name gives null, while a name of one blank space still finds a row, here
            // "A", the first one inserted.
            Assert.Null(_provider.GetSystemSetInfoByName("Missing"));
            Assert.Equal("A", _provider.GetSystemSetInfoByName(" ").SetName);
        }

        [Fact]
        public void GameIntroductionsAreListedAndFound()
        {
            Exec("INSERT INTO GameIntroduction (IntroductionID, GameID, Title) VALUES (2, 20, 'chess'), (1, 10, 'cards')");

            // Listed by IntroductionID ascending, though inserted in reverse order. A nonzero ID
            // wins over a GameID that belongs to another row (2 with 10 gives chess), and an ID of
            // 0 falls back to the GameID.
            Assert.Equal(new[] { 1, 2 }, _provider.GetGameIntroductionList().Select(g => g.IntroductionID));
            Assert.Equal("chess", _provider.GetGameIntroductionInfo(2, 10).Title);
            Assert.Equal("chess", _provider.GetGameIntroductionInfo(0, 20).Title);
        }

        [Fact]
        public void ArticlesArePagedAndFound()
        {
            Exec("INSERT INTO Articles (ArticlesID, Title, Body) VALUES (1, 'one', 'x'), (2, 'two', 'y'), (3, 'three', 'z')");

            // The condition and order strings go into the query as given: the filter keeps two of
            // the three articles, and descending order puts "three" first.
            PagerSet page = _provider.GetArticlesList(1, 10, "ArticlesID > 1", "ArticlesID DESC");

            Assert.Equal(2, page.RecordCount);
            Assert.Equal("three", page.PageSet.Tables[0].Rows[0]["Title"]);
            Assert.Equal("two", _provider.GetArticlesInfo(2).Title);
        }

        [Fact]
        public void TopNewsListFollowsTypeValidityAndShowTimeRules()
        {
            AddNews("type 1");
            AddNews("type 2", newsType: 2);
            AddNews("4 of 5 days", created: -4, isValidity: 5);
            AddNews("5 of 5 days", created: -5, isValidity: 5);
            AddNews("shown", showTime: Day(-1));
            AddNews("not yet", showTime: Day(1));

            // With type 0 the list holds type 1 news but not type 2. A row four days old with five
            // valid days stays while one five days old drops out, and a ShowTime of yesterday
            // shows while tomorrow's does not. Titles are sorted before comparing because these
            // rows share a ShowOrder.
            Assert.Equal("4 of 5 days,shown,type 1", string.Join(",", _provider.GetTopNewsList(0, 0, 0, 10).Select(n => n.Title).OrderBy(t => t)));
            Assert.Equal("type 2", Titles(_provider.GetTopNewsList(2, 0, 0, 10)));
        }

        [Fact]
        public void ShowTypeMapsCrosswise()
        {
            AddNews("shows 1", showType: 1);
            AddNews("shows 2", showType: 2);

            // A ShowType argument of 1 returns rows stored with ShowType 2, and 2 returns ShowType
            // 1. This holds in the top list, the paged list, the detail read (news 1 has ShowType
            // 1, so argument 1 finds nothing) and the pinned-plus-today list.
            Assert.Equal("shows 2", Titles(_provider.GetTopNewsList(1, 0, 0, 10, 1)));
            Assert.Equal("shows 1", Titles(_provider.GetTopNewsList(1, 0, 0, 10, 2)));
            Assert.Equal("shows 2", Assert.Single(_provider.GetNewsList(1, 10, 1).PageSet.Tables[0].Rows.Cast<DataRow>())["Title"]);
            Assert.Null(_provider.GetNewsByNewsID(1, 0, 1));
            Assert.NotNull(_provider.GetNewsByNewsID(1, 0, 2));
            AddNews("pinned shows 2", top: 1, showType: 2, created: -3);
            AddNews("pinned shows 1", top: 1, showType: 1, created: -3);
            // The pinned rows are three days old, so they appear only because they are pinned,
            // each ahead of today's row of the same show type.
            Assert.Equal("pinned shows 2,shows 2", Titles(_provider.GetNewsList(1)));
            Assert.Equal("pinned shows 1,shows 1", Titles(_provider.GetNewsList(2)));
        }
    }
}
