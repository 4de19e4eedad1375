-- The tables and stored procedures the Oracle.Web providers call (ora_aspnet_*), in their plainest working form
-- for the database stand-in (PostgreSQL 15 + orafce, stubs/OracleServer). Run it as the application user:
--   psql -h localhost -U scott -d orcl -f 028_OracleWeb/sql/ora_aspnet_schema.sql
-- Each procedure has the name the provider calls and one parameter per bind, in the order the provider adds them
-- (the driver sends a stored procedure call as "begin name(:bind, ...); end;"): input binds are IN, output and
-- return-value binds are INOUT, so "CALL name(...)" with every bind answers one row holding the output values. A ref
-- cursor output is a refcursor, to be fetched in the calling transaction.
-- Idempotent: it can be run again over an existing schema.

CREATE TABLE IF NOT EXISTS ora_aspnet_applications (
  applicationid          serial PRIMARY KEY,
  applicationname        varchar(256) NOT NULL,
  loweredapplicationname varchar(256) NOT NULL UNIQUE,
  description            varchar(256)
);

CREATE TABLE IF NOT EXISTS ora_aspnet_users (
  userid           serial PRIMARY KEY,
  applicationid    integer NOT NULL REFERENCES ora_aspnet_applications,
  username         varchar(256) NOT NULL,
  loweredusername  varchar(256) NOT NULL,
  isanonymous      integer NOT NULL DEFAULT 0,
  lastactivitydate timestamp NOT NULL,
  UNIQUE (applicationid, loweredusername)
);

CREATE TABLE IF NOT EXISTS ora_aspnet_profile (
  userid               integer PRIMARY KEY REFERENCES ora_aspnet_users ON DELETE CASCADE,
  propertynames        text NOT NULL,
  propertyvaluesstring text NOT NULL,
  propertyvaluesbinary bytea,
  lastupdateddate      timestamp NOT NULL
);

-- One row per site map node; Parent is null for the root.
CREATE TABLE IF NOT EXISTS ora_aspnet_sitemap (
  applicationid integer NOT NULL REFERENCES ora_aspnet_applications,
  id            integer NOT NULL,
  title         varchar(256) NOT NULL,
  description   varchar(512),
  url           varchar(512),
  roles         varchar(512),
  parent        integer,
  PRIMARY KEY (applicationid, id)
);

CREATE TABLE IF NOT EXISTS ora_aspnet_paths (
  pathid        serial PRIMARY KEY,
  applicationid integer NOT NULL REFERENCES ora_aspnet_applications,
  path          varchar(256) NOT NULL,
  loweredpath   varchar(256) NOT NULL,
  UNIQUE (applicationid, loweredpath)
);

-- Page settings shared by all users (PAU) and per user (PPU).
CREATE TABLE IF NOT EXISTS ora_aspnet_persnallusers (
  pathid          integer PRIMARY KEY REFERENCES ora_aspnet_paths ON DELETE CASCADE,
  pagesettings    bytea NOT NULL,
  lastupdateddate timestamp NOT NULL
);

CREATE TABLE IF NOT EXISTS ora_aspnet_persnperuser (
  pathid          integer NOT NULL REFERENCES ora_aspnet_paths ON DELETE CASCADE,
  userid          integer NOT NULL REFERENCES ora_aspnet_users ON DELETE CASCADE,
  pagesettings    bytea NOT NULL,
  lastupdateddate timestamp NOT NULL,
  PRIMARY KEY (pathid, userid)
);

-- Helpers: the id of an application, user or path, created on first use.
CREATE OR REPLACE FUNCTION ora_aspnet_app_id(appname text, create_it boolean) RETURNS integer AS $$
DECLARE id integer;
BEGIN
  SELECT applicationid INTO id FROM ora_aspnet_applications WHERE loweredapplicationname = lower(appname);
  IF id IS NULL AND create_it THEN
    INSERT INTO ora_aspnet_applications (applicationname, loweredapplicationname)
      VALUES (appname, lower(appname)) RETURNING applicationid INTO id;
  END IF;
  RETURN id;
END $$ LANGUAGE plpgsql;

CREATE OR REPLACE FUNCTION ora_aspnet_user_id(appid integer, uname text, anonymous integer, activity timestamptz,
  create_it boolean) RETURNS integer AS $$
DECLARE id integer;
BEGIN
  SELECT userid INTO id FROM ora_aspnet_users WHERE applicationid = appid AND loweredusername = lower(uname);
  IF id IS NULL AND create_it THEN
    INSERT INTO ora_aspnet_users (applicationid, username, loweredusername, isanonymous, lastactivitydate)
      VALUES (appid, uname, lower(uname), anonymous, activity) RETURNING userid INTO id;
  END IF;
  RETURN id;
END $$ LANGUAGE plpgsql;

CREATE OR REPLACE FUNCTION ora_aspnet_path_id(appid integer, p text, create_it boolean) RETURNS integer AS $$
DECLARE id integer;
BEGIN
  SELECT pathid INTO id FROM ora_aspnet_paths WHERE applicationid = appid AND loweredpath = lower(p);
  IF id IS NULL AND create_it THEN
    INSERT INTO ora_aspnet_paths (applicationid, path, loweredpath) VALUES (appid, p, lower(p)) RETURNING pathid INTO id;
  END IF;
  RETURN id;
END $$ LANGUAGE plpgsql;

-- Profiles. ProfileAuthOptions: 0 anonymous, 1 authenticated, 2 all.
CREATE OR REPLACE FUNCTION ora_aspnet_prof_authmatch(isanonymous integer, options integer) RETURNS boolean AS $$
  SELECT options = 2 OR (options = 0 AND isanonymous = 1) OR (options = 1 AND isanonymous = 0)
$$ LANGUAGE sql IMMUTABLE;

-- ReturnValue 0 with the stored names, values and binary data; 1 when the user has no profile.
CREATE OR REPLACE PROCEDURE ora_aspnet_Prof_GetProperties(INOUT ReturnValue integer, ApplicationName_ text,
  UserName_ text, CurrentTimeUtc timestamptz, INOUT Names_ text, INOUT Values_ text, INOUT Buf_ bytea) AS $$
DECLARE uid integer;
BEGIN
  uid := ora_aspnet_user_id(ora_aspnet_app_id(ApplicationName_, false), UserName_, 0, CurrentTimeUtc, false);
  SELECT propertynames, propertyvaluesstring, propertyvaluesbinary INTO Names_, Values_, Buf_
    FROM ora_aspnet_profile WHERE userid = uid;
  IF NOT FOUND THEN
    ReturnValue := 1;
    RETURN;
  END IF;
  UPDATE ora_aspnet_users SET lastactivitydate = CurrentTimeUtc WHERE userid = uid;
  ReturnValue := 0;
END $$ LANGUAGE plpgsql;

CREATE OR REPLACE PROCEDURE ora_aspnet_Prof_SetProperties(INOUT ReturnValue integer, ApplicationName_ text,
  PropertyNames_ text, PropertyValuesString_ text, PropertyValuesBinary_ bytea, UserName_ text,
  IsUserAnonymous integer, CurrentTimeUtc timestamptz) AS $$
DECLARE uid integer;
BEGIN
  uid := ora_aspnet_user_id(ora_aspnet_app_id(ApplicationName_, true), UserName_, IsUserAnonymous, CurrentTimeUtc, true);
  UPDATE ora_aspnet_users SET lastactivitydate = CurrentTimeUtc WHERE userid = uid;
  INSERT INTO ora_aspnet_profile (userid, propertynames, propertyvaluesstring, propertyvaluesbinary, lastupdateddate)
    VALUES (uid, coalesce(PropertyNames_, ''), coalesce(PropertyValuesString_, ''), PropertyValuesBinary_, CurrentTimeUtc)
    ON CONFLICT (userid) DO UPDATE SET propertynames = EXCLUDED.propertynames,
      propertyvaluesstring = EXCLUDED.propertyvaluesstring, propertyvaluesbinary = EXCLUDED.propertyvaluesbinary,
      lastupdateddate = EXCLUDED.lastupdateddate;
  ReturnValue := 0;
END $$ LANGUAGE plpgsql;

-- ReturnValue: the number of profiles deleted.
CREATE OR REPLACE PROCEDURE ora_aspnet_Prof_DeleteProfiles(INOUT ReturnValue integer, ApplicationName_ text,
  UserNames text[]) AS $$
BEGIN
  DELETE FROM ora_aspnet_profile p USING ora_aspnet_users u
   WHERE p.userid = u.userid AND u.applicationid = ora_aspnet_app_id(ApplicationName_, false)
     AND u.loweredusername = ANY (SELECT lower(n) FROM unnest(UserNames) n);
  GET DIAGNOSTICS ReturnValue = ROW_COUNT;
END $$ LANGUAGE plpgsql;

CREATE OR REPLACE PROCEDURE ora_aspnet_Prof_DeleteInactPf(INOUT ReturnValue integer, ApplicationName_ text,
  ProfileAuthOptions integer, InactiveSinceDate timestamptz) AS $$
BEGIN
  DELETE FROM ora_aspnet_profile p USING ora_aspnet_users u
   WHERE p.userid = u.userid AND u.applicationid = ora_aspnet_app_id(ApplicationName_, false)
     AND u.lastactivitydate <= InactiveSinceDate AND ora_aspnet_prof_authmatch(u.isanonymous, ProfileAuthOptions);
  GET DIAGNOSTICS ReturnValue = ROW_COUNT;
END $$ LANGUAGE plpgsql;

CREATE OR REPLACE PROCEDURE ora_aspnet_Prof_GetNOfInactPf(INOUT ReturnValue integer, ApplicationName_ text,
  ProfileAuthOptions integer, InactiveSinceDate timestamptz) AS $$
BEGIN
  SELECT count(*) INTO ReturnValue FROM ora_aspnet_profile p JOIN ora_aspnet_users u ON p.userid = u.userid
   WHERE u.applicationid = ora_aspnet_app_id(ApplicationName_, false)
     AND u.lastactivitydate <= InactiveSinceDate AND ora_aspnet_prof_authmatch(u.isanonymous, ProfileAuthOptions);
END $$ LANGUAGE plpgsql;

-- ReturnValue: the number of matching profiles. One match on the first page comes back in the scalar outputs, more
-- through the cursor (user name, anonymous flag, last activity, last update, size), one page of PageSize rows.
CREATE OR REPLACE PROCEDURE ora_aspnet_Prof_GetProfiles(INOUT ReturnValue integer, ApplicationName_ text,
  ProfileAuthOptions integer, PageIndex integer, PageSize integer, UserNameToMatch text, InactiveSinceDate timestamptz,
  INOUT OutRefCursor refcursor, INOUT UserName_ text, INOUT IsAnonymous_ integer, INOUT LastActivityDate_ timestamp,
  INOUT LastUpdatedDate_ timestamp, INOUT Size_ integer) AS $$
DECLARE appid integer := ora_aspnet_app_id(ApplicationName_, false);
BEGIN
  SELECT count(*) INTO ReturnValue FROM ora_aspnet_profile p JOIN ora_aspnet_users u ON p.userid = u.userid
   WHERE u.applicationid = appid AND ora_aspnet_prof_authmatch(u.isanonymous, ProfileAuthOptions)
     AND (UserNameToMatch IS NULL OR u.loweredusername LIKE lower(UserNameToMatch))
     AND (InactiveSinceDate IS NULL OR u.lastactivitydate <= InactiveSinceDate);
  IF ReturnValue = 1 AND PageIndex = 0 THEN
    SELECT u.username, u.isanonymous, u.lastactivitydate, p.lastupdateddate,
           length(p.propertynames) + length(p.propertyvaluesstring) + coalesce(length(p.propertyvaluesbinary), 0)
      INTO UserName_, IsAnonymous_, LastActivityDate_, LastUpdatedDate_, Size_
      FROM ora_aspnet_profile p JOIN ora_aspnet_users u ON p.userid = u.userid
     WHERE u.applicationid = appid AND ora_aspnet_prof_authmatch(u.isanonymous, ProfileAuthOptions)
       AND (UserNameToMatch IS NULL OR u.loweredusername LIKE lower(UserNameToMatch))
       AND (InactiveSinceDate IS NULL OR u.lastactivitydate <= InactiveSinceDate);
  ELSE
    OPEN OutRefCursor FOR
      SELECT u.username, u.isanonymous, u.lastactivitydate, p.lastupdateddate,
             length(p.propertynames) + length(p.propertyvaluesstring) + coalesce(length(p.propertyvaluesbinary), 0)
        FROM ora_aspnet_profile p JOIN ora_aspnet_users u ON p.userid = u.userid
       WHERE u.applicationid = appid AND ora_aspnet_prof_authmatch(u.isanonymous, ProfileAuthOptions)
         AND (UserNameToMatch IS NULL OR u.loweredusername LIKE lower(UserNameToMatch))
         AND (InactiveSinceDate IS NULL OR u.lastactivitydate <= InactiveSinceDate)
       ORDER BY u.username OFFSET PageIndex * PageSize LIMIT PageSize;
  END IF;
END $$ LANGUAGE plpgsql;

-- Site map: the nodes of one application, with the row id the provider matches change notifications against.
CREATE OR REPLACE PROCEDURE ora_aspnet_GetSiteMapData(ApplicationName_ text, INOUT SiteMapCursor refcursor) AS $$
BEGIN
  OPEN SiteMapCursor FOR
    SELECT s.id AS "ID", s.title AS "Title", s.description AS "Description", s.url AS "Url", s.roles AS "Roles",
           s.parent AS "Parent", s.ctid::text AS "Rowid"
      FROM ora_aspnet_sitemap s JOIN ora_aspnet_applications a ON s.applicationid = a.applicationid
     WHERE a.loweredapplicationname = lower(ApplicationName_)
     ORDER BY s.parent NULLS FIRST, s.id;
END $$ LANGUAGE plpgsql;

-- Personalization: page settings shared by all users (PAU) and per user (PPU).
CREATE OR REPLACE PROCEDURE ora_aspnet_PAU_GetPgSettings(ApplicationName_ text, Path_ text, INOUT PageSettings bytea)
AS $$
BEGIN
  SELECT a.pagesettings INTO PageSettings FROM ora_aspnet_persnallusers a
   WHERE a.pathid = ora_aspnet_path_id(ora_aspnet_app_id(ApplicationName_, false), Path_, false);
END $$ LANGUAGE plpgsql;

CREATE OR REPLACE PROCEDURE ora_aspnet_PPU_GetPgSettings(ApplicationName_ text, Path_ text, INOUT PageSettings bytea,
  UserName_ text DEFAULT NULL, CurrentTime timestamptz DEFAULT NULL) AS $$
DECLARE appid integer := ora_aspnet_app_id(ApplicationName_, false);
DECLARE uid integer := ora_aspnet_user_id(appid, UserName_, 0, CurrentTime, false);
BEGIN
  SELECT p.pagesettings INTO PageSettings FROM ora_aspnet_persnperuser p
   WHERE p.pathid = ora_aspnet_path_id(appid, Path_, false) AND p.userid = uid;
  UPDATE ora_aspnet_users SET lastactivitydate = CurrentTime WHERE userid = uid AND CurrentTime IS NOT NULL;
END $$ LANGUAGE plpgsql;

-- The settings row is created (or kept) and its bytes handed back for the provider to write.
CREATE OR REPLACE PROCEDURE ora_aspnet_PAU_SetPgSettings(ApplicationName_ text, Path_ text, INOUT PageSettings bytea,
  CurrentTime timestamptz) AS $$
DECLARE pid integer := ora_aspnet_path_id(ora_aspnet_app_id(ApplicationName_, true), Path_, true);
BEGIN
  INSERT INTO ora_aspnet_persnallusers (pathid, pagesettings, lastupdateddate)
    VALUES (pid, coalesce(PageSettings, ''::bytea), CurrentTime)
    ON CONFLICT (pathid) DO UPDATE SET pagesettings = EXCLUDED.pagesettings, lastupdateddate = EXCLUDED.lastupdateddate;
  SELECT a.pagesettings INTO PageSettings FROM ora_aspnet_persnallusers a WHERE a.pathid = pid;
END $$ LANGUAGE plpgsql;

CREATE OR REPLACE PROCEDURE ora_aspnet_PPU_SetPgSettings(ApplicationName_ text, Path_ text, INOUT PageSettings bytea,
  CurrentTime timestamptz, UserName_ text) AS $$
DECLARE appid integer := ora_aspnet_app_id(ApplicationName_, true);
DECLARE uid integer := ora_aspnet_user_id(appid, UserName_, 0, CurrentTime, true);
DECLARE pid integer := ora_aspnet_path_id(appid, Path_, true);
BEGIN
  INSERT INTO ora_aspnet_persnperuser (pathid, userid, pagesettings, lastupdateddate)
    VALUES (pid, uid, coalesce(PageSettings, ''::bytea), CurrentTime)
    ON CONFLICT (pathid, userid) DO UPDATE SET pagesettings = EXCLUDED.pagesettings,
      lastupdateddate = EXCLUDED.lastupdateddate;
  UPDATE ora_aspnet_users SET lastactivitydate = CurrentTime WHERE userid = uid;
  SELECT x.pagesettings INTO PageSettings FROM ora_aspnet_persnperuser x WHERE x.pathid = pid AND x.userid = uid;
END $$ LANGUAGE plpgsql;

CREATE OR REPLACE PROCEDURE ora_aspnet_PAU_ResetPgSettings(ApplicationName_ text, Path_ text) AS $$
  DELETE FROM ora_aspnet_persnallusers
   WHERE pathid = ora_aspnet_path_id(ora_aspnet_app_id(ApplicationName_, false), Path_, false)
$$ LANGUAGE sql;

CREATE OR REPLACE PROCEDURE ora_aspnet_PPU_ResetPgSettings(ApplicationName_ text, Path_ text, UserName_ text,
  CurrentTime timestamptz) AS $$
  DELETE FROM ora_aspnet_persnperuser
   WHERE pathid = ora_aspnet_path_id(ora_aspnet_app_id(ApplicationName_, false), Path_, false)
     AND userid = ora_aspnet_user_id(ora_aspnet_app_id(ApplicationName_, false), UserName_, 0, CurrentTime, false)
$$ LANGUAGE sql;

-- Administration: states found, counted and reset by scope ('shared' or 'user'), path and user.
CREATE OR REPLACE PROCEDURE ora_aspnet_PA_FindState(Scope_ text, ApplicationName_ text, Path_ text,
  PageIndex integer, PageSize integer, INOUT TotalRecords numeric, INOUT Results refcursor,
  UserName_ text DEFAULT NULL, InactiveSinceDate timestamptz DEFAULT NULL) AS $$
DECLARE appid integer := ora_aspnet_app_id(ApplicationName_, false);
BEGIN
  IF Scope_ = 'shared' THEN
    SELECT count(*) INTO TotalRecords FROM ora_aspnet_paths p JOIN ora_aspnet_persnallusers s ON s.pathid = p.pathid
     WHERE p.applicationid = appid AND (Path_ IS NULL OR p.loweredpath LIKE lower(Path_));
    OPEN Results FOR
      SELECT p.pathid, p.path, s.lastupdateddate, length(s.pagesettings),
             (SELECT coalesce(sum(length(u.pagesettings)), 0) FROM ora_aspnet_persnperuser u WHERE u.pathid = p.pathid),
             (SELECT count(*) FROM ora_aspnet_persnperuser u WHERE u.pathid = p.pathid)
        FROM ora_aspnet_paths p JOIN ora_aspnet_persnallusers s ON s.pathid = p.pathid
       WHERE p.applicationid = appid AND (Path_ IS NULL OR p.loweredpath LIKE lower(Path_))
       ORDER BY p.path OFFSET PageIndex * PageSize LIMIT PageSize;
  ELSE
    SELECT count(*) INTO TotalRecords FROM ora_aspnet_persnperuser x
      JOIN ora_aspnet_paths p ON x.pathid = p.pathid JOIN ora_aspnet_users u ON x.userid = u.userid
     WHERE p.applicationid = appid AND (Path_ IS NULL OR p.loweredpath LIKE lower(Path_))
       AND (UserName_ IS NULL OR u.loweredusername LIKE lower(UserName_))
       AND (InactiveSinceDate IS NULL OR u.lastactivitydate <= InactiveSinceDate);
    OPEN Results FOR
      SELECT p.pathid, p.path, x.lastupdateddate, length(x.pagesettings), u.username, u.lastactivitydate
        FROM ora_aspnet_persnperuser x
        JOIN ora_aspnet_paths p ON x.pathid = p.pathid JOIN ora_aspnet_users u ON x.userid = u.userid
       WHERE p.applicationid = appid AND (Path_ IS NULL OR p.loweredpath LIKE lower(Path_))
         AND (UserName_ IS NULL OR u.loweredusername LIKE lower(UserName_))
         AND (InactiveSinceDate IS NULL OR u.lastactivitydate <= InactiveSinceDate)
       ORDER BY p.path, u.username OFFSET PageIndex * PageSize LIMIT PageSize;
  END IF;
END $$ LANGUAGE plpgsql;

CREATE OR REPLACE PROCEDURE ora_aspnet_PA_GetCountOfState(Scope_ text, ApplicationName_ text, Path_ text,
  INOUT StateCount numeric, UserName_ text DEFAULT NULL, InactiveSinceDate timestamptz DEFAULT NULL) AS $$
DECLARE appid integer := ora_aspnet_app_id(ApplicationName_, false);
BEGIN
  IF Scope_ = 'shared' THEN
    SELECT count(*) INTO StateCount FROM ora_aspnet_paths p JOIN ora_aspnet_persnallusers s ON s.pathid = p.pathid
     WHERE p.applicationid = appid AND (Path_ IS NULL OR p.loweredpath LIKE lower(Path_));
  ELSE
    SELECT count(*) INTO StateCount FROM ora_aspnet_persnperuser x
      JOIN ora_aspnet_paths p ON x.pathid = p.pathid JOIN ora_aspnet_users u ON x.userid = u.userid
     WHERE p.applicationid = appid AND (Path_ IS NULL OR p.loweredpath LIKE lower(Path_))
       AND (UserName_ IS NULL OR u.loweredusername LIKE lower(UserName_))
       AND (InactiveSinceDate IS NULL OR u.lastactivitydate <= InactiveSinceDate);
  END IF;
END $$ LANGUAGE plpgsql;

CREATE OR REPLACE PROCEDURE ora_aspnet_PA_ResetSharedState(INOUT TotalRecords numeric, ApplicationName_ text,
  Path_ text DEFAULT NULL) AS $$
BEGIN
  DELETE FROM ora_aspnet_persnallusers s USING ora_aspnet_paths p
   WHERE s.pathid = p.pathid AND p.applicationid = ora_aspnet_app_id(ApplicationName_, false)
     AND (Path_ IS NULL OR p.loweredpath = lower(Path_));
  GET DIAGNOSTICS TotalRecords = ROW_COUNT;
END $$ LANGUAGE plpgsql;

CREATE OR REPLACE PROCEDURE ora_aspnet_PA_ResetUserState(INOUT TotalRecords numeric, ApplicationName_ text,
  Path_ text, CurrentTime timestamptz DEFAULT NULL, UserName_ text DEFAULT NULL) AS $$
BEGIN
  DELETE FROM ora_aspnet_persnperuser x USING ora_aspnet_paths p, ora_aspnet_users u
   WHERE x.pathid = p.pathid AND x.userid = u.userid AND p.applicationid = ora_aspnet_app_id(ApplicationName_, false)
     AND (Path_ IS NULL OR p.loweredpath = lower(Path_))
     AND (UserName_ IS NULL OR u.loweredusername = lower(UserName_));
  GET DIAGNOSTICS TotalRecords = ROW_COUNT;
END $$ LANGUAGE plpgsql;
