CREATE TABLE tblMain(id INT, word TEXT COLLATE NOCASE, Body TEXT);
INSERT INTO tblMain VALUES (1, 'ABBA', 'An Aramaic word for father, used by Jesus in prayer.');
INSERT INTO tblMain VALUES (2, 'ABEL', 'The second son of Adam and Eve, a keeper of sheep.');
INSERT INTO tblMain VALUES (3, 'ABRAHAM', 'The patriarch called by God out of Ur to a promised land.');
