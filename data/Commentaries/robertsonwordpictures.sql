CREATE TABLE tblMain(id INTEGER PRIMARY KEY, book INT, chapter INT, verse INT, Title TEXT, Body TEXT COLLATE NOCASE);
INSERT INTO tblMain VALUES (1, 43, 3, 16, 'For God so loved', 'The verb points to a love that acted once for all in giving the Son.');
INSERT INTO tblMain VALUES (2, 43, 3, 17, 'To judge the world', 'The purpose of the sending was salvation, not condemnation.');
