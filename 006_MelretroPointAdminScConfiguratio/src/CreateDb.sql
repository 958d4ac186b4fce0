-- The snapshot database of Site Collection Configuration, run once by Form_Main.SetupDatabase when it
-- creates the file (MelretroSqlCeSupport runs the parts between the GO lines one by one). Deleting a
-- farm deletes its site collections, a site collection its snapshots, a snapshot its values.
CREATE TABLE Farms (
    FarmID int IDENTITY(1,1) PRIMARY KEY,
    FarmGUID nvarchar(50) NOT NULL UNIQUE,
    FarmTitle nvarchar(255) NOT NULL
)
GO
CREATE TABLE SiteCollections (
    SiteCollID int IDENTITY(1,1) PRIMARY KEY,
    SiteCollGUID nvarchar(50) NOT NULL UNIQUE,
    FarmID int NOT NULL REFERENCES Farms(FarmID) ON DELETE CASCADE,
    Title nvarchar(255) NOT NULL,
    Url nvarchar(1024) NOT NULL
)
GO
CREATE TABLE Snapshots (
    SnapshotID int IDENTITY(1,1) PRIMARY KEY,
    SiteCollID int NOT NULL REFERENCES SiteCollections(SiteCollID) ON DELETE CASCADE,
    SnapshotDate datetime NOT NULL
)
GO
CREATE TABLE SnapshotNameValues (
    SSValueID int IDENTITY(1,1) PRIMARY KEY,
    SnapshotID int NOT NULL REFERENCES Snapshots(SnapshotID) ON DELETE CASCADE,
    SSPropname nvarchar(255) NOT NULL,
    SSType int NOT NULL,
    SSString ntext NULL,
    SSBool bit NULL,
    SSLong bigint NULL,
    SSDate datetime NULL
)
GO
