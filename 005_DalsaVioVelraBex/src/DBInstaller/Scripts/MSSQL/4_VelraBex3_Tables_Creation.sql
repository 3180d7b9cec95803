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
	enrollmentOrganizationGuid uniqueidentifier NULL,
	createDate datetime NOT NULL DEFAULT GETUTCDATE(),
	updateDate datetime NOT NULL DEFAULT GETUTCDATE(),
	lockDate datetime NOT NULL DEFAULT GETUTCDATE()
)
GO
CREATE TABLE dbo.db_gpo
(
	guid uniqueidentifier NOT NULL PRIMARY KEY,
	environmentGuid uniqueidentifier NOT NULL,
	gpoType int NOT NULL,
	name nvarchar(255) NOT NULL,
	gpoAttributes int NOT NULL DEFAULT 0,
	md5 binary(16) NULL,
	data varbinary(max) NULL
)
GO
-- The version the policies were last migrated to.
CREATE TABLE dbo.db_migration
(
	version nvarchar(16) NOT NULL
)
GO
