/*
 * Reads website content (news, notices, system settings, game introductions and articles) by
 * building SQL text and running it through the Database helper inherited from BaseDataProvider.
 * Two table providers are created in the constructor, and the single-record lookups for game
 * introductions and articles hand them only a WHERE clause. The paged lists fill a PagerParameters
 * object and pass it to the inherited GetPagerSet2. In the news queries a showType of 1 selects
 * ShowType 2 and a showType of 2 selects ShowType 1; null, the default 0 and any other value add
 * no ShowType filter.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Runtime.CompilerServices;
using System.Text;
using Game.Entity.NativeWeb;
using Game.IData;
using Game.Kernel;

namespace Game.Data
{
    /// <summary>
    /// 网站数据访问类
    /// </summary>
    public class NativeWebDataProvider : BaseDataProvider, INativeWebDataProvider
    {
        /// <summary>
        /// Provider for the GameIntroduction table, set once in the constructor and given a WHERE
        /// clause by GetGameIntroductionInfo.
        /// </summary>
        private ITableProvider _gameIntroductionTable = null;
        /// <summary>
        /// Provider for the Articles table, used the same way by GetArticlesInfo.
        /// </summary>
        private ITableProvider _articlesTable = null;

        /// <summary>
        /// 构造函数
        /// </summary>
        public NativeWebDataProvider(string connString)
            : base(connString)
        {
            // Both providers are assigned here, so they are ready before any lookup method is
            // called.
            _gameIntroductionTable = GetTableProvider("GameIntroduction");
            _articlesTable = GetTableProvider("Articles");
        }

#region 新闻管理

        /// <summary>
        /// 获取TOP新闻列表
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public IList<News> GetTopNewsList(int typeID, int hot, int elite, int top, short? showType = 0, bool IsReadBody = false)
        {
            List<DbParameter> pars = new List<DbParameter>();
            // The row limit goes straight into the SQL text, so top 5 gives "select Top 5 *";
            // "where 1=1" lets every later filter start with "and".
            StringBuilder strSql = new StringBuilder().AppendFormat("select Top {0} * from News with(nolock) where 1=1 ", top);
			if (IsReadBody)
			{
				// With IsReadBody set, rows whose body is an empty string are left out.
				strSql.Append(" and body !='' ");
			}	
            // Keeps a row only while its age in days is below its own IsValidity column: a row
            // created 3 days ago passes with IsValidity 7 but not with 3, since 3 < 3 is false.
            strSql.Append(" and DateDiff(day,DateCreated,Getdate())< IsValidity ");
            // Rows scheduled for later stay hidden until ShowTime has passed, and rows with no
            // ShowTime show at once.
            strSql.Append(" AND (ShowTime < GETDATE() OR ShowTime IS NULL ) ");
            // A nonzero typeID is bound as a parameter, while 0 falls back to the literal NewsType
            // 1.
            if (typeID != 0)
            {
                strSql.AppendFormat(" and {0}=@{0} ", "NewsType");
                pars.Add(Database.MakeInParam("NewsType", typeID));
            }
            else
            {
                strSql.AppendFormat(" and {0}={1} ", "NewsType", 1);
            }
            // The Hot and Elite filters apply only for positive values, so 0 or a negative value
            // means "any".
            if (hot > 0)
            {
                strSql.AppendFormat(" and {0}=@{0} ", "Hot");
                pars.Add(Database.MakeInParam("Hot", hot));
            }
            if (elite > 0)
            {
                strSql.AppendFormat(" and {0}=@{0} ", "Elite");
                pars.Add(Database.MakeInParam("Elite", elite));
            }
            if (showType != null)
            {
                // The mapping is crossed: 1 requires ShowType 2 and 2 requires ShowType 1, and
                // other values match nothing here and add no filter.
                switch (showType)
                {
                    case 1:
                        strSql.AppendFormat(" and {0} in ({1}) ", "ShowType", 2);
                        break;
                    case 2:
                        strSql.AppendFormat(" and {0} in ({1}) ", "ShowType", 1);
                        break;
                }
            }
            // Rows with a higher ShowOrder come first, and rows with equal ShowOrder are ordered
            // newest first.
            strSql.Append(" Order by ShowOrder DESC,DateCreated Desc ");
            return Database.ExecuteObjectList<News>(strSql.ToString(), pars);
        }

        /// <summary>
        /// 新闻列表
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public IList<News> GetNewsList(short? showType = 0)
        {
            StringBuilder strSql = new StringBuilder();
            // NewsType is fixed at 1, and a row must either have DateCreated equal to today at
            // midnight, written as a literal formatted with the process's current culture, or have
            // a Top value above zero.
            strSql.Append(" SELECT * FROM News with(nolock) where NewsType=1 ")
                .Append(" and DateDiff(day,DateCreated,Getdate())< IsValidity ")
                .Append(" AND (DateCreated = '")
                .Append(DateTime.Now.Date.ToString())
                .Append("' OR Top > 0) ");
            if (showType != null)
            {
                switch (showType)
                {
                    case 1:
                        strSql.AppendFormat(" and {0} in ({1}) ", "ShowType", 2);
                        break;
                    case 2:
                        strSql.AppendFormat(" and {0} in ({1}) ", "ShowType", 1);
                        break;
                }
            }
            // Applies the same ShowTime rule as GetTopNewsList, then sorts pinned rows first by
            // their Top value.
            strSql.Append(" AND (ShowTime < GETDATE() OR ShowTime IS NULL ) ORDER BY Top Desc, ShowOrder DESC,DateCreated DESC ");

            return Database.ExecuteObjectList<News>(strSql.ToString());
        }


        /// <summary>
        /// 新闻列表
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public PagerSet GetNewsList(int pageIndex, int pageSize, short? showType = 0)
        {
            // Uses the same validity and ShowTime filter as the other news queries, with NewsType
            // fixed at 1.
            string condition = " NewsType=1  and DateDiff(day,DateCreated,Getdate())< IsValidity AND (ShowTime < GETDATE() OR ShowTime IS NULL ) ";

            if (showType != null)
            {
                switch (showType)
                {
                    case 1:
                        condition += string.Format(" and {0} in ({1}) ", "ShowType", 2);
                        break;
                    case 2:
                        condition += string.Format(" and {0} in ({1}) ", "ShowType", 1);
                        break;
                }
            }

            string orderby = "  Top Desc, ShowOrder DESC,DateCreated DESC ";
            // The rows on each page carry only these columns.
            string[] fields = new string[] 
                              {
                                  "NewsID",
                                  "Top",
                                  "Title",
                                  "Action",
                                  "Elite",
                                  "Hot",
                                  "AdminID",
                                  "Source",
                                  "NewsType",
                                  "IsValidity",
                                  "DateCreated"
                              };
            // The table name, sort order, filter and page position are passed together, and the
            // inherited GetPagerSet2 does the paging.
            PagerParameters pagerParas = new PagerParameters("News", orderby, condition, pageIndex, pageSize);
            pagerParas.Fields = fields;
            pagerParas.CacherSize = CacherSize.Min;
            return GetPagerSet2(pagerParas);
        }

        /// <summary>
        /// 获取新闻信息
        /// </summary>
        /// <param name="newsID"></param>
        /// <param name="mode">是否增加浏览量</param>
        /// <param name="showType">显示位置</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public News GetNewsByNewsID(int newsID, byte mode, short? showType = 0)
        {
            News news = null;
            // Modes 1 and 2 call the same stored procedure and pass the mode as IsLoaded; showType
            // is ignored for both.
            switch (mode)
            {
                // Mode 1 passes IsLoaded 1 to the procedure.
                case 1:
                    {
                        List<DbParameter> pars = new List<DbParameter>();
                        pars.Add(Database.MakeInParam("NewsID", newsID));
                        pars.Add(Database.MakeInParam("IsLoaded", 1));

                        news = Database.RunProcObject<News>("NativeWeb_GetNewsInfo", pars);
                        break;
                    }
                // Mode 2 passes IsLoaded 2 to the procedure.
                case 2:
                    {
                        List<DbParameter> pars = new List<DbParameter>();
                        pars.Add(Database.MakeInParam("NewsID", newsID));
                        pars.Add(Database.MakeInParam("IsLoaded", 2));

                        news = Database.RunProcObject<News>("NativeWeb_GetNewsInfo", pars);
                        break;
                    }
                // Any other mode runs a plain SELECT of the listed columns for the given NewsID,
                // then applies the showType filter.
                default:
                    {
                        string strSql = string.Format(" SELECT NewsID,Hot,Elite,[Top],Title,AdminID,[Source],DateCreated,IsValidity,[Action],VisitCount,NewsType,ShowType FROM News with(nolock) where NewsID={0} ", newsID);

                        if (showType != null)
                        {
                            switch (showType)
                            {
                                case 1:
                                    strSql += string.Format(" and {0} in ({1}) ", "ShowType", 2);
                                    break;
                                case 2:
                                    strSql += string.Format(" and {0} in ({1}) ", "ShowType", 1);
                                    break;
                            }
                        }

                        news = Database.ExecuteObject<News>(strSql);

                        break;
                    }
            }

            return news;
        }
#endregion

#region 通知管理

        /// <summary>
        /// 通知内容
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Notice GetNotice(int noticeID)
        {
            // The integer noticeID is written directly into the SQL text.
            string sqlStr = string.Format(@"SELECT * FROM [dbo].[Notice] WHERE [NoticeID] = {0}", noticeID);

            return Database.ExecuteObject<Notice>(sqlStr);
        }

        /// <summary>
        /// 获取系统设置信息
        /// </summary>
        /// <param name="setName"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public SystemSetInfo GetSystemSetInfoByName(string setName)
        {
            List<DbParameter> pars = new List<DbParameter>();
            string strSql = "SELECT * FROM [dbo].[SystemSetInfo] WITH (NOLOCK)";
            // For a null, empty or whitespace name no WHERE clause is added, so the query covers
            // the whole table and ExecuteObject maps a single result from it.
            if (!string.IsNullOrWhiteSpace(setName))
            {
                strSql += " WHERE SetName=@SetName";
                pars.Add(Database.MakeInParam("SetName", setName));
            }

            return Database.ExecuteObject<SystemSetInfo>(strSql, pars);
        }
#endregion

        /// <summary>
        /// 游戏介绍列表
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public IList<GameIntroduction> GetGameIntroductionList()
        {
            StringBuilder strSql = new StringBuilder();
            // No filter follows "where 1=1", so every introduction is returned, ordered by
            // IntroductionID ascending.
            strSql.Append(" SELECT * FROM dbo.GameIntroduction with(nolock) where 1=1 ");
            strSql.Append(" ORDER BY IntroductionID ASC ");
            return Database.ExecuteObjectList<GameIntroduction>(strSql.ToString());
        }

        /// <summary>
        /// 返回某个游戏介绍信息
        /// </summary>
        /// <param name="gameIntroductionID">gameIntroductionID</param>
        /// <param name="gameId">gameId</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public GameIntroduction GetGameIntroductionInfo(int gameIntroductionID, int gameId)
        {
            string strSql = string.Empty;
            // gameIntroductionID takes precedence: (3, 5) filters on IntroductionID 3, (0, 5)
            // gives " Where GameID =5", and (0, 0) passes an empty clause.
            if (gameIntroductionID > 0)
            {
                strSql = string.Format(" Where IntroductionID ={0}", gameIntroductionID);
            }
            else if (gameId > 0)
            {
                strSql = string.Format(" Where GameID ={0}", gameId);
            }
            return _gameIntroductionTable.GetObject<GameIntroduction>(strSql);
        }

#region 图文管理

        /// <summary>
        /// 获取文章列表
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public PagerSet GetArticlesList(int pageIndex, int pageSize, string condition, string orderby)
        {
            // The caller's condition and orderby go into the SQL unchanged, and no field list is
            // set here.
            PagerParameters pagerParas = new PagerParameters("Articles", orderby, condition, pageIndex, pageSize);
            return GetPagerSet2(pagerParas);
        }

        /// <summary>
        /// 返回某个文章详细信息
        /// </summary>
        /// <param name="articlesId">articlesId</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Articles GetArticlesInfo(int articlesId)
        {
            // For example, articlesId 12 gives " Where ArticlesID =12", which is passed to the
            // Articles table provider.
            string strSql = string.Format(" Where ArticlesID ={0}", articlesId);
            return _articlesTable.GetObject<Articles>(strSql);
        }
#endregion
    }
}
