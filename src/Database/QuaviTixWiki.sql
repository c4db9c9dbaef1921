-- The QuaviTix wiki database for PostgreSQL: its tables, and the two packages that
-- OracleWikiDataProvider calls, QuaviTixWikiQuery and QuaviTixWikiApi, as two schemas.
-- Each function has the name, parameter names and result columns the provider uses.
-- Yes/no values are the strings 'Y' and 'N'; a revision is 'Current', 'Past' or 'Pending'.

CREATE SCHEMA QuaviTixWikiQuery;
CREATE SCHEMA QuaviTixWikiApi;

CREATE TABLE Site (
    SiteID serial PRIMARY KEY,
    SiteName text NOT NULL UNIQUE,
    Secured text NOT NULL,
    RetentionUnit text NOT NULL DEFAULT 'Forever',
    RetentionMeasure integer NOT NULL DEFAULT 0
);

CREATE TABLE PermissionSet (
    PermissionSetID serial PRIMARY KEY
);

CREATE TABLE RolePrivileges (
    PermissionSetID integer NOT NULL REFERENCES PermissionSet ON DELETE CASCADE,
    RoleName text NOT NULL,
    ViewPage text NOT NULL,
    EditPage text NOT NULL,
    CreatePage text NOT NULL,
    CreateFolder text NOT NULL,
    EditPermissions text NOT NULL,
    ManageRevisions text NOT NULL,
    ManagePublishing text NOT NULL,
    PRIMARY KEY (PermissionSetID, RoleName)
);

-- a folder's path begins and ends with '/'; the site's root folder is the one at the base folder
CREATE TABLE Folder (
    FolderID serial PRIMARY KEY,
    SiteID integer NOT NULL REFERENCES Site,
    FolderPath text NOT NULL,
    PermissionSetID integer REFERENCES PermissionSet,
    UNIQUE (SiteID, FolderPath)
);

CREATE TABLE Page (
    PageID serial PRIMARY KEY,
    FolderID integer NOT NULL REFERENCES Folder,
    PageName text NOT NULL,
    Publishable text NOT NULL DEFAULT 'N',
    PermissionSetID integer REFERENCES PermissionSet,
    UNIQUE (FolderID, PageName)
);

CREATE TABLE Revision (
    PageID integer NOT NULL REFERENCES Page,
    RevisionNumber integer NOT NULL,
    PageTitle text NOT NULL,
    PageContent text NOT NULL,
    RevisionAuthor text NOT NULL,
    RevisionDate timestamp NOT NULL DEFAULT localtimestamp,
    RevisionStatus text NOT NULL CHECK (RevisionStatus IN ('Current', 'Past', 'Pending')),
    PRIMARY KEY (PageID, RevisionNumber)
);

CREATE TABLE PageLink (
    PageID integer NOT NULL,
    RevisionNumber integer NOT NULL,
    PageLinkKey integer NOT NULL,
    DisplayText text NOT NULL,
    LinkPageID integer NOT NULL REFERENCES Page,
    Target text,
    PRIMARY KEY (PageID, RevisionNumber, PageLinkKey),
    FOREIGN KEY (PageID, RevisionNumber) REFERENCES Revision ON DELETE CASCADE
);

------------------------------------------------------------------------------------------------
-- QuaviTixWikiQuery
------------------------------------------------------------------------------------------------

CREATE FUNCTION QuaviTixWikiQuery.GetPageDetails(i_PageID integer)
RETURNS TABLE (secured text, versioned text, publishable text, pendingRevision text, pendingRevisionAuthor text)
LANGUAGE sql STABLE AS $$
    SELECT s.Secured,
           CASE WHEN s.RetentionUnit = 'None' THEN 'N' ELSE 'Y' END,
           p.Publishable,
           CASE WHEN r.PageID IS NULL THEN 'N' ELSE 'Y' END,
           r.RevisionAuthor
    FROM Page p
    JOIN Folder f ON f.FolderID = p.FolderID
    JOIN Site s ON s.SiteID = f.SiteID
    LEFT JOIN Revision r ON r.PageID = p.PageID AND r.RevisionStatus = 'Pending'
    WHERE p.PageID = i_PageID
$$;

-- no row: no such site; a row with a null pageID: the site exists, the page does not
CREATE FUNCTION QuaviTixWikiQuery.FindWikiPage(i_SiteName text, i_Folder text, i_PageName text)
RETURNS TABLE (pageID integer, secured text, versioned text, publishable text, pendingRevision text, pendingRevisionAuthor text)
LANGUAGE sql STABLE AS $$
    SELECT p.PageID, d.*
    FROM Site s
    LEFT JOIN (Page p JOIN Folder f ON f.FolderID = p.FolderID)
        ON f.SiteID = s.SiteID AND f.FolderPath = i_Folder AND p.PageName = i_PageName
    LEFT JOIN LATERAL QuaviTixWikiQuery.GetPageDetails(p.PageID) d ON true
    WHERE s.SiteName = i_SiteName
$$;

CREATE FUNCTION QuaviTixWikiQuery.GetPageFolder(i_PageID integer)
RETURNS TABLE (folderID integer)
LANGUAGE sql STABLE AS $$
    SELECT FolderID FROM Page WHERE PageID = i_PageID
$$;

CREATE FUNCTION QuaviTixWikiQuery.GetPageContentForRevision(i_PageID integer, i_RevisionNumber integer)
RETURNS TABLE (pageTitle text, pageContent text)
LANGUAGE sql STABLE AS $$
    SELECT PageTitle, PageContent FROM Revision WHERE PageID = i_PageID AND RevisionNumber = i_RevisionNumber
$$;

CREATE FUNCTION QuaviTixWikiQuery.GetPageLinksForRevision(i_PageID integer, i_RevisionNumber integer)
RETURNS TABLE (linkPageID integer, pageLinkKey integer, linkUrl text, displayText text, target text)
LANGUAGE sql STABLE AS $$
    SELECT l.LinkPageID, l.PageLinkKey, f.FolderPath || p.PageName, l.DisplayText, l.Target
    FROM PageLink l
    JOIN Page p ON p.PageID = l.LinkPageID
    JOIN Folder f ON f.FolderID = p.FolderID
    WHERE l.PageID = i_PageID AND l.RevisionNumber = i_RevisionNumber
    ORDER BY l.PageLinkKey
$$;

CREATE FUNCTION QuaviTixWikiQuery.RevisionNumber(i_PageID integer, i_Status text)
RETURNS integer
LANGUAGE sql STABLE AS $$
    SELECT RevisionNumber FROM Revision WHERE PageID = i_PageID AND RevisionStatus = i_Status
$$;

CREATE FUNCTION QuaviTixWikiQuery.GetPageContent(i_PageID integer)
RETURNS TABLE (pageTitle text, pageContent text)
LANGUAGE sql STABLE AS $$
    SELECT * FROM QuaviTixWikiQuery.GetPageContentForRevision(i_PageID, QuaviTixWikiQuery.RevisionNumber(i_PageID, 'Current'))
$$;

CREATE FUNCTION QuaviTixWikiQuery.GetPageContentForPending(i_PageID integer)
RETURNS TABLE (pageTitle text, pageContent text)
LANGUAGE sql STABLE AS $$
    SELECT * FROM QuaviTixWikiQuery.GetPageContentForRevision(i_PageID, QuaviTixWikiQuery.RevisionNumber(i_PageID, 'Pending'))
$$;

CREATE FUNCTION QuaviTixWikiQuery.GetPageLinks(i_PageID integer)
RETURNS TABLE (linkPageID integer, pageLinkKey integer, linkUrl text, displayText text, target text)
LANGUAGE sql STABLE AS $$
    SELECT * FROM QuaviTixWikiQuery.GetPageLinksForRevision(i_PageID, QuaviTixWikiQuery.RevisionNumber(i_PageID, 'Current'))
$$;

CREATE FUNCTION QuaviTixWikiQuery.GetPageLinksForPending(i_PageID integer)
RETURNS TABLE (linkPageID integer, pageLinkKey integer, linkUrl text, displayText text, target text)
LANGUAGE sql STABLE AS $$
    SELECT * FROM QuaviTixWikiQuery.GetPageLinksForRevision(i_PageID, QuaviTixWikiQuery.RevisionNumber(i_PageID, 'Pending'))
$$;

CREATE FUNCTION QuaviTixWikiQuery.GetPageTitle(i_PageID integer)
RETURNS TABLE (pageTitle text)
LANGUAGE sql STABLE AS $$
    SELECT PageTitle FROM Revision WHERE PageID = i_PageID AND RevisionStatus = 'Current'
$$;

CREATE FUNCTION QuaviTixWikiQuery.GetPageRevisionList(i_PageID integer)
RETURNS TABLE (pageName text, pageTitle text, revisionNumber integer, revisionDate timestamp, revisionAuthor text, revisionStatus text)
LANGUAGE sql STABLE AS $$
    SELECT p.PageName, r.PageTitle, r.RevisionNumber, r.RevisionDate, r.RevisionAuthor, r.RevisionStatus
    FROM Revision r JOIN Page p ON p.PageID = r.PageID
    WHERE r.PageID = i_PageID
    ORDER BY r.RevisionNumber DESC
$$;

CREATE FUNCTION QuaviTixWikiQuery.GetPagesInFolder(i_FolderID integer)
RETURNS TABLE (pageID integer, pageName text, pageTitle text, revisionNumber integer, revisionDate timestamp,
               revisionAuthor text, versioned text, revisionStatus text)
LANGUAGE sql STABLE AS $$
    SELECT p.PageID, p.PageName, r.PageTitle, r.RevisionNumber, r.RevisionDate, r.RevisionAuthor,
           CASE WHEN s.RetentionUnit = 'None' THEN 'N' ELSE 'Y' END, r.RevisionStatus
    FROM Page p
    JOIN Folder f ON f.FolderID = p.FolderID
    JOIN Site s ON s.SiteID = f.SiteID
    JOIN Revision r ON r.PageID = p.PageID AND r.RevisionStatus = 'Current'
    WHERE p.FolderID = i_FolderID
    ORDER BY p.PageName
$$;

-- the pages of i_PageID's site in i_Folder and the folders under it
CREATE FUNCTION QuaviTixWikiQuery.GetAvailablePageLinks(i_Folder text, i_PageID integer)
RETURNS TABLE (pageID integer, pageTitle text)
LANGUAGE sql STABLE AS $$
    SELECT p.PageID, r.PageTitle
    FROM Page this
    JOIN Folder thisFolder ON thisFolder.FolderID = this.FolderID
    JOIN Folder f ON f.SiteID = thisFolder.SiteID AND left(f.FolderPath, length(i_Folder)) = i_Folder
    JOIN Page p ON p.FolderID = f.FolderID
    JOIN Revision r ON r.PageID = p.PageID AND r.RevisionStatus = 'Current'
    WHERE this.PageID = i_PageID
    ORDER BY r.PageTitle
$$;

CREATE FUNCTION QuaviTixWikiQuery.GetRetentionSettings(i_PageID integer)
RETURNS TABLE (retentionUnit text, retentionMeasure integer)
LANGUAGE sql STABLE AS $$
    SELECT s.RetentionUnit, s.RetentionMeasure
    FROM Page p JOIN Folder f ON f.FolderID = p.FolderID JOIN Site s ON s.SiteID = f.SiteID
    WHERE p.PageID = i_PageID
$$;

CREATE FUNCTION QuaviTixWikiQuery.GetPublicationSettings(i_PageID integer)
RETURNS TABLE (publishable text)
LANGUAGE sql STABLE AS $$
    SELECT Publishable FROM Page WHERE PageID = i_PageID
$$;

-- the permission set of the nearest folder at or above i_FolderID that has one
CREATE FUNCTION QuaviTixWikiQuery.FolderPermissionSetID(i_FolderID integer)
RETURNS integer
LANGUAGE sql STABLE AS $$
    SELECT up.PermissionSetID
    FROM Folder f
    JOIN Folder up ON up.SiteID = f.SiteID AND left(f.FolderPath, length(up.FolderPath)) = up.FolderPath
    WHERE f.FolderID = i_FolderID AND up.PermissionSetID IS NOT NULL
    ORDER BY length(up.FolderPath) DESC
    LIMIT 1
$$;

CREATE FUNCTION QuaviTixWikiQuery.GetFolderPermissions(i_FolderID integer)
RETURNS TABLE (permissionSetID integer, roleName text, viewPage text, editPage text, createPage text,
               createFolder text, editPermissions text, manageRevisions text, managePublishing text)
LANGUAGE sql STABLE AS $$
    SELECT * FROM RolePrivileges
    WHERE PermissionSetID = QuaviTixWikiQuery.FolderPermissionSetID(i_FolderID)
    ORDER BY RoleName
$$;

CREATE FUNCTION QuaviTixWikiQuery.GetFolderPermissionsForPage(i_PageID integer)
RETURNS TABLE (permissionSetID integer, roleName text, viewPage text, editPage text, createPage text,
               createFolder text, editPermissions text, manageRevisions text, managePublishing text)
LANGUAGE sql STABLE AS $$
    SELECT g.* FROM Page p, QuaviTixWikiQuery.GetFolderPermissions(p.FolderID) g WHERE p.PageID = i_PageID
$$;

-- the page's own set (pageSpecific 'Y') or else its folder's
CREATE FUNCTION QuaviTixWikiQuery.GetPagePermissions(i_PageID integer)
RETURNS TABLE (permissionSetID integer, pageSpecific text, roleName text, viewPage text, editPage text, createPage text,
               createFolder text, editPermissions text, manageRevisions text, managePublishing text)
LANGUAGE sql STABLE AS $$
    SELECT rp.PermissionSetID, CASE WHEN p.PermissionSetID IS NULL THEN 'N' ELSE 'Y' END, rp.RoleName,
           rp.ViewPage, rp.EditPage, rp.CreatePage, rp.CreateFolder, rp.EditPermissions, rp.ManageRevisions, rp.ManagePublishing
    FROM Page p
    JOIN RolePrivileges rp ON rp.PermissionSetID = COALESCE(p.PermissionSetID, QuaviTixWikiQuery.FolderPermissionSetID(p.FolderID))
    WHERE p.PageID = i_PageID
    ORDER BY rp.RoleName
$$;

-- one row per level from the site's root folder down to the page, with that level's own set
CREATE FUNCTION QuaviTixWikiQuery.GetPagePermissionTree(i_PageID integer)
RETURNS TABLE (name text, permissionSetID integer)
LANGUAGE sql STABLE AS $$
    SELECT name, permissionSetID FROM (
        SELECT CASE WHEN up.FolderID = root.FolderID THEN s.SiteName
                    ELSE substring(up.FolderPath FROM '([^/]+)/$') END AS name,
               up.PermissionSetID, length(up.FolderPath) AS depth
        FROM Page p
        JOIN Folder f ON f.FolderID = p.FolderID
        JOIN Site s ON s.SiteID = f.SiteID
        JOIN Folder root ON root.SiteID = s.SiteID
            AND root.FolderPath = (SELECT min(FolderPath) FROM Folder WHERE SiteID = s.SiteID)
        JOIN Folder up ON up.SiteID = s.SiteID AND left(f.FolderPath, length(up.FolderPath)) = up.FolderPath
        WHERE p.PageID = i_PageID
        UNION ALL
        SELECT PageName, PermissionSetID, 2147483647 FROM Page WHERE PageID = i_PageID
    ) levels
    ORDER BY depth
$$;

------------------------------------------------------------------------------------------------
-- QuaviTixWikiApi
------------------------------------------------------------------------------------------------

CREATE FUNCTION QuaviTixWikiApi.AddRevision(i_PageID integer, i_Author text, i_PageTitle text, i_PageContent text, i_Status text)
RETURNS integer
LANGUAGE plpgsql AS $$
DECLARE
    v_RevisionNumber integer;
BEGIN
    SELECT COALESCE(max(RevisionNumber), 0) + 1 INTO v_RevisionNumber FROM Revision WHERE PageID = i_PageID;
    INSERT INTO Revision (PageID, RevisionNumber, PageTitle, PageContent, RevisionAuthor, RevisionStatus)
    VALUES (i_PageID, v_RevisionNumber, i_PageTitle, i_PageContent, i_Author, i_Status);
    RETURN v_RevisionNumber;
END $$;

-- removes the past revisions that the site's retention settings no longer keep
CREATE FUNCTION QuaviTixWikiApi.ApplyRetention(i_PageID integer)
RETURNS void
LANGUAGE plpgsql AS $$
DECLARE
    v_Unit text;
    v_Measure integer;
BEGIN
    SELECT retentionUnit, retentionMeasure INTO v_Unit, v_Measure FROM QuaviTixWikiQuery.GetRetentionSettings(i_PageID);
    IF v_Unit = 'Forever' THEN
        RETURN;
    END IF;
    DELETE FROM Revision r
    WHERE r.PageID = i_PageID AND r.RevisionStatus = 'Past'
      AND CASE v_Unit
            WHEN 'None' THEN true
            WHEN 'Versions' THEN r.RevisionNumber NOT IN (
                SELECT RevisionNumber FROM Revision WHERE PageID = i_PageID AND RevisionStatus = 'Past'
                ORDER BY RevisionNumber DESC LIMIT v_Measure)
            ELSE r.RevisionDate < localtimestamp - (v_Measure || ' ' || v_Unit)::interval
          END;
END $$;

-- makes the revision numbered current, the current one past, and applies the retention settings
CREATE FUNCTION QuaviTixWikiApi.MakeCurrent(i_PageID integer, i_RevisionNumber integer)
RETURNS void
LANGUAGE plpgsql AS $$
BEGIN
    UPDATE Revision SET RevisionStatus = 'Past' WHERE PageID = i_PageID AND RevisionStatus = 'Current';
    UPDATE Revision SET RevisionStatus = 'Current' WHERE PageID = i_PageID AND RevisionNumber = i_RevisionNumber;
    PERFORM QuaviTixWikiApi.ApplyRetention(i_PageID);
END $$;

CREATE FUNCTION QuaviTixWikiApi.CreateNewSite(i_SiteName text, i_SecurityEnabled text, i_InitialPath text, i_Creator text)
RETURNS void
LANGUAGE plpgsql AS $$
DECLARE
    v_SiteID integer;
    v_FolderID integer;
    v_PageID integer;
    v_PermissionSetID integer;
BEGIN
    INSERT INTO Site (SiteName, Secured) VALUES (i_SiteName, i_SecurityEnabled) RETURNING SiteID INTO v_SiteID;
    INSERT INTO Folder (SiteID, FolderPath) VALUES (v_SiteID, i_InitialPath) RETURNING FolderID INTO v_FolderID;
    INSERT INTO Page (FolderID, PageName) VALUES (v_FolderID, 'Default') RETURNING PageID INTO v_PageID;
    PERFORM QuaviTixWikiApi.AddRevision(v_PageID, i_Creator, i_SiteName,
        '<p>Welcome to the ' || i_SiteName || ' wiki. Edit this page to begin.</p>', 'Current');

    IF i_SecurityEnabled = 'Y' THEN
        INSERT INTO PermissionSet DEFAULT VALUES RETURNING PermissionSetID INTO v_PermissionSetID;
        INSERT INTO RolePrivileges VALUES (v_PermissionSetID, 'Administrators', 'Y', 'Y', 'Y', 'Y', 'Y', 'Y', 'Y');
        UPDATE Folder SET PermissionSetID = v_PermissionSetID WHERE FolderID = v_FolderID;
    END IF;
END $$;

CREATE FUNCTION QuaviTixWikiApi.CreateNewPage(i_SiteName text, i_FullPath text, i_PageName text, i_Author text,
                                              i_PageTitle text, i_PageContent text)
RETURNS integer
LANGUAGE plpgsql AS $$
DECLARE
    v_SiteID integer;
    v_FolderID integer;
    v_PageID integer;
BEGIN
    SELECT SiteID INTO STRICT v_SiteID FROM Site WHERE SiteName = i_SiteName;
    SELECT FolderID INTO v_FolderID FROM Folder WHERE SiteID = v_SiteID AND FolderPath = i_FullPath;
    IF v_FolderID IS NULL THEN
        INSERT INTO Folder (SiteID, FolderPath) VALUES (v_SiteID, i_FullPath) RETURNING FolderID INTO v_FolderID;
    END IF;
    INSERT INTO Page (FolderID, PageName) VALUES (v_FolderID, i_PageName) RETURNING PageID INTO v_PageID;
    PERFORM QuaviTixWikiApi.AddRevision(v_PageID, i_Author, i_PageTitle, i_PageContent, 'Current');
    RETURN v_PageID;
END $$;

CREATE FUNCTION QuaviTixWikiApi.AddPageLink(i_PageID integer, i_RevisionNumber integer, i_PageLinkKey integer,
                                            i_DisplayText text, i_LinkPageID integer, i_Target text)
RETURNS void
LANGUAGE sql AS $$
    INSERT INTO PageLink VALUES (i_PageID, i_RevisionNumber, i_PageLinkKey, i_DisplayText, i_LinkPageID, i_Target)
$$;

-- a publishable page saved without publishing gets a new pending revision; otherwise the new
-- revision becomes current; either way an earlier pending revision is dropped
CREATE FUNCTION QuaviTixWikiApi.UpdatePage(i_PageID integer, i_Author text, i_PageTitle text, i_PageContent text, i_Publish text)
RETURNS integer
LANGUAGE plpgsql AS $$
DECLARE
    v_RevisionNumber integer;
BEGIN
    DELETE FROM Revision WHERE PageID = i_PageID AND RevisionStatus = 'Pending';
    v_RevisionNumber := QuaviTixWikiApi.AddRevision(i_PageID, i_Author, i_PageTitle, i_PageContent, 'Pending');
    IF i_Publish = 'Y' OR (SELECT Publishable FROM Page WHERE PageID = i_PageID) <> 'Y' THEN
        PERFORM QuaviTixWikiApi.MakeCurrent(i_PageID, v_RevisionNumber);
    END IF;
    RETURN v_RevisionNumber;
END $$;

CREATE FUNCTION QuaviTixWikiApi.PublishPage(i_PageID integer)
RETURNS void
LANGUAGE plpgsql AS $$
DECLARE
    v_RevisionNumber integer := QuaviTixWikiQuery.RevisionNumber(i_PageID, 'Pending');
BEGIN
    IF v_RevisionNumber IS NOT NULL THEN
        PERFORM QuaviTixWikiApi.MakeCurrent(i_PageID, v_RevisionNumber);
    END IF;
END $$;

CREATE FUNCTION QuaviTixWikiApi.DeletePendingRevision(i_PageID integer)
RETURNS void
LANGUAGE sql AS $$
    DELETE FROM Revision WHERE PageID = i_PageID AND RevisionStatus = 'Pending'
$$;

-- writes a copy of the revision numbered (title, text and links) as the page's new current revision
CREATE FUNCTION QuaviTixWikiApi.CloneRevisionToHead(i_PageID integer, i_Author text, i_RevisionNumber integer)
RETURNS void
LANGUAGE plpgsql AS $$
DECLARE
    v_RevisionNumber integer;
BEGIN
    SELECT QuaviTixWikiApi.AddRevision(i_PageID, i_Author, PageTitle, PageContent, 'Past') INTO STRICT v_RevisionNumber
    FROM Revision WHERE PageID = i_PageID AND RevisionNumber = i_RevisionNumber;
    INSERT INTO PageLink
    SELECT PageID, v_RevisionNumber, PageLinkKey, DisplayText, LinkPageID, Target
    FROM PageLink WHERE PageID = i_PageID AND RevisionNumber = i_RevisionNumber;
    PERFORM QuaviTixWikiApi.MakeCurrent(i_PageID, v_RevisionNumber);
END $$;

CREATE FUNCTION QuaviTixWikiApi.SaveRetentionSettings(i_PageID integer, i_RetentionUnit text, i_RetentionMeasure integer)
RETURNS void
LANGUAGE sql AS $$
    UPDATE Site SET RetentionUnit = i_RetentionUnit, RetentionMeasure = i_RetentionMeasure
    WHERE SiteID = (SELECT f.SiteID FROM Page p JOIN Folder f ON f.FolderID = p.FolderID WHERE p.PageID = i_PageID)
$$;

CREATE FUNCTION QuaviTixWikiApi.SavePublicationSettings(i_PageID integer, i_Publishable text)
RETURNS void
LANGUAGE sql AS $$
    UPDATE Page SET Publishable = i_Publishable WHERE PageID = i_PageID
$$;

-- gives the page a new permission set of its own, which the provider then fills with AddPermissions
CREATE FUNCTION QuaviTixWikiApi.ClonePermissionSetToPage(i_PageID integer, i_PermissionSetID integer)
RETURNS integer
LANGUAGE plpgsql AS $$
DECLARE
    v_PermissionSetID integer;
BEGIN
    INSERT INTO PermissionSet DEFAULT VALUES RETURNING PermissionSetID INTO v_PermissionSetID;
    UPDATE Page SET PermissionSetID = v_PermissionSetID WHERE PageID = i_PageID;
    RETURN v_PermissionSetID;
END $$;

CREATE FUNCTION QuaviTixWikiApi.RemovePermissions(i_PermissionSetID integer)
RETURNS void
LANGUAGE sql AS $$
    DELETE FROM RolePrivileges WHERE PermissionSetID = i_PermissionSetID
$$;

CREATE FUNCTION QuaviTixWikiApi.AddPermissions(i_PermissionSetID integer, i_RoleName text, i_ViewPage text, i_EditPage text,
                                               i_CreatePage text, i_CreateFolder text, i_EditPermissions text,
                                               i_ManageRevisions text, i_ManagePublishing text)
RETURNS void
LANGUAGE sql AS $$
    INSERT INTO RolePrivileges VALUES (i_PermissionSetID, i_RoleName, i_ViewPage, i_EditPage, i_CreatePage,
                                       i_CreateFolder, i_EditPermissions, i_ManageRevisions, i_ManagePublishing)
$$;

CREATE FUNCTION QuaviTixWikiApi.RemovePageSpecificPermissions(i_PageID integer)
RETURNS void
LANGUAGE plpgsql AS $$
DECLARE
    v_PermissionSetID integer;
BEGIN
    UPDATE Page p SET PermissionSetID = NULL FROM Page old
    WHERE p.PageID = i_PageID AND old.PageID = p.PageID
    RETURNING old.PermissionSetID INTO v_PermissionSetID;
    DELETE FROM PermissionSet WHERE PermissionSetID = v_PermissionSetID;
END $$;
