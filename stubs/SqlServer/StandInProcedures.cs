// Stand-in for SQL Server and the platform's databases: their stored procedures, one method each.
using System;

namespace Game.Stubs.SqlServer
{
    /// <summary>
    /// 存储过程的替身：每个方法返回存储过程的返回值（0 为成功）
    /// </summary>
    public static class StandInProcedures
    {
        /// <summary>
        /// 新闻详情：IsLoaded 为 1 时浏览量加一
        /// </summary>
        public static int NativeWeb_GetNewsInfo(ProcedureCall call)
        {
            if (call.Long("IsLoaded") == 1)
            {
                call.Execute("UPDATE News SET VisitCount=VisitCount+1 WHERE NewsID=@NewsID");
            }
            return call.Done("SELECT * FROM News WHERE NewsID=@NewsID");
        }

        /// <summary>
        /// 请求订单：检查帐号、订单号与卡类型，保存订单
        /// </summary>
        public static int GSP_MB_RequestOrder(ProcedureCall call)
        {
            if (call.Scalar("SELECT 1 FROM AccountsInfo WHERE Accounts=@Accounts") == null)
            {
                return call.Fail(1, "帐号不存在");
            }
            if (call.Scalar("SELECT 1 FROM OnLineOrder WHERE OrderID=@OrderID") != null)
            {
                return call.Fail(2, "订单号已存在");
            }
            if (call.Scalar("SELECT 1 FROM GlobalLivcard WHERE CardTypeID=@CardTypeID") == null)
            {
                return call.Fail(3, "充值卡类型不存在");
            }
            call.Execute("INSERT INTO OnLineOrder (OrderID, OperUserID, ShareID, UserID, Accounts, CardTypeID, CardTotal, GoodsCount, OrderAmount, OrderStatus, IPAddress, ApplyDate) "
                + "SELECT @OrderID, @OperUserID, @ShareID, a.UserID, @Accounts, @CardTypeID, @CardTotal, c.CardGold*@CardTotal, @OrderAmount, 0, @IPAddress, GETDATE() "
                + "FROM AccountsInfo a, GlobalLivcard c WHERE a.Accounts=@Accounts AND c.CardTypeID=@CardTypeID");
            return call.Done("SELECT * FROM OnLineOrder WHERE OrderID=@OrderID");
        }

        /// <summary>
        /// 完成在线充值：订单的游戏币加到用户
        /// </summary>
        public static int GSP_MB_FilledOnline(ProcedureCall call)
        {
            object status = call.Scalar("SELECT OrderStatus FROM OnLineOrder WHERE OrderID=@OrderID");
            if (status == null)
            {
                return call.Fail(1, "订单不存在");
            }
            if (Convert.ToInt32(status) != 0)
            {
                return call.Fail(2, "订单已经充值");
            }
            call.Execute("UPDATE GameScoreInfo SET Score=Score+(SELECT GoodsCount FROM OnLineOrder WHERE OrderID=@OrderID) "
                + "WHERE UserID=(SELECT UserID FROM OnLineOrder WHERE OrderID=@OrderID); UPDATE OnLineOrder SET OrderStatus=1 WHERE OrderID=@OrderID");
            return call.Done(null);
        }

        /// <summary>
        /// 充值卡充值：卡类型的游戏币加到用户，卡记为已用
        /// </summary>
        public static int GSP_MB_FilledLivcard(ProcedureCall call)
        {
            if (call.Scalar("SELECT 1 FROM AccountsInfo WHERE Accounts=@Accounts") == null)
            {
                return call.Fail(1, "帐号不存在");
            }
            if (call.Scalar("SELECT 1 FROM LivcardAssociator WHERE SerialID=@SerialID") == null)
            {
                return call.Fail(2, "充值卡不存在");
            }
            if (call.Scalar("SELECT 1 FROM LivcardAssociator WHERE SerialID=@SerialID AND Password=@LivPassword") == null)
            {
                return call.Fail(3, "充值卡密码错误");
            }
            if (call.Scalar("SELECT 1 FROM LivcardAssociator WHERE SerialID=@SerialID AND UserID IS NOT NULL") != null)
            {
                return call.Fail(4, "充值卡已经使用");
            }
            call.Execute("UPDATE GameScoreInfo SET Score=Score+(SELECT c.CardGold FROM LivcardAssociator l JOIN GlobalLivcard c ON c.CardTypeID=l.CardTypeID WHERE l.SerialID=@SerialID) "
                + "WHERE UserID=(SELECT UserID FROM AccountsInfo WHERE Accounts=@Accounts); "
                + "UPDATE LivcardAssociator SET UserID=(SELECT UserID FROM AccountsInfo WHERE Accounts=@Accounts), ApplyDate=GETDATE() WHERE SerialID=@SerialID");
            return call.Done(null);
        }

        /// <summary>
        /// 存入银行
        /// </summary>
        public static int GSP_MB_UserInsureIn(ProcedureCall call)
        {
            int refusal = CheckTrade(call, "SELECT Score FROM GameScoreInfo WHERE UserID=@UserID", "携带的游戏币不足");
            if (refusal != 0)
            {
                return refusal;
            }
            call.Execute("UPDATE GameScoreInfo SET Score=Score-@TradeScore, InsureScore=InsureScore+@TradeScore WHERE UserID=@UserID");
            Record(call, "UserID", "UserID", 1);
            return call.Done("SELECT * FROM GameScoreInfo WHERE UserID=@UserID");
        }

        /// <summary>
        /// 从银行取出
        /// </summary>
        public static int GSP_MB_UserInsureOut(ProcedureCall call)
        {
            if (call.Scalar("SELECT 1 FROM AccountsInfo WHERE UserID=@UserID AND InsurePass=@InsurePass") == null)
            {
                return call.Fail(1, "银行密码错误");
            }
            int refusal = CheckTrade(call, "SELECT InsureScore FROM GameScoreInfo WHERE UserID=@UserID", "银行的游戏币不足");
            if (refusal != 0)
            {
                return refusal;
            }
            call.Execute("UPDATE GameScoreInfo SET Score=Score+@TradeScore, InsureScore=InsureScore-@TradeScore WHERE UserID=@UserID");
            Record(call, "UserID", "UserID", 2);
            return call.Done("SELECT * FROM GameScoreInfo WHERE UserID=@UserID");
        }

        /// <summary>
        /// 银行转账
        /// </summary>
        public static int GSP_MB_UserInsureTransfer(ProcedureCall call)
        {
            if (call.Scalar("SELECT 1 FROM AccountsInfo WHERE UserID=@SrcUserID AND InsurePass=@InsurePass") == null)
            {
                return call.Fail(1, "银行密码错误");
            }
            if (call.Long("SrcUserID") == call.Long("DstUserID") || call.Scalar("SELECT 1 FROM AccountsInfo WHERE UserID=@DstUserID") == null)
            {
                return call.Fail(4, "目标用户不存在或是自己");
            }
            int refusal = CheckTrade(call, "SELECT InsureScore FROM GameScoreInfo WHERE UserID=@SrcUserID", "银行的游戏币不足");
            if (refusal != 0)
            {
                return refusal;
            }
            call.Execute("INSERT OR IGNORE INTO GameScoreInfo (UserID) VALUES (@DstUserID); "
                + "UPDATE GameScoreInfo SET InsureScore=InsureScore-@TradeScore WHERE UserID=@SrcUserID; "
                + "UPDATE GameScoreInfo SET InsureScore=InsureScore+@TradeScore WHERE UserID=@DstUserID");
            Record(call, "SrcUserID", "DstUserID", 3);
            return call.Done(null);
        }

        /// <summary>
        /// 充值游戏币
        /// </summary>
        public static int GSP_GM_ChangeGold(ProcedureCall call)
        {
            call.Execute("UPDATE GameScoreInfo SET Score=Score+@ChangeCount WHERE UserID=@UserID");
            return call.Done(null);
        }

        private static int CheckTrade(ProcedureCall call, string balanceSql, string shortText)
        {
            long tradeScore = call.Long("TradeScore");
            if (tradeScore < call.Long("MinTradeScore"))
            {
                return call.Fail(2, "交易的游戏币低于最少额度");
            }
            if (tradeScore > Convert.ToInt64(call.Scalar(balanceSql) ?? 0L))
            {
                return call.Fail(3, shortText);
            }
            return 0;
        }

        private static void Record(ProcedureCall call, string source, string target, int tradeType)
        {
            call.Execute(string.Format("INSERT INTO RecordInsure (SourceUserID, TargetUserID, SourceAccounts, TargetAccounts, SwapScore, Revenue, TradeType, TradeClientIP, CollectDate, CollectNote) "
                + "SELECT s.UserID, t.UserID, s.Accounts, t.Accounts, @TradeScore, 0, {2}, @ClientIP, GETDATE(), @strNote FROM AccountsInfo s, AccountsInfo t WHERE s.UserID=@{0} AND t.UserID=@{1}",
                source, target, tradeType));
        }
    }
}
