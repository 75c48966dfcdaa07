/*
 * Plain data holder for one news item. DbHelper's mapper fills such objects by matching column
 * names to these property names without regard to case, and it skips NULL columns. When a column
 * is NULL or absent, ShowTime stays null and the other value-type properties keep their defaults.
 */
using System;

namespace Game.Entity.NativeWeb
{
    /// <summary>
    /// 新闻
    /// </summary>
    public class News
    {
        public int NewsID { get; set; }
        public string Title { get; set; }
        public string Body { get; set; }
        public int NewsType { get; set; }
        public int Hot { get; set; }
        public int Elite { get; set; }
        public int Top { get; set; }
        public int ShowOrder { get; set; }
        public int ShowType { get; set; }
        public DateTime? ShowTime { get; set; }
        public int IsValidity { get; set; }
        public int AdminID { get; set; }
        public string Source { get; set; }
        public string Action { get; set; }
        public int VisitCount { get; set; }
        public DateTime DateCreated { get; set; }
    }
}
