/*
 * Holds one currency's raw-material prices keyed by MateriaPrima.Id, lets callers read and edit
 * single prices or shift all of them at once, and round-trips the list through an indented JSON
 * file. Edits through the MateriaPrima indexer, add and multiply raise a change for "Precos" so
 * bound views refresh; writing the Precos dictionary directly raises nothing. save stamps
 * ModifiedOn before serializing, so the file carries its own write time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using com.torroria.domain.Abstract;
using Newtonsoft.Json;

namespace com.torroria.domain
{
    /// <summary>
    /// Prices of raw materials in one currency, kept in a .prc file as JSON. A NaN price stands
    /// for "no price" and is kept.
    /// </summary>
    public class PrecosLista : ObservableObject
    {
        private string moeda;

        public string Moeda
        {
            get { return moeda; }
            set
            {
                moeda = value;
                NotifyPropertyChanged("Moeda");
            }
        }
        public DateTime ModifiedOn { get; set; }
        /// <summary>
        /// MateriaPrima.Id to price.
        /// </summary>
        public Dictionary<string, double> Precos { get; set; } = new Dictionary<string, double>();

        /// <summary>
        /// Throws KeyNotFoundException for an id without a price; callers check containsKey first,
        /// as the solver does.
        /// </summary>
        public double this[string id]
        {
            get { return Precos[id]; }
        }

        public double this[MateriaPrima mp]
        {
            get { return Precos[mp.Id]; }
            set
            {
                Precos[mp.Id] = value;
                NotifyPropertyChanged("Precos");
            }
        }

        public bool containsKey(string id)
        {
            return Precos.ContainsKey(id);
        }

        public void add(double value)
        {
            // Every stored price gets the same shift, e.g. 2 and 4 with add(1) become 3 and 5; a
            // NaN price stays NaN, so a missing price stays missing.
            foreach (var id in Precos.Keys.ToList())
            {
                Precos[id] += value;
            }
            NotifyPropertyChanged("Precos");
        }

        public void multiply(double value)
        {
            foreach (var id in Precos.Keys.ToList())
            {
                // Scales every price, e.g. 3 and 5 times 2 give 6 and 10; NaN stays NaN.
                Precos[id] *= value;
            }
            NotifyPropertyChanged("Precos");
        }

        public void save(string path)
        {
            ModifiedOn = DateTime.Now;
            File.WriteAllText(path, JsonConvert.SerializeObject(this, Formatting.Indented));
        }

        public static PrecosLista Load(string path)
        {
            return JsonConvert.DeserializeObject<PrecosLista>(File.ReadAllText(path));
        }
    }
}
