/*
 * Turns a text IFC export into families that are loaded and placed in a Revit project, as one
 * static step of the partial Helper class. The file text is scanned three times by line: once for
 * the exporter header, once for unit entities and once for every other entity, so each entity has
 * to sit on its own line. Parsed objects are wired together by comparing their Kod with stored
 * reference strings. The swept solids are then flattened into one list of Volume records, and
 * CreateGeometryAndTransform receives that list for each terminal. Static state is touched along
 * the way: the length scale in CustomIndex.Jednotky, the header flag QuamevoNew, the shared list
 * and ProgressBarControl. All project transactions sit in one transaction group that is merged at
 * the end.
 */
using System;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using BelriVel.Properties;
using System.Windows;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace BelriVel
{
    internal static partial class Helper
    {
        /// <summary>
        /// Imports an IFC file written by the Quamevo or AeroCAD exporter. It checks the header,
        /// reads the length unit, parses entity lines into typed lists and links them by Kod. It
        /// then turns solids into Volume objects. For each flow terminal it builds a family from
        /// the version template, loads it, updates existing instances and places new ones.
        /// </summary>
        public static void CreateFamily(string path, UIApplication uiapp, UIDocument uidoc ,Document doc, Autodesk.Revit.ApplicationServices.Application app)
        {
            // Each terminal sets this anew: true only for a family new to the project, as
            // described below.
            bool load = false;
            // Reset on every call so that the scale from a previous import does not carry over. It
            // stays 1 when the first unit assignment holds no length unit in metres, and values
            // are then taken unscaled.
            CustomIndex.Jednotky = 1;
            // Every exception that escapes the steps below lands in the empty catch at the end, so
            // the import stops without any message. For example, a file with no IFCUNITASSIGNMENT
            // line makes FirstOrDefault return null in the unit loop. The dereference then ends
            // the whole call there, before any project change.
            try
            {
                // On .NET Framework, Encoding.Default is the system code page, so non-ASCII text
                // in names is decoded with it. The whole file is held in memory and split again
                // for each pass below.
                string text = File.ReadAllText(path, Encoding.Default);
                // Stays false unless a FILE_NAME line names one of the two exporters. A file
                // without such a header gets the warning below, and nothing else happens.
                bool isQuamevo = false;
                // Parsing is line based, so each entity must end with Environment.NewLine. The
                // loop stops at the first FILE_NAME line naming either exporter. AeroCAD is tested
                // first, so a line holding both strings sets QuamevoNew to false.
                foreach (string s in text.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries))
                {
                    // je to Quamevo soubor?
                    if (s.Contains("FILE_NAME") && s.Contains("AeroCAD ifc export"))
                    {
                        if (!s.Contains("AeroCAD ifc export")) { break; }
                        else { isQuamevo = true; 
                            // QuamevoNew records which of the two exporters wrote the file. It
                            // stays set after this method returns.
                            QuamevoNew = false;
                            break; }
                    }
                    if (s.Contains("FILE_NAME") && s.Contains("Quamevo ifc export"))
                    {
                        if (!s.Contains("Quamevo ifc export")) { break; }
                        else { isQuamevo = true;
                            // The second exporter signature sets the flag to true. Both branches
                            // break, so whichever signature is met first on a FILE_NAME line
                            // decides.
                            QuamevoNew = true;
                            break; }
                    }
                }
                // The check runs before any parsing or document change, so a rejected file leaves
                // the project untouched. The message language follows App.Lang: Czech, Russian, or
                // English for every other value.
                if (!isQuamevo) 
                {
                    if (App.Lang == LanguageType.Czech)
                    {
                        TaskDialog.Show("Pozor", "Tento soubor nebyl vytvořen aplikací Quamevo.");
                    }
                    else if (App.Lang == LanguageType.Russian)
                    { 
                        TaskDialog.Show("Будьте осторожны", "Этот файл не был создан приложений Quamevo.");
                    }
                    else
                    {
                        TaskDialog.Show("Attention", "This file was not created by Quamevo.");
                    }
                    return;
                } 
                // Fills the shared list from the embedded parameters resource. Each line that
                // starts with PARAM is split on tabs, and its third field is added. A PARAM line
                // with fewer than three fields throws, and the outer catch then ends the import.
                // Nothing in this method clears the list first.
                foreach(string s1 in BelriVel.Properties.Resources.parameters.Split('\n').ToList())
                {
                    if (s1.StartsWith("PARAM"))
                    {
                        shared.Add(s1.Split('\t')[2]);
                    }
                }
                // Collects Volume records for every solid, in this order: extrusions, revolutions,
                // tapered revolutions, tapered extrusions. Each record carries the Kod of the
                // solid it came from. The whole list is passed to CreateGeometryAndTransform for
                // each terminal.
                List<Volume> _volumy = new List<Volume>();
                // One list per entity kind. Each parsed object keeps its references in the fields
                // ending in ST. The linking loops further down fill the matching object fields,
                // which have the same names without ST.
                List<IFCARBITRARYCLOSEDPROFILEDEF> IFCARBITRARYCLOSEDPROFILEDEFList = new List<IFCARBITRARYCLOSEDPROFILEDEF>();
                List<IFCCOMPOSITECURVE> IFCCOMPOSITECURVEList = new List<IFCCOMPOSITECURVE>();
                List<IFCCOMPOSITECURVESEGMENT> IFCCOMPOSITECURVESEGMENTList = new List<IFCCOMPOSITECURVESEGMENT>();
                List<IFCTRIMMEDCURVE> IFCTRIMMEDCURVEList = new List<IFCTRIMMEDCURVE>();
                List<IFCCIRCLE> IFCCIRCLEList = new List<IFCCIRCLE>();
                List<IFCCARTESIANPOINT> IFCCARTESIANPOINTList = new List<IFCCARTESIANPOINT>();
                List<IFCPOLYLINE> IFCPOLYLINEList = new List<IFCPOLYLINE>();
                List<IFCDIRECTION> IFCDIRECTIONList = new List<IFCDIRECTION>();
                List<IFCAXIS2PLACEMENT3D> IFCAXIS2PLACEMENT3DList = new List<IFCAXIS2PLACEMENT3D>();
                List<IFCCIRCLEPROFILEDEF> IFCCIRCLEPROFILEDEFList = new List<IFCCIRCLEPROFILEDEF>();
                List<IFCAXIS1PLACEMENT> IFCAXIS1PLACEMENTList = new List<IFCAXIS1PLACEMENT>();
                List<KONEKTOR> KONEKTORList = new List<KONEKTOR>();
                List<IFCAXIS2PLACEMENT2D> IFCAXIS2PLACEMENT2DList = new List<IFCAXIS2PLACEMENT2D>();
                List<IFCEXTRUDEDAREASOLID> IFCEXTRUDEDAREASOLIDList = new List<IFCEXTRUDEDAREASOLID>();
                List<IFCREVOLVEDAREASOLID> IFCREVOLVEDAREASOLIDList = new List<IFCREVOLVEDAREASOLID>();
                List<IFCREVOLVEDAREASOLIDTAPERED> IFCREVOLVEDAREASOLIDTAPEREDList = new List<IFCREVOLVEDAREASOLIDTAPERED>();
                List<IFCEXTRUDEDAREASOLIDTAPERED> IFCEXTRUDEDAREASOLIDTAPEREDList = new List<IFCEXTRUDEDAREASOLIDTAPERED>();
                List<IFCFLOWTERMINAL> IFCFLOWTERMINALList = new List<IFCFLOWTERMINAL>();
                List<IFCPRODUCTDEFINITIONSHAPE> IFCPRODUCTDEFINITIONSHAPEList = new List<IFCPRODUCTDEFINITIONSHAPE>();
                List<IFCSHAPEREPRESENTATION> IFCSHAPEREPRESENTATIONList = new List<IFCSHAPEREPRESENTATION>();
                List<IFCMAPPEDITEM> IFCMAPPEDITEMList = new List<IFCMAPPEDITEM>();
                List<IFCREPRESENTATIONMAP> IFCREPRESENTATIONMAPList = new List<IFCREPRESENTATIONMAP>();
                List<IFCAIRTERMINALTYPE> IFCAIRTERMINALTYPEList = new List<IFCAIRTERMINALTYPE>();
                List<IFCPROPERTYSINGLEVALUE> IFCPROPERTYSINGLEVALUEList = new List<IFCPROPERTYSINGLEVALUE>();
                List<IFCPROPERTYSET> IFCPROPERTYSETList = new List<IFCPROPERTYSET>();
                List<IFCRELDEFINESBYPROPERTIES> IFCRELDEFINESBYPROPERTIESList = new List<IFCRELDEFINESBYPROPERTIES>();
                List<IFCSIUNIT> IFCSIUNITList = new List<IFCSIUNIT>();
                List<IFCUNITASSIGNMENT> IFCUNITASSIGNMENTList = new List<IFCUNITASSIGNMENT>();
                List<IFCCARTESIANTRANSFORMATIONOPERATOR3D> IFCCARTESIANTRANSFORMATIONOPERATOR3DList = new List<IFCCARTESIANTRANSFORMATIONOPERATOR3D>();
                List<IFCRELDEFINESBYTYPE> IFCRELDEFINESBYTYPEList = new List<IFCRELDEFINESBYTYPE>();
                List<IFCUNITARYEQUIPMENTTYPE> IFCUNITARYEQUIPMENTTYPEList = new List<IFCUNITARYEQUIPMENTTYPE>();
                List<IFCSTYLEDITEM> IFCSTYLEDITEMList = new List<IFCSTYLEDITEM>();
                List<IFCPRESENTATIONSTYLEASSIGNMENT> IFCPRESENTATIONSTYLEASSIGNMENTList = new List<IFCPRESENTATIONSTYLEASSIGNMENT>();
                List<IFCSURFACESTYLE> IFCSURFACESTYLEList = new List<IFCSURFACESTYLE>();
                List<IFCSURFACESTYLERENDERING> IFCSURFACESTYLERENDERINGList = new List<IFCSURFACESTYLERENDERING>();
                List<IFCCOLOURRGB> IFCCOLOURRGBList = new List<IFCCOLOURRGB>();
                // First pass: only unit entities are read, so the length scale is settled before
                // the main pass builds the geometry entities. IFCUNITASSIGNMENT is tested first,
                // and a line that fails to parse is skipped.
                foreach (string s in text.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries))
                {
                    if (s.Contains("IFCUNITASSIGNMENT"))
                    {
                        try { IFCUNITASSIGNMENTList.Add(new IFCUNITASSIGNMENT(s)); } catch { continue; }
                    }
                    else if (s.Contains("IFCSIUNIT"))
                    {
                        try { IFCSIUNITList.Add(new IFCSIUNIT(s)); } catch { }
                    }
                }
                foreach (IFCUNITASSIGNMENT IFCUNITASSIGNMENTel in IFCUNITASSIGNMENTList)
                {
                    // Links each assignment to the units it lists. Multi-valued references are
                    // matched with Contains against the stored ST value. Single references further
                    // down use equality on Kod.
                    IFCUNITASSIGNMENTel.IFCSIUNIT_1 = IFCSIUNITList.Where(a => IFCUNITASSIGNMENTel.IFCSIUNIT_1ST.Contains(a.Kod)).ToList();
                }
                // Only the first unit assignment is read. The loop stops at the first length unit
                // in metres. With the MILLI prefix the scale becomes 0.001, so a coordinate of
                // 2500 in the file stands for 2.5 in metres. Any other prefix, or none, gives 1. A
                // length unit in anything but metres matches neither test and leaves the scale at
                // 1.
                foreach (IFCSIUNIT IFCSIUNITel in IFCUNITASSIGNMENTList.FirstOrDefault().IFCSIUNIT_1)
                {
                    // -- LengthUnit -- Units in millimetres = 0.001 in metres
                    if (IFCSIUNITel.X2 == ".LENGTHUNIT." && IFCSIUNITel.X3 == ".MILLI." && IFCSIUNITel.X4 == ".METRE.")
                    {
                        CustomIndex.Jednotky = 0.001;
                        break;
                    }
                    // -- LengthUnit --
                    else if (IFCSIUNITel.X2 == ".LENGTHUNIT." && IFCSIUNITel.X3 != ".MILLI." && IFCSIUNITel.X4 == ".METRE.")
                    {
                        CustomIndex.Jednotky = 1;
                        break;
                    }
                }
                // Both unit lists are emptied because the main pass reads the same unit lines
                // again. Without this step, every unit and assignment would be held twice.
                IFCUNITASSIGNMENTList = new List<IFCUNITASSIGNMENT>();
                IFCSIUNITList = new List<IFCSIUNIT>();
                // Main pass. Each line goes into the first matching branch only, and the match is
                // a substring test on the whole line. The branch order and the explicit exclusions
                // therefore matter wherever one entity name contains another:
                // IFCCOMPOSITECURVESEGMENT comes before IFCCOMPOSITECURVE,
                // IFCSURFACESTYLERENDERING before IFCSURFACESTYLE, IFCCIRCLEPROFILEDEF is kept out
                // of IFCCIRCLE, and the tapered solids are kept out of the plain ones. A line
                // whose constructor throws is dropped silently.
                foreach (string s in text.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries))
                {
                    if (s.Contains("IFCARBITRARYCLOSEDPROFILEDEF"))
                    {
                        try { IFCARBITRARYCLOSEDPROFILEDEFList.Add(new IFCARBITRARYCLOSEDPROFILEDEF(s)); } catch { continue; }
                    }
                    else if (s.Contains("IFCCOMPOSITECURVESEGMENT"))
                    {
                        // Segments are caught here. The IFCCOMPOSITECURVE branch below also
                        // excludes this name, so segments never reach the curve list whatever the
                        // branch order.
                        try { IFCCOMPOSITECURVESEGMENTList.Add(new IFCCOMPOSITECURVESEGMENT(s)); } catch { continue; }
                    }
                    else if (s.Contains("IFCCARTESIANTRANSFORMATIONOPERATOR3D"))
                    {
                        try { IFCCARTESIANTRANSFORMATIONOPERATOR3DList.Add(new IFCCARTESIANTRANSFORMATIONOPERATOR3D(s)); } catch { continue; }
                    }
                    else if (s.Contains("IFCSIUNIT"))
                    {
                        // Units are read a second time here. The lists were emptied just above, so
                        // each unit ends up in them once.
                        try { IFCSIUNITList.Add(new IFCSIUNIT(s)); } catch { continue; }
                    }
                    else if (s.Contains("IFCUNITASSIGNMENT"))
                    {
                        try { IFCUNITASSIGNMENTList.Add(new IFCUNITASSIGNMENT(s)); } catch { continue; }
                    }
                    else if (s.Contains("IFCCOMPOSITECURVE") && !s.Contains("IFCCOMPOSITECURVESEGMENT"))
                    {
                        try { IFCCOMPOSITECURVEList.Add(new IFCCOMPOSITECURVE(s)); } catch { continue; }
                    }
                    else if (s.Contains("IFCTRIMMEDCURVE"))
                    {
                        try { IFCTRIMMEDCURVEList.Add(new IFCTRIMMEDCURVE(s)); } catch { continue; }
                    }
                    else if (s.Contains("IFCCIRCLE") && !s.Contains("IFCCIRCLEPROFILEDEF"))
                    {
                        // The exclusion keeps IFCCIRCLEPROFILEDEF lines out of the circle list,
                        // even though their own branch comes later.
                        try { IFCCIRCLEList.Add(new IFCCIRCLE(s)); } catch { continue; }
                    }
                    else if (s.Contains("IFCAXIS2PLACEMENT2D"))
                    {
                        try { IFCAXIS2PLACEMENT2DList.Add(new IFCAXIS2PLACEMENT2D(s)); } catch { continue; }
                    }
                    else if (s.Contains("IFCUNITARYEQUIPMENTTYPE"))
                    {
                        try { IFCUNITARYEQUIPMENTTYPEList.Add(new IFCUNITARYEQUIPMENTTYPE(s)); } catch { continue; }
                    }
                    else if (s.Contains("IFCCIRCLEPROFILEDEF"))
                    {
                        try { IFCCIRCLEPROFILEDEFList.Add(new IFCCIRCLEPROFILEDEF(s)); } catch { continue; }
                    }
                    else if (s.Contains("IFCCARTESIANPOINT"))
                    {
                        try { IFCCARTESIANPOINTList.Add(new IFCCARTESIANPOINT(s)); } catch { continue; }
                    }
                    else if (s.Contains("IFCPOLYLINE"))
                    {
                        try { IFCPOLYLINEList.Add(new IFCPOLYLINE(s)); } catch { continue; }
                    }
                    else if (s.Contains("IFCDIRECTION"))
                    {
                        try { IFCDIRECTIONList.Add(new IFCDIRECTION(s)); } catch { continue; }
                    }
                    else if (s.Contains("IFCCOLOURRGB"))
                    {
                        try { IFCCOLOURRGBList.Add(new IFCCOLOURRGB(s)); } catch { continue; }
                    }
                    else if (s.Contains("IFCSURFACESTYLERENDERING"))
                    {
                        // Must stay ahead of IFCSURFACESTYLE, which is a prefix of this name and
                        // has no exclusion of its own.
                        try { IFCSURFACESTYLERENDERINGList.Add(new IFCSURFACESTYLERENDERING(s)); } catch { continue; }
                    }
                    else if (s.Contains("IFCSURFACESTYLE"))
                    {
                        try { IFCSURFACESTYLEList.Add(new IFCSURFACESTYLE(s)); } catch { continue; }
                    }
                    else if (s.Contains("IFCPRESENTATIONSTYLEASSIGNMENT"))
                    {
                        try { IFCPRESENTATIONSTYLEASSIGNMENTList.Add(new IFCPRESENTATIONSTYLEASSIGNMENT(s)); } catch { continue; }
                    }
                    else if (s.Contains("IFCSTYLEDITEM"))
                    {
                        // IFCSTYLEDITEM lines start the style chain from which extruded solids
                        // take their pruh and tran values.
                        try { IFCSTYLEDITEMList.Add(new IFCSTYLEDITEM(s)); } catch { continue; }
                    }
                    else if (s.Contains("IFCAXIS2PLACEMENT3D"))
                    {
                        try { IFCAXIS2PLACEMENT3DList.Add(new IFCAXIS2PLACEMENT3D(s)); } catch { continue; }
                    }
                    else if (s.Contains("IFCAXIS1PLACEMENT"))
                    {
                        try { IFCAXIS1PLACEMENTList.Add(new IFCAXIS1PLACEMENT(s)); } catch { continue; }
                    }
                    else if (s.Contains("IFCEXTRUDEDAREASOLID") && !s.Contains("IFCEXTRUDEDAREASOLIDTAPERED"))
                    {
                        // Plain extrusions exclude the tapered name because the tapered branch
                        // comes later. The same holds for the revolutions below.
                        try { IFCEXTRUDEDAREASOLIDList.Add(new IFCEXTRUDEDAREASOLID(s)); } catch { continue; }
                    }
                    else if (s.Contains("IFCREVOLVEDAREASOLID") && !s.Contains("IFCREVOLVEDAREASOLIDTAPERED"))
                    {
                        try { IFCREVOLVEDAREASOLIDList.Add(new IFCREVOLVEDAREASOLID(s)); } catch { continue; }
                    }
                    else if (s.Contains("IFCREVOLVEDAREASOLIDTAPERED"))
                    {
                        try { IFCREVOLVEDAREASOLIDTAPEREDList.Add(new IFCREVOLVEDAREASOLIDTAPERED(s)); } catch { continue; }
                    }
                    else if (s.Contains("IFCEXTRUDEDAREASOLIDTAPERED"))
                    {
                        try { IFCEXTRUDEDAREASOLIDTAPEREDList.Add(new IFCEXTRUDEDAREASOLIDTAPERED(s)); } catch { continue; }
                    }
                    else if (s.Contains("IFCFLOWTERMINAL") || s.Contains("IFCENERGYCONVERSIONDEVICE")) // IFCENERGYCONVERSIONDEVICE for MF+ Kondenzacni jednotka
                    {
                        // IFCENERGYCONVERSIONDEVICE lines are parsed with the same class and land
                        // in the terminal list. Each such device therefore goes through the same
                        // family building as a flow terminal.
                        try { IFCFLOWTERMINALList.Add(new IFCFLOWTERMINAL(s)); } catch { continue; }
                    }
                    else if (s.Contains("IFCRELDEFINESBYTYPE"))
                    {
                        try { IFCRELDEFINESBYTYPEList.Add(new IFCRELDEFINESBYTYPE(s)); } catch { continue; }
                    }
                    else if (s.Contains("IFCPRODUCTDEFINITIONSHAPE"))
                    {
                        try { IFCPRODUCTDEFINITIONSHAPEList.Add(new IFCPRODUCTDEFINITIONSHAPE(s)); } catch { continue; }
                    }
                    else if (s.Contains("IFCSHAPEREPRESENTATION"))
                    {
                        try { IFCSHAPEREPRESENTATIONList.Add(new IFCSHAPEREPRESENTATION(s)); } catch { continue; }
                    }
                    else if (s.Contains("IFCMAPPEDITEM"))
                    {
                        try { IFCMAPPEDITEMList.Add(new IFCMAPPEDITEM(s)); } catch { continue; }
                    }
                    else if (s.Contains("IFCREPRESENTATIONMAP"))
                    {
                        try { IFCREPRESENTATIONMAPList.Add(new IFCREPRESENTATIONMAP(s)); } catch { continue; }
                    }
                    else if (s.Contains("IFCAIRTERMINALTYPE"))
                    {
                        try { IFCAIRTERMINALTYPEList.Add(new IFCAIRTERMINALTYPE(s)); } catch { continue; }
                    }
                    else if (s.Contains("IFCPROPERTYSINGLEVALUE"))
                    {
                        try { IFCPROPERTYSINGLEVALUEList.Add(new IFCPROPERTYSINGLEVALUE(s)); } catch { continue; }
                    }
                    else if (s.Contains("IFCPROPERTYSET"))
                    {
                        try { IFCPROPERTYSETList.Add(new IFCPROPERTYSET(s)); } catch { continue; }
                    }
                    else if (s.Contains("IFCRELDEFINESBYPROPERTIES"))
                    {
                        try { IFCRELDEFINESBYPROPERTIESList.Add(new IFCRELDEFINESBYPROPERTIES(s)); } catch { continue; }
                    }
                    else if (s.Contains("/*||("))
                    {
                        // Lines with this marker carry no entity name and are matched last. They
                        // become KONEKTOR records, which this method only passes on to
                        // CreateGeometryAndTransform.
                        try { KONEKTORList.Add(new KONEKTOR(s)); } catch { }
                    }
                }
                foreach (IFCCIRCLEPROFILEDEF IFCCIRCLEPROFILEDEFel in IFCCIRCLEPROFILEDEFList)
                {
                    // Linking loops. Each reference is looked up by Kod in the list of the
                    // referenced kind, and FirstOrDefault leaves the field null when the target is
                    // missing or failed to parse. The loops only store object references, so their
                    // order does not matter: a profile linked here to its placement is the same
                    // object a solid is linked to later.
                    IFCCIRCLEPROFILEDEFel.IFCAXIS2PLACEMENT2D_3 = IFCAXIS2PLACEMENT2DList.FirstOrDefault(a => a.Kod == IFCCIRCLEPROFILEDEFel.IFCAXIS2PLACEMENT2D_3ST);
                }
                foreach (IFCUNITASSIGNMENT IFCUNITASSIGNMENTel in IFCUNITASSIGNMENTList)
                {
                    // Units are linked again because the main pass created new unit objects.
                    IFCUNITASSIGNMENTel.IFCSIUNIT_1 = IFCSIUNITList.Where(a => IFCUNITASSIGNMENTel.IFCSIUNIT_1ST.Contains(a.Kod)).ToList();
                }
                foreach (IFCAXIS2PLACEMENT2D Iel in IFCAXIS2PLACEMENT2DList)
                {
                    // 2D placements supply the centre points of circle profiles and of the circles
                    // under trimmed curves.
                    Iel.IFCCARTESIANPOINT_1 = IFCCARTESIANPOINTList.FirstOrDefault(a => a.Kod == Iel.IFCCARTESIANPOINT_1ST);
                    Iel.IFCDIRECTION_2 = IFCDIRECTIONList.FirstOrDefault(a => a.Kod == Iel.IFCDIRECTION_2ST);
                }
                foreach (IFCCARTESIANTRANSFORMATIONOPERATOR3D Iel in IFCCARTESIANTRANSFORMATIONOPERATOR3DList)
                {
                    Iel.IFCCARTESIANPOINT_3 = IFCCARTESIANPOINTList.FirstOrDefault(a => a.Kod == Iel.IFCCARTESIANPOINT_3ST);
                    // The operator's origin and its three axes are linked. The operator itself is
                    // reached from a mapped item further down.
                    Iel.IFCDIRECTION_X = IFCDIRECTIONList.FirstOrDefault(a => a.Kod == Iel.IFCDIRECTION_XST);
                    Iel.IFCDIRECTION_Y = IFCDIRECTIONList.FirstOrDefault(a => a.Kod == Iel.IFCDIRECTION_YST);
                    Iel.IFCDIRECTION_Z = IFCDIRECTIONList.FirstOrDefault(a => a.Kod == Iel.IFCDIRECTION_ZST);
                }
                foreach (IFCAXIS2PLACEMENT3D IFCAXIS2PLACEMENT3Del in IFCAXIS2PLACEMENT3DList)
                {
                    IFCAXIS2PLACEMENT3Del.IFCCARTESIANPOINT_1 = IFCCARTESIANPOINTList.FirstOrDefault(a => a.Kod == IFCAXIS2PLACEMENT3Del.IFCCARTESIANPOINT_1ST);
                    IFCAXIS2PLACEMENT3Del.IFCDIRECTION_2 = IFCDIRECTIONList.FirstOrDefault(a => a.Kod == IFCAXIS2PLACEMENT3Del.IFCDIRECTION_2ST);
                    IFCAXIS2PLACEMENT3Del.IFCDIRECTION_3 = IFCDIRECTIONList.FirstOrDefault(a => a.Kod == IFCAXIS2PLACEMENT3Del.IFCDIRECTION_3ST);
                }
                foreach (IFCAXIS1PLACEMENT IFCAXIS1PLACEMENTel in IFCAXIS1PLACEMENTList)
                {
                    IFCAXIS1PLACEMENTel.IFCCARTESIANPOINT_1 = IFCCARTESIANPOINTList.FirstOrDefault(a => a.Kod == IFCAXIS1PLACEMENTel.IFCCARTESIANPOINT_1ST);
                    IFCAXIS1PLACEMENTel.IFCDIRECTION_2 = IFCDIRECTIONList.FirstOrDefault(a => a.Kod == IFCAXIS1PLACEMENTel.IFCDIRECTION_2ST);
                }
                foreach (IFCEXTRUDEDAREASOLID IFCEXTRUDEDAREASOLIDel in IFCEXTRUDEDAREASOLIDList)
                {
                    // Both profile kinds are looked up, each with its own ST value. For a given
                    // solid normally only one resolves and the other stays null, and the
                    // conversion below tells circle profiles from arbitrary ones by that.
                    IFCEXTRUDEDAREASOLIDel.IFCCIRCLEPROFILEDEF_1 = IFCCIRCLEPROFILEDEFList.FirstOrDefault(a => a.Kod == IFCEXTRUDEDAREASOLIDel.IFCCIRCLEPROFILEDEF_1ST);
                    IFCEXTRUDEDAREASOLIDel.IFCARBITRARYCLOSEDPROFILEDEF_1 = IFCARBITRARYCLOSEDPROFILEDEFList.FirstOrDefault(a => a.Kod == IFCEXTRUDEDAREASOLIDel.IFCARBITRARYCLOSEDPROFILEDEF_1ST);
                    IFCEXTRUDEDAREASOLIDel.IFCAXIS2PLACEMENT3D_2 = IFCAXIS2PLACEMENT3DList.FirstOrDefault(a => a.Kod == IFCEXTRUDEDAREASOLIDel.IFCAXIS2PLACEMENT3D_2ST);
                    IFCEXTRUDEDAREASOLIDel.IFCDIRECTION_3 = IFCDIRECTIONList.FirstOrDefault(a => a.Kod == IFCEXTRUDEDAREASOLIDel.IFCDIRECTION_3ST);
                }
                foreach (IFCREVOLVEDAREASOLID IFCREVOLVEDAREASOLIDel in IFCREVOLVEDAREASOLIDList)
                {
                    IFCREVOLVEDAREASOLIDel.IFCCIRCLEPROFILEDEF_1 = IFCCIRCLEPROFILEDEFList.FirstOrDefault(a => a.Kod == IFCREVOLVEDAREASOLIDel.IFCCIRCLEPROFILEDEF_1ST);
                    IFCREVOLVEDAREASOLIDel.IFCARBITRARYCLOSEDPROFILEDEF_1 = IFCARBITRARYCLOSEDPROFILEDEFList.FirstOrDefault(a => a.Kod == IFCREVOLVEDAREASOLIDel.IFCARBITRARYCLOSEDPROFILEDEF_1ST);
                    IFCREVOLVEDAREASOLIDel.IFCAXIS2PLACEMENT3D_2 = IFCAXIS2PLACEMENT3DList.FirstOrDefault(a => a.Kod == IFCREVOLVEDAREASOLIDel.IFCAXIS2PLACEMENT3D_2ST);
                    // Revolutions keep an axis placement for the axis of rotation instead of an
                    // extrusion direction.
                    IFCREVOLVEDAREASOLIDel.IFCAXIS1PLACEMENT_3 = IFCAXIS1PLACEMENTList.FirstOrDefault(a => a.Kod == IFCREVOLVEDAREASOLIDel.IFCAXIS1PLACEMENT_3ST);
                }
                foreach (IFCREVOLVEDAREASOLIDTAPERED IFCREVOLVEDAREASOLIDTAPEREDel in IFCREVOLVEDAREASOLIDTAPEREDList)
                {
                    IFCREVOLVEDAREASOLIDTAPEREDel.IFCCIRCLEPROFILEDEF_1 = IFCCIRCLEPROFILEDEFList.FirstOrDefault(a => a.Kod == IFCREVOLVEDAREASOLIDTAPEREDel.IFCCIRCLEPROFILEDEF_1ST);
                    IFCREVOLVEDAREASOLIDTAPEREDel.IFCARBITRARYCLOSEDPROFILEDEF_1 = IFCARBITRARYCLOSEDPROFILEDEFList.FirstOrDefault(a => a.Kod == IFCREVOLVEDAREASOLIDTAPEREDel.IFCARBITRARYCLOSEDPROFILEDEF_1ST);
                    IFCREVOLVEDAREASOLIDTAPEREDel.IFCAXIS2PLACEMENT3D_2 = IFCAXIS2PLACEMENT3DList.FirstOrDefault(a => a.Kod == IFCREVOLVEDAREASOLIDTAPEREDel.IFCAXIS2PLACEMENT3D_2ST);
                    IFCREVOLVEDAREASOLIDTAPEREDel.IFCAXIS1PLACEMENT_3 = IFCAXIS1PLACEMENTList.FirstOrDefault(a => a.Kod == IFCREVOLVEDAREASOLIDTAPEREDel.IFCAXIS1PLACEMENT_3ST);
                    // Tapered solids have a second profile in the _5 fields for the end of the
                    // sweep. Each of the two profiles may be a circle or an arbitrary profile.
                    IFCREVOLVEDAREASOLIDTAPEREDel.IFCCIRCLEPROFILEDEF_5 = IFCCIRCLEPROFILEDEFList.FirstOrDefault(a => a.Kod == IFCREVOLVEDAREASOLIDTAPEREDel.IFCCIRCLEPROFILEDEF_5ST);
                    IFCREVOLVEDAREASOLIDTAPEREDel.IFCARBITRARYCLOSEDPROFILEDEF_5 = IFCARBITRARYCLOSEDPROFILEDEFList.FirstOrDefault(a => a.Kod == IFCREVOLVEDAREASOLIDTAPEREDel.IFCARBITRARYCLOSEDPROFILEDEF_5ST);
                }
                foreach (IFCEXTRUDEDAREASOLIDTAPERED IFCEXTRUDEDAREASOLIDTAPEREDel in IFCEXTRUDEDAREASOLIDTAPEREDList)
                {
                    IFCEXTRUDEDAREASOLIDTAPEREDel.IFCCIRCLEPROFILEDEF_1 = IFCCIRCLEPROFILEDEFList.FirstOrDefault(a => a.Kod == IFCEXTRUDEDAREASOLIDTAPEREDel.IFCCIRCLEPROFILEDEF_1ST);
                    IFCEXTRUDEDAREASOLIDTAPEREDel.IFCARBITRARYCLOSEDPROFILEDEF_1 = IFCARBITRARYCLOSEDPROFILEDEFList.FirstOrDefault(a => a.Kod == IFCEXTRUDEDAREASOLIDTAPEREDel.IFCARBITRARYCLOSEDPROFILEDEF_1ST);
                    IFCEXTRUDEDAREASOLIDTAPEREDel.IFCAXIS2PLACEMENT3D_2 = IFCAXIS2PLACEMENT3DList.FirstOrDefault(a => a.Kod == IFCEXTRUDEDAREASOLIDTAPEREDel.IFCAXIS2PLACEMENT3D_2ST);
                    IFCEXTRUDEDAREASOLIDTAPEREDel.IFCDIRECTION_3 = IFCDIRECTIONList.FirstOrDefault(a => a.Kod == IFCEXTRUDEDAREASOLIDTAPEREDel.IFCDIRECTION_3ST);
                    IFCEXTRUDEDAREASOLIDTAPEREDel.IFCCIRCLEPROFILEDEF_5 = IFCCIRCLEPROFILEDEFList.FirstOrDefault(a => a.Kod == IFCEXTRUDEDAREASOLIDTAPEREDel.IFCCIRCLEPROFILEDEF_5ST);
                    IFCEXTRUDEDAREASOLIDTAPEREDel.IFCARBITRARYCLOSEDPROFILEDEF_5 = IFCARBITRARYCLOSEDPROFILEDEFList.FirstOrDefault(a => a.Kod == IFCEXTRUDEDAREASOLIDTAPEREDel.IFCARBITRARYCLOSEDPROFILEDEF_5ST);
                }
                foreach (IFCFLOWTERMINAL IFCFLOWTERMINALel in IFCFLOWTERMINALList)
                {
                    // Here a terminal links only to its product shape. Its type and property sets
                    // are found from the relation entities, which point at terminals.
                    IFCFLOWTERMINALel.IFCPRODUCTDEFINITIONSHAPE_7 = IFCPRODUCTDEFINITIONSHAPEList.FirstOrDefault(a => a.Kod == IFCFLOWTERMINALel.IFCPRODUCTDEFINITIONSHAPE_7ST);
                }
                foreach (IFCSURFACESTYLERENDERING IFCSURFACESTYLERENDERINGel in IFCSURFACESTYLERENDERINGList)
                {
                    IFCSURFACESTYLERENDERINGel.IFCCOLOURRGB_1 = IFCCOLOURRGBList.FirstOrDefault(a => a.Kod == IFCSURFACESTYLERENDERINGel.IFCCOLOURRGB_1ST);
                }
                foreach (IFCSURFACESTYLE IFCSURFACESTYLEel in IFCSURFACESTYLEList)
                {
                    // Styles are chained as styled item, style assignment, surface style,
                    // rendering, colour. The extrusion conversion walks this chain to read the
                    // first rendering's Visibility_2.
                    IFCSURFACESTYLEel.IFCSURFACESTYLERENDERING_3 = IFCSURFACESTYLERENDERINGList.Where(a => IFCSURFACESTYLEel.IFCSURFACESTYLERENDERING_3ST.Contains(a.Kod)).ToList();
                }
                foreach (IFCPRESENTATIONSTYLEASSIGNMENT IFCPRESENTATIONSTYLEASSIGNMENTel in IFCPRESENTATIONSTYLEASSIGNMENTList)
                {
                    IFCPRESENTATIONSTYLEASSIGNMENTel.IFCSURFACESTYLE_1 = IFCSURFACESTYLEList.Where(a => IFCPRESENTATIONSTYLEASSIGNMENTel.IFCSURFACESTYLE_1ST.Contains(a.Kod)).ToList();
                }
                foreach (IFCSTYLEDITEM IFCSTYLEDITEMel in IFCSTYLEDITEMList)
                {
                    IFCSTYLEDITEMel.IFCEXTRUDEDAREASOLID_1 = IFCEXTRUDEDAREASOLIDList.FirstOrDefault(a => a.Kod == IFCSTYLEDITEMel.IFCEXTRUDEDAREASOLID_1ST);
                    IFCSTYLEDITEMel.IFCPRESENTATIONSTYLEASSIGNMENT_2 = IFCPRESENTATIONSTYLEASSIGNMENTList.Where(a => IFCSTYLEDITEMel.IFCPRESENTATIONSTYLEASSIGNMENT_2ST.Contains(a.Kod)).ToList();
                }
                foreach (IFCRELDEFINESBYTYPE IFCRELDEFINESBYTYPEel in IFCRELDEFINESBYTYPEList)
                {
                    // A type relation links a list of terminals to one equipment type. The
                    // terminal loop later finds its relation through this terminal list.
                    IFCRELDEFINESBYTYPEel.IFCFLOWTERMINAL_5 = IFCFLOWTERMINALList.Where(a => IFCRELDEFINESBYTYPEel.IFCFLOWTERMINAL_5ST.Contains(a.Kod)).ToList();
                    IFCRELDEFINESBYTYPEel.IFCUNITARYEQUIPMENTTYPE_6 = IFCUNITARYEQUIPMENTTYPEList.FirstOrDefault(a => a.Kod == IFCRELDEFINESBYTYPEel.IFCUNITARYEQUIPMENTTYPE_6ST);
                }
                foreach (IFCPRODUCTDEFINITIONSHAPE IFCPRODUCTDEFINITIONSHAPEel in IFCPRODUCTDEFINITIONSHAPEList)
                {
                    // Each product shape links to one shape representation. That representation
                    // holds the mapped items the terminal loop hands over one by one.
                    IFCPRODUCTDEFINITIONSHAPEel.IFCSHAPEREPRESENTATION_3 = IFCSHAPEREPRESENTATIONList.FirstOrDefault(a => a.Kod == IFCPRODUCTDEFINITIONSHAPEel.IFCSHAPEREPRESENTATION_3ST);
                }
                foreach (IFCSHAPEREPRESENTATION IFCSHAPEREPRESENTATIONel in IFCSHAPEREPRESENTATIONList)
                {
                    IFCSHAPEREPRESENTATIONel.IFCMAPPEDITEM_4 = IFCMAPPEDITEMList.Where(a => IFCSHAPEREPRESENTATIONel.IFCMAPPEDITEM_4ST.Contains(a.Kod)).ToList();
                    IFCSHAPEREPRESENTATIONel.IFCREPRESENTATIONMAP_4 = IFCREPRESENTATIONMAPList.Where(a => IFCSHAPEREPRESENTATIONel.IFCREPRESENTATIONMAP_4ST.Contains(a.Kod)).ToList();
                }
                foreach (IFCMAPPEDITEM IFCMAPPEDITEMel in IFCMAPPEDITEMList)
                {
                    // A mapped item links the representation map it uses and the transformation
                    // operator that places it.
                    IFCMAPPEDITEMel.IFCREPRESENTATIONMAP_1 = IFCREPRESENTATIONMAPList.FirstOrDefault(a => a.Kod == IFCMAPPEDITEMel.IFCREPRESENTATIONMAP_1ST);
                    IFCMAPPEDITEMel.IFCCARTESIANTRANSFORMATIONOPERATOR3D_2 = IFCCARTESIANTRANSFORMATIONOPERATOR3DList.FirstOrDefault(a => a.Kod == IFCMAPPEDITEMel.IFCCARTESIANTRANSFORMATIONOPERATOR3D_2ST);
                }
                foreach (IFCREPRESENTATIONMAP IFCREPRESENTATIONMAPel in IFCREPRESENTATIONMAPList)
                {
                    IFCREPRESENTATIONMAPel.IFCAXIS2PLACEMENT3D_1 = IFCAXIS2PLACEMENT3DList.FirstOrDefault(a => a.Kod == IFCREPRESENTATIONMAPel.IFCAXIS2PLACEMENT3D_1ST);
                    IFCREPRESENTATIONMAPel.IFCSHAPEREPRESENTATION_2 = IFCSHAPEREPRESENTATIONList.FirstOrDefault(a => a.Kod == IFCREPRESENTATIONMAPel.IFCSHAPEREPRESENTATION_2ST);
                }
                foreach (IFCAIRTERMINALTYPE IFCAIRTERMINALTYPEel in IFCAIRTERMINALTYPEList)
                {
                    IFCAIRTERMINALTYPEel.IFCREPRESENTATIONMAP_7 = IFCREPRESENTATIONMAPList.Where(a => IFCAIRTERMINALTYPEel.IFCREPRESENTATIONMAP_7ST.Contains(a.Kod)).ToList();
                    IFCAIRTERMINALTYPEel.IFCPROPERTYSET_6 = IFCPROPERTYSETList.Where(a => IFCAIRTERMINALTYPEel.IFCPROPERTYSET_6ST.Contains(a.Kod)).ToList();
                }
                foreach (IFCUNITARYEQUIPMENTTYPE IFCUNITARYEQUIPMENTTYPEel in IFCUNITARYEQUIPMENTTYPEList)
                {
                    IFCUNITARYEQUIPMENTTYPEel.IFCREPRESENTATIONMAP_7 = IFCREPRESENTATIONMAPList.Where(a => IFCUNITARYEQUIPMENTTYPEel.IFCREPRESENTATIONMAP_7ST.Contains(a.Kod)).ToList();
                    // Equipment types link their property sets, which become the type parameters
                    // of the family.
                    IFCUNITARYEQUIPMENTTYPEel.IFCPROPERTYSET_6 = IFCPROPERTYSETList.Where(a => IFCUNITARYEQUIPMENTTYPEel.IFCPROPERTYSET_6ST.Contains(a.Kod)).ToList();
                }
                foreach (IFCPROPERTYSET IFCPROPERTYSETel in IFCPROPERTYSETList)
                {
                    // Each property set gets its single values, which become family parameters
                    // through CreateParameter.
                    IFCPROPERTYSETel.IFCPROPERTYSINGLEVALUE_5 = IFCPROPERTYSINGLEVALUEList.Where(a => IFCPROPERTYSETel.IFCPROPERTYSINGLEVALUE_5ST.Contains(a.Kod)).ToList();
                }
                foreach (IFCRELDEFINESBYPROPERTIES IFCRELDEFINESBYPROPERTIESel in IFCRELDEFINESBYPROPERTIESList)
                {
                    // Property relations link the terminals they apply to and one property set.
                    // These sets become the instance parameters.
                    IFCRELDEFINESBYPROPERTIESel.IFCFLOWTERMINAL_5 = IFCFLOWTERMINALList.Where(a => IFCRELDEFINESBYPROPERTIESel.IFCFLOWTERMINAL_5ST.Contains(a.Kod)).ToList();
                    IFCRELDEFINESBYPROPERTIESel.IFCPROPERTYSET_6 = IFCPROPERTYSETList.FirstOrDefault(a => a.Kod == IFCRELDEFINESBYPROPERTIESel.IFCPROPERTYSET_6ST);
                }
                foreach (IFCPOLYLINE I1 in IFCPOLYLINEList)
                {
                    // Polyline points are looked up one by one in the order of the reference list,
                    // so vertex order is kept. A reference to a missing point adds null. The later
                    // .Point access on it then throws, and the solid that uses this polyline is
                    // dropped in its own catch.
                    I1.IFCCARTESIANPOINT_1 = new List<IFCCARTESIANPOINT>();
                    foreach (string s1 in I1.IFCCARTESIANPOINT_1ST)
                    {
                        I1.IFCCARTESIANPOINT_1.Add(IFCCARTESIANPOINTList.FirstOrDefault(a => s1 == a.Kod));
                    }
                }
                foreach (IFCARBITRARYCLOSEDPROFILEDEF I1 in IFCARBITRARYCLOSEDPROFILEDEFList)
                {
                    // The outer curve of an arbitrary profile is either a polyline or a composite
                    // curve, and the other field stays null.
                    I1.IFCPOLYLINE_3 = IFCPOLYLINEList.FirstOrDefault(a => a.Kod == I1.IFCPOLYLINE_3ST);
                    I1.IFCCOMPOSITECURVE_3 = IFCCOMPOSITECURVEList.FirstOrDefault(a => a.Kod == I1.IFCCOMPOSITECURVE_3ST);
                }
                foreach (IFCCOMPOSITECURVE I1 in IFCCOMPOSITECURVEList)
                {
                    // Where keeps the order of the segment list. Segments therefore follow the
                    // order of their lines in the file, not the order of the references in the
                    // curve.
                    I1.IFCCOMPOSITECURVESEGMENT_1 = IFCCOMPOSITECURVESEGMENTList.Where(a => I1.IFCCOMPOSITECURVESEGMENT_1ST.Contains(a.Kod)).ToList();
                }
                foreach (IFCCOMPOSITECURVESEGMENT I1 in IFCCOMPOSITECURVESEGMENTList)
                {
                    // A segment's parent curve is either a polyline or a trimmed curve. The
                    // conversion below uses whichever one is non-null.
                    I1.IFCPOLYLINE_3 = IFCPOLYLINEList.FirstOrDefault(a => a.Kod == I1.IFCPOLYLINE_3ST);
                    I1.IFCTRIMMEDCURVE_3 = IFCTRIMMEDCURVEList.FirstOrDefault(a => a.Kod == I1.IFCTRIMMEDCURVE_3ST);
                }
                foreach (IFCTRIMMEDCURVE I1 in IFCTRIMMEDCURVEList)
                {
                    // A trimmed curve is linked to its basis circle. The two trim values are read
                    // directly from the trimmed curve when a PartCircle is made.
                    I1.IFCCIRCLE_1 = IFCCIRCLEList.FirstOrDefault(a => a.Kod == I1.IFCCIRCLE_1ST);
                }
                foreach (IFCCIRCLE I1 in IFCCIRCLEList)
                {
                    I1.IFCAXIS2PLACEMENT2D_1 = IFCAXIS2PLACEMENT2DList.FirstOrDefault(a => a.Kod == I1.IFCAXIS2PLACEMENT2D_1ST);
                    // A circle may be placed in 2D or in 3D, but the conversion below reads only
                    // the 2D placement point. A circle with only a 3D placement therefore makes
                    // its PartCircle throw, and the solid is dropped.
                    I1.IFCAXIS2PLACEMENT3D_1 = IFCAXIS2PLACEMENT3DList.FirstOrDefault(a => a.Kod == I1.IFCAXIS2PLACEMENT3D_1ST);
                }
                // nastroj
                List<string> jmena = new List<string>();
                // Collects the name of every equipment type for the checks below, one name per
                // family that will be built.
                foreach (IFCUNITARYEQUIPMENTTYPE NEel in IFCUNITARYEQUIPMENTTYPEList)
                {
                    jmena.Add(NEel.Name_8);
                }
                // Gets one flag per type name: true when no instance in the project carries that
                // name. A single false anywhere later switches off every new placement, so a run
                // that replaces families only updates instances already present.
                List<bool> existuji = new List<bool>();
                foreach (string i in jmena)
                {
                    // Open documents are compared by title, without .rfa, against the name with
                    // backslash and slash turned into underscores. A match stops the whole import
                    // before any change, so the user has to close that family editor first.
                    if (uiapp.Application.Documents.OfType<Document>().Select(a => a.Title.Replace(".rfa", "")).Contains(i.Replace("\\", "_").Replace("/", "_")))
                    {
                        if (App.Lang == LanguageType.Czech)
                        {
                            MessageBox.Show("Zavřete editor rodin \"" + i.Replace("\\", "_").Replace("/", "_") + "\" a postup opakujte.", "Pozor", MessageBoxButton.OK, MessageBoxImage.Exclamation, MessageBoxResult.OK, MessageBoxOptions.DefaultDesktopOnly);
                        }
                        else if (App.Lang == LanguageType.Russian)
                        { 
                            MessageBox.Show("Закройте редактор семей \"" + i.Replace("\\", "_").Replace("/", "_") + "\" и повторите процедуру.", "Будьте осторожны", MessageBoxButton.OK, MessageBoxImage.Exclamation, MessageBoxResult.OK, MessageBoxOptions.DefaultDesktopOnly);
                        }
                        else
                        {
                            MessageBox.Show("Close the \"" + i.Replace("\\", "_").Replace("/", "_") + "\" family editor and try it again.", "Attention", MessageBoxButton.OK, MessageBoxImage.Exclamation, MessageBoxResult.OK, MessageBoxOptions.DefaultDesktopOnly);
                        }
                        return;
                    }
                    // Counts the instances whose Name equals the adjusted type name. check is true
                    // only when that count is 0.
                    bool check = new FilteredElementCollector(doc).OfClass(typeof(FamilyInstance)).Count(a => a.Name == i.Replace("\\", "_").Replace("/", "_")) == 0;
                    existuji.Add(check);
                    if (!check)
                    { 
                        if (App.Lang == LanguageType.Czech)
                        {
                            // Yes is the default button. Any other answer returns at once, so
                            // declining one replacement abandons the import for all types,
                            // including those already checked. Nothing has been changed at that
                            // point.
                            if (MessageBox.Show("Rodina \"" + i.Replace("\\", "_").Replace("/", "_") + "\" již v projektu existuje. Chcete ji nahradit?", "Pozor", MessageBoxButton.YesNo, MessageBoxImage.Exclamation, MessageBoxResult.Yes, MessageBoxOptions.DefaultDesktopOnly) != MessageBoxResult.Yes)
                            {
                                return;
                            }
                        }
                        else if (App.Lang == LanguageType.Russian)
                        {
                            if (MessageBox.Show("Семья \"" + i.Replace("\\", "_").Replace("/", "_") + "\" уже существует в проекте. Вы хотите его заменить?", "Будьте осторожны", MessageBoxButton.YesNo, MessageBoxImage.Exclamation, MessageBoxResult.Yes, MessageBoxOptions.DefaultDesktopOnly) != MessageBoxResult.Yes)
                            {
                                return;
                            }
                        }
                        else
                        {
                            if (MessageBox.Show("The family \"" + i.Replace("\\", "_").Replace("/", "_") + "\" already exists in the project. Do you want to replace it?", "Attention", MessageBoxButton.YesNo, MessageBoxImage.Exclamation, MessageBoxResult.Yes, MessageBoxOptions.DefaultDesktopOnly) != MessageBoxResult.Yes)
                            {
                                return;
                            }
                        }
                    }
                }
                // Converts each extrusion into Volume records. Everything for one solid sits in
                // one try, so a missing link anywhere in its chain drops all records of that
                // solid, and the loop goes on with the next one.
                foreach (IFCEXTRUDEDAREASOLID IFCEXTRUDEDAREASOLIDel in IFCEXTRUDEDAREASOLIDList)
                {
                    try
                    {
                        // pruh and tran stay false and 0 unless a styled item points at this
                        // solid. The other solid kinds always pass false and 0.
                        bool pruh = false;
                        double tran = 0;
                        if (IFCSTYLEDITEMList.Select(a => a.IFCEXTRUDEDAREASOLID_1ST).Contains(IFCEXTRUDEDAREASOLIDel.Kod))
                        {
                            pruh = true;
                            // Walks from the styled item through the first style assignment, first
                            // surface style and first rendering, and reads Visibility_2. If any
                            // step of that chain is empty, this throws, and the extrusion gets no
                            // Volume at all rather than just no colour.
                            tran = IFCSTYLEDITEMList.FirstOrDefault(d => d.IFCEXTRUDEDAREASOLID_1ST == IFCEXTRUDEDAREASOLIDel.Kod).IFCPRESENTATIONSTYLEASSIGNMENT_2.FirstOrDefault().IFCSURFACESTYLE_1.FirstOrDefault().IFCSURFACESTYLERENDERING_3.FirstOrDefault().Visibility_2;
                        }
                        // A composite-curve profile becomes a list of CurveCL. A polyline segment
                        // gives its points with no arc. A trimmed-curve segment gives a PartCircle
                        // made from the circle's 2D centre, its radius and the two trim values. A
                        // segment with neither parent is left out.
                        List<CurveCL> IFCARBITRARYCLOSEDPROFILEDEFCOMPOSITECURVE = new List<CurveCL>();
                        if (IFCEXTRUDEDAREASOLIDel.IFCARBITRARYCLOSEDPROFILEDEF_1 != null && IFCEXTRUDEDAREASOLIDel.IFCARBITRARYCLOSEDPROFILEDEF_1.IFCCOMPOSITECURVE_3 != null && IFCEXTRUDEDAREASOLIDel.IFCARBITRARYCLOSEDPROFILEDEF_1.IFCCOMPOSITECURVE_3.IFCCOMPOSITECURVESEGMENT_1 != null)
                        {
                            foreach (IFCCOMPOSITECURVESEGMENT I1 in IFCEXTRUDEDAREASOLIDel.IFCARBITRARYCLOSEDPROFILEDEF_1.IFCCOMPOSITECURVE_3.IFCCOMPOSITECURVESEGMENT_1)
                            {
                                if (I1.IFCPOLYLINE_3 != null)
                                {
                                    IFCARBITRARYCLOSEDPROFILEDEFCOMPOSITECURVE.Add(new CurveCL(I1.IFCPOLYLINE_3.IFCCARTESIANPOINT_1.Select(a => a.Point).ToList(), null));
                                }
                                else if (I1.IFCTRIMMEDCURVE_3 != null)
                                {
                                    IFCARBITRARYCLOSEDPROFILEDEFCOMPOSITECURVE.Add(new CurveCL(null, new PartCircle(I1.IFCTRIMMEDCURVE_3.IFCCIRCLE_1.IFCAXIS2PLACEMENT2D_1.IFCCARTESIANPOINT_1.Point, I1.IFCTRIMMEDCURVE_3.IFCCIRCLE_1.Radius_2, I1.IFCTRIMMEDCURVE_3.IFCPARAMETERVALUE_2, I1.IFCTRIMMEDCURVE_3.IFCPARAMETERVALUE_3)));
                                }
                            }
                        }
                        // The three profile cases are separate ifs. Normally only one applies,
                        // because each profile reference resolves in one list; if more than one
                        // did, each would add its own Volume under the same Kod. Volume slots in
                        // order: Kod, placement origin, axis point (null for an extrusion),
                        // direction, the two placement axes, length or angle, start and end circle
                        // centre, start and end radius, start and end point lists, start and end
                        // curve lists, pruh, tran. Unused slots get null or 0.
                        if (IFCEXTRUDEDAREASOLIDel.IFCCIRCLEPROFILEDEF_1 != null)
                        {
                            _volumy.Add(new Volume(IFCEXTRUDEDAREASOLIDel.Kod, IFCEXTRUDEDAREASOLIDel.IFCAXIS2PLACEMENT3D_2.IFCCARTESIANPOINT_1.Point, null, IFCEXTRUDEDAREASOLIDel.IFCDIRECTION_3.Direction, new List<XYZ>() { IFCEXTRUDEDAREASOLIDel.IFCAXIS2PLACEMENT3D_2.IFCDIRECTION_2.Direction, IFCEXTRUDEDAREASOLIDel.IFCAXIS2PLACEMENT3D_2.IFCDIRECTION_3.Direction }, IFCEXTRUDEDAREASOLIDel.delka_4, 
                                IFCEXTRUDEDAREASOLIDel.IFCCIRCLEPROFILEDEF_1.IFCAXIS2PLACEMENT2D_3.IFCCARTESIANPOINT_1.Point, null, IFCEXTRUDEDAREASOLIDel.IFCCIRCLEPROFILEDEF_1.polomer_4, 0, null, null, null, null, pruh, tran));
                        }
                        // -- ArbitraryClosedProfileDef --
                        if (IFCEXTRUDEDAREASOLIDel.IFCARBITRARYCLOSEDPROFILEDEF_1 != null && IFCEXTRUDEDAREASOLIDel.IFCARBITRARYCLOSEDPROFILEDEF_1.IFCPOLYLINE_3 != null)
                        {
                            // A polyline profile fills the start point list. The circle slots get
                            // null and the radius 0.
                            _volumy.Add(new Volume(IFCEXTRUDEDAREASOLIDel.Kod, IFCEXTRUDEDAREASOLIDel.IFCAXIS2PLACEMENT3D_2.IFCCARTESIANPOINT_1.Point, null, IFCEXTRUDEDAREASOLIDel.IFCDIRECTION_3.Direction, new List<XYZ>() { IFCEXTRUDEDAREASOLIDel.IFCAXIS2PLACEMENT3D_2.IFCDIRECTION_2.Direction, IFCEXTRUDEDAREASOLIDel.IFCAXIS2PLACEMENT3D_2.IFCDIRECTION_3.Direction }, IFCEXTRUDEDAREASOLIDel.delka_4, 
                                null, null, 0, 0, IFCEXTRUDEDAREASOLIDel.IFCARBITRARYCLOSEDPROFILEDEF_1.IFCPOLYLINE_3.IFCCARTESIANPOINT_1.Select(a => a.Point).ToList(), null, null, null, pruh, tran));
                        }
                        // -- IFCARBITRARYCLOSEDPROFILEDEFCOMPOSITECURVE --
                        if (IFCARBITRARYCLOSEDPROFILEDEFCOMPOSITECURVE.Count != 0)
                        {
                            // A composite profile gives a Volume only when at least one segment
                            // was converted. An empty curve list means this case adds nothing.
                            _volumy.Add(new Volume(IFCEXTRUDEDAREASOLIDel.Kod, IFCEXTRUDEDAREASOLIDel.IFCAXIS2PLACEMENT3D_2.IFCCARTESIANPOINT_1.Point, null, IFCEXTRUDEDAREASOLIDel.IFCDIRECTION_3.Direction, new List<XYZ>() { IFCEXTRUDEDAREASOLIDel.IFCAXIS2PLACEMENT3D_2.IFCDIRECTION_2.Direction, IFCEXTRUDEDAREASOLIDel.IFCAXIS2PLACEMENT3D_2.IFCDIRECTION_3.Direction }, IFCEXTRUDEDAREASOLIDel.delka_4, 
                                null, null, 0, 0, null, null, IFCARBITRARYCLOSEDPROFILEDEFCOMPOSITECURVE, null, pruh, tran));
                        }
                    }
                    catch
                    {

                    }
                }
                // Revolutions use the same conversion, with three differences. The axis
                // placement's point and direction fill the third and fourth slots, and uhel_4
                // takes the place of a length. They never carry colour, so pruh and tran are false
                // and 0.
                foreach (IFCREVOLVEDAREASOLID IFCREVOLVEDAREASOLIDel in IFCREVOLVEDAREASOLIDList)
                {
                    try
                    {
                        List<CurveCL> IFCARBITRARYCLOSEDPROFILEDEFCOMPOSITECURVE = new List<CurveCL>();
                        if (IFCREVOLVEDAREASOLIDel.IFCARBITRARYCLOSEDPROFILEDEF_1 != null && IFCREVOLVEDAREASOLIDel.IFCARBITRARYCLOSEDPROFILEDEF_1.IFCCOMPOSITECURVE_3 != null && IFCREVOLVEDAREASOLIDel.IFCARBITRARYCLOSEDPROFILEDEF_1.IFCCOMPOSITECURVE_3.IFCCOMPOSITECURVESEGMENT_1 != null)
                        {
                            foreach (IFCCOMPOSITECURVESEGMENT I1 in IFCREVOLVEDAREASOLIDel.IFCARBITRARYCLOSEDPROFILEDEF_1.IFCCOMPOSITECURVE_3.IFCCOMPOSITECURVESEGMENT_1)
                            {
                                if (I1.IFCPOLYLINE_3 != null)
                                {
                                    IFCARBITRARYCLOSEDPROFILEDEFCOMPOSITECURVE.Add(new CurveCL(I1.IFCPOLYLINE_3.IFCCARTESIANPOINT_1.Select(a => a.Point).ToList(), null));
                                }
                                else if (I1.IFCTRIMMEDCURVE_3 != null)
                                {
                                    IFCARBITRARYCLOSEDPROFILEDEFCOMPOSITECURVE.Add(new CurveCL(null, new PartCircle(I1.IFCTRIMMEDCURVE_3.IFCCIRCLE_1.IFCAXIS2PLACEMENT2D_1.IFCCARTESIANPOINT_1.Point, I1.IFCTRIMMEDCURVE_3.IFCCIRCLE_1.Radius_2, I1.IFCTRIMMEDCURVE_3.IFCPARAMETERVALUE_2, I1.IFCTRIMMEDCURVE_3.IFCPARAMETERVALUE_3)));
                                }
                            }
                        }
                        // -- CircleProfileDef --
                        if (IFCREVOLVEDAREASOLIDel.IFCCIRCLEPROFILEDEF_1 != null)
                        {
                            _volumy.Add(new Volume(IFCREVOLVEDAREASOLIDel.Kod, IFCREVOLVEDAREASOLIDel.IFCAXIS2PLACEMENT3D_2.IFCCARTESIANPOINT_1.Point, IFCREVOLVEDAREASOLIDel.IFCAXIS1PLACEMENT_3.IFCCARTESIANPOINT_1.Point, IFCREVOLVEDAREASOLIDel.IFCAXIS1PLACEMENT_3.IFCDIRECTION_2.Direction, new List<XYZ>() { IFCREVOLVEDAREASOLIDel.IFCAXIS2PLACEMENT3D_2.IFCDIRECTION_2.Direction, IFCREVOLVEDAREASOLIDel.IFCAXIS2PLACEMENT3D_2.IFCDIRECTION_3.Direction }, IFCREVOLVEDAREASOLIDel.uhel_4,
                                IFCREVOLVEDAREASOLIDel.IFCCIRCLEPROFILEDEF_1.IFCAXIS2PLACEMENT2D_3.IFCCARTESIANPOINT_1.Point, null, IFCREVOLVEDAREASOLIDel.IFCCIRCLEPROFILEDEF_1.polomer_4, 0, null, null, null, null, false, 0));
                        }
                        // -- ArbitraryClosedProfileDef --
                        if (IFCREVOLVEDAREASOLIDel.IFCARBITRARYCLOSEDPROFILEDEF_1 != null && IFCREVOLVEDAREASOLIDel.IFCARBITRARYCLOSEDPROFILEDEF_1.IFCPOLYLINE_3 != null)
                        {
                            _volumy.Add(new Volume(IFCREVOLVEDAREASOLIDel.Kod, IFCREVOLVEDAREASOLIDel.IFCAXIS2PLACEMENT3D_2.IFCCARTESIANPOINT_1.Point, IFCREVOLVEDAREASOLIDel.IFCAXIS1PLACEMENT_3.IFCCARTESIANPOINT_1.Point, IFCREVOLVEDAREASOLIDel.IFCAXIS1PLACEMENT_3.IFCDIRECTION_2.Direction, new List<XYZ>() { IFCREVOLVEDAREASOLIDel.IFCAXIS2PLACEMENT3D_2.IFCDIRECTION_2.Direction, IFCREVOLVEDAREASOLIDel.IFCAXIS2PLACEMENT3D_2.IFCDIRECTION_3.Direction }, IFCREVOLVEDAREASOLIDel.uhel_4,
                                null, null, 0, 0, IFCREVOLVEDAREASOLIDel.IFCARBITRARYCLOSEDPROFILEDEF_1.IFCPOLYLINE_3.IFCCARTESIANPOINT_1.Select(a => a.Point).ToList(), null, null, null, false, 0));
                        }
                        // -- IFCARBITRARYCLOSEDPROFILEDEFCOMPOSITECURVE --
                        if (IFCARBITRARYCLOSEDPROFILEDEFCOMPOSITECURVE.Count != 0)
                        {
                            _volumy.Add(new Volume(IFCREVOLVEDAREASOLIDel.Kod, IFCREVOLVEDAREASOLIDel.IFCAXIS2PLACEMENT3D_2.IFCCARTESIANPOINT_1.Point, IFCREVOLVEDAREASOLIDel.IFCAXIS1PLACEMENT_3.IFCCARTESIANPOINT_1.Point, IFCREVOLVEDAREASOLIDel.IFCAXIS1PLACEMENT_3.IFCDIRECTION_2.Direction, new List<XYZ>() { IFCREVOLVEDAREASOLIDel.IFCAXIS2PLACEMENT3D_2.IFCDIRECTION_2.Direction, IFCREVOLVEDAREASOLIDel.IFCAXIS2PLACEMENT3D_2.IFCDIRECTION_3.Direction }, IFCREVOLVEDAREASOLIDel.uhel_4,
                                null, null, 0, 0, null, null, IFCARBITRARYCLOSEDPROFILEDEFCOMPOSITECURVE, null, false, 0));
                        }
                    }
                    catch
                    {

                    }
                }
                // Tapered revolutions pair a start profile (_1) with an end profile (_5). Each
                // side may be a circle, a polyline profile or a composite profile, and the nine
                // ifs below cover all nine pairings. A solid whose two sides match no pairing, for
                // example one with an unresolved side, yields no Volume.
                foreach (IFCREVOLVEDAREASOLIDTAPERED IFCREVOLVEDAREASOLIDTAPEREDel in IFCREVOLVEDAREASOLIDTAPEREDList)
                {
                    try
                    {
                        List<CurveCL> IFCARBITRARYCLOSEDPROFILEDEFCOMPOSITECURVE = new List<CurveCL>();
                        // Built the same way as the start curves, from the composite curve of the
                        // end profile.
                        List<CurveCL> IFCARBITRARYCLOSEDPROFILEDEF2COMPOSITECURVE = new List<CurveCL>();
                        if (IFCREVOLVEDAREASOLIDTAPEREDel.IFCARBITRARYCLOSEDPROFILEDEF_1 != null && IFCREVOLVEDAREASOLIDTAPEREDel.IFCARBITRARYCLOSEDPROFILEDEF_1.IFCCOMPOSITECURVE_3 != null && IFCREVOLVEDAREASOLIDTAPEREDel.IFCARBITRARYCLOSEDPROFILEDEF_1.IFCCOMPOSITECURVE_3.IFCCOMPOSITECURVESEGMENT_1 != null)
                        {
                            foreach (IFCCOMPOSITECURVESEGMENT I1 in IFCREVOLVEDAREASOLIDTAPEREDel.IFCARBITRARYCLOSEDPROFILEDEF_1.IFCCOMPOSITECURVE_3.IFCCOMPOSITECURVESEGMENT_1)
                            {
                                if (I1.IFCPOLYLINE_3 != null)
                                {
                                    IFCARBITRARYCLOSEDPROFILEDEFCOMPOSITECURVE.Add(new CurveCL(I1.IFCPOLYLINE_3.IFCCARTESIANPOINT_1.Select(a => a.Point).ToList(), null));
                                }
                                else if (I1.IFCTRIMMEDCURVE_3 != null)
                                {
                                    IFCARBITRARYCLOSEDPROFILEDEFCOMPOSITECURVE.Add(new CurveCL(null, new PartCircle(I1.IFCTRIMMEDCURVE_3.IFCCIRCLE_1.IFCAXIS2PLACEMENT2D_1.IFCCARTESIANPOINT_1.Point, I1.IFCTRIMMEDCURVE_3.IFCCIRCLE_1.Radius_2, I1.IFCTRIMMEDCURVE_3.IFCPARAMETERVALUE_2, I1.IFCTRIMMEDCURVE_3.IFCPARAMETERVALUE_3)));
                                }
                            }
                        }
                        if (IFCREVOLVEDAREASOLIDTAPEREDel.IFCARBITRARYCLOSEDPROFILEDEF_5 != null && IFCREVOLVEDAREASOLIDTAPEREDel.IFCARBITRARYCLOSEDPROFILEDEF_5.IFCCOMPOSITECURVE_3 != null && IFCREVOLVEDAREASOLIDTAPEREDel.IFCARBITRARYCLOSEDPROFILEDEF_5.IFCCOMPOSITECURVE_3.IFCCOMPOSITECURVESEGMENT_1 != null)
                        {
                            foreach (IFCCOMPOSITECURVESEGMENT I1 in IFCREVOLVEDAREASOLIDTAPEREDel.IFCARBITRARYCLOSEDPROFILEDEF_5.IFCCOMPOSITECURVE_3.IFCCOMPOSITECURVESEGMENT_1)
                            {
                                if (I1.IFCPOLYLINE_3 != null)
                                {
                                    IFCARBITRARYCLOSEDPROFILEDEF2COMPOSITECURVE.Add(new CurveCL(I1.IFCPOLYLINE_3.IFCCARTESIANPOINT_1.Select(a => a.Point).ToList(), null));
                                }
                                else if (I1.IFCTRIMMEDCURVE_3 != null)
                                {
                                    IFCARBITRARYCLOSEDPROFILEDEF2COMPOSITECURVE.Add(new CurveCL(null, new PartCircle(I1.IFCTRIMMEDCURVE_3.IFCCIRCLE_1.IFCAXIS2PLACEMENT2D_1.IFCCARTESIANPOINT_1.Point, I1.IFCTRIMMEDCURVE_3.IFCCIRCLE_1.Radius_2, I1.IFCTRIMMEDCURVE_3.IFCPARAMETERVALUE_2, I1.IFCTRIMMEDCURVE_3.IFCPARAMETERVALUE_3)));
                                }
                            }
                        }
                        // -- CircleProfileDef --
                        if (IFCREVOLVEDAREASOLIDTAPEREDel.IFCCIRCLEPROFILEDEF_1 != null && IFCREVOLVEDAREASOLIDTAPEREDel.IFCCIRCLEPROFILEDEF_5 != null)
                        {
                            // Circle to circle: both centres and both radii are filled, and all
                            // point and curve slots are null.
                            _volumy.Add(new Volume(IFCREVOLVEDAREASOLIDTAPEREDel.Kod, IFCREVOLVEDAREASOLIDTAPEREDel.IFCAXIS2PLACEMENT3D_2.IFCCARTESIANPOINT_1.Point, IFCREVOLVEDAREASOLIDTAPEREDel.IFCAXIS1PLACEMENT_3.IFCCARTESIANPOINT_1.Point, IFCREVOLVEDAREASOLIDTAPEREDel.IFCAXIS1PLACEMENT_3.IFCDIRECTION_2.Direction, new List<XYZ>() { IFCREVOLVEDAREASOLIDTAPEREDel.IFCAXIS2PLACEMENT3D_2.IFCDIRECTION_2.Direction, IFCREVOLVEDAREASOLIDTAPEREDel.IFCAXIS2PLACEMENT3D_2.IFCDIRECTION_3.Direction }, IFCREVOLVEDAREASOLIDTAPEREDel.uhel_4,
                                IFCREVOLVEDAREASOLIDTAPEREDel.IFCCIRCLEPROFILEDEF_1.IFCAXIS2PLACEMENT2D_3.IFCCARTESIANPOINT_1.Point, IFCREVOLVEDAREASOLIDTAPEREDel.IFCCIRCLEPROFILEDEF_5.IFCAXIS2PLACEMENT2D_3.IFCCARTESIANPOINT_1.Point, IFCREVOLVEDAREASOLIDTAPEREDel.IFCCIRCLEPROFILEDEF_1.polomer_4, IFCREVOLVEDAREASOLIDTAPEREDel.IFCCIRCLEPROFILEDEF_5.polomer_4, null, null, null, null, false, 0));
                        }
                        // -- ArbitraryClosedProfileDef --
                        if (IFCREVOLVEDAREASOLIDTAPEREDel.IFCARBITRARYCLOSEDPROFILEDEF_1 != null && IFCREVOLVEDAREASOLIDTAPEREDel.IFCARBITRARYCLOSEDPROFILEDEF_1.IFCPOLYLINE_3 != null && IFCREVOLVEDAREASOLIDTAPEREDel.IFCARBITRARYCLOSEDPROFILEDEF_5 != null && IFCREVOLVEDAREASOLIDTAPEREDel.IFCARBITRARYCLOSEDPROFILEDEF_5.IFCPOLYLINE_3 != null)
                        {
                            // Polyline to polyline: both point lists are filled, the circle slots
                            // are null and both radii 0.
                            _volumy.Add(new Volume(IFCREVOLVEDAREASOLIDTAPEREDel.Kod, IFCREVOLVEDAREASOLIDTAPEREDel.IFCAXIS2PLACEMENT3D_2.IFCCARTESIANPOINT_1.Point, IFCREVOLVEDAREASOLIDTAPEREDel.IFCAXIS1PLACEMENT_3.IFCCARTESIANPOINT_1.Point, IFCREVOLVEDAREASOLIDTAPEREDel.IFCAXIS1PLACEMENT_3.IFCDIRECTION_2.Direction, new List<XYZ>() { IFCREVOLVEDAREASOLIDTAPEREDel.IFCAXIS2PLACEMENT3D_2.IFCDIRECTION_2.Direction, IFCREVOLVEDAREASOLIDTAPEREDel.IFCAXIS2PLACEMENT3D_2.IFCDIRECTION_3.Direction }, IFCREVOLVEDAREASOLIDTAPEREDel.uhel_4,
                                null, null, 0, 0, IFCREVOLVEDAREASOLIDTAPEREDel.IFCARBITRARYCLOSEDPROFILEDEF_1.IFCPOLYLINE_3.IFCCARTESIANPOINT_1.Select(a => a.Point).ToList(), IFCREVOLVEDAREASOLIDTAPEREDel.IFCARBITRARYCLOSEDPROFILEDEF_5.IFCPOLYLINE_3.IFCCARTESIANPOINT_1.Select(a => a.Point).ToList(), null, null, false, 0));
                        }
                        // -- IFCARBITRARYCLOSEDPROFILEDEFCOMPOSITECURVE,IFCARBITRARYCLOSEDPROFILEDEF2COMPOSITECURVE --
                        if (IFCARBITRARYCLOSEDPROFILEDEFCOMPOSITECURVE.Count != 0 && IFCARBITRARYCLOSEDPROFILEDEF2COMPOSITECURVE.Count != 0)
                        {
                            // Composite to composite needs at least one converted segment on each
                            // side.
                            _volumy.Add(new Volume(IFCREVOLVEDAREASOLIDTAPEREDel.Kod, IFCREVOLVEDAREASOLIDTAPEREDel.IFCAXIS2PLACEMENT3D_2.IFCCARTESIANPOINT_1.Point, IFCREVOLVEDAREASOLIDTAPEREDel.IFCAXIS1PLACEMENT_3.IFCCARTESIANPOINT_1.Point, IFCREVOLVEDAREASOLIDTAPEREDel.IFCAXIS1PLACEMENT_3.IFCDIRECTION_2.Direction, new List<XYZ>() { IFCREVOLVEDAREASOLIDTAPEREDel.IFCAXIS2PLACEMENT3D_2.IFCDIRECTION_2.Direction, IFCREVOLVEDAREASOLIDTAPEREDel.IFCAXIS2PLACEMENT3D_2.IFCDIRECTION_3.Direction }, IFCREVOLVEDAREASOLIDTAPEREDel.uhel_4,
                                null, null, 0, 0, null, null, IFCARBITRARYCLOSEDPROFILEDEFCOMPOSITECURVE, IFCARBITRARYCLOSEDPROFILEDEF2COMPOSITECURVE, false, 0));
                        }
                        // -- ArbitraryClosedProfileDef,CircleProfileDef --
                        if (IFCREVOLVEDAREASOLIDTAPEREDel.IFCARBITRARYCLOSEDPROFILEDEF_1 != null && IFCREVOLVEDAREASOLIDTAPEREDel.IFCARBITRARYCLOSEDPROFILEDEF_1.IFCPOLYLINE_3 != null && IFCREVOLVEDAREASOLIDTAPEREDel.IFCCIRCLEPROFILEDEF_5 != null)
                        {
                            // In mixed pairings each side fills its own slots. Here the start side
                            // fills the start point list, and the end side fills the end circle
                            // centre and end radius. The start radius is left at 0.
                            _volumy.Add(new Volume(IFCREVOLVEDAREASOLIDTAPEREDel.Kod, IFCREVOLVEDAREASOLIDTAPEREDel.IFCAXIS2PLACEMENT3D_2.IFCCARTESIANPOINT_1.Point, IFCREVOLVEDAREASOLIDTAPEREDel.IFCAXIS1PLACEMENT_3.IFCCARTESIANPOINT_1.Point, IFCREVOLVEDAREASOLIDTAPEREDel.IFCAXIS1PLACEMENT_3.IFCDIRECTION_2.Direction, new List<XYZ>() { IFCREVOLVEDAREASOLIDTAPEREDel.IFCAXIS2PLACEMENT3D_2.IFCDIRECTION_2.Direction, IFCREVOLVEDAREASOLIDTAPEREDel.IFCAXIS2PLACEMENT3D_2.IFCDIRECTION_3.Direction }, IFCREVOLVEDAREASOLIDTAPEREDel.uhel_4,
                                null, IFCREVOLVEDAREASOLIDTAPEREDel.IFCCIRCLEPROFILEDEF_5.IFCAXIS2PLACEMENT2D_3.IFCCARTESIANPOINT_1.Point, 0, IFCREVOLVEDAREASOLIDTAPEREDel.IFCCIRCLEPROFILEDEF_5.polomer_4, IFCREVOLVEDAREASOLIDTAPEREDel.IFCARBITRARYCLOSEDPROFILEDEF_1.IFCPOLYLINE_3.IFCCARTESIANPOINT_1.Select(a => a.Point).ToList(), null, null, null, false, 0));
                        }
                        // -- CircleProfileDef,ArbitraryClosedProfileDef2 --
                        if (IFCREVOLVEDAREASOLIDTAPEREDel.IFCCIRCLEPROFILEDEF_1 != null && IFCREVOLVEDAREASOLIDTAPEREDel.IFCARBITRARYCLOSEDPROFILEDEF_5 != null && IFCREVOLVEDAREASOLIDTAPEREDel.IFCARBITRARYCLOSEDPROFILEDEF_5.IFCPOLYLINE_3 != null)
                        {
                            // The reverse pairing: the start circle centre and radius are filled,
                            // plus the end point list. The end radius is 0.
                            _volumy.Add(new Volume(IFCREVOLVEDAREASOLIDTAPEREDel.Kod, IFCREVOLVEDAREASOLIDTAPEREDel.IFCAXIS2PLACEMENT3D_2.IFCCARTESIANPOINT_1.Point, IFCREVOLVEDAREASOLIDTAPEREDel.IFCAXIS1PLACEMENT_3.IFCCARTESIANPOINT_1.Point, IFCREVOLVEDAREASOLIDTAPEREDel.IFCAXIS1PLACEMENT_3.IFCDIRECTION_2.Direction, new List<XYZ>() { IFCREVOLVEDAREASOLIDTAPEREDel.IFCAXIS2PLACEMENT3D_2.IFCDIRECTION_2.Direction, IFCREVOLVEDAREASOLIDTAPEREDel.IFCAXIS2PLACEMENT3D_2.IFCDIRECTION_3.Direction }, IFCREVOLVEDAREASOLIDTAPEREDel.uhel_4,
                                IFCREVOLVEDAREASOLIDTAPEREDel.IFCCIRCLEPROFILEDEF_1.IFCAXIS2PLACEMENT2D_3.IFCCARTESIANPOINT_1.Point, null, IFCREVOLVEDAREASOLIDTAPEREDel.IFCCIRCLEPROFILEDEF_1.polomer_4, 0, null, IFCREVOLVEDAREASOLIDTAPEREDel.IFCARBITRARYCLOSEDPROFILEDEF_5.IFCPOLYLINE_3.IFCCARTESIANPOINT_1.Select(a => a.Point).ToList(), null, null, false, 0));
                        }
                        // -- ArbitraryClosedProfileDef,IFCARBITRARYCLOSEDPROFILEDEF2COMPOSITECURVE --
                        if (IFCREVOLVEDAREASOLIDTAPEREDel.IFCARBITRARYCLOSEDPROFILEDEF_1 != null && IFCREVOLVEDAREASOLIDTAPEREDel.IFCARBITRARYCLOSEDPROFILEDEF_1.IFCPOLYLINE_3 != null && IFCARBITRARYCLOSEDPROFILEDEF2COMPOSITECURVE.Count != 0)
                        {
                            _volumy.Add(new Volume(IFCREVOLVEDAREASOLIDTAPEREDel.Kod, IFCREVOLVEDAREASOLIDTAPEREDel.IFCAXIS2PLACEMENT3D_2.IFCCARTESIANPOINT_1.Point, IFCREVOLVEDAREASOLIDTAPEREDel.IFCAXIS1PLACEMENT_3.IFCCARTESIANPOINT_1.Point, IFCREVOLVEDAREASOLIDTAPEREDel.IFCAXIS1PLACEMENT_3.IFCDIRECTION_2.Direction, new List<XYZ>() { IFCREVOLVEDAREASOLIDTAPEREDel.IFCAXIS2PLACEMENT3D_2.IFCDIRECTION_2.Direction, IFCREVOLVEDAREASOLIDTAPEREDel.IFCAXIS2PLACEMENT3D_2.IFCDIRECTION_3.Direction }, IFCREVOLVEDAREASOLIDTAPEREDel.uhel_4,
                                null, null, 0, 0, IFCREVOLVEDAREASOLIDTAPEREDel.IFCARBITRARYCLOSEDPROFILEDEF_1.IFCPOLYLINE_3.IFCCARTESIANPOINT_1.Select(a => a.Point).ToList(), null, null, IFCARBITRARYCLOSEDPROFILEDEF2COMPOSITECURVE, false, 0));
                        }
                        // -- IFCARBITRARYCLOSEDPROFILEDEFCOMPOSITECURVE,ArbitraryClosedProfileDef2 --
                        if (IFCARBITRARYCLOSEDPROFILEDEFCOMPOSITECURVE.Count != 0 && IFCREVOLVEDAREASOLIDTAPEREDel.IFCARBITRARYCLOSEDPROFILEDEF_5 != null && IFCREVOLVEDAREASOLIDTAPEREDel.IFCARBITRARYCLOSEDPROFILEDEF_5.IFCPOLYLINE_3 != null)
                        {
                            _volumy.Add(new Volume(IFCREVOLVEDAREASOLIDTAPEREDel.Kod, IFCREVOLVEDAREASOLIDTAPEREDel.IFCAXIS2PLACEMENT3D_2.IFCCARTESIANPOINT_1.Point, IFCREVOLVEDAREASOLIDTAPEREDel.IFCAXIS1PLACEMENT_3.IFCCARTESIANPOINT_1.Point, IFCREVOLVEDAREASOLIDTAPEREDel.IFCAXIS1PLACEMENT_3.IFCDIRECTION_2.Direction, new List<XYZ>() { IFCREVOLVEDAREASOLIDTAPEREDel.IFCAXIS2PLACEMENT3D_2.IFCDIRECTION_2.Direction, IFCREVOLVEDAREASOLIDTAPEREDel.IFCAXIS2PLACEMENT3D_2.IFCDIRECTION_3.Direction }, IFCREVOLVEDAREASOLIDTAPEREDel.uhel_4,
                                null, null, 0, 0, null, IFCREVOLVEDAREASOLIDTAPEREDel.IFCARBITRARYCLOSEDPROFILEDEF_5.IFCPOLYLINE_3.IFCCARTESIANPOINT_1.Select(a => a.Point).ToList(), IFCARBITRARYCLOSEDPROFILEDEFCOMPOSITECURVE, null, false, 0));
                        }
                        // -- CircleProfileDef,IFCARBITRARYCLOSEDPROFILEDEF2COMPOSITECURVE --
                        if (IFCREVOLVEDAREASOLIDTAPEREDel.IFCCIRCLEPROFILEDEF_1 != null && IFCARBITRARYCLOSEDPROFILEDEF2COMPOSITECURVE.Count != 0)
                        {
                            _volumy.Add(new Volume(IFCREVOLVEDAREASOLIDTAPEREDel.Kod, IFCREVOLVEDAREASOLIDTAPEREDel.IFCAXIS2PLACEMENT3D_2.IFCCARTESIANPOINT_1.Point, IFCREVOLVEDAREASOLIDTAPEREDel.IFCAXIS1PLACEMENT_3.IFCCARTESIANPOINT_1.Point, IFCREVOLVEDAREASOLIDTAPEREDel.IFCAXIS1PLACEMENT_3.IFCDIRECTION_2.Direction, new List<XYZ>() { IFCREVOLVEDAREASOLIDTAPEREDel.IFCAXIS2PLACEMENT3D_2.IFCDIRECTION_2.Direction, IFCREVOLVEDAREASOLIDTAPEREDel.IFCAXIS2PLACEMENT3D_2.IFCDIRECTION_3.Direction }, IFCREVOLVEDAREASOLIDTAPEREDel.uhel_4,
                                IFCREVOLVEDAREASOLIDTAPEREDel.IFCCIRCLEPROFILEDEF_1.IFCAXIS2PLACEMENT2D_3.IFCCARTESIANPOINT_1.Point, null, IFCREVOLVEDAREASOLIDTAPEREDel.IFCCIRCLEPROFILEDEF_1.polomer_4, 0, null, null, null, IFCARBITRARYCLOSEDPROFILEDEF2COMPOSITECURVE, false, 0));
                        }
                        // -- IFCARBITRARYCLOSEDPROFILEDEFCOMPOSITECURVE,CircleProfileDef2 --
                        if (IFCARBITRARYCLOSEDPROFILEDEFCOMPOSITECURVE.Count != 0 && IFCREVOLVEDAREASOLIDTAPEREDel.IFCCIRCLEPROFILEDEF_5 != null)
                        {
                            _volumy.Add(new Volume(IFCREVOLVEDAREASOLIDTAPEREDel.Kod, IFCREVOLVEDAREASOLIDTAPEREDel.IFCAXIS2PLACEMENT3D_2.IFCCARTESIANPOINT_1.Point, IFCREVOLVEDAREASOLIDTAPEREDel.IFCAXIS1PLACEMENT_3.IFCCARTESIANPOINT_1.Point, IFCREVOLVEDAREASOLIDTAPEREDel.IFCAXIS1PLACEMENT_3.IFCDIRECTION_2.Direction, new List<XYZ>() { IFCREVOLVEDAREASOLIDTAPEREDel.IFCAXIS2PLACEMENT3D_2.IFCDIRECTION_2.Direction, IFCREVOLVEDAREASOLIDTAPEREDel.IFCAXIS2PLACEMENT3D_2.IFCDIRECTION_3.Direction }, IFCREVOLVEDAREASOLIDTAPEREDel.uhel_4,
                                null, IFCREVOLVEDAREASOLIDTAPEREDel.IFCCIRCLEPROFILEDEF_5.IFCAXIS2PLACEMENT2D_3.IFCCARTESIANPOINT_1.Point, 0, IFCREVOLVEDAREASOLIDTAPEREDel.IFCCIRCLEPROFILEDEF_5.polomer_4, null, null, IFCARBITRARYCLOSEDPROFILEDEFCOMPOSITECURVE, null, false, 0));
                        }
                    }
                    catch
                    {

                    }
                } foreach (IFCEXTRUDEDAREASOLIDTAPERED IFCEXTRUDEDAREASOLIDTAPEREDel in IFCEXTRUDEDAREASOLIDTAPEREDList)
                {
                    // Tapered extrusions follow the same nine pairings as tapered revolutions,
                    // with delka_4 as the length. Both axis slots get null here, so no extrusion
                    // direction from the file reaches these Volume records.
                    try
                    {
                        List<CurveCL> IFCARBITRARYCLOSEDPROFILEDEFCOMPOSITECURVE = new List<CurveCL>();
                        List<CurveCL> IFCARBITRARYCLOSEDPROFILEDEF2COMPOSITECURVE = new List<CurveCL>();
                        // -- IFCARBITRARYCLOSEDPROFILEDEFCOMPOSITECURVE,IFCARBITRARYCLOSEDPROFILEDEF2COMPOSITECURVE --
                        if (IFCEXTRUDEDAREASOLIDTAPEREDel.IFCARBITRARYCLOSEDPROFILEDEF_1 != null && IFCEXTRUDEDAREASOLIDTAPEREDel.IFCARBITRARYCLOSEDPROFILEDEF_1.IFCCOMPOSITECURVE_3 != null && IFCEXTRUDEDAREASOLIDTAPEREDel.IFCARBITRARYCLOSEDPROFILEDEF_1.IFCCOMPOSITECURVE_3.IFCCOMPOSITECURVESEGMENT_1 != null)
                        {
                            foreach (IFCCOMPOSITECURVESEGMENT I1 in IFCEXTRUDEDAREASOLIDTAPEREDel.IFCARBITRARYCLOSEDPROFILEDEF_1.IFCCOMPOSITECURVE_3.IFCCOMPOSITECURVESEGMENT_1)
                            {
                                if (I1.IFCPOLYLINE_3 != null)
                                {
                                    IFCARBITRARYCLOSEDPROFILEDEFCOMPOSITECURVE.Add(new CurveCL(I1.IFCPOLYLINE_3.IFCCARTESIANPOINT_1.Select(a => a.Point).ToList(), null));
                                }
                                else if (I1.IFCTRIMMEDCURVE_3 != null)
                                {
                                    IFCARBITRARYCLOSEDPROFILEDEFCOMPOSITECURVE.Add(new CurveCL(null, new PartCircle(I1.IFCTRIMMEDCURVE_3.IFCCIRCLE_1.IFCAXIS2PLACEMENT2D_1.IFCCARTESIANPOINT_1.Point, I1.IFCTRIMMEDCURVE_3.IFCCIRCLE_1.Radius_2, I1.IFCTRIMMEDCURVE_3.IFCPARAMETERVALUE_2, I1.IFCTRIMMEDCURVE_3.IFCPARAMETERVALUE_3)));
                                }
                            }
                        }
                        if (IFCEXTRUDEDAREASOLIDTAPEREDel.IFCARBITRARYCLOSEDPROFILEDEF_5 != null && IFCEXTRUDEDAREASOLIDTAPEREDel.IFCARBITRARYCLOSEDPROFILEDEF_5.IFCCOMPOSITECURVE_3 != null && IFCEXTRUDEDAREASOLIDTAPEREDel.IFCARBITRARYCLOSEDPROFILEDEF_5.IFCCOMPOSITECURVE_3.IFCCOMPOSITECURVESEGMENT_1 != null)
                        {
                            foreach (IFCCOMPOSITECURVESEGMENT I1 in IFCEXTRUDEDAREASOLIDTAPEREDel.IFCARBITRARYCLOSEDPROFILEDEF_5.IFCCOMPOSITECURVE_3.IFCCOMPOSITECURVESEGMENT_1)
                            {
                                if (I1.IFCPOLYLINE_3 != null)
                                {
                                    IFCARBITRARYCLOSEDPROFILEDEF2COMPOSITECURVE.Add(new CurveCL(I1.IFCPOLYLINE_3.IFCCARTESIANPOINT_1.Select(a => a.Point).ToList(), null));
                                }
                                else if (I1.IFCTRIMMEDCURVE_3 != null)
                                {
                                    IFCARBITRARYCLOSEDPROFILEDEF2COMPOSITECURVE.Add(new CurveCL(null, new PartCircle(I1.IFCTRIMMEDCURVE_3.IFCCIRCLE_1.IFCAXIS2PLACEMENT2D_1.IFCCARTESIANPOINT_1.Point, I1.IFCTRIMMEDCURVE_3.IFCCIRCLE_1.Radius_2, I1.IFCTRIMMEDCURVE_3.IFCPARAMETERVALUE_2, I1.IFCTRIMMEDCURVE_3.IFCPARAMETERVALUE_3)));
                                }
                            }
                        }
                        // -- CircleProfileDef --
                        if (IFCEXTRUDEDAREASOLIDTAPEREDel.IFCCIRCLEPROFILEDEF_1 != null && IFCEXTRUDEDAREASOLIDTAPEREDel.IFCCIRCLEPROFILEDEF_5 != null)
                        {
                            _volumy.Add(new Volume(IFCEXTRUDEDAREASOLIDTAPEREDel.Kod, IFCEXTRUDEDAREASOLIDTAPEREDel.IFCAXIS2PLACEMENT3D_2.IFCCARTESIANPOINT_1.Point, null, null, new List<XYZ>() { IFCEXTRUDEDAREASOLIDTAPEREDel.IFCAXIS2PLACEMENT3D_2.IFCDIRECTION_2.Direction, IFCEXTRUDEDAREASOLIDTAPEREDel.IFCAXIS2PLACEMENT3D_2.IFCDIRECTION_3.Direction }, IFCEXTRUDEDAREASOLIDTAPEREDel.delka_4,
                                IFCEXTRUDEDAREASOLIDTAPEREDel.IFCCIRCLEPROFILEDEF_1.IFCAXIS2PLACEMENT2D_3.IFCCARTESIANPOINT_1.Point, IFCEXTRUDEDAREASOLIDTAPEREDel.IFCCIRCLEPROFILEDEF_5.IFCAXIS2PLACEMENT2D_3.IFCCARTESIANPOINT_1.Point, IFCEXTRUDEDAREASOLIDTAPEREDel.IFCCIRCLEPROFILEDEF_1.polomer_4, IFCEXTRUDEDAREASOLIDTAPEREDel.IFCCIRCLEPROFILEDEF_5.polomer_4, null, null, null, null, false, 0));
                        }
                        // -- ArbitraryClosedProfileDef --
                        if (IFCEXTRUDEDAREASOLIDTAPEREDel.IFCARBITRARYCLOSEDPROFILEDEF_1 != null && IFCEXTRUDEDAREASOLIDTAPEREDel.IFCARBITRARYCLOSEDPROFILEDEF_1.IFCPOLYLINE_3 != null && IFCEXTRUDEDAREASOLIDTAPEREDel.IFCARBITRARYCLOSEDPROFILEDEF_5 != null && IFCEXTRUDEDAREASOLIDTAPEREDel.IFCARBITRARYCLOSEDPROFILEDEF_5.IFCPOLYLINE_3 != null)
                        {
                            _volumy.Add(new Volume(IFCEXTRUDEDAREASOLIDTAPEREDel.Kod, IFCEXTRUDEDAREASOLIDTAPEREDel.IFCAXIS2PLACEMENT3D_2.IFCCARTESIANPOINT_1.Point, null, null, new List<XYZ>() { IFCEXTRUDEDAREASOLIDTAPEREDel.IFCAXIS2PLACEMENT3D_2.IFCDIRECTION_2.Direction, IFCEXTRUDEDAREASOLIDTAPEREDel.IFCAXIS2PLACEMENT3D_2.IFCDIRECTION_3.Direction }, IFCEXTRUDEDAREASOLIDTAPEREDel.delka_4, 
                                null, null, 0, 0, IFCEXTRUDEDAREASOLIDTAPEREDel.IFCARBITRARYCLOSEDPROFILEDEF_1.IFCPOLYLINE_3.IFCCARTESIANPOINT_1.Select(a => a.Point).ToList(), IFCEXTRUDEDAREASOLIDTAPEREDel.IFCARBITRARYCLOSEDPROFILEDEF_5.IFCPOLYLINE_3.IFCCARTESIANPOINT_1.Select(a => a.Point).ToList(), null, null, false, 0));
                        }
                        // -- IFCARBITRARYCLOSEDPROFILEDEFCOMPOSITECURVE,IFCARBITRARYCLOSEDPROFILEDEF2COMPOSITECURVE --
                        if (IFCARBITRARYCLOSEDPROFILEDEFCOMPOSITECURVE.Count != 0 && IFCARBITRARYCLOSEDPROFILEDEF2COMPOSITECURVE.Count != 0)
                        {
                            _volumy.Add(new Volume(IFCEXTRUDEDAREASOLIDTAPEREDel.Kod, IFCEXTRUDEDAREASOLIDTAPEREDel.IFCAXIS2PLACEMENT3D_2.IFCCARTESIANPOINT_1.Point, null, null, new List<XYZ>() { IFCEXTRUDEDAREASOLIDTAPEREDel.IFCAXIS2PLACEMENT3D_2.IFCDIRECTION_2.Direction, IFCEXTRUDEDAREASOLIDTAPEREDel.IFCAXIS2PLACEMENT3D_2.IFCDIRECTION_3.Direction }, IFCEXTRUDEDAREASOLIDTAPEREDel.delka_4, 
                                null, null, 0, 0, null, null, IFCARBITRARYCLOSEDPROFILEDEFCOMPOSITECURVE, IFCARBITRARYCLOSEDPROFILEDEF2COMPOSITECURVE, false, 0));
                        }
                        // -- ArbitraryClosedProfileDef,CircleProfileDef --
                        if (IFCEXTRUDEDAREASOLIDTAPEREDel.IFCARBITRARYCLOSEDPROFILEDEF_1 != null && IFCEXTRUDEDAREASOLIDTAPEREDel.IFCARBITRARYCLOSEDPROFILEDEF_1.IFCPOLYLINE_3 != null && IFCEXTRUDEDAREASOLIDTAPEREDel.IFCCIRCLEPROFILEDEF_5 != null)
                        {
                            _volumy.Add(new Volume(IFCEXTRUDEDAREASOLIDTAPEREDel.Kod, IFCEXTRUDEDAREASOLIDTAPEREDel.IFCAXIS2PLACEMENT3D_2.IFCCARTESIANPOINT_1.Point, null, null, new List<XYZ>() { IFCEXTRUDEDAREASOLIDTAPEREDel.IFCAXIS2PLACEMENT3D_2.IFCDIRECTION_2.Direction, IFCEXTRUDEDAREASOLIDTAPEREDel.IFCAXIS2PLACEMENT3D_2.IFCDIRECTION_3.Direction }, IFCEXTRUDEDAREASOLIDTAPEREDel.delka_4, 
                                null, IFCEXTRUDEDAREASOLIDTAPEREDel.IFCCIRCLEPROFILEDEF_5.IFCAXIS2PLACEMENT2D_3.IFCCARTESIANPOINT_1.Point, 0, IFCEXTRUDEDAREASOLIDTAPEREDel.IFCCIRCLEPROFILEDEF_5.polomer_4, IFCEXTRUDEDAREASOLIDTAPEREDel.IFCARBITRARYCLOSEDPROFILEDEF_1.IFCPOLYLINE_3.IFCCARTESIANPOINT_1.Select(a => a.Point).ToList(), null, null, null, false, 0));
                        }
                        // -- CircleProfileDef,ArbitraryClosedProfileDef --
                        if (IFCEXTRUDEDAREASOLIDTAPEREDel.IFCCIRCLEPROFILEDEF_1 != null && IFCEXTRUDEDAREASOLIDTAPEREDel.IFCARBITRARYCLOSEDPROFILEDEF_5 != null && IFCEXTRUDEDAREASOLIDTAPEREDel.IFCARBITRARYCLOSEDPROFILEDEF_5.IFCPOLYLINE_3 != null)
                        {
                            _volumy.Add(new Volume(IFCEXTRUDEDAREASOLIDTAPEREDel.Kod, IFCEXTRUDEDAREASOLIDTAPEREDel.IFCAXIS2PLACEMENT3D_2.IFCCARTESIANPOINT_1.Point, null, null, new List<XYZ>() { IFCEXTRUDEDAREASOLIDTAPEREDel.IFCAXIS2PLACEMENT3D_2.IFCDIRECTION_2.Direction, IFCEXTRUDEDAREASOLIDTAPEREDel.IFCAXIS2PLACEMENT3D_2.IFCDIRECTION_3.Direction }, IFCEXTRUDEDAREASOLIDTAPEREDel.delka_4, 
                                IFCEXTRUDEDAREASOLIDTAPEREDel.IFCCIRCLEPROFILEDEF_1.IFCAXIS2PLACEMENT2D_3.IFCCARTESIANPOINT_1.Point, null, IFCEXTRUDEDAREASOLIDTAPEREDel.IFCCIRCLEPROFILEDEF_1.polomer_4, 0, null, IFCEXTRUDEDAREASOLIDTAPEREDel.IFCARBITRARYCLOSEDPROFILEDEF_5.IFCPOLYLINE_3.IFCCARTESIANPOINT_1.Select(a => a.Point).ToList(), null, null, false, 0));
                        }
                        // -- ArbitraryClosedProfileDef,IFCARBITRARYCLOSEDPROFILEDEF2COMPOSITECURVE --
                        if (IFCEXTRUDEDAREASOLIDTAPEREDel.IFCARBITRARYCLOSEDPROFILEDEF_1 != null && IFCEXTRUDEDAREASOLIDTAPEREDel.IFCARBITRARYCLOSEDPROFILEDEF_1.IFCPOLYLINE_3 != null && IFCARBITRARYCLOSEDPROFILEDEF2COMPOSITECURVE.Count != 0)
                        {
                            _volumy.Add(new Volume(IFCEXTRUDEDAREASOLIDTAPEREDel.Kod, IFCEXTRUDEDAREASOLIDTAPEREDel.IFCAXIS2PLACEMENT3D_2.IFCCARTESIANPOINT_1.Point, null, null, new List<XYZ>() { IFCEXTRUDEDAREASOLIDTAPEREDel.IFCAXIS2PLACEMENT3D_2.IFCDIRECTION_2.Direction, IFCEXTRUDEDAREASOLIDTAPEREDel.IFCAXIS2PLACEMENT3D_2.IFCDIRECTION_3.Direction }, IFCEXTRUDEDAREASOLIDTAPEREDel.delka_4, 
                                null, null, 0, 0, IFCEXTRUDEDAREASOLIDTAPEREDel.IFCARBITRARYCLOSEDPROFILEDEF_1.IFCPOLYLINE_3.IFCCARTESIANPOINT_1.Select(a => a.Point).ToList(), null, null, IFCARBITRARYCLOSEDPROFILEDEF2COMPOSITECURVE, false, 0));
                        }
                        // -- IFCARBITRARYCLOSEDPROFILEDEFCOMPOSITECURVE,ArbitraryClosedProfileDef2 --
                        if (IFCARBITRARYCLOSEDPROFILEDEFCOMPOSITECURVE.Count != 0 && IFCEXTRUDEDAREASOLIDTAPEREDel.IFCARBITRARYCLOSEDPROFILEDEF_5 != null && IFCEXTRUDEDAREASOLIDTAPEREDel.IFCARBITRARYCLOSEDPROFILEDEF_5.IFCPOLYLINE_3 != null)
                        {
                            _volumy.Add(new Volume(IFCEXTRUDEDAREASOLIDTAPEREDel.Kod, IFCEXTRUDEDAREASOLIDTAPEREDel.IFCAXIS2PLACEMENT3D_2.IFCCARTESIANPOINT_1.Point, null, null, new List<XYZ>() { IFCEXTRUDEDAREASOLIDTAPEREDel.IFCAXIS2PLACEMENT3D_2.IFCDIRECTION_2.Direction, IFCEXTRUDEDAREASOLIDTAPEREDel.IFCAXIS2PLACEMENT3D_2.IFCDIRECTION_3.Direction }, IFCEXTRUDEDAREASOLIDTAPEREDel.delka_4, 
                                null, null, 0, 0, null, IFCEXTRUDEDAREASOLIDTAPEREDel.IFCARBITRARYCLOSEDPROFILEDEF_5.IFCPOLYLINE_3.IFCCARTESIANPOINT_1.Select(a => a.Point).ToList(), IFCARBITRARYCLOSEDPROFILEDEFCOMPOSITECURVE, null, false, 0));
                        }
                        // -- CircleProfileDef,IFCARBITRARYCLOSEDPROFILEDEF2COMPOSITECURVE --
                        if (IFCEXTRUDEDAREASOLIDTAPEREDel.IFCCIRCLEPROFILEDEF_1 != null && IFCARBITRARYCLOSEDPROFILEDEF2COMPOSITECURVE.Count != 0)
                        {
                            _volumy.Add(new Volume(IFCEXTRUDEDAREASOLIDTAPEREDel.Kod, IFCEXTRUDEDAREASOLIDTAPEREDel.IFCAXIS2PLACEMENT3D_2.IFCCARTESIANPOINT_1.Point, null, null, new List<XYZ>() { IFCEXTRUDEDAREASOLIDTAPEREDel.IFCAXIS2PLACEMENT3D_2.IFCDIRECTION_2.Direction, IFCEXTRUDEDAREASOLIDTAPEREDel.IFCAXIS2PLACEMENT3D_2.IFCDIRECTION_3.Direction }, IFCEXTRUDEDAREASOLIDTAPEREDel.delka_4, 
                                IFCEXTRUDEDAREASOLIDTAPEREDel.IFCCIRCLEPROFILEDEF_1.IFCAXIS2PLACEMENT2D_3.IFCCARTESIANPOINT_1.Point, null, IFCEXTRUDEDAREASOLIDTAPEREDel.IFCCIRCLEPROFILEDEF_1.polomer_4, 0, null, null, null, IFCARBITRARYCLOSEDPROFILEDEF2COMPOSITECURVE, false, 0));
                        }
                        // -- IFCARBITRARYCLOSEDPROFILEDEFCOMPOSITECURVE,CircleProfileDef2 --
                        if (IFCARBITRARYCLOSEDPROFILEDEFCOMPOSITECURVE.Count != 0 && IFCEXTRUDEDAREASOLIDTAPEREDel.IFCCIRCLEPROFILEDEF_5 != null)
                        {
                            _volumy.Add(new Volume(IFCEXTRUDEDAREASOLIDTAPEREDel.Kod, IFCEXTRUDEDAREASOLIDTAPEREDel.IFCAXIS2PLACEMENT3D_2.IFCCARTESIANPOINT_1.Point, null, null, new List<XYZ>() { IFCEXTRUDEDAREASOLIDTAPEREDel.IFCAXIS2PLACEMENT3D_2.IFCDIRECTION_2.Direction, IFCEXTRUDEDAREASOLIDTAPEREDel.IFCAXIS2PLACEMENT3D_2.IFCDIRECTION_3.Direction }, IFCEXTRUDEDAREASOLIDTAPEREDel.delka_4, 
                                null, IFCEXTRUDEDAREASOLIDTAPEREDel.IFCCIRCLEPROFILEDEF_5.IFCAXIS2PLACEMENT2D_3.IFCCARTESIANPOINT_1.Point, 0, IFCEXTRUDEDAREASOLIDTAPEREDel.IFCCIRCLEPROFILEDEF_5.polomer_4, null, null, IFCARBITRARYCLOSEDPROFILEDEFCOMPOSITECURVE, null, false, 0));
                        }
                    }
                    catch
                    {

                    }
                }
                // Vsouradnice holds the location points of the instances the user placed for the
                // first new family. Every later new family gets one instance at each of these
                // points.
                List<XYZ> Vsouradnice = new List<XYZ>();
                // poprvy stays true until the first new family has been placed and its instances
                // collected.
                bool poprvy = true;
                // fiList gathers every instance collected or created in the placement steps below.
                List<FamilyInstance> fiList = new List<FamilyInstance>();
                // tempPath is declared outside the loop so the per-terminal catch can delete the
                // file of the terminal that failed.
                string tempPath = "";
                // Every project transaction below runs inside this group: activation, parameter
                // updates and placements. Assimilate merges them into a single undo entry.
                // Transactions in the temporary family documents are not part of the group.
                using (TransactionGroup group = new TransactionGroup(doc, "CreateFamily"))
                { group.Start();
                    // unique ends up as the instance of the first family with the highest Id, and
                    // its level is used for every later placement. It stays null if the user
                    // placed nothing.
                    FamilyInstance unique = null;
                    foreach (IFCFLOWTERMINAL terminal in IFCFLOWTERMINALList)
                    {
                        // Declared outside the try so the catch can close a family document that a
                        // failure left open.
                        Document familyDoc = null;
                        try
                        {
                            // Instance properties: every property relation whose terminal
                            // reference contains this terminal's Kod. A terminal with no such
                            // relation simply gets none.
                            List<IFCRELDEFINESBYPROPERTIES> IFCRELDEFINESBYPROPERTIESs = IFCRELDEFINESBYPROPERTIESList.Where(a => a.IFCFLOWTERMINAL_5ST.Contains(terminal.Kod)).ToList();
                            List<IFCPROPERTYSET> TypParametry = new List<IFCPROPERTYSET>();
                            // Type properties are found through the first type relation that lists
                            // this terminal, then its equipment type, then that type's property
                            // sets. Without a relation or a type, TypParametry stays empty.
                            IFCRELDEFINESBYTYPE IFCRELDEFINESBYTYPEel = IFCRELDEFINESBYTYPEList.FirstOrDefault(a => a.IFCFLOWTERMINAL_5ST.Contains(terminal.Kod));
                            if (IFCRELDEFINESBYTYPEel != null)
                            {
                                IFCUNITARYEQUIPMENTTYPE IFCUNITARYEQUIPMENTTYPEel = IFCUNITARYEQUIPMENTTYPEList.FirstOrDefault(a => a.Kod == IFCRELDEFINESBYTYPEel.IFCUNITARYEQUIPMENTTYPE_6ST);
                                if (IFCUNITARYEQUIPMENTTYPEel != null)
                                {
                                    TypParametry = IFCPROPERTYSETList.Where(a => IFCUNITARYEQUIPMENTTYPEel.IFCPROPERTYSET_6ST.Contains(a.Kod)).ToList();
                                }
                            }
                            // A terminal that throws after this point leaves the bar open until
                            // ZavriProgressBar after the loop.
                            ProgressBarControl.OtevriProgressBar();
                            // The range equals the number of AktualizujPrBar calls in a normal
                            // run: one after opening the family, one per mapped item, one per
                            // instance relation, one per type set and one after the temp files are
                            // removed. For 2 instance relations, 1 type set and 3 mapped items,
                            // the range is 2 + 1 + 2 + 3 = 8, and eight updates follow.
                            ProgressBarControl.NastavRozsah(IFCRELDEFINESBYPROPERTIESs.Count + TypParametry.Count + 2 + terminal.IFCPRODUCTDEFINITIONSHAPE_7.IFCSHAPEREPRESENTATION_3.IFCMAPPEDITEM_4.Count);
                            // vytvořím model v temp složce
                            byte[] file;
                            // Podle vyberu
                            switch (uiapp.Application.VersionNumber)
                            {
                                // The template is picked by the version number of the running
                                // Revit. Any version not listed, older or newer, falls back to the
                                // 2017 template.
                                case "2017": file = Resources.familyGen2017; break;
                                case "2018": file = Resources.familyGen2018; break;
                                case "2019": file = Resources.familyGen2019; break;
                                case "2020": file = Resources.familyGen2020; break;
                                case "2021": file = Resources.familyGen2021; break;
                                case "2022": file = Resources.familyGen2022; break;
                                case "2023": file = Resources.familyGen2023; break;
                                case "2024": file = Resources.familyGen2024; break;
                                case "2025": file = Resources.familyGen2025; break;
                                case "2026": file = Resources.familyGen2026; break;
                                case "2027": file = Resources.familyGen2027; break;
                                default: file = Resources.familyGen2017; break;
                            }
                            // Declared outside the using block because the type rename after the
                            // geometry step needs it.
                            string typeName = "";
                            using (Stream template = new MemoryStream(file))
                            {
                                if (template == null) return;
                                // A terminal without a type relation throws here, and the catch
                                // around the loop body skips it whole. typeName is the unsanitized
                                // type name, later used as the family type name.
                                typeName = IFCRELDEFINESBYTYPEList.FirstOrDefault(a => a.IFCFLOWTERMINAL_5ST.Contains(terminal.Kod)).IFCUNITARYEQUIPMENTTYPE_6.Name_8;
                                // The type name plus .rfa, before the characters that Windows does
                                // not allow in file names are replaced.
                                string jmeno1 = typeName + ".rfa";
                                // Characters not allowed in Windows file names become underscores.
                                // The file name, and the name of the family loaded from it, can
                                // therefore differ from typeName.
                                string jmeno = jmeno1.Replace("\\", "_").Replace("?", "_").Replace("<", "_").Replace(">", "_").Replace(":", "_").Replace("*", "_").Replace("|", "_").Replace("\"", "_").Replace("/", "_");
                                // Path.GetTempPath ends with a separator, so plain concatenation
                                // gives a full path. Terminals of the same type reuse the same
                                // file name, and each run first removes the previous copy.
                                tempPath = Path.GetTempPath() + jmeno;
                                // A failed delete is ignored. The write below then decides whether
                                // the file can be replaced.
                                if (File.Exists(tempPath))
                                { try { File.Delete(tempPath); } catch { } }
                                // Načtu do Temp
                                try { using (Stream dest = File.OpenWrite(tempPath)) template.CopyTo(dest); }                           // Stáhnutí do temp pro otevření
                                catch { 
                                    // v případě chyby pokus o zavření (ne uložení) a nastáhnutí do Temp
                                    try 
                                    {
                                        // If the write failed, an open document titled with the
                                        // file name is closed without saving, and the write is
                                        // tried again. When no such document is open,
                                        // FirstOrDefault gives null, the call throws and the inner
                                        // catch gives up silently.
                                        uiapp.Application.Documents.Cast<Document>().FirstOrDefault(a => a.Title == jmeno).Close(false);
                                        // Načtu do Temp
                                        using (Stream dest = File.OpenWrite(tempPath)) 
                                            template.CopyTo(dest);
                                    }                               
                                    catch { }
                                }
                            }
                            // Otevření souboru Temp
                            familyDoc = app.OpenDocumentFile(tempPath);
                            // offset is added to each stored point when later families are placed.
                            // At zero, those families land exactly on the first family's points.
                            XYZ offset = new XYZ(0, 0, 0);
                            List<ElementId> createdIds = new List<ElementId>();
                            // editpar collects the parameter values produced by CreateParameter.
                            // After loading, they are written onto the project instances of the
                            // family.
                            List<ParametrEdit> editpar = new List<ParametrEdit>();
                            // First progress step; it is one of the two fixed steps in the range.
                            ProgressBarControl.AktualizujPrBar();
                            // Geometry, parameters and the type rename share one transaction in
                            // the family document. Failures in the parameter and renaming steps
                            // are swallowed, so the geometry still commits. A failure in the
                            // geometry step leaves the terminal through the outer catch, which
                            // closes the family document without saving.
                            using (Transaction trans = new Transaction(familyDoc, "Create Family"))
                            {
                                trans.Start();
                                foreach (IFCMAPPEDITEM mappedItem in terminal.IFCPRODUCTDEFINITIONSHAPE_7.IFCSHAPEREPRESENTATION_3.IFCMAPPEDITEM_4)
                                {
                                    // Each mapped item of the terminal's shape is handed to
                                    // CreateGeometryAndTransform together with the Volume list,
                                    // the connector records and the curve lists. createdIds is
                                    // passed along and is not read again in this method.
                                    CreateGeometryAndTransform(mappedItem, _volumy, familyDoc, createdIds, KONEKTORList, IFCPOLYLINEList, IFCCIRCLEList, IFCMAPPEDITEMList, IFCTRIMMEDCURVEList);
                                    ProgressBarControl.AktualizujPrBar();
                                }
                                try
                                {
                                    // schovat servisní prostor
                                    try
                                    {
                                        // The template parameter is found by its exact Czech name
                                        // and set to 0 when present. The lookup and the renaming
                                        // share one try, so a failure skips the rest of this block
                                        // but not the parameter creation below.
                                        FamilyParameter ser = familyDoc.FamilyManager.Parameters.OfType<FamilyParameter>().FirstOrDefault(a => a.Definition.Name == "Servisní prostor");
                                        if (ser != null)
                                            familyDoc.FamilyManager.Set(ser, 0);

                                        // For every language other than Czech, a category and
                                        // three elements of the template are renamed, addressed by
                                        // fixed element ids, and the parameter gets the same
                                        // label. If one of those ids is missing from the template
                                        // or is not of the expected class, the statement throws,
                                        // and the remaining renames are skipped.
                                        if (App.Lang != LanguageType.Czech)
                                        {
                                            if (App.Lang == LanguageType.Russian)
                                            {
                                                // Символ
                                                var style = familyDoc.GetElement(new ElementId(649206));
                                                // The name is set on the category that the graphics
                                                // style belongs to, not on the style itself.
                                                var categoryId = (style as GraphicsStyle).GraphicsStyleCategory.Id;
                                                familyDoc.GetElement(categoryId).Name = "Символ";
                                                // Пространство для обслуживания
                                                familyDoc.GetElement(new ElementId(1275955)).Name = "Пространство для обслуживания";
                                                familyDoc.GetElement(new ElementId(1275958)).Name = "Пространство для обслуживания";
                                                familyDoc.GetElement(new ElementId(1275957)).Name = "Пространство для обслуживания";
                                                if (ser != null)
                                                    familyDoc.FamilyManager.RenameParameter(ser, "Пространство для обслуживания");
                                            }
                                            else
                                            {
                                                // Symbol
                                                var style = familyDoc.GetElement(new ElementId(649206));
                                                var categoryId = (style as GraphicsStyle).GraphicsStyleCategory.Id;
                                                familyDoc.GetElement(categoryId).Name = "Symbol";
                                                // Service clearance area
                                                familyDoc.GetElement(new ElementId(1275955)).Name = "Service clearance area";
                                                familyDoc.GetElement(new ElementId(1275958)).Name = "Service clearance area";
                                                familyDoc.GetElement(new ElementId(1275957)).Name = "Service clearance area";
                                                if (ser != null)
                                                    familyDoc.FamilyManager.RenameParameter(ser, "Service clearance area");
                                            }
                                        }
                                    }
                                    catch { }

                                    // Parametry instance #1
                                    foreach (IFCRELDEFINESBYPROPERTIES i in IFCRELDEFINESBYPROPERTIESs)
                                    {
                                        try
                                        {
                                            // GroupConverter turns the set's group name into a
                                            // built-in parameter group. CreateParameter is called
                                            // with true here for instance parameters and with
                                            // false for type parameters below; that flag is the
                                            // only difference between the two loops.
                                            BuiltInParameterGroup paramGroup = GroupConverter(i.IFCPROPERTYSET_6.GroupName_3);
                                            foreach (IFCPROPERTYSINGLEVALUE i1 in i.IFCPROPERTYSET_6.IFCPROPERTYSINGLEVALUE_5)
                                            {
                                                CreateParameter(i1, familyDoc, paramGroup, editpar, true);
                                            }
                                        }
                                        catch { }
                                        // The step is counted outside the inner try. A set that
                                        // fails part way still advances the bar, so the total
                                        // keeps matching the range.
                                        ProgressBarControl.AktualizujPrBar();
                                    }
                                    // Parametry typu
                                    foreach (IFCPROPERTYSET TypParametry_ in TypParametry)
                                    {
                                        try
                                        {
                                            BuiltInParameterGroup paramGroup = GroupConverter(TypParametry_.GroupName_3);
                                            foreach (IFCPROPERTYSINGLEVALUE i1 in TypParametry_.IFCPROPERTYSINGLEVALUE_5)
                                            {
                                                CreateParameter(i1, familyDoc, paramGroup, editpar, false);
                                            }
                                        }
                                        catch { }
                                        ProgressBarControl.AktualizujPrBar();
                                    }
                                }
                                catch { }
                                // přejmenování instance
                                try { familyDoc.FamilyManager.RenameCurrentType(typeName); } catch { }
                                // The transaction must be committed before the family is loaded,
                                // because Revit does not load a family document that still has a
                                // transaction open.
                                trans.Commit();
                            }
                            // načtu do projektu
                            Family family = familyDoc.LoadFamily(doc, new FamilyOption());
                            // load is true only when no instance of the loaded family exists yet,
                            // that is, when the family is new to the project. A later terminal of a
                            // family already placed therefore goes past the placement branch.
                            load = new FilteredElementCollector(doc).OfClass(typeof(FamilyInstance)).OfType<FamilyInstance>().FirstOrDefault(a => a.Symbol.FamilyName == family.Name) == null;
                            // zavřu soubor Temp
                            familyDoc.Close(false);

                            // změna paramterů a unploace
                            using (Transaction trans = new Transaction(doc, "Load family"))
                            {
                                // Writes the collected values onto every project instance of the
                                // loaded family, found by family name. For a family new to the
                                // project this finds no instance. It matters when the user agreed
                                // to replace a family already placed.
                                trans.Start();
                                foreach (FamilyInstance fi in new FilteredElementCollector(doc).OfClass(typeof(FamilyInstance)).Cast<FamilyInstance>().Where(a => a.Symbol.FamilyName == family.Name))
                                {
                                    foreach (ParametrEdit edit in editpar)
                                    {
                                        // Parameters missing on the instance are skipped, and
                                        // Source_adu_file is never overwritten.
                                        if (fi.LookupParameter(edit.Jmeno) != null)
                                        {
                                            if (edit.Jmeno != "Source_adu_file")
                                            {
                                                // String values are written only when they are
                                                // non-null and differ from the current value. Double
                                                // values are written only when they differ by exact
                                                // comparison. Any other storage type is left
                                                // untouched.
                                                if (fi.LookupParameter(edit.Jmeno).StorageType == StorageType.String)
                                                {
                                                    if (edit.HodnotaS != null)
                                                        if (fi.LookupParameter(edit.Jmeno).AsString() != edit.HodnotaS)
                                                            fi.LookupParameter(edit.Jmeno).Set(edit.HodnotaS);
                                                }
                                                else if (fi.LookupParameter(edit.Jmeno).StorageType == StorageType.Double)
                                                {
                                                    if (fi.LookupParameter(edit.Jmeno).AsDouble() != edit.HodnotaD)
                                                        fi.LookupParameter(edit.Jmeno).Set(edit.HodnotaD);
                                                }
                                            }
                                        }
                                    }
                                }
                                trans.Commit();
                            }
                            // smazání temp
                            FamilySymbol symbol = doc.GetElement(family.GetFamilySymbolIds().FirstOrDefault()) as FamilySymbol;
                            // The temp file is removed together with a .0001 numbered copy beside
                            // it, if one exists; for a temp file AB.rfa that copy is AB.0001.rfa.
                            // Failures to delete are ignored.
                            if (File.Exists(tempPath))
                            {
                                try { File.Delete(tempPath); } catch { }
                            }
                            if (File.Exists(tempPath.Replace(".rfa", ".0001.rfa")))
                            {
                                try { File.Delete(tempPath.Replace(".rfa", ".0001.rfa")); } catch { }
                            }
                            ProgressBarControl.AktualizujPrBar();
                            // The bar is closed before placement so it does not stay over the
                            // interactive prompt.
                            ProgressBarControl.ZavriProgressBar();
                            // přidání do projektu
                            if (load)
                            {
                                // The first new family is placed by hand. Its symbol is activated
                                // if needed, since Revit creates no instance of an inactive
                                // symbol. The user is then prompted, unless any type was confirmed
                                // as a replacement.
                                if (poprvy)
                                {
                                    try
                                    {
                                        if (!symbol.IsActive)
                                        {
                                            using (Transaction trans = new Transaction(doc, "Načti rodinu"))
                                            {
                                                trans.Start();
                                                symbol.Activate();
                                                trans.Commit();
                                            }
                                        }
                                        try
                                        {
                                            // A single confirmed replacement switches off this
                                            // prompt for the whole run.
                                            if (!existuji.Contains(false))
                                            {
                                                // The prompt ends by throwing when the user cancels
                                                // it, which is its usual way to finish. The catch
                                                // lets the code go on to collect what was placed.
                                                uidoc.PromptForFamilyInstancePlacement(symbol);
                                            }
                                        }
                                        catch { }
                                        // Every instance named like the family is collected,
                                        // including ones placed before this run. Their location
                                        // points become the positions for all later new families.
                                        var list = new FilteredElementCollector(doc).OfClass(typeof(FamilyInstance)).Where(a => a.Name == family.Name).Cast<FamilyInstance>().ToList();
                                        // Ordered by Id, the last instance is the newest. With Ids
                                        // 401, 405 and 409, unique is 409.
                                        unique = list.OrderBy(a => a.Id.IntegerValue()).LastOrDefault();
                                        fiList.AddRange(list);
                                        Vsouradnice.AddRange(list.Select(a => (a.Location as LocationPoint).Point));
                                        // Set last, so a failure above leaves poprvy true; for
                                        // example, an instance without a point location makes the
                                        // cast fail. The next new family is then prompted for
                                        // again.
                                        poprvy = false;
                                    }
                                    catch { }
                                }
                                else
                                {
                                    // Later new families are placed without a prompt, one instance
                                    // at each stored point, all inside one transaction. A failure
                                    // at one point skips the remaining points, but the transaction
                                    // still commits the instances already made. If the first
                                    // family was placed at 3 points, this family also gets 3
                                    // instances there; if the user placed none, it gets none.
                                    using (Transaction trans = new Transaction(doc, "Načti rodinu"))
                                    {
                                        trans.Start();
                                        try
                                        {
                                            // Activation is needed before NewFamilyInstance can
                                            // use the symbol.
                                            if (!symbol.IsActive)
                                                symbol.Activate();
                                            foreach (XYZ bod in Vsouradnice)
                                            {
                                                // Same rule as for the prompt: after any confirmed
                                                // replacement, no new instances are created.
                                                if (!existuji.Contains(false))
                                                {
                                                    if (unique != null)
                                                    {
                                                        // When a first-family instance exists, new instances
                                                        // go on its level. Otherwise the overload without a
                                                        // level is used.
                                                        fiList.Add(doc.Create.NewFamilyInstance(bod + offset, symbol, doc.GetElement(unique.LevelId) as Level, StructuralType.NonStructural));
                                                    }
                                                    else 
                                                    {
                                                        fiList.Add(doc.Create.NewFamilyInstance(bod + offset, symbol, StructuralType.NonStructural));
                                                    }
                                                }
                                            }
                                        }
                                        catch { }
                                        trans.Commit();
                                    }
                                }
                            }
                        }
                        catch
                        {
                            // A terminal that failed while its family was built or loaded leaves
                            // that document open and its temp file behind: both are cleaned up.
                            try { familyDoc?.Close(false); } catch { }
                            // The temp file of the failing terminal is removed, and a failure to
                            // delete it is ignored.
                            if (File.Exists(tempPath))
                            { try { File.Delete(tempPath); } catch { } }
                        }
                    }
                    // Merges every committed project transaction of the run into one undo step.
                    // Terminals that failed part way keep whatever they committed before failing.
                    group.Assimilate();
                    ProgressBarControl.ZavriProgressBar();
                }
            }
            catch { }
        }
    }
}
