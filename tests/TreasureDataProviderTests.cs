using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using Game.Data;
using Game.Entity.Treasure;
using Game.Kernel;
using Xunit;

namespace Game.Tests
{
    public class TreasureDataProviderTests : StandInTest
    {
        private readonly TreasureDataProvider _provider;

        public TreasureDataProviderTests()
        {
            Exec("INSERT INTO AccountsInfo VALUES (1, 'alice', 'pw'), (2, 'bob', 'pw2'); INSERT INTO GameScoreInfo VALUES (1, 1000, 500), (2, 0, 0);"
                + "INSERT INTO GlobalLivcard VALUES (1, 'gold card', 10, 100); INSERT INTO GlobalShareInfo VALUES (3, 'online bank');"
                + "INSERT INTO LivcardAssociator (SerialID, Password, CardTypeID) VALUES ('S1', 'secret', 1)");
            _provider = new TreasureDataProvider(ConnectionString);
        }

        private Message Order(string orderID)
        {
            // Orders two cards of type 1 for alice, so the stored GoodsCount should be 2 × 100 =
            // 200, with UserID resolved from the account name.
            return _provider.RequestOrder(new OnLineOrder { OrderID = orderID, ShareID = 3, Accounts = "alice", CardTypeID = 1, CardTotal = 2, OrderAmount = 20.5m, IPAddress = "127.0.0.1" });
        }

        private ShareDetialInfo Detail(string orderID, string serialID = null)
        {
            return new ShareDetialInfo { OrderID = orderID, SerialID = serialID, Accounts = "alice", IPAddress = "127.0.0.1" };
        }

        private GameScoreInfo Score(int userID)
        {
            return _provider.GetEntity<GameScoreInfo>("SELECT * FROM GameScoreInfo WHERE UserID=" + userID);
        }

        [Fact]
        public void RequestOrderStoresTheOrder()
        {
            Message message = Order("A1");

            Assert.True(message.Success);
            OnLineOrder order = (OnLineOrder)Assert.Single(message.EntityList);
            Assert.Equal(1, order.UserID);
            Assert.Equal(200, order.GoodsCount);
            Assert.Equal(20.5m, _provider.GetOnlineOrder("A1").OrderAmount);
        }

        [Fact]
        public void FilledOnlinePaysTheOrder()
        {
            Order("A1");

            Assert.True(_provider.FilliedOnline(Detail("A1"), 0).Success);
            // Paying order A1 adds its 200 to alice's 1000 and marks the order with status 1.
            Assert.Equal(1200, Score(1).Score);
            Assert.Equal(1, _provider.GetOnlineOrder("A1").OrderStatus);
        }

        [Fact]
        public void FilledLivcardUsesTheCard()
        {
            Assert.True(_provider.FilledLivcard(Detail(null, "S1"), "secret").Success);
            // Card S1 is worth its type's 100, so 1000 becomes 1100, and the card row now names
            // UserID 1 and has an ApplyDate.
            Assert.Equal(1100, Score(1).Score);
            Assert.NotNull(_provider.GetDataSetByWhere("SELECT * FROM LivcardAssociator WHERE UserID=1 AND ApplyDate IS NOT NULL").Tables[0].Rows[0]);
        }

        [Fact]
        public void PayRecordsArePaged()
        {
            Order("A1");
            Order("A2");
            Order("A3");

            // All three orders of user 1 are counted, and the page asked for begins with A3.
            PagerSet page = _provider.GetPayRecord("UserID=1", 2, 2);

            Assert.Equal(3, page.RecordCount);
            Assert.Equal("A3", page.PageSet.Tables[0].Rows[0]["OrderID"]);
        }

        [Fact]
        public void BankDepositAndWithdrawalMoveTheScore()
        {
            // Depositing 300 against a minimum of 100 moves 1000/500 to 700/800; withdrawing the
            // full 800 then gives 1500/0.
            GameScoreInfo deposited = (GameScoreInfo)Assert.Single(_provider.InsureIn(1, 300, 100, "127.0.0.1", "in").EntityList);
            Assert.Equal(700, deposited.Score);
            Assert.Equal(800, deposited.InsureScore);

            GameScoreInfo withdrawn = (GameScoreInfo)Assert.Single(_provider.InsureOut(1, "pw", 800, 100, "127.0.0.1", "out").EntityList);
            Assert.Equal(1500, withdrawn.Score);
            Assert.Equal(0, withdrawn.InsureScore);
        }

        [Fact]
        public void BankTransferMovesTheScoreAndIsRecorded()
        {
            // Alice's bank of 500 loses 200 and bob's gains it. The record row, found by source
            // account, names bob as target, keeps the note and has trade type 3, read back as a
            // long.
            Assert.True(_provider.InsureTransfer(1, "pw", 2, 200, 100, "127.0.0.1", "gift").Success);
            Assert.Equal(300, Score(1).InsureScore);
            Assert.Equal(200, Score(2).InsureScore);

            DataRow record = _provider.GetInsureTradeRecord("SourceAccounts='alice'", 1, 10).PageSet.Tables[0].Rows[0];
            Assert.Equal("bob", record["TargetAccounts"]);
            Assert.Equal(3L, record["TradeType"]);
            Assert.Equal("gift", record["CollectNote"]);
        }

        [Fact]
        public void GameRecordsFilterByDateAndJoinTheKind()
        {
            Exec("INSERT INTO GameKindItem VALUES (9, 'chess'); INSERT INTO RecordDrawInfo (UserID, KindID, Score, DrawTime) VALUES "
                + "(1, 9, 5, " + Day(-10) + "), (1, 9, 6, " + Day(-2) + "), (1, 9, 7, " + Day(-1) + "), (2, 9, 8, " + Day(-1) + ")");

            // Of user 1's three draws, only those two days and one day back fall in the last five
            // days, and user 2's draw is excluded. Two records with a PageCount of 2 means one row
            // per page; the row returned is the score-6 draw, with its kind name joined from
            // GameKindItem.
            PagerSet page = _provider.GetGameRecord(1, DateTime.Today.AddDays(-5), DateTime.Today, 2, 1);

            Assert.Equal(2, page.RecordCount);
            Assert.Equal(2, page.PageCount);
            DataRow row = page.PageSet.Tables[0].Rows[0];
            Assert.Equal(6L, row["Score"]);
            Assert.Equal("chess", row["ServerKindName"]);
        }

        [Fact]
        public void CardTypeAndPayChannelAreRead()
        {
            Assert.Equal(100, _provider.GetGlobalLivcardInfo(1).CardGold);
            Assert.Equal("online bank", _provider.GetGlobalShareInfo(3).ShareName);
        }

        [Fact]
        public void ChangeGoldAddsToTheScore()
        {
            // Bob starts at 0, so adding 50 leaves 50.
            _provider.ChangeGold(2, 50, "127.0.0.1");

            Assert.Equal(50, Score(2).Score);
        }

        [Fact]
        public void GenericListsSelectFieldsConditionsAndCounts()
        {
            // Field and alias arrays rename Accounts to Name, and descending UserID with one row
            // per page gives bob. The calls after it check a raw condition, a count of all
            // accounts, and that GetNumberList with 1 returns one row.
            DataTable aliased = _provider.GetList("AccountsInfo", 1, 1, "UserID DESC", "", new[] { "Accounts" }, new[] { "Name" }).PageSet.Tables[0];
            Assert.Equal("bob", aliased.Rows[0]["Name"]);
            Assert.Equal("alice", _provider.GetList("AccountsInfo", 1, 10, "UserID", "InsurePass='pw'").PageSet.Tables[0].Rows[0]["Accounts"]);
            Assert.Equal(2, _provider.GetList("AccountsInfo", 1, 10).RecordCount);
            Assert.Equal(2, _provider.GetAllList("AccountsInfo", "UserID", "").PageSet.Tables[0].Rows.Count);
            Assert.Equal(1, _provider.GetNumberList("AccountsInfo", "", "UserID", 1).PageSet.Tables[0].Rows.Count);
        }

        [Fact]
        public void QueriesTakeTSql()
        {
            DataSet data = _provider.GetDataSetByWhere("SELECT TOP 1 Accounts FROM [dbo].AccountsInfo WITH(NOLOCK) ORDER BY UserID DESC");
            Assert.Equal("bob", Assert.Single(data.Tables[0].Rows.Cast<DataRow>())["Accounts"]);

            // A parameter made with the name UserID, without @, binds to @UserID in the query; a
            // user with no score row gives null.
            DbParameter userID = new DbHelper(ConnectionString).MakeInParam("UserID", 2);
            Assert.Equal(0, _provider.GetEntity<GameScoreInfo>("SELECT * FROM GameScoreInfo WHERE UserID=@UserID", new List<DbParameter> { userID }).Score);
            Assert.Null(_provider.GetEntity<GameScoreInfo>("SELECT * FROM GameScoreInfo WHERE UserID=3"));
        }

        [Fact]
        public void ProceduresRefuseAndChangeNothing()
        {
            // A1 is paid first, so alice holds 1200. Each call below must then fail: a repeated
            // order ID, paying A1 again, a wrong card password, a deposit of 50 under the minimum
            // of 100, a wrong bank password, and a transfer of 600 from a bank of 500.
            Order("A1");
            _provider.FilliedOnline(Detail("A1"), 0);

            Message[] refused =
            {
                Order("A1"),
                _provider.FilliedOnline(Detail("A1"), 0),
                _provider.FilledLivcard(Detail(null, "S1"), "wrong"),
                _provider.InsureIn(1, 50, 100, "127.0.0.1", ""),
                _provider.InsureOut(1, "wrong", 200, 100, "127.0.0.1", ""),
                _provider.InsureTransfer(1, "pw", 2, 600, 100, "127.0.0.1", ""),
            };

            foreach (Message message in refused)
            {
                Assert.False(message.Success);
                Assert.NotEmpty(message.Content);
                Assert.Empty(message.EntityList);
            }
            // Balances stay at 1200 and 500 and no bank record is written, so refusals leave no
            // partial change behind.
            Assert.Equal(1200, Score(1).Score);
            Assert.Equal(500, Score(1).InsureScore);
            Assert.Equal(0, _provider.GetList("RecordInsure", 1, 10).RecordCount);
        }
    }
}
