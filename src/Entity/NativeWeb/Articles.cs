/*
 * Plain data holder for one article: an ID, a title and its body text.
 */
namespace Game.Entity.NativeWeb
{
    /// <summary>
    /// 图文文章
    /// </summary>
    public class Articles
    {
        public int ArticlesID { get; set; }
        public string Title { get; set; }
        public string Body { get; set; }
    }
}
