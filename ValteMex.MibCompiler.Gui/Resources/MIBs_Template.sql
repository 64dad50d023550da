-- Empty MIB database (SQLite, read and written through stubs/OleDb). MIBs_Template.db, embedded as the
-- MIBs_Template resource, is made from this file: sqlite3 MIBs_Template.db < MIBs_Template.sql
CREATE TABLE Tree (
    MIB TEXT NOT NULL COLLATE NOCASE,
    Name TEXT NOT NULL COLLATE NOCASE,
    [Primary] INTEGER NOT NULL DEFAULT 0,
    ParentOID TEXT NOT NULL,
    [Index] INTEGER NOT NULL,
    OID TEXT NOT NULL,
    TypeI INTEGER NOT NULL,
    TypeS TEXT NOT NULL,
    Description TEXT NOT NULL,
    Access INTEGER NOT NULL,
    Status INTEGER NOT NULL,
    Enum TEXT NOT NULL COLLATE NOCASE,
    Parse TEXT,
    Units TEXT,
    IndexBy TEXT,
    Calculation TEXT
);
CREATE INDEX TreeOID ON Tree (OID);
CREATE INDEX TreeParentOID ON Tree (ParentOID);
CREATE INDEX TreeMibName ON Tree (MIB, Name);

CREATE TABLE Enums (
    Name TEXT NOT NULL COLLATE NOCASE,
    [Value] INTEGER NOT NULL,
    Enum TEXT NOT NULL
);
CREATE INDEX EnumsName ON Enums (Name);

CREATE TABLE SourceFiles (
    Id INTEGER PRIMARY KEY AUTOINCREMENT,
    MibName TEXT NOT NULL COLLATE NOCASE,
    ZippedText BLOB NOT NULL
);
