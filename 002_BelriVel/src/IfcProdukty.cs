using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace BelriVel
{
    // Entity IFC pro jednotky, styly, reprezentace, výrobky a jejich vlastnosti. Členy _N a _NST
    // jako v IfcGeometrie.cs.

    /// <summary>
    /// X2 až X4 jsou 2. až 4. argument tak, jak jsou zapsány (".LENGTHUNIT.", ".MILLI.", ".METRE.").
    /// </summary>
    internal class IFCSIUNIT
    {
        public IFCSIUNIT(string line)
        {
            IfcRadek r = new IfcRadek(line);
            Kod = r.Kod;
            X2 = r.Surovy(2);
            X3 = r.Surovy(3);
            X4 = r.Surovy(4);
        }

        public string Kod { get; set; }
        public string X2 { get; set; }
        public string X3 { get; set; }
        public string X4 { get; set; }
    }

    internal class IFCUNITASSIGNMENT
    {
        public IFCUNITASSIGNMENT(string line)
        {
            IFCSIUNIT_1ST = new IfcRadek(line).Odkazy(1);
        }

        public List<string> IFCSIUNIT_1ST { get; set; }
        public List<IFCSIUNIT> IFCSIUNIT_1 { get; set; }
    }

    internal class IFCCOLOURRGB
    {
        public IFCCOLOURRGB(string line)
        {
            Kod = new IfcRadek(line).Kod;
        }

        public string Kod { get; set; }
    }

    /// <summary>
    /// Visibility_2 je průhlednost (2. argument), $ dá 0.
    /// </summary>
    internal class IFCSURFACESTYLERENDERING
    {
        public IFCSURFACESTYLERENDERING(string line)
        {
            IfcRadek r = new IfcRadek(line);
            Kod = r.Kod;
            IFCCOLOURRGB_1ST = r.Odkaz(1);
            Visibility_2 = r.Surovy(2) == "$" ? 0 : r.Cislo(2);
        }

        public string Kod { get; set; }
        public string IFCCOLOURRGB_1ST { get; set; }
        public IFCCOLOURRGB IFCCOLOURRGB_1 { get; set; }
        public double Visibility_2 { get; set; }
    }

    internal class IFCSURFACESTYLE
    {
        public IFCSURFACESTYLE(string line)
        {
            IfcRadek r = new IfcRadek(line);
            Kod = r.Kod;
            IFCSURFACESTYLERENDERING_3ST = r.Odkazy(3);
        }

        public string Kod { get; set; }
        public List<string> IFCSURFACESTYLERENDERING_3ST { get; set; }
        public List<IFCSURFACESTYLERENDERING> IFCSURFACESTYLERENDERING_3 { get; set; }
    }

    internal class IFCPRESENTATIONSTYLEASSIGNMENT
    {
        public IFCPRESENTATIONSTYLEASSIGNMENT(string line)
        {
            IfcRadek r = new IfcRadek(line);
            Kod = r.Kod;
            IFCSURFACESTYLE_1ST = r.Odkazy(1);
        }

        public string Kod { get; set; }
        public List<string> IFCSURFACESTYLE_1ST { get; set; }
        public List<IFCSURFACESTYLE> IFCSURFACESTYLE_1 { get; set; }
    }

    internal class IFCSTYLEDITEM
    {
        public IFCSTYLEDITEM(string line)
        {
            IfcRadek r = new IfcRadek(line);
            IFCEXTRUDEDAREASOLID_1ST = r.Odkaz(1);
            IFCPRESENTATIONSTYLEASSIGNMENT_2ST = r.Odkazy(2);
        }

        public string IFCEXTRUDEDAREASOLID_1ST { get; set; }
        public IFCEXTRUDEDAREASOLID IFCEXTRUDEDAREASOLID_1 { get; set; }
        public List<string> IFCPRESENTATIONSTYLEASSIGNMENT_2ST { get; set; }
        public List<IFCPRESENTATIONSTYLEASSIGNMENT> IFCPRESENTATIONSTYLEASSIGNMENT_2 { get; set; }
    }

    internal class IFCREPRESENTATIONMAP
    {
        public IFCREPRESENTATIONMAP(string line)
        {
            IfcRadek r = new IfcRadek(line);
            Kod = r.Kod;
            IFCAXIS2PLACEMENT3D_1ST = r.Odkaz(1);
            IFCSHAPEREPRESENTATION_2ST = r.Odkaz(2);
        }

        public string Kod { get; set; }
        public string IFCAXIS2PLACEMENT3D_1ST { get; set; }
        public IFCAXIS2PLACEMENT3D IFCAXIS2PLACEMENT3D_1 { get; set; }
        public string IFCSHAPEREPRESENTATION_2ST { get; set; }
        public IFCSHAPEREPRESENTATION IFCSHAPEREPRESENTATION_2 { get; set; }
    }

    internal class IFCMAPPEDITEM
    {
        public IFCMAPPEDITEM(string line)
        {
            IfcRadek r = new IfcRadek(line);
            Kod = r.Kod;
            IFCREPRESENTATIONMAP_1ST = r.Odkaz(1);
            IFCCARTESIANTRANSFORMATIONOPERATOR3D_2ST = r.Odkaz(2);
        }

        public string Kod { get; set; }
        public string IFCREPRESENTATIONMAP_1ST { get; set; }
        public IFCREPRESENTATIONMAP IFCREPRESENTATIONMAP_1 { get; set; }
        public string IFCCARTESIANTRANSFORMATIONOPERATOR3D_2ST { get; set; }
        public IFCCARTESIANTRANSFORMATIONOPERATOR3D IFCCARTESIANTRANSFORMATIONOPERATOR3D_2 { get; set; }
    }

    /// <summary>
    /// Položky reprezentace (4. argument): vnořené mapované položky i kódy těles a křivek.
    /// </summary>
    internal class IFCSHAPEREPRESENTATION
    {
        public IFCSHAPEREPRESENTATION(string line)
        {
            IfcRadek r = new IfcRadek(line);
            Kod = r.Kod;
            IFCMAPPEDITEM_4ST = r.Odkazy(4);
            IFCREPRESENTATIONMAP_4ST = r.Odkazy(4);
        }

        public string Kod { get; set; }
        public List<string> IFCMAPPEDITEM_4ST { get; set; }
        public List<IFCMAPPEDITEM> IFCMAPPEDITEM_4 { get; set; }
        public List<string> IFCREPRESENTATIONMAP_4ST { get; set; }
        public List<IFCREPRESENTATIONMAP> IFCREPRESENTATIONMAP_4 { get; set; }
    }

    /// <summary>
    /// Reprezentace (3. argument) je seznam; použije se první.
    /// </summary>
    internal class IFCPRODUCTDEFINITIONSHAPE
    {
        public IFCPRODUCTDEFINITIONSHAPE(string line)
        {
            IfcRadek r = new IfcRadek(line);
            Kod = r.Kod;
            IFCSHAPEREPRESENTATION_3ST = r.Odkaz(3);
        }

        public string Kod { get; set; }
        public string IFCSHAPEREPRESENTATION_3ST { get; set; }
        public IFCSHAPEREPRESENTATION IFCSHAPEREPRESENTATION_3 { get; set; }
    }

    /// <summary>
    /// Koncový prvek (i IFCENERGYCONVERSIONDEVICE); tvar je 7. argument.
    /// </summary>
    internal class IFCFLOWTERMINAL
    {
        public IFCFLOWTERMINAL(string line)
        {
            IfcRadek r = new IfcRadek(line);
            Kod = r.Kod;
            IFCPRODUCTDEFINITIONSHAPE_7ST = r.Odkaz(7);
        }

        public string Kod { get; set; }
        public string IFCPRODUCTDEFINITIONSHAPE_7ST { get; set; }
        public IFCPRODUCTDEFINITIONSHAPE IFCPRODUCTDEFINITIONSHAPE_7 { get; set; }
    }

    /// <summary>
    /// Společný základ typů výrobků: sady vlastností (6.) a reprezentace (7. argument).
    /// </summary>
    internal abstract class IfcTypVyrobku
    {
        protected IfcTypVyrobku(IfcRadek r)
        {
            IFCPROPERTYSET_6ST = r.Odkazy(6);
            IFCREPRESENTATIONMAP_7ST = r.Odkazy(7);
        }

        public List<string> IFCPROPERTYSET_6ST { get; set; }
        public List<IFCPROPERTYSET> IFCPROPERTYSET_6 { get; set; }
        public List<string> IFCREPRESENTATIONMAP_7ST { get; set; }
        public List<IFCREPRESENTATIONMAP> IFCREPRESENTATIONMAP_7 { get; set; }
    }

    internal class IFCAIRTERMINALTYPE : IfcTypVyrobku
    {
        public IFCAIRTERMINALTYPE(string line) : base(new IfcRadek(line)) { }
    }

    /// <summary>
    /// Name_8 je 8. argument (Tag), jméno rodiny.
    /// </summary>
    internal class IFCUNITARYEQUIPMENTTYPE : IfcTypVyrobku
    {
        public IFCUNITARYEQUIPMENTTYPE(string line) : this(new IfcRadek(line)) { }

        IFCUNITARYEQUIPMENTTYPE(IfcRadek r) : base(r)
        {
            Kod = r.Kod;
            Name_8 = r.Text(8);
        }

        public string Kod { get; set; }
        public string Name_8 { get; set; }
    }

    /// <summary>
    /// Společný základ vztahů: koncové prvky, kterých se týkají (5. argument).
    /// </summary>
    internal abstract class IfcVztah
    {
        protected IfcVztah(IfcRadek r)
        {
            IFCFLOWTERMINAL_5ST = r.Odkazy(5);
        }

        public List<string> IFCFLOWTERMINAL_5ST { get; set; }
        public List<IFCFLOWTERMINAL> IFCFLOWTERMINAL_5 { get; set; }
    }

    internal class IFCRELDEFINESBYTYPE : IfcVztah
    {
        public IFCRELDEFINESBYTYPE(string line) : this(new IfcRadek(line)) { }

        IFCRELDEFINESBYTYPE(IfcRadek r) : base(r)
        {
            IFCUNITARYEQUIPMENTTYPE_6ST = r.Odkaz(6);
        }

        public string IFCUNITARYEQUIPMENTTYPE_6ST { get; set; }
        public IFCUNITARYEQUIPMENTTYPE IFCUNITARYEQUIPMENTTYPE_6 { get; set; }
    }

    internal class IFCRELDEFINESBYPROPERTIES : IfcVztah
    {
        public IFCRELDEFINESBYPROPERTIES(string line) : this(new IfcRadek(line)) { }

        IFCRELDEFINESBYPROPERTIES(IfcRadek r) : base(r)
        {
            IFCPROPERTYSET_6ST = r.Odkaz(6);
        }

        public string IFCPROPERTYSET_6ST { get; set; }
        public IFCPROPERTYSET IFCPROPERTYSET_6 { get; set; }
    }

    internal class IFCPROPERTYSET
    {
        public IFCPROPERTYSET(string line)
        {
            IfcRadek r = new IfcRadek(line);
            Kod = r.Kod;
            GroupName_3 = r.Text(3);
            IFCPROPERTYSINGLEVALUE_5ST = r.Odkazy(5);
        }

        public string Kod { get; set; }
        public string GroupName_3 { get; set; }
        public List<string> IFCPROPERTYSINGLEVALUE_5ST { get; set; }
        public List<IFCPROPERTYSINGLEVALUE> IFCPROPERTYSINGLEVALUE_5 { get; set; }
    }

    /// <summary>
    /// Jméno je 1. argument. Typ IFC hodnoty (3. argument) určí jediný člen, který ji dostane:
    /// text jde do ParameterValueAsString_3, čísla do svého členu v interních jednotkách Revitu
    /// (délka z délkové jednotky souboru, ostatní ze základních jednotek SI). Ostatní číselné
    /// členy zůstanou -10000000, text null.
    /// </summary>
    internal class IFCPROPERTYSINGLEVALUE
    {
        internal const double Nezadano = -10000000;

        public IFCPROPERTYSINGLEVALUE(string line)
        {
            IfcRadek r = new IfcRadek(line);
            Kod = r.Kod;
            ParameterName_1 = r.Text(1);
            switch (r.Typ(3))
            {
                case "IFCLABEL":
                case "IFCTEXT":
                case "IFCIDENTIFIER":
                    ParameterValueAsString_3 = r.Text(3);
                    break;
                case "IFCAREAMEASURE":
                    ParameterValueAsArea_3 = UnitUtils.ConvertToInternalUnits(r.Cislo(3), UnitTypeId.SquareMeters);
                    break;
                case "IFCVOLUMEMEASURE":
                    ParameterValueAsVolume_3 = UnitUtils.ConvertToInternalUnits(r.Cislo(3), UnitTypeId.CubicMeters);
                    break;
                case "IFCREAL":
                case "IFCNUMERICMEASURE":
                    ParameterValueAsDouble_3 = r.Cislo(3);
                    break;
                case "IFCLENGTHMEASURE":
                case "IFCPOSITIVELENGTHMEASURE":
                    ParameterValueAsLength_3 = UnitUtils.ConvertToInternalUnits(r.Cislo(3) * CustomIndex.Jednotky, UnitTypeId.Meters);
                    break;
                case "IFCINTEGER":
                case "IFCCOUNTMEASURE":
                    ParameterValueAsInteger_3 = r.Cislo(3);
                    break;
                case "IFCMASSMEASURE":
                    ParameterValueAsMass_3 = UnitUtils.ConvertToInternalUnits(r.Cislo(3), UnitTypeId.Kilograms);
                    break;
                case "IFCPRESSUREMEASURE":
                    ParameterValueAsPressure_3 = UnitUtils.ConvertToInternalUnits(r.Cislo(3), UnitTypeId.Pascals);
                    break;
                case "IFCPOWERMEASURE":
                    ParameterValueAsPower_3 = UnitUtils.ConvertToInternalUnits(r.Cislo(3), UnitTypeId.Watts);
                    break;
                case "IFCELECTRICCURRENTMEASURE":
                    ParameterValueAsElectricCurrent_3 = UnitUtils.ConvertToInternalUnits(r.Cislo(3), UnitTypeId.Amperes);
                    break;
            }
        }

        public string Kod { get; set; }
        public string ParameterName_1 { get; set; }
        public string ParameterValueAsString_3 { get; set; }
        public double ParameterValueAsArea_3 { get; set; } = Nezadano;
        public double ParameterValueAsVolume_3 { get; set; } = Nezadano;
        public double ParameterValueAsDouble_3 { get; set; } = Nezadano;
        public double ParameterValueAsLength_3 { get; set; } = Nezadano;
        public double ParameterValueAsInteger_3 { get; set; } = Nezadano;
        public double ParameterValueAsMass_3 { get; set; } = Nezadano;
        public double ParameterValueAsPressure_3 { get; set; } = Nezadano;
        public double ParameterValueAsPower_3 { get; set; } = Nezadano;
        public double ParameterValueAsElectricCurrent_3 { get; set; } = Nezadano;
    }
}
