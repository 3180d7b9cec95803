-- The SQL users of the restored database whose login is gone from this server.
USE velrabex3
GO
DELETE FROM velrabex_maintenance.dbo.users
INSERT INTO velrabex_maintenance.dbo.users (name)
	SELECT dp.name FROM sys.database_principals dp LEFT JOIN sys.server_principals sp ON dp.sid = sp.sid
	WHERE dp.type = 'S' AND sp.sid IS NULL AND dp.principal_id > 4
GO
