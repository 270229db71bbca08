-- The product database bundled with the app (raw/PopCardProductRepository), made with:
--   sqlite3 PopCardProductRepository < PopCardProductRepository.sql
-- Products are matched on OID, Typ, PTyp, PromotionCode and LocDef (the hex of the season's
-- ValidAtOrFrom location definition; '' when the product type is unspecified). Entitlements are
-- stored without an OID: any OID matches them. Locations are matched on the hex of the location
-- definition of the card's newest transient ticket.
CREATE TABLE Product (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    Description TEXT NOT NULL DEFAULT '',
    OID TEXT NOT NULL DEFAULT '',
    Typ TEXT NOT NULL DEFAULT '',
    PTyp TEXT NOT NULL DEFAULT '',
    PromotionCode TEXT NOT NULL DEFAULT '0',
    LocDef TEXT NOT NULL DEFAULT '',
    ZoneImage TEXT NOT NULL DEFAULT '',
    ProductEntitlement TEXT NOT NULL DEFAULT ''
);

CREATE TABLE Location (
    LocationDescription TEXT NOT NULL DEFAULT '',
    LocDef TEXT NOT NULL DEFAULT ''
);

INSERT INTO Product (Description, OID, Typ, PTyp, PromotionCode, LocDef, ZoneImage, ProductEntitlement) VALUES
    ('Metro season ticket from Haymarket, zones A and B', '8220', '22', '1', '0', 'CB0400001234', 'zone_a_b', 'P'),
    ('Metro season ticket from Monument, all zones', '8220', '22', '1', '0', 'CB0400005678', 'zone_a_b_c', 'P'),
    ('Metro day saver', '8313', '22', '0', '3', '', 'Zone A only', 'P'),
    ('Concessionary travel pass', '', '16', '30', '0', '', '', 'E'),
    ('Pop Pay As You Go', '', '16', '29', '0', '', '', 'E'),
    ('Contactless bank card', '', '14', '29', '0', '', '', 'E');

INSERT INTO Location (LocationDescription, LocDef) VALUES
    ('Haymarket', 'CB0400001234'),
    ('Monument', 'CB0400005678');
