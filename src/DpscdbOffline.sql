-- Místní databáze (SQL Server Compact): tabulky a sloupce, se kterými pracuje SqlCeDatabaze.
-- ID přiděluje aplikace sama (ZiskaniId nebo ID z MySQL).
CREATE TABLE spoty (
    id INT NOT NULL PRIMARY KEY,
    url NVARCHAR(200),
    nazev NVARCHAR(200),
    popis NVARCHAR(4000),
    praha NVARCHAR(50),
    adresa NVARCHAR(200),
    metro NVARCHAR(200),
    bus NVARCHAR(200),
    tramvaj NVARCHAR(200),
    mapa NVARCHAR(500),
    streetview NVARCHAR(500),
    panorama NVARCHAR(500),
    velikost NVARCHAR(50),
    povrch NVARCHAR(50),
    obtiznost NVARCHAR(50),
    typ_treninku NVARCHAR(50),
    zverejneni DATETIME,
    typ_spotu NVARCHAR(20),
    id_uzivatele INT
);

CREATE TABLE obrazky (
    id INT NOT NULL PRIMARY KEY,
    id_spotu INT,
    nahled NVARCHAR(500),
    obrazek NVARCHAR(500),
    typ_obrazku NVARCHAR(20),
    id_uzivatele INT
);

CREATE TABLE hodnoceni (
    id INT NOT NULL PRIMARY KEY,
    id_spotu INT,
    hodnoceni FLOAT,
    id_uzivatele INT,
    zverejneni DATETIME,
    sqlCe INT,
    mySql INT
);

CREATE TABLE oblibene (
    id INT NOT NULL PRIMARY KEY,
    id_spotu INT,
    id_uzivatele INT,
    zverejneni DATETIME,
    sqlCe INT,
    mySql INT
);

CREATE TABLE uzivatele (
    id INT NOT NULL PRIMARY KEY,
    url NVARCHAR(200),
    uzivatel NVARCHAR(100),
    email NVARCHAR(200),
    heslo NVARCHAR(200),
    obrazek NVARCHAR(200),
    datum DATETIME,
    aktivace NVARCHAR(100),
    stav INT,
    sqlCe INT,
    mySql INT
);
