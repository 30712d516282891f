// Stand-in for the AldaVio host's data access: the global equipment database and the project
// file's tables as EntitySpaces entities, with the columns, queries and relations that the
// plug-ins use. Not the real host's code.
using System;
using System.Linq;
using EntitySpaces.Core;
using EntitySpaces.DynamicQuery;

namespace AldaVio.GlobalDataAccess
{
    public class Manufacturers : esEntity
    {
        internal override string Table => "Manufacturers";
        internal override string Key => "ManufacturerID";
        public int? ManufacturerID => GetInt("ManufacturerID");
        public Guid? ManuGUID => GetGuid("ManuGUID");
        public string ManufacturerName { get => GetString("ManufacturerName"); set => Set("ManufacturerName", value); }
        public EquipmentCollection EquipmentCollectionByFKManufacturer => Related<EquipmentCollection>("ManufacturerID", ManufacturerID);
    }

    public class ManufacturersQuery : esDynamicQuery
    {
        public esQueryItem ManufacturerName => Item("ManufacturerName");
    }

    public class ManufacturersCollection : esEntityCollection<Manufacturers, ManufacturersQuery>
    {
        public ManufacturersCollection() { }
        public ManufacturersCollection(esConnection connection) : base(connection) { }
    }

    public class Equipment : esEntity
    {
        internal override string Table => "Equipment";
        internal override string Key => "EquipmentID";
        public int? EquipmentID => GetInt("EquipmentID");
        public Guid? EquipmentGUID => GetGuid("EquipmentGUID");
        public int? ManufacturerID => GetInt("ManufacturerID");
        public string EquipmentName { get => GetString("EquipmentName"); set => Set("EquipmentName", value); }
        public string EquipmentType { get => GetString("EquipmentType"); set => Set("EquipmentType", value); }
        public string EquipmentDescription { get => GetString("EquipmentDescription"); set => Set("EquipmentDescription", value); }
        public string User4 { get => GetString("User4"); set => Set("User4", value); }

        /// <summary>The manufacturer's name and the equipment's name.</summary>
        public string FullName =>
            Related<ManufacturersCollection>("ManufacturerID", ManufacturerID).FirstOrDefault()?.ManufacturerName + " " + EquipmentName;

        public InputsCollection InputsCollectionByFKEquip => Related<InputsCollection>("EquipmentID", EquipmentID);
        public OutputsCollection OutputsCollectionByFkEquipment => Related<OutputsCollection>("EquipmentID", EquipmentID);
    }

    public class EquipmentQuery : esDynamicQuery
    {
        public esQueryItem EquipmentName => Item("EquipmentName");
        public esQueryItem EquipmentType => Item("EquipmentType");
        public esQueryItem EquipmentDescription => Item("EquipmentDescription");
        public esQueryItem ManufacturerID => Item("ManufacturerID");
        public esQueryItem User4 => Item("User4");
    }

    public class EquipmentCollection : esEntityCollection<Equipment, EquipmentQuery>
    {
        public EquipmentCollection() { }
        public EquipmentCollection(esConnection connection) : base(connection) { }
    }

    public class Inputs : esEntity
    {
        internal override string Table => "Inputs";
        internal override string Key => "InputID";
        public string InputName => GetString("InputName");
        /// <summary>Chosen to go into a created block; not stored.</summary>
        public bool IsSelected { get; set; }
    }

    public class InputsCollection : esEntityCollection<Inputs, esDynamicQuery> { }

    public class Outputs : esEntity
    {
        internal override string Table => "Outputs";
        internal override string Key => "OutputID";
        public string OutputName => GetString("OutputName");
        /// <summary>Chosen to go into a created block; not stored.</summary>
        public bool IsSelected { get; set; }
    }

    public class OutputsCollection : esEntityCollection<Outputs, esDynamicQuery> { }
}

namespace AldaVio.ProjectFile.DAL
{
    public class esDrawings : esEntity
    {
        internal override string Table => "Drawings";
        internal override string Key => "DrawingID";
        public int? DrawingID => GetInt("DrawingID");
        public Guid? DrawingGUID => GetGuid("DrawingGUID");
        public string DrawingName { get => GetString("DrawingName"); set => Set("DrawingName", value); }
    }

    public class Drawings : esDrawings { }

    public class DrawingsQuery : esDynamicQuery
    {
        public esQueryItem DrawingName => Item("DrawingName");
    }

    public class DrawingsCollection : esEntityCollection<Drawings, DrawingsQuery>
    {
        public DrawingsCollection() { }
        public DrawingsCollection(esConnection connection) : base(connection) { }
    }

    public class Systems : esEntity
    {
        internal override string Table => "Systems";
        internal override string Key => "SysNameID";
        public int? SysNameID => GetInt("SysNameID");
        public Guid? SysNameGUID => GetGuid("SysNameGUID");
        public string Sysname { get => GetString("SysName"); set => Set("SysName", value); }
        public string Alias { get => GetString("Alias"); set => Set("Alias", value); }
        public string Location { get => GetString("Location"); set => Set("Location", value); }
        public string Manufacturer { get => GetString("Manufacturer"); set => Set("Manufacturer", value); }
        public string EquipmentName { get => GetString("EquipmentName"); set => Set("EquipmentName", value); }
        public string User4 { get => GetString("User4"); set => Set("User4", value); }
        public SysnamesCablesSysnamesCollection SysnamesCablesSysnamesCollectionBySysNameID => Related<SysnamesCablesSysnamesCollection>("SysNameID", SysNameID);
        public SysnamesDrawingsSysnamesCollection SysnamesDrawingsSysnamesCollectionBySysNameID => Related<SysnamesDrawingsSysnamesCollection>("SysNameID", SysNameID);
    }

    public class SystemsQuery : esDynamicQuery
    {
        public esQueryItem Sysname => Item("SysName");
        public esQueryItem Alias => Item("Alias");
        public esQueryItem Location => Item("Location");
    }

    public class SystemsCollection : esEntityCollection<Systems, SystemsQuery>
    {
        public SystemsCollection() { }
        public SystemsCollection(esConnection connection) : base(connection) { }
    }

    public class Cables : esEntity
    {
        internal override string Table => "Cables";
        internal override string Key => "CableID";
        public int? CableID => GetInt("CableID");
        public Guid? CableGUID => GetGuid("CableGUID");
        public CablesDrawingsCablesCollection CablesDrawingsCablesCollectionByCableID => Related<CablesDrawingsCablesCollection>("CableID", CableID);
        public string CableNumber { get => GetString("CableNumber"); set => Set("CableNumber", value); }
        public int? SrcSysNameID { get => GetInt("SrcSysNameID"); set => Set("SrcSysNameID", value); }
        public int? DestSysNameID { get => GetInt("DestSysNameID"); set => Set("DestSysNameID", value); }

        /// <summary>The source system's name and location, e.g. "SRVR-08/Rack 1".</summary>
        public string SrcSysNameLocationPair
        {
            get
            {
                var source = Related<SystemsCollection>("SysNameID", SrcSysNameID).FirstOrDefault();
                return source == null ? null : source.Sysname + "/" + source.Location;
            }
        }

        public override string ToString() => CableNumber ?? "new cable";
    }

    public class CablesQuery : esDynamicQuery
    {
        public esQueryItem CableNumber => Item("CableNumber");
    }

    public class CablesCollection : esEntityCollection<Cables, CablesQuery>
    {
        public CablesCollection() { }
        public CablesCollection(esConnection connection) : base(connection) { }
    }

    public class SysnamesCablesSysnames : esEntity
    {
        internal override string Table => "SysnamesCablesSysnames";
        internal override string Key => "ID";
        public string CableNumber => GetString("CableNumber");
        public string SysName => GetString("SysName");
    }

    public class SysnamesCablesSysnamesQuery : esDynamicQuery
    {
        public esQueryItem CableNumber => Item("CableNumber");
        public esQueryItem SysName => Item("SysName");
    }

    public class SysnamesCablesSysnamesCollection : esEntityCollection<SysnamesCablesSysnames, SysnamesCablesSysnamesQuery>
    {
        public SysnamesCablesSysnamesCollection() { }
        public SysnamesCablesSysnamesCollection(esConnection connection) : base(connection) { }
    }

    public class CablesDrawingsCables : esEntity
    {
        internal override string Table => "CablesDrawingsCables";
        internal override string Key => "ID";
        public int? DrawingID => GetInt("DrawingID");
        public string CableNo => GetString("CableNo");
        public string SrcSys => GetString("SrcSys");
        public string SrcPin => GetString("SrcPin");
        public string DestSys => GetString("DestSys");
        public string DestPin => GetString("DestPin");
        public string FigureHandle => GetString("FigureHandle");
        public Drawings UpToDrawingsByDrawingID => Related<DrawingsCollection>("DrawingID", DrawingID).FirstOrDefault();
    }

    public class CablesDrawingsCablesQuery : esDynamicQuery
    {
        public esQueryItem CableNo => Item("CableNo");
        public esQueryItem SrcSys => Item("SrcSys");
        public esQueryItem SrcPin => Item("SrcPin");
        public esQueryItem DestSys => Item("DestSys");
        public esQueryItem DestPin => Item("DestPin");
    }

    public class CablesDrawingsCablesCollection : esEntityCollection<CablesDrawingsCables, CablesDrawingsCablesQuery>
    {
        public CablesDrawingsCablesCollection() { }
        public CablesDrawingsCablesCollection(esConnection connection) : base(connection) { }
    }

    public class SysnamesDrawingsSysnames : esEntity
    {
        internal override string Table => "SysnamesDrawingsSysnames";
        internal override string Key => "ID";
        public int? DrawingID => GetInt("DrawingID");
        public string SysName => GetString("SysName");
        public string FigureHandle => GetString("FigureHandle");
        public Drawings UpToDrawingsByDrawingID => Related<DrawingsCollection>("DrawingID", DrawingID).FirstOrDefault();
    }

    public class SysnamesDrawingsSysnamesQuery : esDynamicQuery
    {
        public esQueryItem DrawingName => Item("DrawingName");
        public esQueryItem SysName => Item("SysName");
    }

    public class SysnamesDrawingsSysnamesCollection : esEntityCollection<SysnamesDrawingsSysnames, SysnamesDrawingsSysnamesQuery>
    {
        public SysnamesDrawingsSysnamesCollection() { }
        public SysnamesDrawingsSysnamesCollection(esConnection connection) : base(connection) { }
    }
}
