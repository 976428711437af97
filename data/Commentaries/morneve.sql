CREATE TABLE tblMain(id INTEGER PRIMARY KEY, book INT, chapter INT, verse INT, body TEXT COLLATE NOCASE, month INT, day INT, AMORPM TEXT COLLATE NOCASE);
INSERT INTO tblMain VALUES (1, 43, 3, 16, 'Begin the year resting on the love that gave the Son.', 1, 1, 'AM');
INSERT INTO tblMain VALUES (2, 1, 1, 1, 'End the first day remembering that all things began with God.', 1, 1, 'PM');
INSERT INTO tblMain VALUES (3, 40, 5, 3, 'The poor in spirit find the richest gift on this festive morning.', 12, 25, 'AM');
