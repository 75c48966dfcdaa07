/*
 * Declares the read operations of the website data layer: news lists, a single news item, notices,
 * named settings, game introductions and articles. Paged calls return a PagerSet whose PageSet
 * holds the rows; single-item calls return one entity.
 */
using System.Collections.Generic;
using Game.Entity.NativeWeb;
using Game.Kernel;

namespace Game.IData
{
    /// <summary>
    /// 网站数据访问接口
    /// </summary>
    public interface INativeWebDataProvider
    {
        /// <summary>
        /// showType defaults to 0 and IsReadBody to false, so a caller passing only the first four
        /// arguments, as the example does, gets those values.
        /// </summary>
        IList<News> GetTopNewsList(int typeID, int hot, int elite, int top, short? showType = 0, bool IsReadBody = false);
        IList<News> GetNewsList(short? showType = 0);
        PagerSet GetNewsList(int pageIndex, int pageSize, short? showType = 0);
        News GetNewsByNewsID(int newsID, byte mode, short? showType = 0);
        Notice GetNotice(int noticeID);
        SystemSetInfo GetSystemSetInfoByName(string setName);
        IList<GameIntroduction> GetGameIntroductionList();
        GameIntroduction GetGameIntroductionInfo(int gameIntroductionID, int gameId);
        PagerSet GetArticlesList(int pageIndex, int pageSize, string condition, string orderby);
        Articles GetArticlesInfo(int articlesId);
    }
}
