CREATE TABLE [Version] ([Version] INTEGER NOT NULL);
INSERT INTO [Version] ([Version]) VALUES (0);
CREATE TABLE [User] ([Id] INTEGER PRIMARY KEY AUTOINCREMENT, [Name] TEXT, [Login] TEXT NOT NULL UNIQUE,
  [Password] TEXT, [LastLoginDate] DATETIME, [LicenceExpirationDate] DATETIME);
CREATE TABLE [UserSetting] ([Id] INTEGER PRIMARY KEY AUTOINCREMENT, [Key] TEXT NOT NULL, [Value] TEXT,
  [UserId] INTEGER NOT NULL REFERENCES [User]([Id]), UNIQUE ([Key],[UserId]));
CREATE TABLE [GlobalSetting] ([Id] INTEGER PRIMARY KEY AUTOINCREMENT, [Key] TEXT NOT NULL UNIQUE, [Value] TEXT);
CREATE TABLE [Session] ([Id] INTEGER PRIMARY KEY AUTOINCREMENT, [UserId] INTEGER NOT NULL REFERENCES [User]([Id]),
  [SystemUserId] TEXT NOT NULL, [SessionId] TEXT);
CREATE TABLE [TableOfContents] ([Id] INTEGER PRIMARY KEY AUTOINCREMENT, [Checksum] TEXT NOT NULL UNIQUE,
  [Contents] TEXT, [DefaultFragmentId] INTEGER);
CREATE TABLE [DocumentHistory] ([Id] INTEGER PRIMARY KEY AUTOINCREMENT, [DocumentNro] INTEGER NOT NULL UNIQUE, [Content] TEXT);
CREATE TABLE [Document] ([Id] INTEGER PRIMARY KEY AUTOINCREMENT, [Nro] INTEGER NOT NULL, [Version] INTEGER NOT NULL,
  [Title] TEXT, [JurisprudenceSimpleTitle] TEXT, [Signature] TEXT,
  [DocumentMainType] INTEGER NOT NULL DEFAULT 0, [DocumentType] INTEGER NOT NULL DEFAULT 0,
  [DocumentSubtype] TEXT, [GlossType] TEXT, [Authors] TEXT, [EditionPlaces] TEXT, [Celex] TEXT, [NonEvaluationDetail] INTEGER,
  [MetadataChangeDate] DATETIME, [ContentChangeDate] DATETIME, [AnnouncedDate] DATETIME, [EffectiveDate] DATETIME,
  [ActEffectiveDate] DATETIME, [EffectiveDateAnnotated] TEXT, [ExpirationDate] DATETIME, [ActExpirationDate] DATETIME,
  [EnactmentDate] DATETIME, [IssueDate] DATETIME, [NewsEntryDate] DATETIME, [NoveltyDate] DATETIME,
  [ActValidity] INTEGER, [ObjectValidity] INTEGER, [PublicationValidity] INTEGER, [QaValidity] INTEGER, [TemplateValidity] INTEGER,
  [CoverThumbnail] TEXT, [GlobalCommentaryAuthors] TEXT, [PublicationAuthors] TEXT, [Content] TEXT, [AbstractText] TEXT,
  [TableOfContentsId] INTEGER REFERENCES [TableOfContents]([Id]), [DocumentHistoryId] INTEGER REFERENCES [DocumentHistory]([Id]),
  [ViewDate] DATETIME, [IsSynchronized] BOOLEAN NOT NULL DEFAULT 0, UNIQUE ([Nro],[Version]));
CREATE TABLE [History] ([Id] INTEGER PRIMARY KEY AUTOINCREMENT, [Date] DATETIME NOT NULL, [DocumentSipUrl] TEXT,
  [UserId] INTEGER NOT NULL REFERENCES [User]([Id]), [DocumentId] INTEGER NOT NULL REFERENCES [Document]([Id]));
CREATE TABLE [Briefcase] ([Id] INTEGER PRIMARY KEY AUTOINCREMENT, [Nro] INTEGER NOT NULL, [Version] INTEGER NOT NULL,
  [Date] DATETIME NOT NULL, [Folders] TEXT, [DocumentSipUrl] TEXT,
  [UserId] INTEGER NOT NULL REFERENCES [User]([Id]), [DocumentId] INTEGER NOT NULL REFERENCES [Document]([Id]));
CREATE TABLE [Thesis] ([Id] INTEGER PRIMARY KEY AUTOINCREMENT, [Nro] INTEGER NOT NULL, [Version] INTEGER NOT NULL,
  [Validity] INTEGER, [Content] TEXT, [DocumentId] INTEGER NOT NULL REFERENCES [Document]([Id]));
CREATE TABLE [SynchronizationState] ([Id] INTEGER PRIMARY KEY AUTOINCREMENT, [StartDate] DATETIME NOT NULL,
  [Stage] INTEGER NOT NULL, [StageProgress] INTEGER NOT NULL DEFAULT 0, [StageMaxProgress] INTEGER NOT NULL DEFAULT 0,
  [UserId] INTEGER NOT NULL REFERENCES [User]([Id]));
CREATE TABLE [Telemetry] ([Id] INTEGER PRIMARY KEY AUTOINCREMENT, [Type] TEXT NOT NULL, [Data] TEXT,
  [UserId] INTEGER REFERENCES [User]([Id]));
INSERT INTO [GlobalSetting] ([Key], [Value]) VALUES
  ('TelreRexPath', 'http://127.0.0.1:5080/api/'),
  ('SecondaryTelreRexPath', 'http://127.0.0.1:5080/api/'),
  ('PreproductionTelreRexPath', 'http://127.0.0.1:5080/api/'),
  ('BorgApiLogOnUrl', 'http://127.0.0.1:5080/borg/LogOnWebService.asmx'),
  ('BorgApiLogOnUrlPreprod', 'http://127.0.0.1:5080/borg/LogOnWebService.asmx'),
  ('BorgApiAuthorizationUrl', 'http://127.0.0.1:5080/borg/AuthorizationWebService.asmx'),
  ('BorgApiAuthorizationUrlPreprod', 'http://127.0.0.1:5080/borg/AuthorizationWebService.asmx'),
  ('UpdateConfigFileUrl', 'http://127.0.0.1:5080/update/update.json'),
  ('BorgApiSeamlessAuthRedirectUrl', 'http://127.0.0.1:5080/borg/SeamlessAuth?productCode={0}&sessionId={1}&returnUrl={2}'),
  ('BorgApiSeamlessAuthRedirectUrlPreprod', 'http://127.0.0.1:5080/borg/SeamlessAuth?productCode={0}&sessionId={1}&returnUrl={2}'),
  ('SipSytatiaProductCode', 'SYTATIA'),
  ('SipSytatiaProductCodePreprod', 'SYTATIA'),
  ('LexplatformUrl', 'http://127.0.0.1:5080/lexplatform/'),
  ('PriorityETermsDisabeld', 'False'),
  ('PreproductionEnabled', 'False'),
  ('ShouldDisableBorg', 'False'),
  ('TelemetryProdKey', ''),
  ('TelemetryTestKey', ''),
  ('TelemetryBorgKey', ''),
  ('OnlineMode', 'True'),
  ('IsFirstTimeStartup', 'True'),
  ('FullSynchronizationInterval', '15'),
  ('MaxOrphanPeriod', '30'),
  ('IsApiRedirect', 'False'),
  ('IsSsoEnabled', 'False'),
  ('IsSipHostManaged', 'False'),
  ('SipSsl', 'False'),
  ('IsInternetVerified', 'False'),
  ('TelemetryEnabled', 'False');
