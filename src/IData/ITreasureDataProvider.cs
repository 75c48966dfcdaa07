/*
 * Declares the data operations for the coin store. These cover online orders and card recharges,
 * bank deposits, withdrawals and transfers, paged records, card type and share lookups, direct
 * gold changes, and generic table queries. Operations that change state report through a Message,
 * and paged queries return a PagerSet.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using Game.Entity.Treasure;
using Game.Kernel;

namespace Game.IData
{
    /// <summary>
    /// 金币库数据访问接口
    /// </summary>
    public interface ITreasureDataProvider
    {
        Message RequestOrder(OnLineOrder orderInfo);
        Message FilliedOnline(ShareDetialInfo olDetial, int isVB);
        Message FilledLivcard(ShareDetialInfo detialInfo, string password);
        OnLineOrder GetOnlineOrder(string orderID);
        PagerSet GetPayRecord(string whereQuery, int pageIndex, int pageSize);
        /// <summary>
        /// InsureIn, InsureOut and InsureTransfer take the trade amount and a minimum trade amount
        /// as int. The example passes 300 with a minimum of 100 and reads the updated GameScoreInfo
        /// from EntityList.
        /// </summary>
        Message InsureIn(int userID, int TradeScore, int minTradeScore, string clientIP, string note);
        Message InsureOut(int userID, string insurePass, int TradeScore, int minTradeScore, string clientIP, string note);
        Message InsureTransfer(int srcUserID, string insurePass, int dstUserID, int TradeScore, int minTradeScore, string clientIP, string note);
        PagerSet GetInsureTradeRecord(string whereQuery, int pageIndex, int pageSize);
        PagerSet GetGameRecord(int userId, DateTime? startTime, DateTime? endTime, int pageIndex, int pageSize);
        GlobalLivcard GetGlobalLivcardInfo(int cardTypeID);
        GlobalShareInfo GetGlobalShareInfo(int shareId);
        /// <summary>
        /// ChangeGold takes a signed 64-bit change and returns nothing, so callers get no Message
        /// back.
        /// </summary>
        void ChangeGold(int userID, long changeCount, string clientIP);
        /// <summary>
        /// The GetList overloads drop trailing arguments one at a time, from field aliases down to
        /// just table, page index and page size.
        /// </summary>
        PagerSet GetList(string tableName, int pageIndex, int pageSize, string pkey, string whereQuery, string[] fields, string[] fieldAlias);
        PagerSet GetList(string tableName, int pageIndex, int pageSize, string pkey, string whereQuery, string[] fields);
        PagerSet GetList(string tableName, int pageIndex, int pageSize, string pkey, string whereQuery);
        PagerSet GetList(string tableName, int pageIndex, int pageSize, string pkey);
        PagerSet GetList(string tableName, int pageIndex, int pageSize);
        PagerSet GetAllList(string tableName, string pkey, string whereQuery);
        PagerSet GetNumberList(string tableName, string whereQuery, string pkey, int number);
        DataSet GetDataSetByWhere(string sqlQuery);
        T GetEntity<T>(string commandText, List<DbParameter> parms);
        T GetEntity<T>(string commandText);
    }
}
