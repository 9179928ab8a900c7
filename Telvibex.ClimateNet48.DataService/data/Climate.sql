-- Climate database read by DbContextClimate (001): tables and columns as KlimaDaten (003) and SystemConfiguration
-- (015) map them. Rebuild the SQLite file with: sqlite3 Climate.db < Climate.sql
--
-- KlimaDatens.TypeOfKlima: 1 = outdoor climate named by its Köppen-Geiger classes, 2 = room climate zone
-- (KlimaDaten.ETypeOfKlima). KoeppenKlassifikationen: the classes of a zone separated by ';' (each class in one zone).
-- UmrechnungsfaktorWasserSaettigungsKonzentration: water content in equilibrium with the climate divided by the
-- water saturation (DIN EN ISO 62, water storage at 23 °C), read off the published sorption isotherm of PA 6
-- (2.8 % at 23 °C / 50 % r. h. against 9.5 % saturation gives 0.30) at the zone's mean relative humidity.
-- SystemConfigurations Klimadaten/ColorTable: "Class=#RRGGBB" pairs separated by ';', the Köppen-Geiger map colours
-- of Beck et al. (2018).
PRAGMA foreign_keys = ON;

CREATE TABLE KlimaDatens (
    Id INTEGER PRIMARY KEY,
    Created DATETIME,
    Kommentar TEXT,
    State INTEGER NOT NULL DEFAULT 0,
    Updated DATETIME,
    Beschreibung TEXT,
    BeschreibungEn TEXT,
    Bezeichnung TEXT,
    BezeichnungEn TEXT,
    KoeppenKlassifikationen TEXT,
    TypeOfKlima INTEGER NOT NULL,
    UmrechnungsfaktorWasserSaettigungsKonzentration REAL
);

CREATE TABLE SystemConfigurations (
    Id INTEGER PRIMARY KEY,
    Section TEXT,
    "Key" TEXT,
    Value TEXT,
    Created DATETIME,
    Kommentar TEXT,
    State INTEGER NOT NULL DEFAULT 0,
    Updated DATETIME,
    UNIQUE (Section, "Key")
);

INSERT INTO KlimaDatens (Id, Bezeichnung, BezeichnungEn, Beschreibung, BeschreibungEn, KoeppenKlassifikationen, TypeOfKlima, UmrechnungsfaktorWasserSaettigungsKonzentration) VALUES
(1, 'Normalklima 23/50', 'Standard atmosphere 23/50', 'Raumklima 23 °C, 50 % relative Luftfeuchte (DIN EN ISO 291)', 'Room climate 23 °C, 50 % relative humidity (ISO 291)', NULL, 2, 0.30),
(2, 'Trockenes Raumklima', 'Dry room climate', 'Beheizter Raum, 20 °C, 35 % relative Luftfeuchte', 'Heated room, 20 °C, 35 % relative humidity', NULL, 2, 0.18),
(3, 'Feuchtes Raumklima', 'Humid room climate', 'Unbeheizter Raum, 23 °C, 75 % relative Luftfeuchte', 'Unheated room, 23 °C, 75 % relative humidity', NULL, 2, 0.50),
(4, 'Tropisch feucht', 'Tropical humid', 'Regenwald- und Monsunklima, mittlere relative Luftfeuchte etwa 85 %', 'Rainforest and monsoon climate, mean relative humidity about 85 %', 'Af;Am', 1, 0.63),
(5, 'Tropisch wechselfeucht', 'Tropical savanna', 'Savannenklima, mittlere relative Luftfeuchte etwa 70 %', 'Savanna climate, mean relative humidity about 70 %', 'Aw', 1, 0.45),
(6, 'Trocken heiß', 'Arid hot', 'Heißes Wüsten- und Steppenklima, mittlere relative Luftfeuchte etwa 30 %', 'Hot desert and steppe climate, mean relative humidity about 30 %', 'BWh;BSh', 1, 0.15),
(7, 'Trocken kalt', 'Arid cold', 'Kaltes Wüsten- und Steppenklima, mittlere relative Luftfeuchte etwa 50 %', 'Cold desert and steppe climate, mean relative humidity about 50 %', 'BWk;BSk', 1, 0.30),
(8, 'Mediterran', 'Mediterranean', 'Sommertrockenes gemäßigtes Klima, mittlere relative Luftfeuchte etwa 65 %', 'Temperate climate with dry summer, mean relative humidity about 65 %', 'Csa;Csb;Csc', 1, 0.40),
(9, 'Feucht subtropisch', 'Humid subtropical', 'Gemäßigtes Klima mit heißem Sommer, mittlere relative Luftfeuchte etwa 75 %', 'Temperate climate with hot summer, mean relative humidity about 75 %', 'Cfa;Cwa', 1, 0.50),
(10, 'Ozeanisch gemäßigt', 'Temperate oceanic', 'Gemäßigtes Klima mit warmem Sommer (Mittel- und Westeuropa), mittlere relative Luftfeuchte etwa 80 %', 'Temperate climate with warm summer (Central and Western Europe), mean relative humidity about 80 %', 'Cfb;Cfc;Cwb;Cwc', 1, 0.56),
(11, 'Kontinental', 'Humid continental', 'Kontinentales Klima mit warmem Sommer, mittlere relative Luftfeuchte etwa 72 %', 'Continental climate with warm summer, mean relative humidity about 72 %', 'Dfa;Dfb;Dwa;Dwb;Dsa;Dsb', 1, 0.47),
(12, 'Subarktisch', 'Subarctic', 'Kontinentales Klima mit kurzem Sommer, mittlere relative Luftfeuchte etwa 75 %', 'Continental climate with short summer, mean relative humidity about 75 %', 'Dfc;Dfd;Dwc;Dwd;Dsc;Dsd', 1, 0.50),
(13, 'Polar', 'Polar', 'Tundra- und Eisklima, mittlere relative Luftfeuchte etwa 80 %', 'Tundra and ice cap climate, mean relative humidity about 80 %', 'ET;EF', 1, 0.56);

INSERT INTO SystemConfigurations (Id, Section, "Key", Value) VALUES
(1, 'Klimadaten', 'ColorTable', 'Af=#0000FF;Am=#0078FF;Aw=#46AAFA;BWh=#FF0000;BWk=#FF9696;BSh=#F5A500;BSk=#FFDC64;Csa=#FFFF00;Csb=#C8C800;Csc=#969600;Cwa=#96FF96;Cwb=#64C864;Cwc=#329632;Cfa=#C8FF50;Cfb=#64FF50;Cfc=#32C800;Dsa=#FF00FF;Dsb=#C800C8;Dsc=#963296;Dsd=#966496;Dwa=#AAAFFF;Dwb=#5A78DC;Dwc=#4B50B4;Dwd=#320087;Dfa=#00FFFF;Dfb=#37C8FF;Dfc=#007D7D;Dfd=#00465F;ET=#B2B2B2;EF=#666666');
