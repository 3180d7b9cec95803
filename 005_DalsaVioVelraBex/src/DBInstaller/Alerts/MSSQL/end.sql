USE velrabex
GO
GRANT SELECT, INSERT ON SCHEMA::dbo TO [sr-pilot]
GO
