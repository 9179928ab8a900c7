-- Material and machine catalogue read by DbContextPolCycleTime (020): tables and columns as the entities of 015 and
-- OnModelCreating map them. Rebuild the SQLite file with: sqlite3 PolCycleTime.db < PolCycleTime.sql
--
-- Values are text (WertVon/WertBis) in the invariant number format ("1.04"), the form DmFormStoff, DmZusatzStoff and
-- SgMaschineItemViewModel parse. Units as the calculations of 005 use them: density g/cm³, E-modulus MPa, specific
-- volume of the melt cm³/g, volume-related heat capacity J/(cm³·K), thermal conductivity W/(m·K), volume-related heat
-- of fusion J/cm³, temperatures °C, injection pressure bar, residence time min. Polymer.PolymerStruktur:
-- 10 amorphous, 20 semi-crystalline, 25 semi-crystalline elastomer, 30 amorphous elastomer, 40 mesomorphic.
-- Figures: typical values of the data sheets (ISO 10350 / CAMPUS) and processing guides of the material types.
PRAGMA foreign_keys = ON;

CREATE TABLE Einheiten (Id INTEGER PRIMARY KEY, "Key" TEXT, Kuerzel TEXT, TypeOfEinheit INTEGER NOT NULL DEFAULT 0,
    Created DATETIME, Kommentar TEXT, State INTEGER NOT NULL DEFAULT 0, Updated DATETIME);

CREATE TABLE Normen (Id INTEGER PRIMARY KEY, Beschreibung TEXT, CreationContext INTEGER NOT NULL DEFAULT 0,
    Kurzbezeichnung TEXT, TypeOfNorm INTEGER NOT NULL DEFAULT 0, Created DATETIME, Kommentar TEXT,
    State INTEGER NOT NULL DEFAULT 0, Updated DATETIME, KurzbezeichnungEn TEXT, BeschreibungEn TEXT);

CREATE TABLE Fertigungsverfahren (Id INTEGER PRIMARY KEY, Bezeichnung TEXT, Beschreibung TEXT, Created DATETIME,
    Kommentar TEXT, State INTEGER NOT NULL DEFAULT 0, Updated DATETIME, BezeichnungEn TEXT, BeschreibungEn TEXT);

CREATE TABLE Polymere (Id INTEGER PRIMARY KEY, Beschreibung TEXT, CreationContext INTEGER NOT NULL DEFAULT 0,
    Kuerzel TEXT, PolymerStruktur INTEGER NOT NULL, Created DATETIME, Kommentar TEXT, State INTEGER NOT NULL DEFAULT 0,
    Updated DATETIME, BeschreibungEn TEXT, KuerzelEn TEXT);

CREATE TABLE FormStoffe (Id INTEGER PRIMARY KEY, CreationContext INTEGER NOT NULL DEFAULT 0, Created DATETIME,
    Kommentar TEXT, State INTEGER NOT NULL DEFAULT 0, Updated DATETIME, Norm_Id INTEGER REFERENCES Normen (Id),
    Polymer_Id INTEGER NOT NULL REFERENCES Polymere (Id));

CREATE TABLE ZusatzStoffe (Id INTEGER PRIMARY KEY, Beschreibung TEXT, CreationContext INTEGER NOT NULL DEFAULT 0,
    Gestalt INTEGER NOT NULL DEFAULT 0, Kuerzel TEXT, Created DATETIME, Kommentar TEXT, State INTEGER NOT NULL DEFAULT 0,
    Updated DATETIME, BeschreibungEn TEXT);

CREATE TABLE ZusatzStoffAnteile (Id INTEGER PRIMARY KEY, ProzentVon REAL NOT NULL, ProzentBis REAL, Created DATETIME,
    Kommentar TEXT, State INTEGER NOT NULL DEFAULT 0, Updated DATETIME,
    FormmasseZusatzStoff_Id INTEGER NOT NULL REFERENCES ZusatzStoffe (Id), FormStoff_Id INTEGER REFERENCES FormStoffe (Id));

CREATE TABLE Stoffeigenschaften (Id INTEGER PRIMARY KEY, TypeOfValue INTEGER NOT NULL DEFAULT 0, Beschreibung TEXT,
    "Key" TEXT, Name TEXT, TypeOfGroup INTEGER NOT NULL DEFAULT 0, Created DATETIME, Kommentar TEXT,
    State INTEGER NOT NULL DEFAULT 0, Updated DATETIME, Einheit_Id INTEGER REFERENCES Einheiten (Id),
    Pruefnorm_Id INTEGER REFERENCES Normen (Id), BeschreibungEn TEXT, NameEn TEXT);

CREATE TABLE StoffEigenschaftswerte (Id INTEGER PRIMARY KEY, WertBis TEXT, WertVon TEXT, Created DATETIME,
    Kommentar TEXT, State INTEGER NOT NULL DEFAULT 0, Updated DATETIME,
    Eigenschaft_Id INTEGER NOT NULL REFERENCES Stoffeigenschaften (Id), EigenschaftsAenderung_Id INTEGER,
    FormStoff_Id INTEGER REFERENCES FormStoffe (Id), FormmasseZusatzStoff_Id INTEGER REFERENCES ZusatzStoffe (Id),
    Metall_Id INTEGER);

CREATE TABLE VerarbeitungsEigenschaften (Id INTEGER PRIMARY KEY, TypeOfValue INTEGER NOT NULL DEFAULT 0,
    Bezeichnung TEXT, Created DATETIME, Kommentar TEXT, State INTEGER NOT NULL DEFAULT 0, Updated DATETIME,
    Einheit_Id INTEGER REFERENCES Einheiten (Id),
    FertigungsVerfahren_Id INTEGER NOT NULL REFERENCES Fertigungsverfahren (Id),
    PruefNorm_Id INTEGER REFERENCES Normen (Id), BezeichnungEn TEXT);

CREATE TABLE VerarbeitungsEigenschaftsWerte (Id INTEGER PRIMARY KEY, WertVon TEXT, WertBis TEXT, Created DATETIME,
    Kommentar TEXT, State INTEGER NOT NULL DEFAULT 0, Updated DATETIME,
    VerarbeitungsEigenschaft_Id INTEGER REFERENCES VerarbeitungsEigenschaften (Id),
    FormStoff_Id INTEGER REFERENCES FormStoffe (Id));

CREATE TABLE Orte (Id INTEGER PRIMARY KEY, Bezeichnung TEXT, BreiteX REAL, BreiteY REAL, Hoehe REAL, Kuerzel TEXT,
    Typ INTEGER NOT NULL DEFAULT 0, TypeOfLocation INTEGER NOT NULL DEFAULT 0, Winkel REAL, X REAL, Y REAL, Z REAL,
    Created DATETIME, Kommentar TEXT, State INTEGER NOT NULL DEFAULT 0, Updated DATETIME, SteuerNummer TEXT,
    TypFirma INTEGER, Discriminator TEXT, Parent_Id INTEGER REFERENCES Orte (Id),
    RechnungMitMehrwertSteuer INTEGER NOT NULL DEFAULT 0);

CREATE TABLE Anschriften (Id INTEGER PRIMARY KEY, Anschrift1 TEXT, Anschrift2 TEXT, Anschrift3 TEXT,
    Name1 TEXT NOT NULL, Name2 TEXT, Name3 TEXT, Created DATETIME, Kommentar TEXT, State INTEGER NOT NULL DEFAULT 0,
    Updated DATETIME, Ort_Id INTEGER NOT NULL REFERENCES Orte (Id));

CREATE TABLE KontaktInfos (Id INTEGER PRIMARY KEY, EMail TEXT, Fax TEXT, InternetUrl TEXT, Telefon TEXT,
    TypeOfKontakt INTEGER NOT NULL DEFAULT 0, TypeOfKontext INTEGER NOT NULL DEFAULT 0, Created DATETIME, Kommentar TEXT,
    State INTEGER NOT NULL DEFAULT 0, Updated DATETIME, Person_Id INTEGER,
    WohnOrtOderFirmenAnschrift_Id INTEGER REFERENCES Anschriften (Id), Kunde_Id INTEGER);

CREATE TABLE Maschinen (Id INTEGER PRIMARY KEY, Beschreibung TEXT, Bezeichnung TEXT NOT NULL,
    TypeOfMaschine INTEGER NOT NULL DEFAULT 0, Created DATETIME, Kommentar TEXT, State INTEGER NOT NULL DEFAULT 0,
    Updated DATETIME, HerstellerKontaktInfo_Id INTEGER REFERENCES KontaktInfos (Id), BezeichnungEn TEXT,
    BeschreibungEn TEXT);

CREATE TABLE MaschinenEigenschaften (Id INTEGER PRIMARY KEY, TypeOfValue INTEGER NOT NULL DEFAULT 0, Name TEXT,
    "Key" TEXT, Created DATETIME, Kommentar TEXT, State INTEGER NOT NULL DEFAULT 0, Updated DATETIME,
    Einheit_Id INTEGER REFERENCES Einheiten (Id), Norm_Id INTEGER REFERENCES Normen (Id), Beschreibung TEXT,
    NameEn TEXT, BeschreibungEn TEXT);

CREATE TABLE MaschinenEigenschaftsWerte (Id INTEGER PRIMARY KEY, WertBis TEXT, WertVon TEXT, Created DATETIME,
    Kommentar TEXT, State INTEGER NOT NULL DEFAULT 0, Updated DATETIME,
    Eigenschaft_Id INTEGER NOT NULL REFERENCES MaschinenEigenschaften (Id),
    Maschine_Id INTEGER REFERENCES Maschinen (Id));

CREATE TABLE SystemConfiguration (Id INTEGER PRIMARY KEY, Section TEXT, "Key" TEXT, Value TEXT, Created DATETIME,
    Kommentar TEXT, State INTEGER NOT NULL DEFAULT 0, Updated DATETIME);

INSERT INTO Einheiten (Id, "Key", Kuerzel) VALUES
(1, 'GrammProKubikzentimeter', 'g/cm³'), (2, 'Megapascal', 'MPa'), (3, 'KubikzentimeterProGramm', 'cm³/g'),
(4, 'JouleProKubikzentimeterKelvin', 'J/(cm³·K)'), (5, 'WattProMeterKelvin', 'W/(m·K)'), (6, 'JouleProKubikzentimeter', 'J/cm³'),
(7, 'GradCelsius', '°C'), (8, 'Bar', 'bar'), (9, 'Minute', 'min'), (10, 'Kilonewton', 'kN'), (11, 'Kubikzentimeter', 'cm³'),
(12, 'Sekunde', 's'), (13, 'Eins', '-');

INSERT INTO Normen (Id, Kurzbezeichnung, Beschreibung, KurzbezeichnungEn, BeschreibungEn) VALUES
(1, 'DIN EN ISO 1183', 'Bestimmung der Dichte von nicht verschäumten Kunststoffen', 'ISO 1183', 'Determination of the density of non-cellular plastics'),
(2, 'DIN EN ISO 527', 'Bestimmung der Zugeigenschaften', 'ISO 527', 'Determination of tensile properties'),
(3, 'DIN EN ISO 11357', 'Dynamische Differenz-Thermoanalyse (DSC)', 'ISO 11357', 'Differential scanning calorimetry (DSC)'),
(4, 'ISO 17744', 'Bestimmung des spezifischen Volumens als Funktion von Temperatur und Druck (pvT)', 'ISO 17744', 'Determination of specific volume as a function of temperature and pressure (pvT)'),
(5, 'DIN EN ISO 22007', 'Bestimmung der Wärmeleitfähigkeit', 'ISO 22007', 'Determination of thermal conductivity'),
(6, 'EUROMAP 6', 'Spritzgießmaschinen: Bestimmung der Trockenlaufzeit', 'EUROMAP 6', 'Injection moulding machines: determination of dry cycle time');

INSERT INTO Fertigungsverfahren (Id, Bezeichnung, Beschreibung, BezeichnungEn, BeschreibungEn) VALUES
(1, 'Spritzgießen', 'Spritzgießen von Thermoplasten', 'Injection moulding', 'Injection moulding of thermoplastics');

INSERT INTO Stoffeigenschaften (Id, "Key", Name, NameEn, Einheit_Id, Pruefnorm_Id) VALUES
(1, 'Dichte', 'Dichte', 'Density', 1, 1),
(2, 'E0-Modul', 'Zug-E-Modul', 'Tensile modulus', 2, 2),
(3, 'SpezVolumenImSchmelzZustand', 'Spezifisches Volumen der Schmelze', 'Specific volume of the melt', 3, 4),
(4, 'SpezWaermekapazitaetSchmelze', 'Volumenbezogene spezifische Wärmekapazität der Schmelze', 'Volumetric heat capacity of the melt', 4, 3),
(5, 'WaermeleitfaehigkeitSchmelze', 'Wärmeleitfähigkeit der Schmelze', 'Thermal conductivity of the melt', 5, 5),
(6, 'WaermeleitfaehigkeitErstarrung', 'Wärmeleitfähigkeit bei Erstarrung', 'Thermal conductivity at solidification', 5, 5),
(7, 'SchmelzWaerme', 'Volumenbezogene Schmelzwärme', 'Volumetric heat of fusion', 6, 3),
(8, 'GlasTemperatur', 'Glasübergangstemperatur', 'Glass transition temperature', 7, 3),
(9, 'FliessTemperatur', 'Fließtemperatur', 'Flow temperature', 7, NULL),
(10, 'SchmelzTemperatur', 'Schmelztemperatur', 'Melting temperature', 7, 3),
(11, 'ErstarrungsTemperatur', 'Erstarrungstemperatur', 'Solidification temperature', 7, 3),
(12, 'SpezWaermekapazitaet23GradC', 'Volumenbezogene spezifische Wärmekapazität bei 23 °C', 'Volumetric heat capacity at 23 °C', 4, NULL),
(13, 'Waermeleitfaehigkeit23C', 'Wärmeleitfähigkeit bei 23 °C', 'Thermal conductivity at 23 °C', 5, NULL),
(14, 'AnteilfaktorFürSättigungsfeuchte', 'Anteilfaktor für die Sättigungsfeuchte (1: nimmt kein Wasser auf)', 'Share factor for the saturation moisture (1: takes up no water)', 13, NULL);

INSERT INTO VerarbeitungsEigenschaften (Id, Bezeichnung, BezeichnungEn, Einheit_Id, FertigungsVerfahren_Id) VALUES
(1, 'MasseTemperatur', 'Melt temperature', 7, 1),
(2, 'KonturTemperatur', 'Mould surface temperature', 7, 1),
(3, 'MindestEinspritzdruck', 'Minimum injection pressure', 8, 1),
(4, 'Verweilzeit', 'Residence time', 9, 1);

INSERT INTO Polymere (Id, Kuerzel, KuerzelEn, Beschreibung, BeschreibungEn, PolymerStruktur) VALUES
(1, 'PS', 'PS', 'Polystyrol (Standard)', 'Polystyrene (general purpose)', 10),
(2, 'PC', 'PC', 'Polycarbonat', 'Polycarbonate', 10),
(3, 'PP', 'PP', 'Polypropylen (Homopolymer)', 'Polypropylene (homopolymer)', 20),
(4, 'PA6', 'PA6', 'Polyamid 6', 'Polyamide 6', 20),
(5, 'TPC-ET', 'TPC-ET', 'Thermoplastischer Copolyester-Elastomer, Härte Shore D 55', 'Thermoplastic copolyester elastomer, hardness Shore D 55', 25),
(6, 'TPS-SEBS', 'TPS-SEBS', 'Thermoplastischer Styrol-Elastomer (SEBS), Härte Shore A 70', 'Thermoplastic styrenic elastomer (SEBS), hardness Shore A 70', 30),
(7, 'LCP', 'LCP', 'Flüssigkristallines Polymer (Polyester)', 'Liquid crystal polymer (polyester)', 40);

INSERT INTO FormStoffe (Id, Polymer_Id) VALUES (1, 1), (2, 2), (3, 3), (4, 4), (5, 5), (6, 6), (7, 7);

-- Eigenschaft_Id: 1 Dichte, 2 E0-Modul, 3 SpezVolumenImSchmelzZustand, 4 SpezWaermekapazitaetSchmelze,
-- 5 WaermeleitfaehigkeitSchmelze, 6 WaermeleitfaehigkeitErstarrung, 7 SchmelzWaerme, 8 GlasTemperatur,
-- 9 FliessTemperatur, 10 SchmelzTemperatur, 11 ErstarrungsTemperatur
INSERT INTO StoffEigenschaftswerte (FormStoff_Id, Eigenschaft_Id, WertVon, WertBis) VALUES
(1, 1, '1.04', '1.05'), (1, 2, '3100', '3300'), (1, 3, '1.04', NULL), (1, 4, '1.9', NULL), (1, 5, '0.16', NULL), (1, 8, '100', NULL),
(2, 1, '1.19', '1.20'), (2, 2, '2300', '2400'), (2, 3, '0.92', NULL), (2, 4, '2.0', NULL), (2, 5, '0.21', NULL), (2, 8, '148', NULL),
(3, 1, '0.90', '0.91'), (3, 2, '1300', '1800'), (3, 3, '1.32', NULL), (3, 4, '2.1', NULL), (3, 5, '0.17', NULL), (3, 6, '0.20', NULL), (3, 7, '90', NULL), (3, 10, '163', NULL), (3, 11, '115', NULL),
(4, 1, '1.13', '1.14'), (4, 2, '2800', '3200'), (4, 3, '1.03', NULL), (4, 4, '2.6', NULL), (4, 5, '0.20', NULL), (4, 6, '0.25', NULL), (4, 7, '80', NULL), (4, 10, '220', NULL), (4, 11, '185', NULL),
(5, 1, '1.19', '1.20'), (5, 2, '180', '210'), (5, 3, '0.93', NULL), (5, 4, '2.2', NULL), (5, 5, '0.17', NULL), (5, 6, '0.20', NULL), (5, 7, '30', NULL), (5, 10, '203', NULL), (5, 11, '160', NULL),
(6, 1, '0.89', '0.91'), (6, 2, '5', '15'), (6, 3, '1.20', NULL), (6, 4, '1.8', NULL), (6, 5, '0.15', NULL), (6, 9, '130', NULL),
(7, 1, '1.40', '1.41'), (7, 2, '9000', '10600'), (7, 3, '0.76', NULL), (7, 4, '2.3', NULL), (7, 5, '0.22', NULL), (7, 6, '0.26', NULL), (7, 7, '3', NULL), (7, 10, '280', NULL), (7, 11, '230', NULL);

-- VerarbeitungsEigenschaft_Id: 1 MasseTemperatur, 2 KonturTemperatur, 3 MindestEinspritzdruck, 4 Verweilzeit
INSERT INTO VerarbeitungsEigenschaftsWerte (FormStoff_Id, VerarbeitungsEigenschaft_Id, WertVon, WertBis) VALUES
(1, 1, '180', '260'), (1, 2, '20', '70'), (1, 3, '600', NULL), (1, 4, '5', '20'),
(2, 1, '280', '320'), (2, 2, '80', '120'), (2, 3, '800', NULL), (2, 4, '5', '10'),
(3, 1, '220', '280'), (3, 2, '20', '60'), (3, 3, '600', NULL), (3, 4, '5', '15'),
(4, 1, '240', '280'), (4, 2, '60', '90'), (4, 3, '700', NULL), (4, 4, '3', '10'),
(5, 1, '220', '250'), (5, 2, '30', '60'), (5, 3, '500', NULL), (5, 4, '5', '10'),
(6, 1, '180', '230'), (6, 2, '20', '50'), (6, 3, '300', NULL), (6, 4, '5', '15'),
(7, 1, '285', '300'), (7, 2, '80', '120'), (7, 3, '400', NULL), (7, 4, '2', '6');

-- Gestalt: 1 fibre, 2 powder, 3 beads. Codes of the fillers as DIN EN ISO 1043-2 writes them.
INSERT INTO ZusatzStoffe (Id, Kuerzel, Beschreibung, BeschreibungEn, Gestalt) VALUES
(1, 'GF', 'Glasfaser (E-Glas)', 'Glass fibre (E glass)', 1),
(2, 'TD', 'Talkum', 'Talc', 2),
(3, 'GB', 'Glaskugeln', 'Glass beads', 3);

-- Eigenschaft_Id: 1 Dichte, 12 SpezWaermekapazitaet23GradC, 13 Waermeleitfaehigkeit23C, 14 AnteilfaktorFürSättigungsfeuchte
INSERT INTO StoffEigenschaftswerte (FormmasseZusatzStoff_Id, Eigenschaft_Id, WertVon, WertBis) VALUES
(1, 1, '2.55', '2.60'), (1, 12, '2.0', NULL), (1, 13, '1.0', NULL), (1, 14, '1', NULL),
(2, 1, '2.75', '2.80'), (2, 12, '2.4', NULL), (2, 13, '2.1', NULL), (2, 14, '1', NULL),
(3, 1, '2.50', '2.55'), (3, 12, '2.0', NULL), (3, 13, '1.0', NULL), (3, 14, '1', NULL);

INSERT INTO Orte (Id, Bezeichnung, Kuerzel, Discriminator, Parent_Id) VALUES
(1, 'Deutschland', 'DE', 'Ort', NULL), (2, 'Loßburg', '72290', 'Ort', 1), (3, 'Österreich', 'AT', 'Ort', NULL), (4, 'Schwertberg', '4311', 'Ort', 3);

INSERT INTO Anschriften (Id, Name1, Anschrift1, Ort_Id) VALUES
(1, 'ARBURG GmbH + Co KG', 'Arthur-Hehl-Straße', 2), (2, 'ENGEL AUSTRIA GmbH', 'Ludwig-Engel-Straße 1', 4);

INSERT INTO KontaktInfos (Id, InternetUrl, WohnOrtOderFirmenAnschrift_Id) VALUES (1, 'www.arburg.com', 1), (2, 'www.engelglobal.com', 2);

-- Keys as DataModelKeys names them: Hubvolumen cm³, SchliessKraft kN, SpritzEinheit (size after EUROMAP 1), Trockenlaufzeit s.
INSERT INTO MaschinenEigenschaften (Id, "Key", Name, NameEn, Einheit_Id, Norm_Id) VALUES
(1, 'Hubvolumen', 'Hubvolumen', 'Stroke volume', 11, NULL),
(2, 'SchliessKraft', 'Maximale Schließkraft', 'Maximum clamping force', 10, NULL),
(3, 'SpritzEinheit', 'Spritzeinheit', 'Injection unit', NULL, NULL),
(4, 'Trockenlaufzeit', 'Trockenlaufzeit', 'Dry cycle time', 12, 6);

INSERT INTO Maschinen (Id, Bezeichnung, BezeichnungEn, Beschreibung, HerstellerKontaktInfo_Id) VALUES
(1, 'ALLROUNDER 370 S 700-170', 'ALLROUNDER 370 S 700-170', 'Hydraulische Spritzgießmaschine, Schnecke 25 mm', 1),
(2, 'victory 200/80 tech', 'victory 200/80 tech', 'Holmlose hydraulische Spritzgießmaschine, Schnecke 30 mm', 2);

INSERT INTO MaschinenEigenschaftsWerte (Maschine_Id, Eigenschaft_Id, WertVon) VALUES
(1, 1, '49'), (1, 2, '700'), (1, 3, '170'), (1, 4, '1.4'),
(2, 1, '85'), (2, 2, '800'), (2, 3, '200'), (2, 4, '1.8');
