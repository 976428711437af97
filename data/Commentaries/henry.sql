CREATE TABLE tblMain(id INTEGER PRIMARY KEY, book INT, chapter INT, body TEXT COLLATE NOCASE);
INSERT INTO tblMain VALUES (1, 1, 1, 'This chapter shows the power and wisdom of God in making all things out of nothing.');
INSERT INTO tblMain VALUES (2, 43, 3, 'Here the free grace of God in sending his Son is set before a seeking heart.');
