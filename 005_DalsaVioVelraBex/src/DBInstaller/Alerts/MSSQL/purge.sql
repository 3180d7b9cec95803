USE velrabex
GO
IF OBJECT_ID(N'dbo.purge_LogByDate') IS NOT NULL
	DROP PROCEDURE dbo.purge_LogByDate
GO
-- Deletes @percent percent of the rows older than @ltimestamp (Unix time) from the log of
-- @tableindex: 1 network, 2 software, 3 system, 4 device, 5 agents.
CREATE PROCEDURE dbo.purge_LogByDate @ltimestamp int, @tableindex bigint, @percent bigint
AS
BEGIN
	DECLARE @count bigint
	IF @tableindex = 1
	BEGIN
		SELECT @count = COUNT(*) * @percent / 100 FROM dbo.log_network WHERE ltimestamp < @ltimestamp
		DELETE TOP (@count) FROM dbo.log_network WHERE ltimestamp < @ltimestamp
	END
	ELSE IF @tableindex = 2
	BEGIN
		SELECT @count = COUNT(*) * @percent / 100 FROM dbo.log_software WHERE ltimestamp < @ltimestamp
		DELETE TOP (@count) FROM dbo.log_software WHERE ltimestamp < @ltimestamp
	END
	ELSE IF @tableindex = 3
	BEGIN
		SELECT @count = COUNT(*) * @percent / 100 FROM dbo.log_system WHERE ltimestamp < @ltimestamp
		DELETE TOP (@count) FROM dbo.log_system WHERE ltimestamp < @ltimestamp
	END
	ELSE IF @tableindex = 4
	BEGIN
		SELECT @count = COUNT(*) * @percent / 100 FROM dbo.log_device WHERE ltimestamp < @ltimestamp
		DELETE TOP (@count) FROM dbo.log_device WHERE ltimestamp < @ltimestamp
	END
	ELSE IF @tableindex = 5
	BEGIN
		SELECT @count = COUNT(*) * @percent / 100 FROM dbo.log_agent WHERE ltimestamp < @ltimestamp
		DELETE TOP (@count) FROM dbo.log_agent WHERE ltimestamp < @ltimestamp
	END
END
GO
