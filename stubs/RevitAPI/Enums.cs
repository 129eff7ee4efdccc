// Stand-in for the Revit API (enumerations), written from this project's calls; not Autodesk's
// code. Only the members this project names are here, with this stand-in's own values.
namespace Autodesk.Revit.DB
{
    public enum StorageType { None, Integer, Double, String, ElementId }

    public enum ProfilePlaneLocation { Start }

    public enum ConnectorProfileType { Round, Rectangular }

    /// <summary>Negative like Revit's built-in parameter ids; the project also casts ids of its own.</summary>
    public enum BuiltInParameter
    {
        ALL_MODEL_MODEL = -1002001,
        ALL_MODEL_MANUFACTURER = -1002002,
        ALL_MODEL_URL = -1002003,
        ALL_MODEL_DESCRIPTION = -1002004,
        ALL_MODEL_TYPE_COMMENTS = -1002005,
        MATERIAL_ID_PARAM = -1002006,
        FAMILY_ELEM_SUBCATEGORY = -1002007,
        IS_VISIBLE_PARAM = -1002008,
        BUILDING_CURVE_GSTYLE = -1002009,
        ELEMENT_IS_REFERENCE_LINE = -1002010,
    }

    public enum BuiltInParameterGroup
    {
        INVALID = -1,
        PG_ANALYTICAL_ALIGNMENT, PG_ANALYTICAL_MODEL, PG_OVERALL_LEGEND, PG_PLUMBING, PG_GREEN_BUILDING,
        PG_ELECTRICAL, PG_ELECTRICAL_CIRCUITING, PG_ELECTRICAL_LIGHTING, PG_ELECTRICAL_LOADS, PG_ENERGY_ANALYSIS,
        PG_PHOTOMETRICS, PG_PHASING, PG_DIVISION_GEOMETRY, PG_GRAPHICS, PG_LAYERS, PG_IDENTITY_DATA,
        PG_STRUCTURAL, PG_STRUCTURAL_ANALYSIS, PG_MATERIALS, PG_MECHANICAL, PG_MECHANICAL_AIRFLOW, PG_MECHANICAL_LOADS,
        PG_REBAR_ARRAY, PG_GENERAL, PG_MOMENTS, PG_IFC, PG_FIRE_PROTECTION, PG_PRIMARY_END, PG_GEOMETRY, PG_SEGMENTS_FITTINGS,
        PG_SECONDARY_END, PG_CONSTRUCTION, PG_FORCES, PG_TEXT, PG_TITLE, PG_CONSTRAINTS, PG_RELEASES_MEMBER_FORCES,
        PG_VISIBILITY, PG_ADSK_MODEL_PROPERTIES, PG_ANALYSIS_RESULTS, PG_DATA, PG_SLAB_SHAPE_EDIT,
    }
}

namespace Autodesk.Revit.DB.Mechanical
{
    public enum DuctSystemType { SupplyAir, ReturnAir }
}

namespace Autodesk.Revit.DB.Plumbing
{
    public enum PipeSystemType { SupplyHydronic, ReturnHydronic }
}

namespace Autodesk.Revit.DB.Electrical
{
    public enum ElectricalSystemType { }
}

namespace Autodesk.Revit.DB.Structure
{
    public enum StructuralType { NonStructural }
}
