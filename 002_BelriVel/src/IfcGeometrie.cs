using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace BelriVel
{
    // Geometrické entity IFC. Každá se čte z jednoho řádku souboru. Člen končící _N nebo _NST
    // patří N-tému argumentu entity: _NST je odkaz "#n" (seznam odkazů, je-li argument seznam),
    // odpovídající _N je objekt, který podle odkazu propojí CreateFamily.

    internal class IFCCARTESIANPOINT
    {
        public IFCCARTESIANPOINT(string line)
        {
            Kod = new IfcRadek(line).Kod;
            Point = Helper.Point(line, 1);
        }

        public string Kod { get; set; }
        public XYZ Point { get; set; }
    }

    internal class IFCDIRECTION
    {
        public IFCDIRECTION(string line)
        {
            Kod = new IfcRadek(line).Kod;
            Direction = Helper.Point(line, 0);
        }

        public string Kod { get; set; }
        public XYZ Direction { get; set; }
    }

    internal class IFCPOLYLINE
    {
        public IFCPOLYLINE(string line)
        {
            IfcRadek r = new IfcRadek(line);
            Kod = r.Kod;
            // The first argument is a list, so all of its references are kept, not just one.
            IFCCARTESIANPOINT_1ST = r.Odkazy(1);
        }

        public string Kod { get; set; }
        public List<string> IFCCARTESIANPOINT_1ST { get; set; }
        /// <summary>
        /// No constructor sets this, so it stays null until the references in the list above are
        /// linked.
        /// </summary>
        public List<IFCCARTESIANPOINT> IFCCARTESIANPOINT_1 { get; set; }
    }

    internal class IFCAXIS2PLACEMENT2D
    {
        public IFCAXIS2PLACEMENT2D(string line)
        {
            IfcRadek r = new IfcRadek(line);
            Kod = r.Kod;
            IFCCARTESIANPOINT_1ST = r.Odkaz(1);
            IFCDIRECTION_2ST = r.Odkaz(2);
        }

        public string Kod { get; set; }
        public string IFCCARTESIANPOINT_1ST { get; set; }
        /// <summary>
        /// Like every object-typed member here, this is null after construction. Only the reference
        /// strings are filled from the line.
        /// </summary>
        public IFCCARTESIANPOINT IFCCARTESIANPOINT_1 { get; set; }
        public string IFCDIRECTION_2ST { get; set; }
        public IFCDIRECTION IFCDIRECTION_2 { get; set; }
    }

    internal class IFCAXIS2PLACEMENT3D
    {
        public IFCAXIS2PLACEMENT3D(string line)
        {
            IfcRadek r = new IfcRadek(line);
            Kod = r.Kod;
            IFCCARTESIANPOINT_1ST = r.Odkaz(1);
            IFCDIRECTION_2ST = r.Odkaz(2);
            IFCDIRECTION_3ST = r.Odkaz(3);
        }

        public string Kod { get; set; }
        public string IFCCARTESIANPOINT_1ST { get; set; }
        public IFCCARTESIANPOINT IFCCARTESIANPOINT_1 { get; set; }
        public string IFCDIRECTION_2ST { get; set; }
        public IFCDIRECTION IFCDIRECTION_2 { get; set; }
        public string IFCDIRECTION_3ST { get; set; }
        public IFCDIRECTION IFCDIRECTION_3 { get; set; }
    }

    internal class IFCAXIS1PLACEMENT
    {
        public IFCAXIS1PLACEMENT(string line)
        {
            IfcRadek r = new IfcRadek(line);
            Kod = r.Kod;
            IFCCARTESIANPOINT_1ST = r.Odkaz(1);
            IFCDIRECTION_2ST = r.Odkaz(2);
        }

        public string Kod { get; set; }
        public string IFCCARTESIANPOINT_1ST { get; set; }
        public IFCCARTESIANPOINT IFCCARTESIANPOINT_1 { get; set; }
        public string IFCDIRECTION_2ST { get; set; }
        public IFCDIRECTION IFCDIRECTION_2 { get; set; }
    }

    /// <summary>
    /// Argumenty: Axis1 (X), Axis2 (Y), LocalOrigin, Scale, Axis3 (Z).
    /// </summary>
    internal class IFCCARTESIANTRANSFORMATIONOPERATOR3D
    {
        public IFCCARTESIANTRANSFORMATIONOPERATOR3D(string line)
        {
            IfcRadek r = new IfcRadek(line);
            Kod = r.Kod;
            IFCDIRECTION_XST = r.Odkaz(1);
            IFCDIRECTION_YST = r.Odkaz(2);
            IFCCARTESIANPOINT_3ST = r.Odkaz(3);
            // The 4th argument, Scale, is never read, so the Z axis comes from the 5th argument
            // and not the 4th.
            IFCDIRECTION_ZST = r.Odkaz(5);
        }

        public string Kod { get; set; }
        public string IFCDIRECTION_XST { get; set; }
        public IFCDIRECTION IFCDIRECTION_X { get; set; }
        public string IFCDIRECTION_YST { get; set; }
        public IFCDIRECTION IFCDIRECTION_Y { get; set; }
        public string IFCCARTESIANPOINT_3ST { get; set; }
        public IFCCARTESIANPOINT IFCCARTESIANPOINT_3 { get; set; }
        public string IFCDIRECTION_ZST { get; set; }
        public IFCDIRECTION IFCDIRECTION_Z { get; set; }
    }

    /// <summary>
    /// Umístění (1. argument) je 2D nebo 3D; propojí se to, které v souboru je.
    /// </summary>
    internal class IFCCIRCLE
    {
        public IFCCIRCLE(string line)
        {
            IfcRadek r = new IfcRadek(line);
            Kod = r.Kod;
            IFCAXIS2PLACEMENT2D_1ST = r.Odkaz(1);
            // This takes the same reference as the 2D field on purpose. The line does not say
            // which placement type #n names, so only the field whose entity actually exists gets
            // linked.
            IFCAXIS2PLACEMENT3D_1ST = r.Odkaz(1);
            Radius_2 = r.Cislo(2);
        }

        public string Kod { get; set; }
        public string IFCAXIS2PLACEMENT2D_1ST { get; set; }
        public IFCAXIS2PLACEMENT2D IFCAXIS2PLACEMENT2D_1 { get; set; }
        public string IFCAXIS2PLACEMENT3D_1ST { get; set; }
        public IFCAXIS2PLACEMENT3D IFCAXIS2PLACEMENT3D_1 { get; set; }
        public double Radius_2 { get; set; }
    }

    /// <summary>
    /// Ořezy (2. a 3. argument) se čtou z jejich IFCPARAMETERVALUE.
    /// </summary>
    internal class IFCTRIMMEDCURVE
    {
        public IFCTRIMMEDCURVE(string line)
        {
            IfcRadek r = new IfcRadek(line);
            Kod = r.Kod;
            IFCCIRCLE_1ST = r.Odkaz(1);
            // Passing the type name reads a number wrapped as IFCPARAMETERVALUE(...) rather than a
            // bare number.
            IFCPARAMETERVALUE_2 = r.Cislo(2, "IFCPARAMETERVALUE");
            IFCPARAMETERVALUE_3 = r.Cislo(3, "IFCPARAMETERVALUE");
        }

        public string Kod { get; set; }
        public string IFCCIRCLE_1ST { get; set; }
        public IFCCIRCLE IFCCIRCLE_1 { get; set; }
        public double IFCPARAMETERVALUE_2 { get; set; }
        public double IFCPARAMETERVALUE_3 { get; set; }
    }

    /// <summary>
    /// Křivka úseku (3. argument) je lomená čára nebo oříznutý oblouk.
    /// </summary>
    internal class IFCCOMPOSITECURVESEGMENT
    {
        public IFCCOMPOSITECURVESEGMENT(string line)
        {
            IfcRadek r = new IfcRadek(line);
            Kod = r.Kod;
            IFCPOLYLINE_3ST = r.Odkaz(3);
            // Both fields take the same 3rd-argument reference. Only the one whose type matches
            // the entity under that number receives an object.
            IFCTRIMMEDCURVE_3ST = r.Odkaz(3);
        }

        public string Kod { get; set; }
        public string IFCPOLYLINE_3ST { get; set; }
        public IFCPOLYLINE IFCPOLYLINE_3 { get; set; }
        public string IFCTRIMMEDCURVE_3ST { get; set; }
        public IFCTRIMMEDCURVE IFCTRIMMEDCURVE_3 { get; set; }
    }

    internal class IFCCOMPOSITECURVE
    {
        public IFCCOMPOSITECURVE(string line)
        {
            IfcRadek r = new IfcRadek(line);
            Kod = r.Kod;
            // The first argument is a list of segment references, so every one is kept.
            IFCCOMPOSITECURVESEGMENT_1ST = r.Odkazy(1);
        }

        public string Kod { get; set; }
        public List<string> IFCCOMPOSITECURVESEGMENT_1ST { get; set; }
        public List<IFCCOMPOSITECURVESEGMENT> IFCCOMPOSITECURVESEGMENT_1 { get; set; }
    }

    /// <summary>
    /// Obrys (3. argument) je lomená čára nebo složená křivka.
    /// </summary>
    internal class IFCARBITRARYCLOSEDPROFILEDEF
    {
        public IFCARBITRARYCLOSEDPROFILEDEF(string line)
        {
            IfcRadek r = new IfcRadek(line);
            Kod = r.Kod;
            IFCPOLYLINE_3ST = r.Odkaz(3);
            // As in IFCCOMPOSITECURVESEGMENT, one number fills two candidate types, and linking
            // decides which of them is real.
            IFCCOMPOSITECURVE_3ST = r.Odkaz(3);
        }

        public string Kod { get; set; }
        public string IFCPOLYLINE_3ST { get; set; }
        public IFCPOLYLINE IFCPOLYLINE_3 { get; set; }
        public string IFCCOMPOSITECURVE_3ST { get; set; }
        public IFCCOMPOSITECURVE IFCCOMPOSITECURVE_3 { get; set; }
    }

    internal class IFCCIRCLEPROFILEDEF
    {
        public IFCCIRCLEPROFILEDEF(string line)
        {
            IfcRadek r = new IfcRadek(line);
            Kod = r.Kod;
            IFCAXIS2PLACEMENT2D_3ST = r.Odkaz(3);
            polomer_4 = r.Cislo(4);
        }

        public string Kod { get; set; }
        public string IFCAXIS2PLACEMENT2D_3ST { get; set; }
        public IFCAXIS2PLACEMENT2D IFCAXIS2PLACEMENT2D_3 { get; set; }
        public double polomer_4 { get; set; }
    }

    /// <summary>
    /// Společný základ vytažených a rotačních těles: profil (kruh nebo obrys) a umístění.
    /// </summary>
    internal abstract class IfcTelesoProfilu
    {
        /// <summary>
        /// This reads only the arguments that extruded and revolved solids share. Subclasses read
        /// the rest from the same IfcRadek.
        /// </summary>
        protected IfcTelesoProfilu(IfcRadek r)
        {
            Kod = r.Kod;
            IFCCIRCLEPROFILEDEF_1ST = r.Odkaz(1);
            // The profile type cannot be told from this line, so the one reference goes into both
            // the circle and the arbitrary profile fields.
            IFCARBITRARYCLOSEDPROFILEDEF_1ST = r.Odkaz(1);
            IFCAXIS2PLACEMENT3D_2ST = r.Odkaz(2);
        }

        public string Kod { get; set; }
        public string IFCCIRCLEPROFILEDEF_1ST { get; set; }
        public IFCCIRCLEPROFILEDEF IFCCIRCLEPROFILEDEF_1 { get; set; }
        public string IFCARBITRARYCLOSEDPROFILEDEF_1ST { get; set; }
        public IFCARBITRARYCLOSEDPROFILEDEF IFCARBITRARYCLOSEDPROFILEDEF_1 { get; set; }
        public string IFCAXIS2PLACEMENT3D_2ST { get; set; }
        public IFCAXIS2PLACEMENT3D IFCAXIS2PLACEMENT3D_2 { get; set; }
    }

    internal class IFCEXTRUDEDAREASOLID : IfcTelesoProfilu
    {
        /// <summary>
        /// The line is parsed once and the same IfcRadek is handed down, so base and subclass read
        /// their arguments from one parse.
        /// </summary>
        public IFCEXTRUDEDAREASOLID(string line) : this(new IfcRadek(line)) { }

        /// <summary>
        /// This is protected so the tapered subclass can pass its already parsed line. The base
        /// reads arguments 1 and 2, and this adds 3 and 4.
        /// </summary>
        protected IFCEXTRUDEDAREASOLID(IfcRadek r) : base(r)
        {
            IFCDIRECTION_3ST = r.Odkaz(3);
            delka_4 = r.Cislo(4);
        }

        public string IFCDIRECTION_3ST { get; set; }
        public IFCDIRECTION IFCDIRECTION_3 { get; set; }
        public double delka_4 { get; set; }
    }

    /// <summary>
    /// Koncový profil je 5. argument.
    /// </summary>
    internal class IFCEXTRUDEDAREASOLIDTAPERED : IFCEXTRUDEDAREASOLID
    {
        /// <summary>
        /// This chains through the private constructor so the 5th argument is read from the same
        /// IfcRadek as the inherited ones.
        /// </summary>
        public IFCEXTRUDEDAREASOLIDTAPERED(string line) : this(new IfcRadek(line)) { }

        IFCEXTRUDEDAREASOLIDTAPERED(IfcRadek r) : base(r)
        {
            IFCCIRCLEPROFILEDEF_5ST = r.Odkaz(5);
            // As in the base class, one reference fills both candidate end-profile fields.
            IFCARBITRARYCLOSEDPROFILEDEF_5ST = r.Odkaz(5);
        }

        public string IFCCIRCLEPROFILEDEF_5ST { get; set; }
        public IFCCIRCLEPROFILEDEF IFCCIRCLEPROFILEDEF_5 { get; set; }
        public string IFCARBITRARYCLOSEDPROFILEDEF_5ST { get; set; }
        public IFCARBITRARYCLOSEDPROFILEDEF IFCARBITRARYCLOSEDPROFILEDEF_5 { get; set; }
    }

    internal class IFCREVOLVEDAREASOLID : IfcTelesoProfilu
    {
        public IFCREVOLVEDAREASOLID(string line) : this(new IfcRadek(line)) { }

        protected IFCREVOLVEDAREASOLID(IfcRadek r) : base(r)
        {
            IFCAXIS1PLACEMENT_3ST = r.Odkaz(3);
            uhel_4 = r.Cislo(4);
        }

        public string IFCAXIS1PLACEMENT_3ST { get; set; }
        public IFCAXIS1PLACEMENT IFCAXIS1PLACEMENT_3 { get; set; }
        public double uhel_4 { get; set; }
    }

    /// <summary>
    /// Koncový profil je 5. argument.
    /// </summary>
    internal class IFCREVOLVEDAREASOLIDTAPERED : IFCREVOLVEDAREASOLID
    {
        /// <summary>
        /// This chains like the extruded variant, so the arguments 1 to 4 read by the bases and the
        /// 5th read here share one parse.
        /// </summary>
        public IFCREVOLVEDAREASOLIDTAPERED(string line) : this(new IfcRadek(line)) { }

        IFCREVOLVEDAREASOLIDTAPERED(IfcRadek r) : base(r)
        {
            IFCCIRCLEPROFILEDEF_5ST = r.Odkaz(5);
            // One reference fills both end-profile fields, and only the type present in the file
            // gets linked.
            IFCARBITRARYCLOSEDPROFILEDEF_5ST = r.Odkaz(5);
        }

        public string IFCCIRCLEPROFILEDEF_5ST { get; set; }
        public IFCCIRCLEPROFILEDEF IFCCIRCLEPROFILEDEF_5 { get; set; }
        public string IFCARBITRARYCLOSEDPROFILEDEF_5ST { get; set; }
        public IFCARBITRARYCLOSEDPROFILEDEF IFCARBITRARYCLOSEDPROFILEDEF_5 { get; set; }
    }
}
