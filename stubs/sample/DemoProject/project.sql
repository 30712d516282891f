-- Sample project file of the stand-in host.
CREATE TABLE Drawings (DrawingID INTEGER PRIMARY KEY, DrawingGUID TEXT, DrawingName TEXT);
CREATE TABLE Systems (SysNameID INTEGER PRIMARY KEY, SysNameGUID TEXT, SysName TEXT, Alias TEXT, Location TEXT,
  Manufacturer TEXT, EquipmentName TEXT, User4 TEXT);
CREATE TABLE Cables (CableID INTEGER PRIMARY KEY, CableGUID TEXT, CableNumber TEXT, SrcSysNameID INTEGER, DestSysNameID INTEGER);
CREATE TABLE CablesDrawingsCables (ID INTEGER PRIMARY KEY, CableID INTEGER, DrawingID INTEGER, CableNo TEXT,
  SrcSys TEXT, SrcPin TEXT, DestSys TEXT, DestPin TEXT, FigureHandle TEXT);
CREATE TABLE SysnamesDrawingsSysnames (ID INTEGER PRIMARY KEY, SysNameID INTEGER, DrawingID INTEGER, SysName TEXT,
  DrawingName TEXT, FigureHandle TEXT);
CREATE TABLE SysnamesCablesSysnames (ID INTEGER PRIMARY KEY, SysNameID INTEGER, CableID INTEGER, SysName TEXT, CableNumber TEXT);
INSERT INTO Drawings VALUES (1, 'a1000000-0000-4000-8000-000000000001', 'Riser.dwg'), (2, 'a1000000-0000-4000-8000-000000000002', 'Rack.dwg');
INSERT INTO Systems VALUES (1, 'b1000000-0000-4000-8000-000000000001', 'SRVR-08', 'Main Server', 'Rack 1', 'Acme Networks', 'Server 8', NULL),
  (2, 'b1000000-0000-4000-8000-000000000002', 'SW-01', 'Core Switch', 'Rack 1', 'Acme Networks', 'Switch 24', NULL),
  (3, 'b1000000-0000-4000-8000-000000000003', 'AMP-01', 'Amplifier', 'Rack 2', 'Contoso Audio', 'Amplifier 2x100', NULL);
INSERT INTO Cables VALUES (1, 'c1000000-0000-4000-8000-000000000001', 'C-101', 1, 2),
  (2, 'c1000000-0000-4000-8000-000000000002', 'C-102', 2, 3), (3, 'c1000000-0000-4000-8000-000000000003', 'C-103', 3, 1);
INSERT INTO CablesDrawingsCables VALUES (1, 1, 1, 'C-101', 'SRVR-08', 'ETH1', 'SW-01', 'P1', '1'),
  (2, 2, 2, 'C-102', 'SW-01', 'P2', 'AMP-01', 'NET', '2');
INSERT INTO SysnamesDrawingsSysnames VALUES (1, 1, 1, 'SRVR-08', 'Riser.dwg', '1'), (2, 2, 1, 'SW-01', 'Riser.dwg', '2'),
  (3, 2, 2, 'SW-01', 'Rack.dwg', '1');
INSERT INTO SysnamesCablesSysnames VALUES (1, 1, 1, 'SRVR-08', 'C-101'), (2, 2, 1, 'SW-01', 'C-101'), (3, 2, 2, 'SW-01', 'C-102'),
  (4, 3, 2, 'AMP-01', 'C-102'), (5, 3, 3, 'AMP-01', 'C-103'), (6, 1, 3, 'SRVR-08', 'C-103');
