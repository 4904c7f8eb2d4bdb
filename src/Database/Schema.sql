-- The application's database, in SQLite: the tables the DAL reads and the default dashboard
-- settings. Dates are stored as yyyy-MM-dd text. No column is declared a key: DataTable.Load
-- would take a key for the rows of a query and merge or refuse the rows that repeat it.

CREATE TABLE DashBoardSetting (
    DashID        INTEGER NOT NULL,
    DashSettDesc  TEXT    NOT NULL,
    DashSettValue TEXT
);

CREATE TABLE Scheme (
    SchemeCode TEXT NOT NULL,
    SchemeName TEXT NOT NULL,
    Category   TEXT,
    AMC        TEXT
);

CREATE TABLE SchemeNav (
    SchemeCode TEXT NOT NULL,
    NavDate    TEXT NOT NULL,
    Nav        REAL NOT NULL
);

CREATE TABLE Member (
    MemberCode TEXT NOT NULL,
    MemberName TEXT NOT NULL
);

CREATE TABLE MFTransaction (
    MemberCode TEXT NOT NULL,
    SchemeCode TEXT NOT NULL,
    TranDate   TEXT NOT NULL,
    TranType   TEXT NOT NULL CHECK (TranType IN ('Purchase', 'Redemption')),
    Units      REAL NOT NULL,
    Amount     REAL NOT NULL
);

CREATE TABLE Nfo (
    SchemeName TEXT NOT NULL,
    AMC        TEXT,
    Category   TEXT,
    OpenDate   TEXT NOT NULL,
    CloseDate  TEXT NOT NULL
);

CREATE TABLE Competition (
    CompetitionName TEXT NOT NULL,
    AMC             TEXT,
    StartDate       TEXT NOT NULL,
    EndDate         TEXT NOT NULL,
    Incentive       TEXT
);

CREATE TABLE DashBoardTip (
    SchemeCode TEXT NOT NULL,
    Tip        TEXT
);

CREATE TABLE Policy (
    PolicyNo       TEXT NOT NULL,
    HolderName     TEXT NOT NULL,
    Insurer        TEXT,
    IsLIC          INTEGER NOT NULL DEFAULT 0,
    IsRecordOnly   INTEGER NOT NULL DEFAULT 0,
    Status         TEXT NOT NULL DEFAULT 'InForce' CHECK (Status IN ('InForce', 'Lapsed')),
    Premium        REAL NOT NULL DEFAULT 0,
    NextDueDate    TEXT,
    MaturityDate   TEXT,
    MaturityAmount REAL NOT NULL DEFAULT 0
);

-- Default settings, read by DashID in this order. The names are spelled as the BL classes
-- read them.
INSERT INTO DashBoardSetting (DashID, DashSettDesc, DashSettValue) VALUES
    (1, 'Previous X Days', '7'),
    (1, 'Next X Days', '30'),
    (2, 'Previous X Days', '7'),
    (2, 'Next X Days', '30'),
    (3, 'Previous X Days', 'D~7'),
    (3, 'Next X Days', 'M~1'),
    (4, 'Previous X Days', 'D~0'),
    (4, 'Next X Days', 'M~3'),
    (5, 'Previous X Days', 'D~0'),
    (5, 'Next X Days', 'M~1'),
    (6, 'Less Than X Days', 'D~90'),
    (6, 'More Than X Days', 'D~30'),
    (7, 'Top X Performing Funds', '5'),
    (7, 'Fund Perfomance Default Period', '12'),
    (7, 'Fund Performance Default FundReturn', 'Abs'),
    (7, 'Fund Category', 'Equity'),
    (8, 'Business Performance Period', 'M'),
    (9, 'AppDBName', 'VMGold');
