/*
 * Plain data holder pairing a share ID with its name.
 */
namespace Game.Entity.Treasure
{
    /// <summary>
    /// 充值渠道
    /// </summary>
    public class GlobalShareInfo
    {
        public int ShareID { get; set; }
        public string ShareName { get; set; }
    }
}
