-- Stand-in for SQL Server and the platform's databases: their tables, in SQLite.
CREATE TABLE News (NewsID INTEGER PRIMARY KEY, Title TEXT, Body TEXT DEFAULT '', NewsType INT DEFAULT 1,
  Hot INT DEFAULT 0, Elite INT DEFAULT 0, [Top] INT DEFAULT 0, ShowOrder INT DEFAULT 0, ShowType INT DEFAULT 0,
  ShowTime DATETIME, IsValidity INT DEFAULT 30, AdminID INT DEFAULT 0, Source TEXT DEFAULT '',
  Action TEXT DEFAULT '', VisitCount INT DEFAULT 0, DateCreated DATETIME);
CREATE TABLE Notice (NoticeID INTEGER PRIMARY KEY, Subject TEXT, Body TEXT);
CREATE TABLE SystemSetInfo (SetName TEXT PRIMARY KEY, SetValue TEXT);
CREATE TABLE GameIntroduction (IntroductionID INTEGER PRIMARY KEY, GameID INT, Title TEXT, Body TEXT);
CREATE TABLE Articles (ArticlesID INTEGER PRIMARY KEY, Title TEXT, Body TEXT);
CREATE TABLE AccountsInfo (UserID INTEGER PRIMARY KEY, Accounts TEXT UNIQUE, InsurePass TEXT);
CREATE TABLE GameScoreInfo (UserID INTEGER PRIMARY KEY, Score BIGINT DEFAULT 0, InsureScore BIGINT DEFAULT 0);
CREATE TABLE OnLineOrder (OrderID TEXT PRIMARY KEY, OperUserID INT, ShareID INT, UserID INT, Accounts TEXT,
  CardTypeID INT, CardTotal INT, GoodsCount INT, OrderAmount DECIMAL(18,2), OrderStatus INT, IPAddress TEXT,
  ApplyDate DATETIME);
CREATE TABLE GlobalLivcard (CardTypeID INTEGER PRIMARY KEY, CardName TEXT, CardPrice DECIMAL(18,2), CardGold INT);
CREATE TABLE GlobalShareInfo (ShareID INTEGER PRIMARY KEY, ShareName TEXT);
CREATE TABLE LivcardAssociator (SerialID TEXT PRIMARY KEY, Password TEXT, CardTypeID INT, UserID INT,
  ApplyDate DATETIME);
CREATE TABLE RecordInsure (RecordID INTEGER PRIMARY KEY, SourceUserID INT, TargetUserID INT, SourceAccounts TEXT,
  TargetAccounts TEXT, SwapScore BIGINT, Revenue BIGINT, TradeType INT, TradeClientIP TEXT, CollectDate DATETIME,
  CollectNote TEXT);
CREATE TABLE RecordDrawInfo (RecordID INTEGER PRIMARY KEY, UserID INT, KindID INT, Score BIGINT, DrawTime DATETIME);
CREATE TABLE GameKindItem (KindID INTEGER PRIMARY KEY, KindName TEXT);
