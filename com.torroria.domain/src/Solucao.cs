using System.Collections.Generic;

namespace com.torroria.domain
{
    public class Variable
    {
        public MateriaPrima MateriaPrima { get; set; }
        /// <summary>
        /// Kg of the raw material in the mix.
        /// </summary>
        public double Value { get; set; }
    }

    public class Analise
    {
        public Nutriente Nutriente { get; set; }
        /// <summary>
        /// Content per kg of the mix.
        /// </summary>
        public double Valor { get; set; }
    }

    public class Sensibilidade
    {
        public ConstraintType Tipo { get; set; }
        public string Nome { get; set; }
        /// <summary>
        /// The constraint's level.
        /// </summary>
        public double Valor { get; set; }
        /// <summary>
        /// Dual value, or reduced cost for a raw material.
        /// </summary>
        public double Dual { get; set; }
        public LpSensitivityType Limite { get; set; }
    }

    public class Solucao
    {
        public Problema Problema { get; set; }
        public Status Status { get; set; }
        public double CustoTotal { get; set; }
        public List<Variable> Variables { get; set; } = new List<Variable>();
        public List<Analise> AnaliseNutricional { get; set; } = new List<Analise>();
        public List<Sensibilidade> Sensibilidades { get; set; } = new List<Sensibilidade>();
    }

    public class SolucaoMulti
    {
        public ProblemaMulti Problema { get; set; }
        public double CustoTotal { get; set; }
        public List<Solucao> Solucoes { get; set; } = new List<Solucao>();
        public List<Sensibilidade> Sensibilidade { get; set; } = new List<Sensibilidade>();
    }
}
