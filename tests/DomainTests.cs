/*
 * Checks the domain types without the solver: the JSON forms of the enums, saving and loading a
 * PrecosLista that holds NaN, the bulk price edits and their change notice, and that
 * ProblemaMulti.Clone copies deeply while keeping shared objects shared.
 */
using System;
using System.IO;
using System.Linq;
using com.torroria.domain;
using Newtonsoft.Json;
using Xunit;

namespace tests
{
    public class DomainTests
    {
        [Fact]
        public void EnumsHaveTheJsonFormsTheirCommentsState()
        {
            // The sensitivity and constraint types serialize as their names, while Status
            // serializes as its number, so INFEASIBLE is 2.
            Assert.Equal("\"\"", JsonConvert.SerializeObject(LpSensitivityType.UNDEFINED));
            Assert.Equal(LpSensitivityType.UNDEFINED, JsonConvert.DeserializeObject<LpSensitivityType>("\"\""));
            Assert.Equal("\"Fixed_Max\"", JsonConvert.SerializeObject(LpSensitivityType.Fixed_Max));
            Assert.Equal("\"MATERIA_PRIMA\"", JsonConvert.SerializeObject(ConstraintType.MATERIA_PRIMA));
            Assert.Equal("2", JsonConvert.SerializeObject(Status.INFEASIBLE));
        }

        [Fact]
        public void PrecosListaSavesAndLoadsItsPricesWithNaN()
        {
            // A fresh temp file per run avoids clashes; the finally deletes it even when an
            // assertion fails.
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".prc");
            var lista = new PrecosLista { Moeda = "USD" };
            lista.Precos["1"] = 0.25;
            lista.Precos["2"] = double.NaN;
            try
            {
                lista.save(path);
                var loaded = PrecosLista.Load(path);
                Assert.Equal("USD", loaded.Moeda);
                Assert.Equal(0.25, loaded["1"]);
                // NaN must survive the JSON round trip, since it marks a raw material without a
                // price.
                Assert.True(double.IsNaN(loaded["2"]));
                // save stamps ModifiedOn with the current time, so a just-saved list reads as
                // modified under a minute ago.
                Assert.True((DateTime.Now - loaded.ModifiedOn).TotalMinutes < 1);
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void PrecosListaChangesEveryPriceAndNotifiesAnEdit()
        {
            var mp = new MateriaPrima { Id = "1", Nome = "Milho" };
            var lista = new PrecosLista();
            lista.Precos["1"] = 2;
            lista.Precos["2"] = 4;
            lista.add(1);
            lista.multiply(2);
            Assert.Equal(new[] { 6.0, 10.0 }, lista.Precos.Values.ToArray());

            string changed = null;
            // The handler is attached after the bulk edits, so only the indexer set is recorded.
            lista.PropertyChanged += (sender, e) => changed = e.PropertyName;
            lista[mp] = 7;
            Assert.Equal("Precos", changed);
            Assert.Equal(7, lista["1"]);
        }

        [Fact]
        public void ProblemaMultiCloneIsDeepAndKeepsSharedInstances()
        {
            var milho = new MateriaPrima { Id = "1", Nome = "Milho" };
            var multi = new ProblemaMulti();
            multi.Problemas.Add(new Problema { Nome = "A", Lote = 100, Ofertas = { new Oferta { MateriaPrima = milho } } });
            multi.Problemas.Add(new Problema { Nome = "B", Lote = 200, Ofertas = { new Oferta { MateriaPrima = milho } } });

            var clone = multi.Clone();
            // Changing the source after cloning must not reach the clone, so its batch stays 100.
            multi.Problemas[0].Lote = 150;

            Assert.Equal(100, clone.Problemas[0].Lote);
            Assert.NotSame(milho, clone.Problemas[0].Ofertas[0].MateriaPrima);
            // One milho shared by both offers becomes one new instance shared by both cloned
            // offers, through preserved references.
            Assert.Same(clone.Problemas[0].Ofertas[0].MateriaPrima, clone.Problemas[1].Ofertas[0].MateriaPrima);
            // An infinite Max survives serialization and comes back as positive infinity.
            Assert.True(double.IsPositiveInfinity(clone.Problemas[1].Ofertas[0].Max));
        }
    }
}
