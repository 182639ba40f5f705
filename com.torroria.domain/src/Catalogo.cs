using System.Collections.Generic;

namespace com.torroria.domain
{
    public class Especie
    {
        public string Id { get; set; }
        public string Nome { get; set; }
    }

    public class Familia
    {
        public string Id { get; set; }
        public string Nome { get; set; }
    }

    public class Nutriente
    {
        public string Id { get; set; }
        public string Nome { get; set; }
        /// <summary>
        /// Especie.Id to "S" where the nutrient counts for that species.
        /// </summary>
        public Dictionary<string, string> Especies { get; set; } = new Dictionary<string, string>();
    }

    public class MateriaPrima
    {
        /// <summary>
        /// A whole number as text; reports and grids sort on its numeric value.
        /// </summary>
        public string Id { get; set; }
        public string Nome { get; set; }
        public Familia Family { get; set; }
        /// <summary>
        /// Nutriente.Id to content per kg.
        /// </summary>
        public Dictionary<string, double> Teores { get; set; } = new Dictionary<string, double>();

        public override string ToString()
        {
            return Nome;
        }
    }

    public class Moeda
    {
        public string Codigo { get; set; }
        /// <summary>
        /// Value of one unit in the base currency.
        /// </summary>
        public double Cambio { get; set; }
    }

    public class Balanca
    {
        public string Nome { get; set; }
        public double Min { get; set; }
        public double Max { get; set; }
        public double Precisao { get; set; }
    }
}
