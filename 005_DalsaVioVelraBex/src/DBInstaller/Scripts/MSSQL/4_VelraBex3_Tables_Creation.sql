USE velrabex3
GO
CREATE TABLE dbo.db_user
(
	name sysname NOT NULL PRIMARY KEY,
	mainadmin bit NOT NULL DEFAULT 0
)
GO
CREATE TABLE dbo.db_environment
(
	guid uniqueidentifier NOT NULL PRIMARY KEY,
	name nvarchar(255) NOT NULL,
	createDate datetime NOT NULL DEFAULT GETUTCDATE(),
	updateDate datetime NOT NULL DEFAULT GETUTCDATE(),
	lockDate datetime NOT NULL DEFAULT GETUTCDATE()
)
GO
