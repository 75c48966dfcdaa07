/*
 * Runs the treasure database's recharge orders, bank (insure) deposits, withdrawals and transfers,
 * gold changes, record paging and single-row lookups through the inherited Database object. Each
 * write builds a DbParameter list and hands it to a stored procedure. Most of these go through
 * MessageHelper with a trailing error-description output parameter, so callers get a Message
 * rather than an exception path. Reads either map one row with ExecuteObject or build
 * PagerParameters for the inherited GetPagerSet2. The one exception is GetGameRecord, which writes
 * its own ROW_NUMBER paging SQL and count query. No state is kept between calls apart from the
 * connection string given to the base class.
 */
using System.Data;
using System.Collections.Generic;
using Game.Entity.Treasure;
using Game.IData;
using Game.Entity;
using Game.Kernel;
using System;
using System.Text;
using System.Data.Common;

namespace Game.Data
{
    /// <summary>
    /// 数据提供者类
    /// </summary>
    public class TreasureDataProvider : BaseDataProvider, ITreasureDataProvider
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public TreasureDataProvider(string connString)
            : base(connString)
        {
        }

        #region 充值订单

        /// <summary>
        /// 请求订单
        /// </summary>
        /// <param name="orderInfo">订单实体</param>
        public Message RequestOrder(OnLineOrder orderInfo)
        {
            // Parameters are added in the same order as the procedure's arguments, with the
            // error-description output parameter last.
            List<DbParameter> parms = new List<DbParameter>();

            parms.Add(Database.MakeInParam("OperUserID", orderInfo.OperUserID));
            parms.Add(Database.MakeInParam("ShareID", orderInfo.ShareID));
            parms.Add(Database.MakeInParam("Accounts", orderInfo.Accounts));
            parms.Add(Database.MakeInParam("OrderID", orderInfo.OrderID));
            parms.Add(Database.MakeInParam("CardTypeID", orderInfo.CardTypeID));
            parms.Add(Database.MakeInParam("CardTotal", orderInfo.CardTotal));
            parms.Add(Database.MakeInParam("OrderAmount", orderInfo.OrderAmount));
            parms.Add(Database.MakeInParam("IPAddress", orderInfo.IPAddress));
            // The output parameter is sized to 127 characters and lets GSP_MB_RequestOrder report
            // why an order was refused; it travels in the same list as the inputs.
            parms.Add(Database.MakeOutParam("@strErrorDescribe", typeof(string), 127));

            // Unlike the two fill methods, which call plain GetMessage, this call is typed with
            // OnLineOrder.
            return MessageHelper.GetMessageForObject<OnLineOrder>(Database, "GSP_MB_RequestOrder", parms);
        }

        /// <summary>
        /// 用户充值
        /// </summary>
        /// <param name="olDetial">充值单号</param>
        /// <param name="isVB">判断是否为VB调用</param>
        public Message FilliedOnline(ShareDetialInfo olDetial, int isVB)
        {

            // Only the order ID is sent, not amounts, so the procedure reads the order details
            // from its own stored order row.
            List<DbParameter> parms = new List<DbParameter>();

            parms.Add(Database.MakeInParam("OrderID", olDetial.OrderID));
            // isVB is passed through untouched as an int flag, so the procedure itself decides how
            // that caller differs.
            parms.Add(Database.MakeInParam("IsVB", isVB));
            parms.Add(Database.MakeInParam("IPAddress", olDetial.IPAddress));
            parms.Add(Database.MakeOutParam("@strErrorDescribe", typeof(string), 127));

            return MessageHelper.GetMessage(Database, "GSP_MB_FilledOnline", parms);
        }

        /// <summary>
        /// 充值卡充值
        /// </summary>
        /// <param name="detialInfo">实体</param>
        /// <param name="password">密码</param>
        public Message FilledLivcard(ShareDetialInfo detialInfo, string password)
        {
            List<DbParameter> parms = new List<DbParameter>();

            // The card password is passed as its own argument rather than taken from detialInfo,
            // and goes to the procedure together with the card serial.
            parms.Add(Database.MakeInParam("OperUserID", detialInfo.OperUserID));
            parms.Add(Database.MakeInParam("SerialID", detialInfo.SerialID));
            parms.Add(Database.MakeInParam("LivPassword", password));
            parms.Add(Database.MakeInParam("Accounts", detialInfo.Accounts));
            parms.Add(Database.MakeInParam("IPAddress", detialInfo.IPAddress));
            parms.Add(Database.MakeOutParam("@strErrorDescribe", typeof(string), 127));

            return MessageHelper.GetMessage(Database, "GSP_MB_FilledLivcard", parms);
        }

        /// <summary>
        /// 获取订单
        /// </summary>
        /// <param name="orderID">订单ID</param>
        public OnLineOrder GetOnlineOrder(string orderID)
        {
            // NOLOCK lets the lookup read without waiting on locks held by order writers, at the
            // cost of possibly seeing uncommitted rows.
            string commandText = "SELECT * FROM OnLineOrder(NOLOCK) WHERE OrderID=@OrderID";

            List<DbParameter> parms = new List<DbParameter>();
            parms.Add(Database.MakeInParam("OrderID", orderID));

            // The order ID is bound as a parameter; ExecuteObject maps the matching row onto an
            // OnLineOrder.
            return Database.ExecuteObject<OnLineOrder>(commandText, parms);
        }

        /// <summary>
        /// 获取充值记录
        /// </summary>
        public PagerSet GetPayRecord(string whereQuery, int pageIndex, int pageSize)
        {
            // Pages OnLineOrder by OrderID, fetching only the listed columns; whereQuery is handed
            // to PagerParameters as given.
            string tableName = "OnLineOrder";
            string[] fields = new string[] {
                    "OrderID",
                    "UserID",
                    "Accounts",
                    "CardTypeID",
                    "GoodsCount",
                    "OrderAmount",
                    "OrderStatus",
                    "ApplyDate",
                    "IPAddress",
                    "ShareID"};

            PagerParameters pagerParams = new PagerParameters(tableName, "OrderID", whereQuery, pageIndex, pageSize);
            pagerParams.Fields = fields;
            // Every GetPagerSet2 caller in this class sets CacherSize to 2 before paging.
            pagerParams.CacherSize = 2;
            return GetPagerSet2(pagerParams);
        }
        #endregion

        #region 银行转帐

        /// <summary>
        /// 游戏币存入银行
        /// </summary>
        public Message InsureIn(int userID, int TradeScore, int minTradeScore, string clientIP, string note)
        {
            List<DbParameter> parms = new List<DbParameter>();

            // MinTradeScore goes with TradeScore so the procedure can compare the requested amount
            // against the minimum; no check is made here.
            parms.Add(Database.MakeInParam("UserID", userID));//userid
            parms.Add(Database.MakeInParam("MinTradeScore", minTradeScore));//最少转账额度
            parms.Add(Database.MakeInParam("TradeScore", TradeScore));//转账
            parms.Add(Database.MakeInParam("ClientIP", clientIP));
            parms.Add(Database.MakeInParam("@strNote", note));
            parms.Add(Database.MakeOutParam("@strErrorDescribe", typeof(string), 127));

            // Typed with GameScoreInfo, as is InsureOut, while InsureTransfer uses plain
            // GetMessage.
            return MessageHelper.GetMessageForObject<GameScoreInfo>(Database, "GSP_MB_UserInsureIn", parms);
        }

        /// <summary>
        /// 游戏取出银行
        /// </summary>
        public Message InsureOut(int userID, string insurePass, int TradeScore, int minTradeScore, string clientIP, string note)
        {
            List<DbParameter> parms = new List<DbParameter>();
            // Withdrawal differs from deposit only in also sending the bank password, InsurePass,
            // for the procedure to check.
            parms.Add(Database.MakeInParam("UserID", userID));//userid
            parms.Add(Database.MakeInParam("InsurePass", insurePass));//Pass
            parms.Add(Database.MakeInParam("MinTradeScore", minTradeScore));//最少转账额度
            parms.Add(Database.MakeInParam("TradeScore", TradeScore));//转账
            parms.Add(Database.MakeInParam("ClientIP", clientIP));
            parms.Add(Database.MakeInParam("@strNote", note));
            parms.Add(Database.MakeOutParam("@strErrorDescribe", typeof(string), 127));

            return MessageHelper.GetMessageForObject<GameScoreInfo>(Database, "GSP_MB_UserInsureOut", parms);
        }

        /// <summary>
        /// 银行转账
        /// </summary>
        public Message InsureTransfer(int srcUserID, string insurePass, int dstUserID, int TradeScore, int minTradeScore, string clientIP, string note)
        {
            List<DbParameter> parms = new List<DbParameter>();

            // Source and destination user IDs are both sent, and the password belongs to the
            // source account.
            parms.Add(Database.MakeInParam("SrcUserID", srcUserID));
            parms.Add(Database.MakeInParam("InsurePass", insurePass));
            parms.Add(Database.MakeInParam("DstUserID", dstUserID));
            parms.Add(Database.MakeInParam("MinTradeScore", minTradeScore));
            parms.Add(Database.MakeInParam("TradeScore", TradeScore));
            parms.Add(Database.MakeInParam("ClientIP", clientIP));
            parms.Add(Database.MakeInParam("@strNote", note));
            parms.Add(Database.MakeOutParam("@strErrorDescribe", typeof(string), 127));

            return MessageHelper.GetMessage(Database, "GSP_MB_UserInsureTransfer", parms);
        }

        /// <summary>
        /// 获取转账记录
        /// </summary>
        public PagerSet GetInsureTradeRecord(string whereQuery, int pageIndex, int pageSize)
        {
            // Pages RecordInsure by RecordID over the nine listed columns, with the same
            // CacherSize setting as the other paged reads.
            string tableName = "RecordInsure";
            string[] fields = new string[] 
            {
                "RecordID", 
                "SourceAccounts", 
                "TargetAccounts",
                "SwapScore",
                "Revenue",
                "TradeType",
                "TradeClientIP", 
                "CollectDate",
                "CollectNote" 
            };
            PagerParameters pagerParams = new PagerParameters(tableName, "RecordID", whereQuery, pageIndex, pageSize);
            pagerParams.Fields = fields;
            pagerParams.CacherSize = 2;
            return GetPagerSet2(pagerParams);
        }
        #endregion

        #region 游戏账单

        /// <summary>
        /// 游戏记录
        /// </summary>
        /// <param name="userId">用户ID</param>
        /// <param name="startTime">开始时间</param>
        /// <param name="endTime">结束时间</param>
        /// <param name="pageIndex">页码</param>
        /// <param name="pageSize">页大小</param>
        public PagerSet GetGameRecord(int userId, DateTime? startTime, DateTime? endTime, int pageIndex, int pageSize)
        {
            // Two statements are built in step: one selects the page and one counts every matching
            // row, and both get the same date filters so the total matches the rows paged over.
            StringBuilder strSql = new StringBuilder();
            StringBuilder strCount = new StringBuilder();
            // ROW_NUMBER ordered by RecordID descending numbers the newest record as 1. The left
            // join keeps records with no matching GameKindItem, whose ServerKindName is then null.
            // userId is an int formatted straight into the text.
            strSql.AppendFormat(@"select * from (select ROW_NUMBER() over(order by a.RecordID desc) as id,a.*,g.KindName ServerKindName from RecordDrawInfo a left join GameKindItem g on g.KindID=a.KindID where UserID={0} ", userId);
            // The count query reads RecordDrawInfo alone, without the join.
            strCount.AppendFormat(@" select COUNT(1) as nCount from RecordDrawInfo where UserID={0} ", userId);
            List<DbParameter> parms = new List<DbParameter>();
            // A null startTime or endTime leaves that bound open, so passing both null counts and
            // pages all of the user's records.
            if (startTime != null)
            {
                strSql.Append(" and DrawTime >= @BeginDate");
                strCount.Append(" and DrawTime >= @BeginDate");
                parms.Add(Database.MakeInParam("BeginDate", startTime.Value));
            }
            if (endTime != null)
            {
                strSql.Append(" and DrawTime <= @EndDate");
                strCount.Append(" and DrawTime <= @EndDate");
                parms.Add(Database.MakeInParam("EndDate", endTime.Value));
            }
            // The inner query is closed as derived table temp so the row number can be filtered
            // on.
            strSql.Append(") as temp where id between @minNumberNum and @maxNumberNum");
            // Row bounds are 1-based and inclusive. For example, pageIndex 3 and pageSize 10 give
            // rows 21 through 30, and pageIndex 1 gives rows 1 through pageSize.
            parms.Add(Database.MakeInParam("minNumberNum", (pageIndex - 1) * pageSize + 1));
            parms.Add(Database.MakeInParam("maxNumberNum", pageIndex * pageSize));
            // The count runs first, using the same parameter array; the count text does not
            // reference minNumberNum and maxNumberNum.
            DataSet data = Database.ExecuteDataset(CommandType.Text, strCount.ToString(), parms.ToArray());
            int total = Convert.ToInt32(data.Tables[0].Rows[0]["nCount"]);
            // This rounds up, so pageSize must be non-zero. For example, a total of 25 with
            // pageSize 10 gives 2 + 1 = 3 pages, a total of 20 gives 2, and a total of 0 gives 0.
            int pageCount = (total % pageSize == 0) ? (total / pageSize) : (total / pageSize + 1);
            // The page query runs second with a fresh array from the same list, and its DataSet
            // becomes the PagerSet data.
            DataSet pageData = Database.ExecuteDataset(CommandType.Text, strSql.ToString(), parms.ToArray());
            return new PagerSet(pageIndex, pageSize, pageCount, total, pageData);
        }
        #endregion

        #region 全局配置


        /// <summary>
        /// 获取卡配置 
        /// </summary>
        /// <param name="cardTypeID">卡类型ID</param>
        public GlobalLivcard GetGlobalLivcardInfo(int cardTypeID)
        {
            // cardTypeID is an int, so concatenating it yields a plain number in the WHERE clause;
            // ExecuteObject maps the matching row.
            string commandText = "SELECT * FROM GlobalLivcard WHERE CardTypeID=" + cardTypeID;

            return Database.ExecuteObject<GlobalLivcard>(commandText);
        }

        /// <summary>
        /// 获取商品配置 
        /// </summary>
        /// <param name="shareId">商品ID</param>
        public GlobalShareInfo GetGlobalShareInfo(int shareId)
        {
            // Same pattern as the card lookup, but built with string.Format on the int share ID.
            string commandText = string.Format("SELECT * FROM GlobalShareInfo WHERE ShareID={0}", shareId);

            return Database.ExecuteObject<GlobalShareInfo>(commandText);
        }

        #endregion

        #region 游戏币操作

        /// <summary>
        /// 充值游戏币
        /// </summary>
        /// <param name="clientIP">IP地址</param>
        /// <param name="userID">用户ID</param>
        /// <param name="changeCount">改变数目</param>
        public void ChangeGold(int userID, long changeCount, string clientIP)
        {
            List<DbParameter> parms = new List<DbParameter>();
            // changeCount is a long and is passed through unchanged, so its sign is left for
            // GSP_GM_ChangeGold to interpret.
            parms.Add(Database.MakeInParam("UserID", userID));
            parms.Add(Database.MakeInParam("ChangeCount", changeCount));
            parms.Add(Database.MakeInParam("ClientIP", clientIP));

            // ExecuteNonQuery's result is discarded, so this method reports nothing back to its
            // caller.
            Database.ExecuteNonQuery(CommandType.StoredProcedure, "GSP_GM_ChangeGold", parms.ToArray());
        }

        #endregion


        #region 自定义数据集方法

        /// <summary>
        /// 分页获取记录集
        /// </summary>
        /// <param name="tableName">表名</param>
        /// <param name="pageIndex">译妈</param>
        /// <param name="pageSize">页大小</param>
        /// <param name="pkey">主键</param>
        /// <param name="whereQuery">查询条件</param>
        /// <param name="fields">字段查询</param>
        /// <param name="fieldAlias">字段别名(必须与字段数组一一对应)，将应用于立体页面数据绑定</param>
        public PagerSet GetList(string tableName, int pageIndex, int pageSize, string pkey, string whereQuery, string[] fields, string[] fieldAlias)
        {
            // fieldAlias is passed with fields to the PagerParameters constructor, which pairs the
            // two arrays by position.
            PagerParameters pagerParams = new PagerParameters(tableName, pkey, whereQuery, pageIndex, pageSize, fields, fieldAlias);
            pagerParams.CacherSize = 2;
            return GetPagerSet2(pagerParams);
        }

        /// <summary>
        /// 分页获取记录集
        /// </summary>
        /// <param name="tableName">表名</param>
        /// <param name="pageIndex">译妈</param>
        /// <param name="pageSize">页大小</param>
        /// <param name="pkey">主键</param>
        /// <param name="whereQuery">查询条件</param>
        /// <param name="fields">字段查询</param>
        public PagerSet GetList(string tableName, int pageIndex, int pageSize, string pkey, string whereQuery, string[] fields)
        {
            // Same as the alias overload, but with the field list only.
            PagerParameters pagerParams = new PagerParameters(tableName, pkey, whereQuery, pageIndex, pageSize, fields);
            pagerParams.CacherSize = 2;
            return GetPagerSet2(pagerParams);
        }

        /// <summary>
        /// 分页获取记录集
        /// </summary>
        /// <param name="tableName">表名</param>
        /// <param name="pageIndex">译妈</param>
        /// <param name="pageSize">页大小</param>
        /// <param name="pkey">主键</param>
        public PagerSet GetList(string tableName, int pageIndex, int pageSize, string pkey, string whereQuery)
        {
            // No field list is given, so the columns selected are whatever PagerParameters uses by
            // default.
            PagerParameters pagerParams = new PagerParameters(tableName, pkey, whereQuery, pageIndex, pageSize);
            pagerParams.CacherSize = 2;
            return GetPagerSet2(pagerParams);
        }

        /// <summary>
        /// 分页获取记录集
        /// </summary>
        /// <param name="tableName">表名</param>
        /// <param name="pageIndex">译妈</param>
        /// <param name="pageSize">页大小</param>
        /// <param name="pkey">主键</param>
        public PagerSet GetList(string tableName, int pageIndex, int pageSize, string pkey)
        {
            // No where clause is given, only table, key and page.
            PagerParameters pagerParams = new PagerParameters(tableName, pkey, pageIndex, pageSize);
            pagerParams.CacherSize = 2;
            return GetPagerSet2(pagerParams);
        }

        /// <summary>
        /// 分页获取记录集
        /// </summary>
        /// <param name="tableName">表名</param>
        /// <param name="pageIndex">译妈</param>
        /// <param name="pageSize">页大小</param>
        public PagerSet GetList(string tableName, int pageIndex, int pageSize)
        {
            // The key is passed as an empty string, so this overload pages a table without naming
            // a key column.
            PagerParameters pagerParams = new PagerParameters(tableName, "", pageIndex, pageSize);
            pagerParams.CacherSize = 2;
            return GetPagerSet2(pagerParams);
        }

        /// <summary>
        /// 获取全部记录集
        /// </summary>
        /// <param name="tableName">表名</param>
        /// <param name="pkey">主键</param>
        /// <param name="whereQuery">查询条件</param>
        public PagerSet GetAllList(string tableName, string pkey, string whereQuery)
        {
            // Asks for page 1 with a page size of int.MaxValue, so a single page spans every row
            // matching whereQuery.
            PagerParameters pagerParams = new PagerParameters(tableName, pkey, whereQuery, 1, int.MaxValue);
            pagerParams.CacherSize = 2;
            return GetPagerSet2(pagerParams);
        }

        /// <summary>
        /// 获取记录集
        /// </summary>
        /// <param name="tableName">表名</param>
        /// <param name="pkey">主键</param>
        /// <param name="whereQuery">查询条件</param>
        /// <param name="number">数量</param>
        public PagerSet GetNumberList(string tableName, string whereQuery, string pkey, int number)
        {
            // The method takes whereQuery before pkey, but the constructor takes pkey first; the
            // arguments are reordered here to fit. Page 1 of size number yields the first number
            // rows in key order.
            PagerParameters pagerParams = new PagerParameters(tableName, pkey, whereQuery, 1, number);
            pagerParams.CacherSize = 2;
            return GetPagerSet2(pagerParams);
        }

        /// <summary>
        /// 执行一个查询并返回数据集
        /// </summary>
        /// <param name="sqlQuery">查询语句</param>
        public DataSet GetDataSetByWhere(string sqlQuery)
        {
            // Runs sqlQuery as given and returns its DataSet, with no parameters or paging.
            return Database.ExecuteDataset(sqlQuery);
        }


        #endregion

        #region 通过查询方式获取一个实体

        /// <summary>
        /// 获取实体通过参数
        /// </summary>
        /// <param name="commandText">sql语句</param>
        /// <param name="parms">参数</param>
        public T GetEntity<T>(string commandText, List<DbParameter> parms)
        {
            // Generic pass-through to ExecuteObject, letting callers map any query's row onto T
            // with bound parameters.
            return Database.ExecuteObject<T>(commandText, parms);
        }

        /// <summary>
        /// 获取实体通过参数
        /// </summary>
        /// <param name="commandText">sql语句</param>
        public T GetEntity<T>(string commandText)
        {
            // Same as the parameterised overload, for command text that needs no parameters.
            return Database.ExecuteObject<T>(commandText);
        }

        #endregion
    }
}
