CREATE TABLE tblStories(id INT, grp TEXT, grpID INT, Title TEXT, matthew TEXT, mark TEXT, luke TEXT, john TEXT);
INSERT INTO tblStories VALUES (1, 'group', 1, 'Teachings', NULL, NULL, NULL, NULL);
INSERT INTO tblStories VALUES (2, NULL, 1, 'The Beatitudes', '5.3-5', NULL, NULL, NULL);
INSERT INTO tblStories VALUES (3, 'group', 2, 'Conversations', NULL, NULL, NULL, NULL);
INSERT INTO tblStories VALUES (4, NULL, 2, 'Nicodemus', NULL, NULL, NULL, '3.16');
