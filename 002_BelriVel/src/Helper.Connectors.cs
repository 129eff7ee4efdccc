/*
 * Adds MEP connectors to a family document from a list of KONEKTOR records, placing each one on a
 * planar face of the solid of a given element. CreateConnector walks the list and, for every
 * record whose Objem_1 equals citem, picks a face and a connector kind. It chooses rectangular
 * duct when Height_numb_5 is positive, and otherwise round duct, pipe or electrical, keyed on the
 * first two characters of Konektor_2ST. Sizes arrive in millimetres and are divided by 304.8 into
 * Revit's internal feet. Flow, pressure and voltage go through UnitUtils. Some connector
 * parameters are then linked to family parameters found by name in the family manager.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.UI;

using System.Collections.Generic;
using System.Linq;

namespace BelriVel
{
    internal static partial class Helper
    {
        /// <summary>
        /// Every Create and Set call here changes docFam, so under the Revit API this must run
        /// inside an open transaction on that document. Each created connector is added to docFam
        /// as a side effect of its Create call. elId must name an element whose first geometry
        /// object is a Solid.
        /// </summary>
        private static ConnectorElement CreateConnector(List<KONEKTOR> List_KONEKTOR, Document docFam, ConnectorElement cel, string citem, ElementId elId)
        {
            // Each record that matches citem gets its own connector. Two records with the same
            // Objem_1 therefore yield two connectors on the same face.
            foreach (KONEKTOR konektor in List_KONEKTOR)
            {
                // Records whose Objem_1 differs from citem are passed over without any change to
                // the document.
                if (citem == konektor.Objem_1)
                {
                    ConnectorElement connectorElement = null;
                    // ComputeReferences is required so that the faces returned below carry a
                    // Reference. The Create calls need that reference to host a connector on the
                    // face.
                    Options options = new Options()
                    {
                        ComputeReferences = true
                    };
                    // Takes the first geometry object and casts it to Solid; a non-solid first
                    // object makes the cast null and the Faces access throws. Only planar faces
                    // are kept, in the solid's face order. The later ElementAt(1) and
                    // LastOrDefault index into this order.
                    List<PlanarFace> Faces = (docFam.GetElement(elId).get_Geometry(options).First() as Solid).Faces.OfType<PlanarFace>().ToList();
                    // Copied into a list so that the lookups by Definition.Name below can search
                    // it repeatedly. A name that is absent gives null from FirstOrDefault.
                    List<FamilyParameter> list = docFam.FamilyManager.Parameters.Cast<FamilyParameter>().ToList();
                    // A positive height is what selects the rectangular branch; zero or a negative
                    // height falls through to the round, pipe and electrical branch. Prefixes h1,
                    // h2, c1, c2, cd and ep appear only in the else branch. A record that has both
                    // a positive height and one of those prefixes therefore creates nothing.
                    if (konektor.Height_numb_5 > 0.0)
                    {
                        // Rectangular connectors sit on the second planar face, so at least two
                        // planar faces must exist or ElementAt throws.
                        Reference reference = Faces.ElementAt(1).Reference;
                        // Matching is by prefix only. "e1x" is treated as e1, and a prefix that
                        // matches no branch leaves the document unchanged for that record.
                        if (konektor.Konektor_2ST.StartsWith("e1"))
                        {
                            // Supply-air rectangular duct connector. The two values that follow
                            // take width and height, converted from millimetres to feet; for
                            // example, 500 mm / 304.8 gives about 1.6404 ft.
                            connectorElement = ConnectorElement.CreateDuctConnector(docFam, DuctSystemType.SupplyAir, ConnectorProfileType.Rectangular, reference);
                            connectorElement.get_Parameter((BuiltInParameter)(-1133403L)).Set(konektor.Diameter_Width_numb_4 / 304.8);
                            connectorElement.get_Parameter((BuiltInParameter)(-1133404L)).Set(konektor.Height_numb_5 / 304.8);
                            connectorElement.get_Parameter((BuiltInParameter)(-1133408L)).Set(1);
                            connectorElement.get_Parameter((BuiltInParameter)(-1140221L)).Set(1);
                            connectorElement.get_Parameter((BuiltInParameter)(-1140219L)).Set(1);
                            // Binds a built-in parameter of the connector to the family parameter
                            // named "E1". Each prefix branch binds to the family parameter whose
                            // name is its own prefix in upper case.
                            docFam.FamilyManager.AssociateElementParameterToFamilyParameter(connectorElement.get_Parameter((BuiltInParameter)(-1013405L)), list.FirstOrDefault(a => a.Definition.Name == "E1"));
                        }
                        else if (konektor.Konektor_2ST.StartsWith("e2"))
                        {
                            connectorElement = ConnectorElement.CreateDuctConnector(docFam, DuctSystemType.SupplyAir, ConnectorProfileType.Rectangular, reference);
                            connectorElement.get_Parameter((BuiltInParameter)(-1133403L)).Set(konektor.Diameter_Width_numb_4 / 304.8);
                            connectorElement.get_Parameter((BuiltInParameter)(-1133404L)).Set(konektor.Height_numb_5 / 304.8);
                            connectorElement.get_Parameter((BuiltInParameter)(-1133408L)).Set(1);
                            // e2 differs from e1 in the values written to the ids -1140221 and
                            // -1140219, and it also sets -1140222, which e1 leaves untouched.
                            connectorElement.get_Parameter((BuiltInParameter)(-1140221L)).Set(2);
                            connectorElement.get_Parameter((BuiltInParameter)(-1140219L)).Set(2);
                            connectorElement.get_Parameter((BuiltInParameter)(-1140222L)).Set(1);
                            docFam.FamilyManager.AssociateElementParameterToFamilyParameter(connectorElement.get_Parameter((BuiltInParameter)(-1013405L)), list.FirstOrDefault(a => a.Definition.Name == "E2"));
                        }
                        else if (konektor.Konektor_2ST.StartsWith("i1"))
                        {
                            // i1 creates a return-air connector and writes 3 where the supply
                            // branches write 1 to -1133408.
                            connectorElement = ConnectorElement.CreateDuctConnector(docFam, DuctSystemType.ReturnAir, ConnectorProfileType.Rectangular, reference);
                            connectorElement.get_Parameter((BuiltInParameter)(-1133403L)).Set(konektor.Diameter_Width_numb_4 / 304.8);
                            connectorElement.get_Parameter((BuiltInParameter)(-1133404L)).Set(konektor.Height_numb_5 / 304.8);
                            connectorElement.get_Parameter((BuiltInParameter)(-1133408L)).Set(3);
                            connectorElement.get_Parameter((BuiltInParameter)(-1140221L)).Set(2);
                            connectorElement.get_Parameter((BuiltInParameter)(-1140219L)).Set(1);
                            connectorElement.get_Parameter((BuiltInParameter)(-1140222L)).Set(1);
                            docFam.FamilyManager.AssociateElementParameterToFamilyParameter(connectorElement.get_Parameter((BuiltInParameter)(-1013405L)), list.FirstOrDefault(a => a.Definition.Name == "I1"));
                        }
                        else if (konektor.Konektor_2ST.StartsWith("i2"))
                        {
                            connectorElement = ConnectorElement.CreateDuctConnector(docFam, DuctSystemType.ReturnAir, ConnectorProfileType.Rectangular, reference);
                            connectorElement.get_Parameter((BuiltInParameter)(-1133403L)).Set(konektor.Diameter_Width_numb_4 / 304.8);
                            connectorElement.get_Parameter((BuiltInParameter)(-1133404L)).Set(konektor.Height_numb_5 / 304.8);
                            connectorElement.get_Parameter((BuiltInParameter)(-1133408L)).Set(3);
                            connectorElement.get_Parameter((BuiltInParameter)(-1140221L)).Set(1);
                            connectorElement.get_Parameter((BuiltInParameter)(-1140219L)).Set(2);
                            docFam.FamilyManager.AssociateElementParameterToFamilyParameter(connectorElement.get_Parameter((BuiltInParameter)(-1013405L)), list.FirstOrDefault(a => a.Definition.Name == "I2"));
                        }
                        else if (konektor.Konektor_2ST.StartsWith("m1"))
                        {
                            // The rectangular m1 branch writes the same values as i1 and differs
                            // only in binding to the "M1" family parameter.
                            connectorElement = ConnectorElement.CreateDuctConnector(docFam, DuctSystemType.ReturnAir, ConnectorProfileType.Rectangular, reference);
                            connectorElement.get_Parameter((BuiltInParameter)(-1133403L)).Set(konektor.Diameter_Width_numb_4 / 304.8);
                            connectorElement.get_Parameter((BuiltInParameter)(-1133404L)).Set(konektor.Height_numb_5 / 304.8);
                            connectorElement.get_Parameter((BuiltInParameter)(-1133408L)).Set(3);
                            connectorElement.get_Parameter((BuiltInParameter)(-1140221L)).Set(2);
                            connectorElement.get_Parameter((BuiltInParameter)(-1140219L)).Set(1);
                            connectorElement.get_Parameter((BuiltInParameter)(-1140222L)).Set(1);
                            docFam.FamilyManager.AssociateElementParameterToFamilyParameter(connectorElement.get_Parameter((BuiltInParameter)(-1013405L)), list.FirstOrDefault(a => a.Definition.Name == "M1"));
                        }
                    }
                    else
                    {
                        // Round duct, pipe and electrical connectors use the last planar face. If
                        // the solid has no planar face, LastOrDefault returns null and the
                        // Reference access throws.
                        Reference reference = Faces.LastOrDefault().Reference;
                        // Branch order matters only where prefixes overlap. None of the prefixes
                        // checked here is a prefix of another, so at most one branch runs per
                        // record.
                        if (konektor.Konektor_2ST.StartsWith("e1"))
                        {
                            connectorElement = ConnectorElement.CreateDuctConnector(docFam, DuctSystemType.SupplyAir, ConnectorProfileType.Round, reference);
                            // Round connectors take a single size, Diameter_Width_numb_4, in
                            // millimetres converted to feet (250 mm becomes about 0.8202 ft). No
                            // height is written.
                            connectorElement.get_Parameter((BuiltInParameter)(-1133415L)).Set(konektor.Diameter_Width_numb_4 / 304.8);
                            connectorElement.get_Parameter((BuiltInParameter)(-1133408L)).Set(1);
                            connectorElement.get_Parameter((BuiltInParameter)(-1140221L)).Set(1);
                            connectorElement.get_Parameter((BuiltInParameter)(-1140219L)).Set(1);
                            docFam.FamilyManager.AssociateElementParameterToFamilyParameter(connectorElement.get_Parameter((BuiltInParameter)(-1013405L)), list.FirstOrDefault(a => a.Definition.Name == "E1"));
                        }
                        else if (konektor.Konektor_2ST.StartsWith("e2"))
                        {
                            connectorElement = ConnectorElement.CreateDuctConnector(docFam, DuctSystemType.SupplyAir, ConnectorProfileType.Round, reference);
                            connectorElement.get_Parameter((BuiltInParameter)(-1133415L)).Set(konektor.Diameter_Width_numb_4 / 304.8);
                            connectorElement.get_Parameter((BuiltInParameter)(-1133408L)).Set(1);
                            connectorElement.get_Parameter((BuiltInParameter)(-1140221L)).Set(2);
                            connectorElement.get_Parameter((BuiltInParameter)(-1140219L)).Set(2);
                            connectorElement.get_Parameter((BuiltInParameter)(-1140222L)).Set(1);
                            docFam.FamilyManager.AssociateElementParameterToFamilyParameter(connectorElement.get_Parameter((BuiltInParameter)(-1013405L)), list.FirstOrDefault(a => a.Definition.Name == "E2"));
                        }
                        else if (konektor.Konektor_2ST.StartsWith("i1"))
                        {
                            connectorElement = ConnectorElement.CreateDuctConnector(docFam, DuctSystemType.ReturnAir, ConnectorProfileType.Round, reference);
                            connectorElement.get_Parameter((BuiltInParameter)(-1133415L)).Set(konektor.Diameter_Width_numb_4 / 304.8);
                            connectorElement.get_Parameter((BuiltInParameter)(-1133408L)).Set(3);
                            connectorElement.get_Parameter((BuiltInParameter)(-1140221L)).Set(2);
                            connectorElement.get_Parameter((BuiltInParameter)(-1140219L)).Set(1);
                            connectorElement.get_Parameter((BuiltInParameter)(-1140222L)).Set(1);
                            docFam.FamilyManager.AssociateElementParameterToFamilyParameter(connectorElement.get_Parameter((BuiltInParameter)(-1013405L)), list.FirstOrDefault(a => a.Definition.Name == "I1"));
                        }
                        else if (konektor.Konektor_2ST.StartsWith("i2"))
                        {
                            connectorElement = ConnectorElement.CreateDuctConnector(docFam, DuctSystemType.ReturnAir, ConnectorProfileType.Round, reference);
                            connectorElement.get_Parameter((BuiltInParameter)(-1133415L)).Set(konektor.Diameter_Width_numb_4 / 304.8);
                            connectorElement.get_Parameter((BuiltInParameter)(-1133408L)).Set(3);
                            connectorElement.get_Parameter((BuiltInParameter)(-1140221L)).Set(1);
                            connectorElement.get_Parameter((BuiltInParameter)(-1140219L)).Set(2);
                            docFam.FamilyManager.AssociateElementParameterToFamilyParameter(connectorElement.get_Parameter((BuiltInParameter)(-1013405L)), list.FirstOrDefault(a => a.Definition.Name == "I2"));
                        }
                        else if (konektor.Konektor_2ST.StartsWith("m1"))
                        {
                            // The round m1 branch writes the same values as the round i2 branch,
                            // unlike the rectangular m1, which matches i1.
                            connectorElement = ConnectorElement.CreateDuctConnector(docFam, DuctSystemType.ReturnAir, ConnectorProfileType.Round, reference);
                            connectorElement.get_Parameter((BuiltInParameter)(-1133415L)).Set(konektor.Diameter_Width_numb_4 / 304.8);
                            connectorElement.get_Parameter((BuiltInParameter)(-1133408L)).Set(3);
                            connectorElement.get_Parameter((BuiltInParameter)(-1140221L)).Set(1);
                            connectorElement.get_Parameter((BuiltInParameter)(-1140219L)).Set(2);
                            docFam.FamilyManager.AssociateElementParameterToFamilyParameter(connectorElement.get_Parameter((BuiltInParameter)(-1013405L)), list.FirstOrDefault(a => a.Definition.Name == "M1"));
                        }
                        else if (konektor.Konektor_2ST.StartsWith("h1"))
                        {
                            // h1 and c1 both create supply hydronic pipe connectors with identical
                            // settings, and h2 and c2 both create return hydronic ones. The prefix
                            // alone separates them.
                            connectorElement = ConnectorElement.CreatePipeConnector(docFam, PipeSystemType.SupplyHydronic, reference);
                            connectorElement.get_Parameter((BuiltInParameter)(-1133415L)).Set(konektor.Diameter_Width_numb_4 / 304.8);
                            connectorElement.get_Parameter((BuiltInParameter)(-1140249L)).Set(1);
                            connectorElement.get_Parameter((BuiltInParameter)(-1140248L)).Set(1);
                            // double.MinValue in flow_9 marks a missing flow, which is written as
                            // 0.0. Any other value is taken as cubic metres per hour and converted
                            // to Revit's internal cubic feet per second, so 3.6 m³/h becomes about
                            // 0.0353 ft³/s.
                            connectorElement.get_Parameter((BuiltInParameter)(-1140213L)).Set(konektor.flow_9 == double.MinValue ? 0.0 : UnitUtils.ConvertToInternalUnits(konektor.flow_9, UnitTypeId.CubicMetersPerHour));
                            // Pressure is written only when pressure_10 carries a value; at
                            // double.MinValue both pressure-related parameters keep their
                            // defaults.
                            if (konektor.pressure_10 != double.MinValue)
                            {
                                // This parameter is set before the pressure value itself, and both
                                // are written only together.
                                connectorElement.get_Parameter((BuiltInParameter)(-1140230L)).Set(4);
                                // kPa are converted to Revit's internal pressure unit before
                                // storing, so the stored number differs from the value in the
                                // record.
                                connectorElement.get_Parameter((BuiltInParameter)(-1140205L)).Set(UnitUtils.ConvertToInternalUnits(konektor.pressure_10, UnitTypeId.Kilopascals));
                            }
                        }
                        else if (konektor.Konektor_2ST.StartsWith("h2"))
                        {
                            // Return hydronic counterpart of h1: the same diameter, flow and
                            // pressure handling, with 2 written to -1140248 instead of 1.
                            connectorElement = ConnectorElement.CreatePipeConnector(docFam, PipeSystemType.ReturnHydronic, reference);
                            connectorElement.get_Parameter((BuiltInParameter)(-1133415L)).Set(konektor.Diameter_Width_numb_4 / 304.8);
                            connectorElement.get_Parameter((BuiltInParameter)(-1140249L)).Set(1);
                            connectorElement.get_Parameter((BuiltInParameter)(-1140248L)).Set(2);
                            connectorElement.get_Parameter((BuiltInParameter)(-1140213L)).Set(konektor.flow_9 == double.MinValue ? 0.0 : UnitUtils.ConvertToInternalUnits(konektor.flow_9, UnitTypeId.CubicMetersPerHour));
                            if (konektor.pressure_10 != double.MinValue)
                            {
                                connectorElement.get_Parameter((BuiltInParameter)(-1140230L)).Set(4);
                                connectorElement.get_Parameter((BuiltInParameter)(-1140205L)).Set(UnitUtils.ConvertToInternalUnits(konektor.pressure_10, UnitTypeId.Kilopascals));
                            }
                        }
                        else if (konektor.Konektor_2ST.StartsWith("c1"))
                        {
                            // The c1 settings are identical to h1, so pipe connectors made from
                            // these two prefixes cannot be told apart by their parameters.
                            connectorElement = ConnectorElement.CreatePipeConnector(docFam, PipeSystemType.SupplyHydronic, reference);
                            connectorElement.get_Parameter((BuiltInParameter)(-1133415L)).Set(konektor.Diameter_Width_numb_4 / 304.8);
                            connectorElement.get_Parameter((BuiltInParameter)(-1140249L)).Set(1);
                            connectorElement.get_Parameter((BuiltInParameter)(-1140248L)).Set(1);
                            connectorElement.get_Parameter((BuiltInParameter)(-1140213L)).Set(konektor.flow_9 == double.MinValue ? 0.0 : UnitUtils.ConvertToInternalUnits(konektor.flow_9, UnitTypeId.CubicMetersPerHour));
                            if (konektor.pressure_10 != double.MinValue)
                            {
                                connectorElement.get_Parameter((BuiltInParameter)(-1140230L)).Set(4);
                                connectorElement.get_Parameter((BuiltInParameter)(-1140205L)).Set(UnitUtils.ConvertToInternalUnits(konektor.pressure_10, UnitTypeId.Kilopascals));
                            }
                        }
                        else if (konektor.Konektor_2ST.StartsWith("c2"))
                        {
                            // c2 repeats the h2 settings value for value.
                            connectorElement = ConnectorElement.CreatePipeConnector(docFam, PipeSystemType.ReturnHydronic, reference);
                            connectorElement.get_Parameter((BuiltInParameter)(-1133415L)).Set(konektor.Diameter_Width_numb_4 / 304.8);
                            connectorElement.get_Parameter((BuiltInParameter)(-1140249L)).Set(1);
                            connectorElement.get_Parameter((BuiltInParameter)(-1140248L)).Set(2);
                            connectorElement.get_Parameter((BuiltInParameter)(-1140213L)).Set(konektor.flow_9 == double.MinValue ? 0.0 : UnitUtils.ConvertToInternalUnits(konektor.flow_9, UnitTypeId.CubicMetersPerHour));
                            if (konektor.pressure_10 != double.MinValue)
                            {
                                connectorElement.get_Parameter((BuiltInParameter)(-1140230L)).Set(4);
                                connectorElement.get_Parameter((BuiltInParameter)(-1140205L)).Set(UnitUtils.ConvertToInternalUnits(konektor.pressure_10, UnitTypeId.Kilopascals));
                            }
                        }
                        else if (konektor.Konektor_2ST.StartsWith("cd"))
                        {
                            // The system type is given as a raw enum value cast to PipeSystemType.
                            // Unlike the other pipe branches, this one writes no flow or pressure,
                            // only diameter and two flags.
                            connectorElement = ConnectorElement.CreatePipeConnector(docFam, (PipeSystemType)16, reference);
                            connectorElement.get_Parameter((BuiltInParameter)(-1133415L)).Set(konektor.Diameter_Width_numb_4 / 304.8);
                            connectorElement.get_Parameter((BuiltInParameter)(-1140249L)).Set(1);
                            connectorElement.get_Parameter((BuiltInParameter)(-1140248L)).Set(2);
                        }
                        else if (konektor.Konektor_2ST.StartsWith("ep"))
                        {
                            // The electrical connector is created with a raw enum value cast to
                            // ElectricalSystemType. Its parameters are set in the order shown, and
                            // no family parameter binding is made.
                            connectorElement = ConnectorElement.CreateElectricalConnector(docFam, (ElectricalSystemType)0, reference);
                            connectorElement.get_Parameter((BuiltInParameter)(-1140018L)).Set(31);
                            // This writes to the family parameter "Cable type" for the family's
                            // current type, not to the connector. It therefore affects the family
                            // as a whole, whichever connector triggered it.
                            docFam.FamilyManager.Set(list.FirstOrDefault(a => a.Definition.Name == "Cable type"), konektor.cable_7);
                            // voltage_numb_5 is read as volts and converted to internal units.
                            // faze_numb_4, on the next line, is written as it stands, with no
                            // conversion.
                            connectorElement.get_Parameter((BuiltInParameter)(-1140002L)).Set(UnitUtils.ConvertToInternalUnits(konektor.voltage_numb_5, UnitTypeId.Volts));
                            connectorElement.get_Parameter((BuiltInParameter)(-1140001L)).Set(konektor.faze_numb_4);
                        }
                    }
                }
            }
            // The value returned is the cel argument exactly as it was passed in. The loop never
            // assigns it, so the connectors built above are not reached through this return value.
            return cel;
        }
    }
}
