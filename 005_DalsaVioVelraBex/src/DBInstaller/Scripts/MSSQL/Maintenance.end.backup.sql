USE master
GO
DROP DATABASE velrabex_maintenance
GO
