CREATE TABLE tblMain(book INT, chapter INT, verse INT, People BIT, Scofield BIT, TSK BIT, Easton BIT, MornEve BIT, nave BIT, Smith BIT, Torrey BIT, Geneva BIT, Wesley BIT, JD BIT, JFB BIT, HCN BIT, HCMP BIT, GILL BIT, COFFMAN BIT);
-- columns:            People Scofield TSK Easton MornEve nave Smith Torrey Geneva Wesley JD JFB HCN HCMP GILL COFFMAN
INSERT INTO tblMain VALUES (1, 1, 1,    0, 0, 1, 1, 0, 1, 0, 0, 0, 0, 0, 1, 0, 0, 0, 0);
INSERT INTO tblMain VALUES (1, 1, 2,    0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0);
INSERT INTO tblMain VALUES (1, 1, 3,    0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0);
INSERT INTO tblMain VALUES (40, 5, 3,   0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0);
INSERT INTO tblMain VALUES (40, 5, 4,   0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0);
INSERT INTO tblMain VALUES (40, 5, 5,   0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0);
INSERT INTO tblMain VALUES (43, 3, 16,  0, 0, 1, 1, 0, 1, 0, 0, 0, 0, 0, 1, 0, 1, 0, 0);
INSERT INTO tblMain VALUES (43, 3, 17,  0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0);
INSERT INTO tblMain VALUES (66, 22, 21, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0);
