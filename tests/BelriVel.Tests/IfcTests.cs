/*
 * Builds IFC entity objects and KONEKTOR from single lines of an IFC file and checks which
 * argument lands in which member. References stay as text codes such as #7, and a $ reference
 * gives null. Quoted strings are kept whole even when they hold commas or parentheses. Property
 * values fill only the member that matches their IFC measure type. Lines that lack the #n= code, a
 * closing parenthesis or enough arguments throw.
 */
using System;
using Autodesk.Revit.DB;
using Xunit;

namespace BelriVel.Tests
{
    /// <summary>The entity classes and KONEKTOR, each read from one line of the file.</summary>
    public class IfcTests
    {
        [Fact]
        public void ReferencesAreTheArgumentsInIfcOrder()
        {
            IFCAXIS2PLACEMENT3D placement = new IFCAXIS2PLACEMENT3D("#10= IFCAXIS2PLACEMENT3D(#7,#8,$);");
            // A line with no space after the = is still read. The scale 1. between the third and
            // fourth references is skipped, so the fourth reference lands in IFCDIRECTION_ZST.
            IFCCARTESIANTRANSFORMATIONOPERATOR3D op = new IFCCARTESIANTRANSFORMATIONOPERATOR3D("#20=IFCCARTESIANTRANSFORMATIONOPERATOR3D(#1,#2,#3,1.,#4);");
            // The third argument is a list, and IFCSHAPEREPRESENTATION_3ST keeps only its first
            // element, #31.
            IFCPRODUCTDEFINITIONSHAPE shape = new IFCPRODUCTDEFINITIONSHAPE("#30= IFCPRODUCTDEFINITIONSHAPE($,$,(#31,#32));");

            Assert.Equal(new[] { "#10", "#7", "#8", null }, new[] { placement.Kod, placement.IFCCARTESIANPOINT_1ST, placement.IFCDIRECTION_2ST, placement.IFCDIRECTION_3ST });
            Assert.Equal(new[] { "#1", "#2", "#3", "#4" }, new[] { op.IFCDIRECTION_XST, op.IFCDIRECTION_YST, op.IFCCARTESIANPOINT_3ST, op.IFCDIRECTION_ZST });
            Assert.Equal("#31", shape.IFCSHAPEREPRESENTATION_3ST);
        }

        [Fact]
        public void ListsKeepTheirOrderAndSkipQuotedText()
        {
            IFCPOLYLINE polyline = new IFCPOLYLINE("#9= IFCPOLYLINE((#3,#1,#2));");
            // The quoted 'Body, (#99)' holds a comma and parentheses, yet the list (#41,#42) is
            // still found as the fourth argument.
            IFCSHAPEREPRESENTATION representation = new IFCSHAPEREPRESENTATION("#40= IFCSHAPEREPRESENTATION(#5,'Body, (#99)','MappedRepresentation',(#41,#42));");
            // The group name keeps its own parentheses and comma, and the fifth argument's list is
            // read whole.
            IFCPROPERTYSET set = new IFCPROPERTYSET("#50= IFCPROPERTYSET('2x',#2,'Electrical - Loads (A, B)',$,(#51));");

            Assert.Equal(new[] { "#3", "#1", "#2" }, polyline.IFCCARTESIANPOINT_1ST);
            Assert.Equal(new[] { "#41", "#42" }, representation.IFCREPRESENTATIONMAP_4ST);
            Assert.Equal("Electrical - Loads (A, B)", set.GroupName_3);
            Assert.Equal(new[] { "#51" }, set.IFCPROPERTYSINGLEVALUE_5ST);
        }

        [Fact]
        public void NumbersAndWordsAreReadAsWritten()
        {
            // The trim values are read from inside IFCPARAMETERVALUE wrappers; in the second list
            // the value follows the reference #62.
            IFCTRIMMEDCURVE trimmed = new IFCTRIMMEDCURVE("#60= IFCTRIMMEDCURVE(#61,(IFCPARAMETERVALUE(0.)),(#62,IFCPARAMETERVALUE(90.)),.T.,.PARAMETER.);");
            // 1.5E-1 is parsed in exponent notation, giving 0.15.
            IFCEXTRUDEDAREASOLIDTAPERED solid = new IFCEXTRUDEDAREASOLIDTAPERED("#70= IFCEXTRUDEDAREASOLIDTAPERED(#71,#72,#73,1.5E-1,#74);");
            // Unlike references, these members keep the enumeration dots and the $ as plain text.
            IFCSIUNIT unit = new IFCSIUNIT("#80= IFCSIUNIT(*,.LENGTHUNIT.,$,.METRE.);");
            // The doubled quote in 'Unit ''A''' comes out as a single quote.
            IFCUNITARYEQUIPMENTTYPE type = new IFCUNITARYEQUIPMENTTYPE("#90= IFCUNITARYEQUIPMENTTYPE('g',#2,'n',$,$,(#91),(#92),'Unit ''A''',$,.NOTDEFINED.);");

            Assert.Equal(new[] { 0, 90.0 }, new[] { trimmed.IFCPARAMETERVALUE_2, trimmed.IFCPARAMETERVALUE_3 });
            Assert.Equal(0.15, solid.delka_4);
            Assert.Equal(new[] { "#71", "#72", "#73", "#74" }, new[] { solid.IFCCIRCLEPROFILEDEF_1ST, solid.IFCAXIS2PLACEMENT3D_2ST, solid.IFCDIRECTION_3ST, solid.IFCARBITRARYCLOSEDPROFILEDEF_5ST });
            Assert.Equal(new[] { ".LENGTHUNIT.", "$", ".METRE." }, new[] { unit.X2, unit.X3, unit.X4 });
            Assert.Equal("Unit 'A'", type.Name_8);
        }

        [Fact]
        public void APropertyValueGoesToTheOneMemberOfItsIfcType()
        {
            IFCPROPERTYSINGLEVALUE text = new IFCPROPERTYSINGLEVALUE("#1= IFCPROPERTYSINGLEVALUE('Model',$,IFCLABEL('X-1'),$);");
            IFCPROPERTYSINGLEVALUE power = new IFCPROPERTYSINGLEVALUE("#2= IFCPROPERTYSINGLEVALUE('Power',$,IFCPOWERMEASURE(100.),$);");
            IFCPROPERTYSINGLEVALUE count = new IFCPROPERTYSINGLEVALUE("#3= IFCPROPERTYSINGLEVALUE('Count',$,IFCCOUNTMEASURE(3),$);");
            IFCPROPERTYSINGLEVALUE flag = new IFCPROPERTYSINGLEVALUE("#4= IFCPROPERTYSINGLEVALUE('Flag',$,IFCBOOLEAN(.T.),$);");

            // -10000000.0 marks a member the value did not fill; an IFCLABEL fills only the string
            // member.
            Assert.Equal(new object[] { "Model", "X-1", -10000000.0, -10000000.0 }, new object[] { text.ParameterName_1, text.ParameterValueAsString_3, text.ParameterValueAsDouble_3, text.ParameterValueAsLength_3 });
            // An IFCPOWERMEASURE of 100 is divided by 0.3048 squared, giving about 1076.39.
            Assert.Equal(100 / (0.3048 * 0.3048), power.ParameterValueAsPower_3, 9);
            Assert.Null(power.ParameterValueAsString_3);
            // An IFCCOUNTMEASURE fills the integer member with 3 and leaves the power member at
            // the marker.
            Assert.Equal(new[] { 3, -10000000.0 }, new[] { count.ParameterValueAsInteger_3, count.ParameterValueAsPower_3 });
            Assert.Equal(new[] { -10000000.0, -10000000.0 }, new[] { flag.ParameterValueAsDouble_3, flag.ParameterValueAsInteger_3 });
        }

        [Fact]
        public void ALengthValueComesFromTheFileUnit()
        {
            CustomIndex.Jednotky = 0.001;
            try
            {
                IFCPROPERTYSINGLEVALUE width = new IFCPROPERTYSINGLEVALUE("#5= IFCPROPERTYSINGLEVALUE('Width',$,IFCLENGTHMEASURE(304.8),$);");

                // At a unit of 0.001, 304.8 is 0.3048, one foot of 0.3048 m, so the expected
                // length is 1. Helper.Point turns the same 304.8 into 0.001.
                Assert.Equal(1, width.ParameterValueAsLength_3, 9);
            }
            finally
            {
                CustomIndex.Jednotky = 1;
            }
        }

        [Fact]
        public void AConnectorLineGivesSizesOrPhasesAndVoltage()
        {
            // Fields are comma separated and positional, and the space before e1 is trimmed. Empty
            // flow and pressure fields, or $, give double.MinValue.
            KONEKTOR duct = new KONEKTOR("/*||(#45, e1,x,500,300.5,,Cu,,3.6,$)*/");
            // Here the fourth and fifth fields land in the phase and voltage members and the size
            // members stay 0, while in the duct line they land in the sizes.
            KONEKTOR power = new KONEKTOR("/*||(#46,ep,,3,400,,CYKY 3x1.5,,,)*/");

            Assert.Equal(new[] { "#45", "e1", "Cu" }, new[] { duct.Objem_1, duct.Konektor_2ST, duct.cable_7 });
            Assert.Equal(new[] { 500, 300.5, 3.6, double.MinValue }, new[] { duct.Diameter_Width_numb_4, duct.Height_numb_5, duct.flow_9, duct.pressure_10 });
            Assert.Equal(new[] { 3, 400, 0, 0, double.MinValue, double.MinValue }, new[] { power.faze_numb_4, power.voltage_numb_5, power.Diameter_Width_numb_4, power.Height_numb_5, power.flow_9, power.pressure_10 });
            Assert.Equal("CYKY 3x1.5", power.cable_7);
        }

        /// <summary>
        /// In order, the rows lack the #n= code, the closing parenthesis, a readable radius and the
        /// second argument.
        /// </summary>
        [Theory]
        [InlineData("IFCCIRCLE(#4,250.);")]
        [InlineData("#5= IFCCIRCLE(#4,250.;")]
        [InlineData("#5= IFCCIRCLE(#4,$);")]
        [InlineData("#5= IFCCIRCLE(#4);")]
        public void ALineThatCannotBeReadThrows(string line)
        {
            Assert.Throws<FormatException>(() => new IFCCIRCLE(line));
        }

        [Fact]
        public void AConnectorLineWithoutItsListThrows()
        {
            // The first line has no || marker, and the second has too few fields.
            Assert.ThrowsAny<Exception>(() => new KONEKTOR("/* (#45,e1,,500,300,,,,,) */"));
            Assert.ThrowsAny<Exception>(() => new KONEKTOR("/*||(#45,e1,,500)*/"));
        }
    }
}
