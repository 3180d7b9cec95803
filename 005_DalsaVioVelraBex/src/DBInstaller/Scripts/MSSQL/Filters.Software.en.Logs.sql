USE velrabex3
GO
