using System.Collections.Generic;
using System.Collections.ObjectModel;
using com.torroria.domain.Abstract;
using Newtonsoft.Json;

namespace com.torroria.domain
{
    /// <summary>
    /// A raw material that a formula may use, between Min and Max kg. A disabled offer is left out
    /// of the solve.
    /// </summary>
    public class Oferta : ObservableObject
    {
        private MateriaPrima materiaPrima;
        private bool enable = true;

        public MateriaPrima MateriaPrima
        {
            get { return materiaPrima; }
            set
            {
                materiaPrima = value;
                NotifyPropertyChanged("MateriaPrima");
            }
        }
        public bool Enable
        {
            get { return enable; }
            set
            {
                enable = value;
                NotifyPropertyChanged("Enable");
            }
        }
        public double Min { get; set; } = 0;
        public double Max { get; set; } = double.PositiveInfinity;
    }

    /// <summary>
    /// Bounds of a nutrient's content per kg of the mix.
    /// </summary>
    public class Restricao
    {
        public Nutriente Nutriente { get; set; }
        public double Min { get; set; } = 0;
        public double Max { get; set; } = double.PositiveInfinity;
    }

    public class Problema : ObservableObject
    {
        private double lote;

        public string Id { get; set; }
        public string Nome { get; set; }
        public Especie Especie { get; set; }
        /// <summary>
        /// Kg of the mix to make.
        /// </summary>
        public double Lote
        {
            get { return lote; }
            set
            {
                lote = value;
                NotifyPropertyChanged("Lote");
            }
        }
        public List<Oferta> Ofertas { get; set; } = new List<Oferta>();
        public List<Restricao> Restricoes { get; set; } = new List<Restricao>();

        public override string ToString()
        {
            return Nome;
        }
    }

    /// <summary>
    /// Several problems solved together, sharing the stock of <see cref="Ofertas"/>.
    /// </summary>
    public class ProblemaMulti : ObservableObject
    {
        private PrecosLista precos;

        public ObservableCollection<Problema> Problemas { get; set; } = new ObservableCollection<Problema>();
        public ObservableCollection<Oferta> Ofertas { get; set; } = new ObservableCollection<Oferta>();
        public PrecosLista Precos
        {
            get { return precos; }
            set
            {
                precos = value;
                NotifyPropertyChanged("Precos");
            }
        }

        /// <summary>
        /// Deep copy; objects shared in this problem stay shared in the copy.
        /// </summary>
        public ProblemaMulti Clone()
        {
            var settings = new JsonSerializerSettings { PreserveReferencesHandling = PreserveReferencesHandling.Objects };
            return JsonConvert.DeserializeObject<ProblemaMulti>(JsonConvert.SerializeObject(this, settings), settings);
        }
    }
}
