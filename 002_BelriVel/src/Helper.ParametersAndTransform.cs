/*
 * Turns parsed IFC data into content of a Revit family document. CreateParameter maps one IFC
 * single-value property onto a family parameter. Known names in English, Czech or Russian go to
 * built-in model parameters; a clash with another existing parameter is avoided by renaming.
 * Otherwise a new parameter is created through CreateParameterSharedOrNot, its value is set, and
 * the name and value are recorded in lp. CreateGeometryAndTransform builds solids, connectors,
 * lines, circles and arcs for one mapped item, placing them with the mapped item's axes and
 * origin, and recurses into nested mapped items. Every call changes docFam, so it needs an open
 * Revit transaction.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using System.Xml.XPath;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.DB.Electrical;

namespace BelriVel
{
    static partial class Helper
    {
        /// <summary>
        /// Returns after the first rule that applies, in this order: built-in names, an existing
        /// parameter with the same name, then creating a new parameter. lp gets an entry only when
        /// a new parameter is created and receives a value. bp and instance go unchanged to
        /// CreateParameterSharedOrNot.
        /// </summary>
        static void CreateParameter(IFCPROPERTYSINGLEVALUE hodnoty, Document docFam, BuiltInParameterGroup bp, List<ParametrEdit> lp, bool instance)
        {
            // Set to false only when an existing parameter with the same name is one of the
            // built-in model parameters and has already received the value.
            bool createNew = true;
            //Vestavene a kategoria a string, ostatni budeme vytvaret
            if (hodnoty.ParameterName_1 == "Model" || hodnoty.ParameterName_1 == "Группа модели")
            {
                // The parameter is found by comparing its id with the built-in id, not by name.
                // The value goes in as a string, and nothing is added to lp.
                docFam.FamilyManager.Set(docFam.FamilyManager.Parameters.OfType<FamilyParameter>().FirstOrDefault(fpa => IntegerValueEx.IntegerValue(fpa.Id) == (long)BuiltInParameter.ALL_MODEL_MODEL), hodnoty.ParameterValueAsString_3);
                return;
            }
            // Same pattern for the manufacturer. For example, a property named "Výrobce" sets the
            // built-in manufacturer parameter.
            if (hodnoty.ParameterName_1 == "Manufacturer" || hodnoty.ParameterName_1 == "Výrobce" || hodnoty.ParameterName_1 == "Изготовитель")
            {
                docFam.FamilyManager.Set(docFam.FamilyManager.Parameters.OfType<FamilyParameter>().FirstOrDefault(fpa => IntegerValueEx.IntegerValue(fpa.Id) == (long)BuiltInParameter.ALL_MODEL_MANUFACTURER), hodnoty.ParameterValueAsString_3);
                return;
            }
            // URL is matched only by its English name.
            if (hodnoty.ParameterName_1 == "URL")
            {
                docFam.FamilyManager.Set(docFam.FamilyManager.Parameters.OfType<FamilyParameter>().FirstOrDefault(fpa => IntegerValueEx.IntegerValue(fpa.Id) == (long)BuiltInParameter.ALL_MODEL_URL), hodnoty.ParameterValueAsString_3);
                return;
            }
            if (hodnoty.ParameterName_1 == "Description" || hodnoty.ParameterName_1 == "Popis" || hodnoty.ParameterName_1 == "Описание")
            {
                docFam.FamilyManager.Set(docFam.FamilyManager.Parameters.OfType<FamilyParameter>().FirstOrDefault(fpa => IntegerValueEx.IntegerValue(fpa.Id) == (long)BuiltInParameter.ALL_MODEL_DESCRIPTION), hodnoty.ParameterValueAsString_3);
                return;
            }
            if (hodnoty.ParameterName_1 == "Type Comments" || hodnoty.ParameterName_1 == "Komentáře k typům" || hodnoty.ParameterName_1 == "Комментарии к типоразмеру")
            {
                docFam.FamilyManager.Set(docFam.FamilyManager.Parameters.OfType<FamilyParameter>().FirstOrDefault(fpa => IntegerValueEx.IntegerValue(fpa.Id) == (long)BuiltInParameter.ALL_MODEL_TYPE_COMMENTS), hodnoty.ParameterValueAsString_3);
                return;
            }
            // Only reached for names not handled above. The first parameter whose definition name
            // equals the property name decides the outcome, and break stops the search there.
            foreach (FamilyParameter item in docFam.FamilyManager.Parameters)
            {
                if (item.Definition.Name == hodnoty.ParameterName_1)
                {
                    // The built-in ids checked above, plus -1001405 given as a raw number. A name
                    // match on any of these writes the value into that parameter and creates
                    // nothing.
                    if (IntegerValueEx.IntegerValue(item.Id) == (long)BuiltInParameter.ALL_MODEL_URL ||
                        IntegerValueEx.IntegerValue(item.Id) == (long)BuiltInParameter.ALL_MODEL_MODEL ||
                        IntegerValueEx.IntegerValue(item.Id) == (long)BuiltInParameter.ALL_MODEL_DESCRIPTION ||
                        IntegerValueEx.IntegerValue(item.Id) == (long)BuiltInParameter.ALL_MODEL_MANUFACTURER ||
                        IntegerValueEx.IntegerValue(item.Id) == -1001405L ||
                        IntegerValueEx.IntegerValue(item.Id) == (long)BuiltInParameter.ALL_MODEL_TYPE_COMMENTS
                        )
                    {
                        docFam.FamilyManager.Set(item, hodnoty.ParameterValueAsString_3);
                        createNew = false;
                        break;
                    }
                    else
                    {
                        // A name match on any other parameter renames the property so the new
                        // parameter does not clash. For example, an existing "Width" leads to a
                        // new parameter "Width_02", which is also the name stored in lp.
                        hodnoty.ParameterName_1 = item.Definition.Name + "_02";
                        break;
                    }

                }
            }
            // Reached when there was no name match or the property was renamed.
            if (createNew)
            {
                //string

                if (hodnoty.ParameterValueAsString_3 is string)
                {
                    // The Text spec only applies to a non-shared parameter. For a name listed in
                    // shared, the shared definition sets the type, so p may store a double or an
                    // integer, which is why its StorageType is checked next.
                    FamilyParameter p = CreateParameterSharedOrNot(hodnoty.ParameterName_1, docFam, bp, SpecTypeId.String.Text, instance);
                    if (p.StorageType == StorageType.String)
                    {

                        docFam.FamilyManager.Set(p, hodnoty.ParameterValueAsString_3);
                        lp.Add(new ParametrEdit() { Jmeno = hodnoty.ParameterName_1, HodnotaS = hodnoty.ParameterValueAsString_3 });
                        return;
                    }
                    
                    if (p.StorageType == StorageType.Double || p.StorageType == StorageType.Integer)
                    {
                        // The value may be wrapped in single quotes and is parsed with invariant
                        // culture, so "'2.5'" gives 2.5; an integer parameter takes its whole
                        // part. If parsing fails, the parameter stays created but has no value and
                        // gets no entry in lp.
                        if (double.TryParse(hodnoty.ParameterValueAsString_3.Trim('\''), NumberStyles.Any, NumberFormatInfo.InvariantInfo, out double d))
                        {
                            if (p.StorageType == StorageType.Integer)
                                docFam.FamilyManager.Set(p, (int)d);
                            else
                                docFam.FamilyManager.Set(p, d);
                            lp.Add(new ParametrEdit() { Jmeno = hodnoty.ParameterName_1, HodnotaD = d });
                            return;
                        }
                        
                    }
                    else
                    {
                        // Any other storage type receives the raw string.
                        docFam.FamilyManager.Set(p, hodnoty.ParameterValueAsString_3);
                        lp.Add(new ParametrEdit() { Jmeno = hodnoty.ParameterName_1, HodnotaS = hodnoty.ParameterValueAsString_3 });
                    }
                    // Also reached when a number could not be parsed, so that case adds nothing to
                    // lp.
                    return;
                }
                else
                {
                    // Each typed field counts as filled only when it is greater than
                    // IFCPROPERTYSINGLEVALUE.Nezadano. Fields are tried in this order: area,
                    // volume, number, length, integer, mass, pressure, power, current; the first
                    // filled one decides the spec. If a property has both area and length filled,
                    // it becomes an Area parameter. If none is filled, no parameter is created.
                    if (hodnoty.ParameterValueAsArea_3 > IFCPROPERTYSINGLEVALUE.Nezadano)
                    {
                        FamilyParameter p = CreateParameterSharedOrNot(hodnoty.ParameterName_1, docFam, bp, SpecTypeId.Area, instance);
                        // FamilyManager.Set takes doubles in Revit internal units, so the area
                        // value is written as is, in square feet.
                        docFam.FamilyManager.Set(p, hodnoty.ParameterValueAsArea_3);
                        lp.Add(new ParametrEdit() { Jmeno = hodnoty.ParameterName_1, HodnotaD = hodnoty.ParameterValueAsArea_3 });
                        return;
                    }
                    if (hodnoty.ParameterValueAsVolume_3 > IFCPROPERTYSINGLEVALUE.Nezadano)
                    {
                        FamilyParameter p = CreateParameterSharedOrNot(hodnoty.ParameterName_1, docFam, bp, SpecTypeId.Volume, instance);
                        docFam.FamilyManager.Set(p, hodnoty.ParameterValueAsVolume_3);
                        lp.Add(new ParametrEdit() { Jmeno = hodnoty.ParameterName_1, HodnotaD = hodnoty.ParameterValueAsVolume_3 });
                        return;
                    }
                    if (hodnoty.ParameterValueAsDouble_3 > IFCPROPERTYSINGLEVALUE.Nezadano)
                    {
                        FamilyParameter p = CreateParameterSharedOrNot(hodnoty.ParameterName_1, docFam, bp, SpecTypeId.Number, instance);
                        docFam.FamilyManager.Set(p, hodnoty.ParameterValueAsDouble_3);
                        lp.Add(new ParametrEdit() { Jmeno = hodnoty.ParameterName_1, HodnotaD = hodnoty.ParameterValueAsDouble_3 });
                        return;
                    }
                    if (hodnoty.ParameterValueAsLength_3 > IFCPROPERTYSINGLEVALUE.Nezadano)
                    {
                        FamilyParameter p = CreateParameterSharedOrNot(hodnoty.ParameterName_1, docFam, bp, SpecTypeId.Length, instance);
                        docFam.FamilyManager.Set(p, hodnoty.ParameterValueAsLength_3);
                        lp.Add(new ParametrEdit() { Jmeno = hodnoty.ParameterName_1, HodnotaD = hodnoty.ParameterValueAsLength_3 });
                        return;
                    }
                    if (hodnoty.ParameterValueAsInteger_3 > IFCPROPERTYSINGLEVALUE.Nezadano)
                    {
                        FamilyParameter p = CreateParameterSharedOrNot(hodnoty.ParameterName_1, docFam, bp, SpecTypeId.Int.Integer, instance);
                        // Cast to int for an Integer parameter; lp stores the same truncated
                        // value.
                        docFam.FamilyManager.Set(p, (int)hodnoty.ParameterValueAsInteger_3);
                        lp.Add(new ParametrEdit() { Jmeno = hodnoty.ParameterName_1, HodnotaD = (int)hodnoty.ParameterValueAsInteger_3 });
                        return;
                    }
                    if (hodnoty.ParameterValueAsMass_3 > IFCPROPERTYSINGLEVALUE.Nezadano)
                    {
                        FamilyParameter p = CreateParameterSharedOrNot(hodnoty.ParameterName_1, docFam, bp, SpecTypeId.Mass, instance);
                        docFam.FamilyManager.Set(p, hodnoty.ParameterValueAsMass_3);
                        lp.Add(new ParametrEdit() { Jmeno = hodnoty.ParameterName_1, HodnotaD = hodnoty.ParameterValueAsMass_3 });
                        return;
                    }
                    if (hodnoty.ParameterValueAsPressure_3 > IFCPROPERTYSINGLEVALUE.Nezadano)
                    {
                        // Pressure values always get the HVAC pressure spec, whatever the
                        // property's discipline.
                        FamilyParameter p = CreateParameterSharedOrNot(hodnoty.ParameterName_1, docFam, bp, SpecTypeId.HvacPressure, instance);
                        docFam.FamilyManager.Set(p, hodnoty.ParameterValueAsPressure_3);
                        lp.Add(new ParametrEdit() { Jmeno = hodnoty.ParameterName_1, HodnotaD = hodnoty.ParameterValueAsPressure_3 });
                        return;
                    }
                    if (hodnoty.ParameterValueAsPower_3 > IFCPROPERTYSINGLEVALUE.Nezadano)
                    {
                        FamilyParameter p = CreateParameterSharedOrNot(hodnoty.ParameterName_1, docFam, bp, SpecTypeId.ElectricalPower, instance);
                        docFam.FamilyManager.Set(p, hodnoty.ParameterValueAsPower_3);
                        lp.Add(new ParametrEdit() { Jmeno = hodnoty.ParameterName_1, HodnotaD = hodnoty.ParameterValueAsPower_3 });
                        return;
                    }
                    if (hodnoty.ParameterValueAsElectricCurrent_3 > IFCPROPERTYSINGLEVALUE.Nezadano)
                    {
                        FamilyParameter p = CreateParameterSharedOrNot(hodnoty.ParameterName_1, docFam, bp, SpecTypeId.Current, instance);
                        docFam.FamilyManager.Set(p, hodnoty.ParameterValueAsElectricCurrent_3);
                        lp.Add(new ParametrEdit() { Jmeno = hodnoty.ParameterName_1, HodnotaD = hodnoty.ParameterValueAsElectricCurrent_3 });
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Names listed in shared are created as shared parameters from the embedded definition
        /// file. Their type comes from that definition and pt is ignored. Any other name, or a
        /// shared name missing from the file's first group, becomes an ordinary family parameter of
        /// spec pt.
        /// </summary>
        static FamilyParameter CreateParameterSharedOrNot(string hodnota, Document docFam, BuiltInParameterGroup bp, ForgeTypeId pt, bool instance)
        {
            if (shared.Contains(hodnota))
            {
                string stara = docFam.Application.SharedParametersFilename;
                // GetTempFileName already creates an empty file. Appending ".txt" gives a second
                // path, and both files are removed in the finally block.
                string tempBase = System.IO.Path.GetTempFileName();
                string temp = tempBase + ".txt";
                using (var file = File.Create(temp)) { }
                // The embedded text is written as UTF-16 (Encoding.Unicode), overwriting the empty
                // file created just above.
                System.IO.File.WriteAllText(temp, Properties.Resources.parameters, System.Text.Encoding.Unicode);
                // SharedParametersFilename is an application-wide setting. It is swapped only for
                // this lookup and restored afterwards, also when adding the parameter throws; both
                // temporary files are then removed.
                try
                {
                    docFam.Application.SharedParametersFilename = temp;
                    // Only the first group of the file is searched. The indexer returns null for
                    // an unknown name, and the as cast turns any other definition kind into null,
                    // which sends the call to the fallback below.
                    var definition = docFam.Application.OpenSharedParameterFile().Groups.ElementAt(0).Definitions[hodnota] as ExternalDefinition;
                    if (definition != null)
                    {
                        // The finally block runs before this value is returned, so the original
                        // file name is already restored when the caller gets the parameter.
                        return docFam.FamilyManager.AddParameter(definition, bp, instance);
                    }
                }
                finally
                {
                    docFam.Application.SharedParametersFilename = stara;
                    File.Delete(temp);
                    File.Delete(tempBase);
                }
            }
            // The BuiltInParameterGroup is turned into the group ForgeTypeId that this
            // AddParameter overload needs.
            return docFam.FamilyManager.AddParameter(hodnota, ParameterUtils.GetParameterGroupTypeId(bp), pt, instance);
        }

        /// <summary>
        /// parIFCshapRepr lists the item codes of imap's shape representation. Each input list is
        /// filtered to those codes, so only geometry that belongs to this mapped item is created. A
        /// failure on a single item is skipped and the loop goes on with the next one.
        /// </summary>
        private static void CreateGeometryAndTransform(IFCMAPPEDITEM imap, List<Volume> VolumeList, Document docFam, List<ElementId> eid, List<KONEKTOR> List_KONEKTOR,
        List<IFCPOLYLINE> List_IFCPOLYLINE, List<IFCCIRCLE> List_IFCCIRCLE, List<IFCMAPPEDITEM> List_IFCMAPPEDITEM, List<IFCTRIMMEDCURVE> List_IFCTRIMMEDCURVE)
        {
            List<string> parIFCshapRepr = imap.IFCREPRESENTATIONMAP_1.IFCSHAPEREPRESENTATION_2.IFCREPRESENTATIONMAP_4ST;
            var originParent = imap.IFCCARTESIANTRANSFORMATIONOPERATOR3D_2.IFCCARTESIANPOINT_3.Point;
            // Starts as identity, so any axis the operator leaves out stays the global X, Y or Z.
            Transform transform = Transform.Identity;

            bool isTransformation = false;
            if (imap.IFCCARTESIANTRANSFORMATIONOPERATOR3D_2.IFCDIRECTION_X != null)
            {
                isTransformation = true;
                transform.BasisX = imap.IFCCARTESIANTRANSFORMATIONOPERATOR3D_2.IFCDIRECTION_X.Direction;
            }
            if (imap.IFCCARTESIANTRANSFORMATIONOPERATOR3D_2.IFCDIRECTION_Y != null)
            {
                isTransformation = true;
                transform.BasisY = imap.IFCCARTESIANTRANSFORMATIONOPERATOR3D_2.IFCDIRECTION_Y.Direction;
            }
            if (imap.IFCCARTESIANTRANSFORMATIONOPERATOR3D_2.IFCDIRECTION_Z != null)
            {
                isTransformation = true;
                transform.BasisZ = imap.IFCCARTESIANTRANSFORMATIONOPERATOR3D_2.IFCDIRECTION_Z.Direction;
            }
            // Passed into each CreateConnector call and replaced by its result, so every call sees
            // the connector returned by the one before.
            ConnectorElement connectorStart = null;
            foreach (var geom in VolumeList.Where(a => parIFCshapRepr.Contains(a.Item)))
            {
                try
                {
                    List<XYZ> lm = geom.Basis;
                    // When the operator gives any axis, the volume's own Basis is replaced by a
                    // two-item list, operator Z first and then X.
                    if (isTransformation)
                    {
                        lm = new List<XYZ>();
                        lm.Add(transform.BasisZ);
                        lm.Add(transform.BasisX);

                    }
                    ElementId elementForMove = Helper.Create(docFam, lm, geom.Line, geom.Direction, geom.Angle, geom.Point, geom.Point1, geom.Point2, geom.Diameter1, geom.Diameter2, geom.PointsB1, geom.PointsB2, geom.CurveList1, geom.CurveList2, geom.Color, geom.Transparent);
                    eid.Add(elementForMove);
                    connectorStart = Helper.CreateConnector(List_KONEKTOR, docFam, connectorStart, geom.Item, elementForMove);
                    // The element is built in local coordinates and then moved by the operator
                    // origin. Orientation comes from lm, translation from this move.
                    ElementTransformUtils.MoveElement(docFam, elementForMove, originParent);
                }
                catch (Exception) { }

            }

            foreach (var geom in List_IFCPOLYLINE.Where(a => parIFCshapRepr.Contains(a.Kod)))
            {
                try
                {

                    // Two points give one line. More points give consecutive segments, so 4 points
                    // make 3 lines. Fewer than two points create nothing.
                    if (geom.IFCCARTESIANPOINT_1.Count == 2)
                    {
                        // Each point is turned by the operator axes through TransformPoint and
                        // then shifted by the origin, the same placement the solids get.
                        var id = Helper.CreateModelLine(docFam, Helper.TransformPoint(geom.IFCCARTESIANPOINT_1[0].Point, transform.BasisX, transform.BasisY, transform.BasisZ) + originParent,
                                                                Helper.TransformPoint(geom.IFCCARTESIANPOINT_1[1].Point, transform.BasisX, transform.BasisY, transform.BasisZ) + originParent).Id;
                    }
                    else if (geom.IFCCARTESIANPOINT_1.Count > 1)
                    {
                        for (int i = 0; i < geom.IFCCARTESIANPOINT_1.Count - 1; i++)
                        {
                            var id = Helper.CreateModelLine(docFam, Helper.TransformPoint(geom.IFCCARTESIANPOINT_1[i].Point, transform.BasisX, transform.BasisY, transform.BasisZ) + originParent,
                                Helper.TransformPoint(geom.IFCCARTESIANPOINT_1[i + 1].Point, transform.BasisX, transform.BasisY, transform.BasisZ) + originParent).Id;
                        }
                    }
                }
                catch { }
            }
            foreach (var geom in List_IFCCIRCLE.Where(a => parIFCshapRepr.Contains(a.Kod)))
            {

                try
                {
                    // Circles without a placement are skipped.
                    if (geom.IFCAXIS2PLACEMENT3D_1 != null)
                    {
                        // With QuamevoNew, a circle keeps its own placement axes. Otherwise it
                        // lies in the plane given by the operator's Z and Y axes.
                        if (QuamevoNew)
                        {
                            // Passes 0 and 0 where trimmed curves pass their two bounding
                            // parameter values.
                            var id = Helper.CreateModelCircle(docFam, Helper.TransformPoint(geom.IFCAXIS2PLACEMENT3D_1.IFCCARTESIANPOINT_1.Point, transform.BasisX, transform.BasisY, transform.BasisZ) + originParent,
                                                        geom.IFCAXIS2PLACEMENT3D_1.IFCDIRECTION_2.Direction, geom.IFCAXIS2PLACEMENT3D_1.IFCDIRECTION_3.Direction, geom.Radius_2, 0, 0).Id;
                        }
                        else
                        {
                            var id = Helper.CreateModelCircle(docFam, Helper.TransformPoint(geom.IFCAXIS2PLACEMENT3D_1.IFCCARTESIANPOINT_1.Point, transform.BasisX, transform.BasisY, transform.BasisZ) + originParent,
                                                        transform.BasisZ, transform.BasisY, geom.Radius_2, 0, 0).Id;
                        }

                    }
                }
                catch { }
            }
            foreach (var geom in List_IFCTRIMMEDCURVE.Where(a => parIFCshapRepr.Contains(a.Kod)))
            {
                try
                {
                    // A trimmed curve without a circle throws here and is skipped by the catch.
                    var circle = geom.IFCCIRCLE_1;
                    if (circle.IFCAXIS2PLACEMENT3D_1 != null)
                    {
                        // Trimmed arcs are drawn only when QuamevoNew is set. The two parameter
                        // values bound the arc.
                        if (QuamevoNew)
                        {
                            var id = Helper.CreateModelCircle(docFam, Helper.TransformPoint(circle.IFCAXIS2PLACEMENT3D_1.IFCCARTESIANPOINT_1.Point, transform.BasisX, transform.BasisY, transform.BasisZ) + originParent, circle.IFCAXIS2PLACEMENT3D_1.IFCDIRECTION_2.Direction, circle.IFCAXIS2PLACEMENT3D_1.IFCDIRECTION_3.Direction, circle.Radius_2, geom.IFCPARAMETERVALUE_2, geom.IFCPARAMETERVALUE_3).Id;

                        }
                    }
                }
                catch { }

            }

            // Nested mapped items referenced by this map are processed the same way. Each nested
            // item uses only its own operator's origin and axes; the parent's transform is not
            // passed down.
            foreach (var geom in List_IFCMAPPEDITEM.Where(a => parIFCshapRepr.Contains(a.Kod)))
            {
                CreateGeometryAndTransform(geom, VolumeList, docFam, eid, List_KONEKTOR, List_IFCPOLYLINE, List_IFCCIRCLE, List_IFCMAPPEDITEM, List_IFCTRIMMEDCURVE);
            }

        }

        /// <summary>
        /// Returns a new list and leaves polygon unchanged. Each point goes through t.OfPoint, so
        /// the result includes rotation and translation. An empty list gives an empty list.
        /// </summary>
        private static List<XYZ> ApplyTransform(List<XYZ> polygon, Transform t)
        {
            var returnvalue = new List<XYZ>();
            foreach (var item in polygon)
            {
                returnvalue.Add(t.OfPoint(item));
            }

            return returnvalue;
        }

        /// <summary>
        /// Single-point form of the overload above.
        /// </summary>
        private static XYZ ApplyTransform(XYZ point, Transform t)
        {
            return t.OfPoint(point);
        }

        /// <summary>
        /// Builds point.X·dir1 + point.Y·dir2 + point.Z·dir3, a change of basis with no
        /// translation. For example, point (1,2,0) with dir1 (0,1,0), dir2 (-1,0,0) and dir3
        /// (0,0,1) gives (0,1,0) + (-2,0,0) = (-2,1,0), a 90° turn about Z.
        /// </summary>
        private static XYZ TransformPoint(XYZ point, XYZ dir1, XYZ dir2, XYZ dir3)
        {
            XYZ x = new XYZ(point.X * dir1.X, point.X * dir1.Y, point.X * dir1.Z);
            XYZ y = new XYZ(point.Y * dir2.X, point.Y * dir2.Y, point.Y * dir2.Z);
            XYZ z = new XYZ(point.Z * dir3.X, point.Z * dir3.Y, point.Z * dir3.Z);
            return x + y + z;
        }
    }
}
