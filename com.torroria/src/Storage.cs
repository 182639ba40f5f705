using System.Collections.Generic;
using com.torroria.domain;

namespace com.torroria
{
    /// <summary>
    /// The data of the open session, filled by the program that opens the windows: the windows
    /// and reports read it from here.
    /// </summary>
    public static class Storage
    {
        /// <summary>Keyed by Problema.Id.</summary>
        public static Dictionary<string, Problema> Problemas { get; set; } = new Dictionary<string, Problema>();
        /// <summary>Keyed by MateriaPrima.Id.</summary>
        public static Dictionary<string, MateriaPrima> MateriasPrimas { get; set; } = new Dictionary<string, MateriaPrima>();
        /// <summary>Keyed by Moeda.Codigo.</summary>
        public static Dictionary<string, Moeda> Moedas { get; set; } = new Dictionary<string, Moeda>();
        /// <summary>Keyed by Balanca.Nome.</summary>
        public static Dictionary<string, Balanca> Balancas { get; set; } = new Dictionary<string, Balanca>();
    }
}
