USE srkey
GO
CREATE PROCEDURE dbo.sk_root_key_get_list AS SELECT root_key, createdate FROM dbo.root_key
GO
CREATE PROCEDURE dbo.sk_root_key_create @root_key varbinary(max) AS INSERT INTO dbo.root_key (root_key) VALUES (@root_key)
GO
CREATE PROCEDURE dbo.sk_root_key_change_rkey @root_key varbinary(max), @createdate datetime
AS
	UPDATE dbo.root_key SET root_key = @root_key WHERE createdate = @createdate
GO
CREATE PROCEDURE dbo.sk_user_get_list @revoke int
AS
	SELECT domain_name, name, guid, ku, backuppwd, createdate, revoked, authentication FROM dbo.fde_user WHERE @revoke = 2 OR revoked = @revoke
GO
CREATE PROCEDURE dbo.sk_user_change_rkey @guid binary(16), @ku varbinary(max), @backuppwd varbinary(max), @existing bit OUTPUT
AS
BEGIN
	UPDATE dbo.fde_user SET ku = @ku, backuppwd = @backuppwd WHERE guid = @guid
	SET @existing = CASE WHEN @@ROWCOUNT > 0 THEN 1 ELSE 0 END
END
GO
CREATE PROCEDURE dbo.sk_host_get_list AS SELECT name, guid, km FROM dbo.fde_host
GO
CREATE PROCEDURE dbo.sk_host_change_rkey @guid binary(16), @km varbinary(max), @existing bit OUTPUT
AS
BEGIN
	UPDATE dbo.fde_host SET km = @km WHERE guid = @guid
	SET @existing = CASE WHEN @@ROWCOUNT > 0 THEN 1 ELSE 0 END
END
GO
CREATE PROCEDURE dbo.sk_session_get_list AS SELECT guid, backuppwd, [key] FROM dbo.nep_session
GO
CREATE PROCEDURE dbo.sk_session_change_rkey @guid binary(16), @backuppwd varbinary(max), @key varbinary(max)
AS
	UPDATE dbo.nep_session SET backuppwd = @backuppwd, [key] = @key WHERE guid = @guid
GO
GRANT EXECUTE ON SCHEMA::dbo TO [sr-key]
GO
