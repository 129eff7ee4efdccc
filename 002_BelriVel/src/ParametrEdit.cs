namespace BelriVel
{
    /// <summary>
    /// Hodnota parametru rodiny, kterou se po načtení aktualizují existující instance.
    /// </summary>
    internal class ParametrEdit
    {
        public string Jmeno { get; set; }
        public string HodnotaS { get; set; }
        public double HodnotaD { get; set; }
    }
}
