CREATE TABLE tblMain(Name TEXT COLLATE NOCASE, Definition TEXT);
INSERT INTO tblMain VALUES ('Aaron', 'a teacher; lofty; mountain of strength');
INSERT INTO tblMain VALUES ('Abel', 'vanity; breath; vapour');
INSERT INTO tblMain VALUES ('Abraham', 'father of a great multitude');
INSERT INTO tblMain VALUES ('Benjamin', 'son of the right hand');
