-- Sample global equipment database of the stand-in host.
CREATE TABLE Manufacturers (ManufacturerID INTEGER PRIMARY KEY, ManuGUID TEXT, ManufacturerName TEXT);
CREATE TABLE Equipment (EquipmentID INTEGER PRIMARY KEY, EquipmentGUID TEXT, ManufacturerID INTEGER, EquipmentName TEXT,
  EquipmentType TEXT, EquipmentDescription TEXT, User4 TEXT);
CREATE TABLE Inputs (InputID INTEGER PRIMARY KEY, EquipmentID INTEGER, InputName TEXT);
CREATE TABLE Outputs (OutputID INTEGER PRIMARY KEY, EquipmentID INTEGER, OutputName TEXT);
INSERT INTO Manufacturers VALUES (1, '6f1c2a10-0000-4000-8000-000000000001', 'Northwind Video'),
  (2, '6f1c2a10-0000-4000-8000-000000000002', 'Contoso Audio'), (3, '6f1c2a10-0000-4000-8000-000000000003', 'Acme Networks');
INSERT INTO Equipment VALUES (1, '7e2d3b20-0000-4000-8000-000000000001', 2, 'Mixer 8', 'Audio Mixer', 'Eight channel mixer', NULL),
  (2, '7e2d3b20-0000-4000-8000-000000000002', 1, 'Image Scaler 4K', 'Video Scaler', 'Scales video to 4K', NULL),
  (3, '7e2d3b20-0000-4000-8000-000000000003', 1, 'Image Switcher', 'Video Switcher', 'Four by one video switcher', NULL),
  (4, '7e2d3b20-0000-4000-8000-000000000004', 3, 'Switch 24', 'Network Switch', '24 port server switch', NULL),
  (5, '7e2d3b20-0000-4000-8000-000000000005', 2, 'Amplifier 2x100', 'Amplifier', 'Two channel amplifier', NULL);
INSERT INTO Inputs VALUES (1, 2, 'HDMI In 1'), (2, 2, 'HDMI In 2'), (3, 3, 'SDI In 1'), (4, 1, 'Mic 1');
INSERT INTO Outputs VALUES (1, 2, 'HDMI Out'), (2, 3, 'SDI Out'), (3, 1, 'Main L');
