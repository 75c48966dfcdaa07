/*
 * Plain data holder for one notice: an ID, a subject and a body.
 */
namespace Game.Entity.NativeWeb
{
    /// <summary>
    /// 公告
    /// </summary>
    public class Notice
    {
        public int NoticeID { get; set; }
        public string Subject { get; set; }
        public string Body { get; set; }
    }
}
