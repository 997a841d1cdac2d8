-- Schema of the calendar database (Firebird 3, dialect 3)
-- 0 stands for "none" in Appointment.CustId/TrtId/AppStatId, Customer.ResIdRef and Resource.CalGrpId,
-- so only ResourceTreatment carries foreign keys. The ids come from the generators (NEXT VALUE FOR in the inserts).

CREATE TABLE AppStatus (
	AppStatId INTEGER NOT NULL PRIMARY KEY,
	Description VARCHAR(50),
	Color VARCHAR(6)
);

CREATE TABLE CalendarGroup (
	CalGrpId INTEGER NOT NULL PRIMARY KEY,
	Description VARCHAR(50) NOT NULL
);

CREATE TABLE Resource (
	ResId INTEGER NOT NULL PRIMARY KEY,
	Name VARCHAR(50),
	ShortName VARCHAR(50),
	Adr1 VARCHAR(50),
	Adr2 VARCHAR(50),
	Adr3 VARCHAR(50),
	Phone VARCHAR(50),
	MobilePhone VARCHAR(50),
	Email VARCHAR(100),
	SocialSecNo VARCHAR(20),
	SecSignature VARCHAR(6),
	EmploymentDate TIMESTAMP,
	ShowInCal SMALLINT DEFAULT 0 NOT NULL,
	IsActive SMALLINT,
	Comments VARCHAR(1000),
	CmpId INTEGER,
	CalGrpId INTEGER DEFAULT 0 NOT NULL,
	IsAdmin SMALLINT DEFAULT 0 NOT NULL,
	DefaultApptLength INTEGER DEFAULT 0 NOT NULL,
	SendSms SMALLINT DEFAULT 0 NOT NULL,
	SmsTemplate VARCHAR(160)
);

CREATE TABLE Treatment (
	TrtId INTEGER NOT NULL PRIMARY KEY,
	Description VARCHAR(50) NOT NULL,
	DefaultPrice DECIMAL(9,2),
	DefaultTime INTEGER,
	CalColor VARCHAR(6)
);

CREATE TABLE ResourceTreatment (
	ResId INTEGER NOT NULL REFERENCES Resource (ResId),
	TrtId INTEGER NOT NULL REFERENCES Treatment (TrtId),
	Price DECIMAL(9,2),
	TrtTime INTEGER,
	PRIMARY KEY (ResId, TrtId)
);

CREATE TABLE Customer (
	CustId INTEGER NOT NULL PRIMARY KEY,
	Name VARCHAR(50),
	MobilePhone VARCHAR(50),
	HomePhone VARCHAR(50),
	WorkPhone VARCHAR(50),
	HomeAdr1 VARCHAR(50),
	HomeAdr2 VARCHAR(50),
	HomeAdr3 VARCHAR(50),
	InvoiceAdr1 VARCHAR(50),
	InvoiceAdr2 VARCHAR(50),
	InvoiceAdr3 VARCHAR(50),
	Email VARCHAR(100),
	BirthYear CHAR(4),
	Sex INTEGER,
	SocialSecNo VARCHAR(50),
	Comments VARCHAR(2000),
	NoAdvertising SMALLINT DEFAULT 0 NOT NULL,
	ResIdRef INTEGER DEFAULT 0 NOT NULL,
	NoSpam SMALLINT DEFAULT 0 NOT NULL
);

CREATE TABLE Appointment (
	AppId INTEGER NOT NULL PRIMARY KEY,
	CustId INTEGER DEFAULT 0 NOT NULL,
	ResId INTEGER NOT NULL,
	AppStatId INTEGER DEFAULT 0 NOT NULL,
	IsTextNote SMALLINT DEFAULT 0 NOT NULL,
	TrtId INTEGER DEFAULT 0 NOT NULL,
	AskedForRes SMALLINT DEFAULT 0 NOT NULL,
	StartTime TIMESTAMP NOT NULL,
	EndTime TIMESTAMP NOT NULL,
	CreatedTime TIMESTAMP,
	Comments VARCHAR(2000),
	SmsStatus INTEGER DEFAULT 0 NOT NULL
);

CREATE TABLE WorkSchedule (
	WorkSchedId INTEGER NOT NULL PRIMARY KEY,
	ResId INTEGER NOT NULL,
	StartTime TIMESTAMP NOT NULL,
	EndTime TIMESTAMP NOT NULL,
	HasBreak SMALLINT DEFAULT 0 NOT NULL,
	BreakStart TIMESTAMP,
	BreakEnd TIMESTAMP
);

CREATE TABLE Settings (
	SettingId INTEGER NOT NULL PRIMARY KEY,
	SettingName VARCHAR(100) NOT NULL,
	SettingValue VARCHAR(1000)
);

CREATE GENERATOR Gen_CalGrpId;
CREATE GENERATOR Gen_ResId;
CREATE GENERATOR Gen_TrtId;
CREATE GENERATOR Gen_CustId;
CREATE GENERATOR Gen_AppId;
CREATE GENERATOR Gen_WorkSchedId;
CREATE GENERATOR Gen_SettingId;

CREATE INDEX Appointment_StartTime ON Appointment (StartTime);
CREATE INDEX Appointment_ResId ON Appointment (ResId);
CREATE INDEX Appointment_CustId ON Appointment (CustId);
CREATE INDEX WorkSchedule_ResId_StartTime ON WorkSchedule (ResId, StartTime);
CREATE INDEX Customer_MobilePhone ON Customer (MobilePhone);
CREATE INDEX Customer_Name ON Customer (Name);

INSERT INTO AppStatus (AppStatId, Description, Color) VALUES (1, 'Booked', '98FCFA');
INSERT INTO AppStatus (AppStatId, Description, Color) VALUES (2, 'Arrived', 'A2F2D8');
INSERT INTO AppStatus (AppStatId, Description, Color) VALUES (3, 'Missed', '5B5BFF');

COMMIT;
