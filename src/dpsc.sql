-- Online databáze dpsc (MySQL): tabulky a sloupce, se kterými pracuje MySqlDatabaze.
CREATE TABLE spoty (
    id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    url VARCHAR(200),
    nazev VARCHAR(200),
    popis TEXT,
    praha VARCHAR(50),
    adresa VARCHAR(200),
    metro VARCHAR(200),
    bus VARCHAR(200),
    tramvaj VARCHAR(200),
    mapa VARCHAR(500),
    streetview VARCHAR(500),
    panorama VARCHAR(500),
    velikost VARCHAR(50),
    povrch VARCHAR(50),
    obtiznost VARCHAR(50),
    typ_treninku VARCHAR(50),
    zverejneni DATETIME
) DEFAULT CHARSET=utf8;

CREATE TABLE obrazky (
    id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    id_spotu INT,
    nahled VARCHAR(500),
    obrazek VARCHAR(500)
) DEFAULT CHARSET=utf8;

CREATE TABLE hodnoceni (
    id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    id_spotu INT,
    hodnoceni INT,
    id_uzivatele INT,
    zverejneni DATETIME
) DEFAULT CHARSET=utf8;

CREATE TABLE oblibene (
    id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    id_spotu INT,
    id_uzivatele INT,
    zverejneni DATETIME
) DEFAULT CHARSET=utf8;

CREATE TABLE uzivatele (
    id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    url VARCHAR(200),
    uzivatel VARCHAR(100),
    email VARCHAR(200),
    heslo VARCHAR(200),
    obrazek VARCHAR(200),
    datum DATETIME,
    aktivace VARCHAR(100),
    stav INT
) DEFAULT CHARSET=utf8;
