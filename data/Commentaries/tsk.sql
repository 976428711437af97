CREATE TABLE tblTSKOverview(book INT, chapter INT, verse INT, body TEXT);
CREATE TABLE tblTSKDetail(book INT, chapter INT, verse INT, body TEXT COLLATE NOCASE);
INSERT INTO tblTSKOverview VALUES (1, 1, 1, 'The creation of heaven and earth.');
INSERT INTO tblTSKOverview VALUES (43, 3, 16, 'The love of God in the gift of his Son.');
INSERT INTO tblTSKDetail VALUES (1, 1, 1, 'Ps 33:6; Joh 1:1-3; Heb 11:3');
INSERT INTO tblTSKDetail VALUES (43, 3, 16, 'Ro 5:8; 1Jo 4:9');
