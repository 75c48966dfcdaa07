/*
 * Plain data holder for one online order. It records who placed the order and for which user and
 * account, plus the share and card type. It also holds the counts, a decimal amount, a status
 * code, the client IP address and the application time.
 */
using System;

namespace Game.Entity.Treasure
{
    /// <summary>
    /// 在线充值订单
    /// </summary>
    public class OnLineOrder
    {
        public string OrderID { get; set; }
        public int OperUserID { get; set; }
        public int ShareID { get; set; }
        public int UserID { get; set; }
        public string Accounts { get; set; }
        public int CardTypeID { get; set; }
        public int CardTotal { get; set; }
        public int GoodsCount { get; set; }
        public decimal OrderAmount { get; set; }
        public int OrderStatus { get; set; }
        public string IPAddress { get; set; }
        public DateTime ApplyDate { get; set; }
    }
}
