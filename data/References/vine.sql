CREATE TABLE tblMain(Word TEXT COLLATE NOCASE, Body TEXT);
INSERT INTO tblMain VALUES ('Love', 'The word used of the love of God describes a deliberate choice made without assignable cause.');
INSERT INTO tblMain VALUES ('Grace', 'Favour freely shown, not earned by the one who receives it.');
INSERT INTO tblMain VALUES ('Light', 'Used both of natural light and, figuratively, of truth and purity.');
