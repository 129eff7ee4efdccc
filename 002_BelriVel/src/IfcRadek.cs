using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace BelriVel
{
    /// <summary>
    /// Jeden řádek entity IFC, např. "#12= IFCCIRCLE(#11,250.);". Kod je "#12", argumenty jsou
    /// části mezi vnějšími závorkami oddělené čárkou na nejvyšší úrovni, číslované od 1 v pořadí
    /// atributů IFC. Řádek, který takto přečíst nejde, vyhodí FormatException.
    /// </summary>
    internal class IfcRadek
    {
        readonly List<string> argumenty = new List<string>();

        public IfcRadek(string line)
        {
            Match zacatek = Regex.Match(line, @"^\s*(#\d+)\s*=\s*\w+\s*\(");
            if (!zacatek.Success)
            {
                throw new FormatException("Řádek není entita IFC: " + line);
            }
            Kod = zacatek.Groups[1].Value;
            int hloubka = 0;
            int od = zacatek.Length;
            bool text = false;
            for (int i = od; i < line.Length; i++)
            {
                // Čárky a závorky uvnitř 'textu' se nepočítají; '' uvnitř textu přepne dvakrát.
                if (line[i] == '\'')
                {
                    text = !text;
                }
                else if (text)
                {
                    continue;
                }
                else if (line[i] == '(')
                {
                    hloubka++;
                }
                else if ((line[i] == ',' && hloubka == 0) || (line[i] == ')' && hloubka-- == 0))
                {
                    argumenty.Add(line.Substring(od, i - od).Trim());
                    od = i + 1;
                    if (line[i] == ')')
                    {
                        return;
                    }
                }
            }
            throw new FormatException("Řádek entity IFC nemá uzavřené závorky: " + line);
        }

        public string Kod { get; }

        /// <summary>
        /// N-tý argument tak, jak je zapsán (např. ".METRE.", "$", "(#1,#2)").
        /// </summary>
        public string Surovy(int n)
        {
            if (n < 1 || n > argumenty.Count)
            {
                throw new FormatException("Entita " + Kod + " nemá " + n + ". argument.");
            }
            return argumenty[n - 1];
        }

        /// <summary>
        /// První odkaz "#n" v argumentu, nebo null ($).
        /// </summary>
        public string Odkaz(int n)
        {
            return Odkazy(n).FirstOrDefault();
        }

        /// <summary>
        /// Všechny odkazy "#n" v argumentu v jejich pořadí; $ dá prázdný seznam.
        /// </summary>
        public List<string> Odkazy(int n)
        {
            return Regex.Matches(Surovy(n), @"#\d+").Cast<Match>().Select(m => m.Value).ToList();
        }

        /// <summary>
        /// Jméno typu u typované hodnoty, např. "IFCLABEL" pro IFCLABEL('A'); jinak null.
        /// </summary>
        public string Typ(int n)
        {
            Match typovana = Typovana(n);
            return typovana.Success ? typovana.Groups[1].Value : null;
        }

        /// <summary>
        /// Číslo v invariantní kultuře, i uvnitř typované hodnoty, např. IFCREAL(2.5).
        /// </summary>
        public double Cislo(int n)
        {
            return Parsuj(Hodnota(n));
        }

        /// <summary>
        /// Číslo typované hodnoty daného typu kdekoli v argumentu, např. IFCPARAMETERVALUE(90.)
        /// v "(#5,IFCPARAMETERVALUE(90.))".
        /// </summary>
        public double Cislo(int n, string typ)
        {
            Match hodnota = Regex.Match(Surovy(n), typ + @"\(([^)]*)\)");
            if (!hodnota.Success)
            {
                throw new FormatException("Argument " + n + " entity " + Kod + " nemá " + typ + ".");
            }
            return Parsuj(hodnota.Groups[1].Value);
        }

        /// <summary>
        /// Text bez apostrofů ('' je apostrof), i uvnitř typované hodnoty; $ dá null.
        /// </summary>
        public string Text(int n)
        {
            string hodnota = Hodnota(n);
            if (hodnota == "$")
            {
                return null;
            }
            if (hodnota.Length < 2 || hodnota[0] != '\'' || hodnota[hodnota.Length - 1] != '\'')
            {
                throw new FormatException("Argument " + n + " entity " + Kod + " není text.");
            }
            return hodnota.Substring(1, hodnota.Length - 2).Replace("''", "'");
        }

        string Hodnota(int n)
        {
            Match typovana = Typovana(n);
            return typovana.Success ? typovana.Groups[2].Value.Trim() : Surovy(n);
        }

        Match Typovana(int n)
        {
            return Regex.Match(Surovy(n), @"^(\w+)\((.*)\)$");
        }

        /// <summary>
        /// Číslo v invariantní kultuře; čte se tak i seznam konektoru.
        /// </summary>
        internal static double Parsuj(string cislo)
        {
            return double.Parse(cislo, NumberStyles.Float, CultureInfo.InvariantCulture);
        }
    }
}
