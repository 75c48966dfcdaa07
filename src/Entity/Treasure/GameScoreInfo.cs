/*
 * One user's coins: Score in hand and InsureScore in the bank, both 64-bit.
 */
namespace Game.Entity.Treasure
{
    /// <summary>
    /// 用户金币信息
    /// </summary>
    public class GameScoreInfo
    {
        public int UserID { get; set; }
        public long Score { get; set; }
        public long InsureScore { get; set; }
    }
}
