/*
 * Plain data holder for one detail record, keyed by OrderID and carrying operator, serial ID,
 * account name and IP address.
 */
namespace Game.Entity.Treasure
{
    /// <summary>
    /// 充值明细
    /// </summary>
    public class ShareDetialInfo
    {
        public string OrderID { get; set; }
        public int OperUserID { get; set; }
        public string SerialID { get; set; }
        public string Accounts { get; set; }
        public string IPAddress { get; set; }
    }
}
