CREATE TABLE tblMain(id INTEGER PRIMARY KEY, book INT, word TEXT COLLATE NOCASE, definition TEXT, Body TEXT);
INSERT INTO tblMain VALUES (1, 1, 'firmament', 'the expanse of the sky', 'The firmament is the vault of heaven that divides the waters above from the waters below.');
INSERT INTO tblMain VALUES (2, 1, 'void', 'empty', 'Void describes the earth as empty before God filled it.');
INSERT INTO tblMain VALUES (3, 43, 'begotten', 'born of; fathered', 'Only begotten means unique, the one and only Son.');
