-- Teacher data store (MariaDB / MySQL): question classes, stored data files and exam records.
CREATE TABLE IF NOT EXISTS quesclass (
  qId INT, qClass VARCHAR(20), qExtension VARCHAR(100), qCName VARCHAR(100), qAnsExe VARCHAR(255),
  qExeName VARCHAR(255), qExeShortName VARCHAR(100), qRegKeyPath VARCHAR(255), qPingMethod TEXT,
  qScore FLOAT, qNumber INT, qTime INT, qSubPath VARCHAR(255), qPrefix VARCHAR(255),
  qPostfix VARCHAR(255), qNumCode VARCHAR(20), qDemo TEXT
) DEFAULT CHARSET=utf8mb4;
CREATE TABLE IF NOT EXISTS datafile (
  fileName VARCHAR(255) PRIMARY KEY, md5 VARCHAR(32), fileBin LONGBLOB
) DEFAULT CHARSET=utf8mb4;
CREATE TABLE IF NOT EXISTS kaoshi (
  pid INT AUTO_INCREMENT PRIMARY KEY, userNo VARCHAR(50), userName VARCHAR(50), userClass VARCHAR(50),
  pcName VARCHAR(100), pcIP VARCHAR(50), starttime VARCHAR(50), overtime VARCHAR(50), state VARCHAR(20),
  ques VARCHAR(20), score VARCHAR(20), memo TEXT, scorelist TEXT, userMemo TEXT
) DEFAULT CHARSET=utf8mb4;
