/*
 * Turns an English parameter-group label into the matching Revit BuiltInParameterGroup value with
 * a single stateless switch, so it can be called from anywhere without setup. Matching is exact on
 * the whole string, and anything unmatched falls through to the Identity Data group rather than
 * raising an error.
 */
using Autodesk.Revit.DB;

namespace BelriVel
{
    /// <summary>
    /// Holds only static helpers.
    /// </summary>
    static internal partial class Helper
    {
        /// <summary>
        /// Prevod nazvu skupiny parametra na BuiltInParameterGroup
        /// </summary>
        /// <param name="skupina">Vstup je skupina parametra.</param>
        /// <returns>Skupina parametra v Revite</returns>
        public static BuiltInParameterGroup GroupConverter(string skupina)
        {
            // A C# switch on a string compares ordinally and case-sensitively, with no trimming,
            // so " Plumbing" or "PLUMBING" reach the default branch; a null argument matches no
            // case label and also lands there instead of throwing.
            switch (skupina)
            {
                // Several labels differ from their enum names, so the label text, not the enum
                // name, is what callers must supply.
                case "Analytical Alignment":
                    return BuiltInParameterGroup.PG_ANALYTICAL_ALIGNMENT;
                case "Analytical Model":
                    return BuiltInParameterGroup.PG_ANALYTICAL_MODEL;
                case "Overall Legend":
                    return BuiltInParameterGroup.PG_OVERALL_LEGEND;
                case "Plumbing":
                    return BuiltInParameterGroup.PG_PLUMBING;
                case "Green Building Properties":
                    return BuiltInParameterGroup.PG_GREEN_BUILDING;
                case "Electrical":
                    return BuiltInParameterGroup.PG_ELECTRICAL;
                // The three Electrical sub-groups need the exact " - " separator with single
                // spaces on both sides; "Electrical-Loads" would not match.
                case "Electrical - Circuiting":
                    return BuiltInParameterGroup.PG_ELECTRICAL_CIRCUITING;
                case "Electrical - Lighting":
                    return BuiltInParameterGroup.PG_ELECTRICAL_LIGHTING;
                case "Electrical - Loads":
                    return BuiltInParameterGroup.PG_ELECTRICAL_LOADS;
                case "Energy Analysis":
                    return BuiltInParameterGroup.PG_ENERGY_ANALYSIS;
                // The label is singular while the enum member is plural, so "Photometrics" falls
                // to the default branch.
                case "Photometric":
                    return BuiltInParameterGroup.PG_PHOTOMETRICS;
                case "Phasing":
                    return BuiltInParameterGroup.PG_PHASING;
                case "Division geometry":
                    return BuiltInParameterGroup.PG_DIVISION_GEOMETRY;
                case "Graphics":
                    return BuiltInParameterGroup.PG_GRAPHICS;
                case "Layers":
                    return BuiltInParameterGroup.PG_LAYERS;
                case "Identity Data":
                    return BuiltInParameterGroup.PG_IDENTITY_DATA;
                // "Other" is the only label that yields INVALID instead of a PG_ member, so a
                // caller that checks for INVALID sees only this label; unknown names never produce
                // it.
                case "Other":
                    return BuiltInParameterGroup.INVALID;
                case "Structural":
                    return BuiltInParameterGroup.PG_STRUCTURAL;
                case "Structural Analysis":
                    return BuiltInParameterGroup.PG_STRUCTURAL_ANALYSIS;
                case "Materials and Finishes":
                    return BuiltInParameterGroup.PG_MATERIALS;
                case "Mechanical":
                    return BuiltInParameterGroup.PG_MECHANICAL;
                // "Mechanical - Flow" maps to the airflow group; "Mechanical - Airflow" would not
                // match and would return Identity Data.
                case "Mechanical - Flow":
                    return BuiltInParameterGroup.PG_MECHANICAL_AIRFLOW;
                case "Mechanical - Loads":
                    return BuiltInParameterGroup.PG_MECHANICAL_LOADS;
                // The short label "Set" selects the rebar array group; no other label reaches
                // PG_REBAR_ARRAY.
                case "Set":
                    return BuiltInParameterGroup.PG_REBAR_ARRAY;
                case "General":
                    return BuiltInParameterGroup.PG_GENERAL;
                case "Moments":
                    return BuiltInParameterGroup.PG_MOMENTS;
                case "IFC Parameters":
                    return BuiltInParameterGroup.PG_IFC;
                case "Fire Protection":
                    return BuiltInParameterGroup.PG_FIRE_PROTECTION;
                case "Primary End":
                    return BuiltInParameterGroup.PG_PRIMARY_END;
                // "Dimensions" is the label that reaches PG_GEOMETRY; passing "Geometry" returns
                // Identity Data instead.
                case "Dimensions":
                    return BuiltInParameterGroup.PG_GEOMETRY;
                case "Segments and Fittings":
                    return BuiltInParameterGroup.PG_SEGMENTS_FITTINGS;
                case "Secondary End":
                    return BuiltInParameterGroup.PG_SECONDARY_END;
                case "Construction":
                    return BuiltInParameterGroup.PG_CONSTRUCTION;
                case "Forces":
                    return BuiltInParameterGroup.PG_FORCES;
                case "Text":
                    return BuiltInParameterGroup.PG_TEXT;
                case "Title Text":
                    return BuiltInParameterGroup.PG_TITLE;
                case "Constraints":
                    return BuiltInParameterGroup.PG_CONSTRAINTS;
                // The slash must be surrounded by single spaces exactly as written for this case
                // to match.
                case "Releases / Member Forces":
                    return BuiltInParameterGroup.PG_RELEASES_MEMBER_FORCES;
                case "Visibility":
                    return BuiltInParameterGroup.PG_VISIBILITY;
                case "Model Properties":
                    return BuiltInParameterGroup.PG_ADSK_MODEL_PROPERTIES;
                // The label is singular ("Result") while the enum member is plural, so "Analysis
                // Results" goes to the default branch.
                case "Analysis Result":
                    return BuiltInParameterGroup.PG_ANALYSIS_RESULTS;
                case "Data":
                    return BuiltInParameterGroup.PG_DATA;
                case "Slab Shape Edit":
                    return BuiltInParameterGroup.PG_SLAB_SHAPE_EDIT;
                // Unknown names give the same value as "Identity Data", so a caller cannot tell an
                // unmatched name from an explicit one. For example, "plumbing" ends up here.
                default:
                    // Null, empty and misspelled inputs all end here, so the result is always a
                    // defined group and callers never need to handle an exception.
                    return BuiltInParameterGroup.PG_IDENTITY_DATA;
            }
        }
    }
}
