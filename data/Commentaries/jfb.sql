CREATE TABLE tblMain(id INTEGER PRIMARY KEY, book INT, chapter INT, verse INT, body TEXT COLLATE NOCASE);
INSERT INTO tblMain VALUES (1, 1, 1, 1, 'The opening words set God before all things as the maker of heaven and earth.');
INSERT INTO tblMain VALUES (2, 43, 3, 0, 'This chapter records the night conversation of Jesus with Nicodemus about the new birth.');
INSERT INTO tblMain VALUES (3, 43, 3, 16, 'God so loved a lost world that he gave what was dearest to him.');
