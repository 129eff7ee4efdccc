using System;
using System.Globalization;
using System.Linq;

namespace BelriVel
{
    /// <summary>
    /// Konektor z řádku komentáře exportu, který obsahuje "/*||(" a za ním seznam oddělený čárkou
    /// uzavřený ")", např. "/*||(#45,e1,,500,300,,Cu,,3.6,12.5)*/". Argumenty od 1: 1 těleso
    /// (#n), 2 druh konektoru, 4 a 5 rozměry v mm (u ep počet fází a napětí ve V), 7 kabel,
    /// 9 průtok v m³/h, 10 tlak v kPa. Prázdný nebo $ průtok či tlak dá double.MinValue.
    /// </summary>
    internal class KONEKTOR
    {
        public KONEKTOR(string line)
        {
            int zacatek = line.IndexOf("/*||(");
            int konec = zacatek < 0 ? -1 : line.IndexOf(')', zacatek);
            if (konec < 0)
            {
                throw new FormatException("Řádek nemá seznam konektoru /*||(...): " + line);
            }
            string[] a = line.Substring(zacatek + 5, konec - zacatek - 5).Split(',').Select(s => s.Trim()).ToArray();
            Objem_1 = a[0];
            Konektor_2ST = a[1];
            if (Konektor_2ST.StartsWith("ep"))
            {
                faze_numb_4 = int.Parse(a[3], CultureInfo.InvariantCulture);
                voltage_numb_5 = IfcRadek.Parsuj(a[4]);
            }
            else
            {
                Diameter_Width_numb_4 = IfcRadek.Parsuj(a[3]);
                Height_numb_5 = IfcRadek.Parsuj(a[4]);
            }
            cable_7 = a[6];
            flow_9 = a[8] == "" || a[8] == "$" ? double.MinValue : IfcRadek.Parsuj(a[8]);
            pressure_10 = a[9] == "" || a[9] == "$" ? double.MinValue : IfcRadek.Parsuj(a[9]);
        }

        public string Objem_1 { get; set; }
        public string Konektor_2ST { get; set; }
        public double Diameter_Width_numb_4 { get; set; }
        public double Height_numb_5 { get; set; }
        public int faze_numb_4 { get; set; }
        public double voltage_numb_5 { get; set; }
        public string cable_7 { get; set; }
        public double flow_9 { get; set; }
        public double pressure_10 { get; set; }
    }
}
