-- Tables and procedures of politik_db for ElectionName FV15 (GeographyRepository, FVConfigurationRepository).

CREATE TABLE FV15_Configuration
(
    Id nvarchar(100) NOT NULL PRIMARY KEY,
    Value nvarchar(4000) NULL
)
GO

CREATE TABLE FV15_GreaterConstituency
(
    Id int NOT NULL PRIMARY KEY,
    Name nvarchar(100) NOT NULL,
    Slug nvarchar(100) NOT NULL,
    AltingetId int NOT NULL
)
GO

CREATE TABLE FV15_Constituency
(
    Id int NOT NULL PRIMARY KEY,
    Name nvarchar(100) NOT NULL,
    Slug nvarchar(100) NOT NULL,
    AltingetId int NOT NULL,
    GreaterConstituencyId int NOT NULL REFERENCES FV15_GreaterConstituency (Id)
)
GO

CREATE PROCEDURE FV15_GetConstituencies AS
SELECT Id, Name, Slug, AltingetId, GreaterConstituencyId FROM FV15_Constituency ORDER BY Id
GO

CREATE PROCEDURE FV15_GetGreaterConstituencies AS
SELECT Id, Name, Slug, AltingetId FROM FV15_GreaterConstituency ORDER BY Id
GO
