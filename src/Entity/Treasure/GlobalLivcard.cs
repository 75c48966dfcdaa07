/*
 * Plain data holder for one card type: an ID, a name, a decimal price and an int gold amount.
 */
namespace Game.Entity.Treasure
{
    /// <summary>
    /// 充值卡类型
    /// </summary>
    public class GlobalLivcard
    {
        public int CardTypeID { get; set; }
        public string CardName { get; set; }
        public decimal CardPrice { get; set; }
        public int CardGold { get; set; }
    }
}
