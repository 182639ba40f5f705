using com.torroria.domain;

namespace tests
{
    /// <summary>
    /// Two feed problems that share raw materials. Raising protein costs 0.5 a unit with Soja and
    /// 0.8 with Peixe (over Milho), so each problem takes Milho and Soja alone: A (100 kg, at least
    /// 0.2 protein) 75 Milho + 25 Soja for 25; B (200 kg, at least 0.3) 100 + 100 for 60.
    /// </summary>
    class Amostra
    {
        public readonly Especie Aves = new Especie { Id = "1", Nome = "Aves" };
        public readonly Nutriente Proteina = new Nutriente { Id = "PB", Nome = "Proteina", Especies = { { "1", "S" } } };
        public readonly Nutriente Fibra = new Nutriente { Id = "FB", Nome = "Fibra", Especies = { { "1", "N" } } };
        public readonly MateriaPrima Milho, Soja, Peixe, Ureia;
        public readonly Problema A, B;
        public readonly ProblemaMulti Multi = new ProblemaMulti { Precos = new PrecosLista { Moeda = "EUR" } };

        public Amostra()
        {
            Milho = MateriaPrima("1", "Milho", 0.1, 0.2);
            Soja = MateriaPrima("2", "Soja", 0.5, 0.4);
            Peixe = MateriaPrima("3", "Peixe", 0.6, 0.6);
            Ureia = MateriaPrima("4", "Ureia", 2.0, 0.1);
            A = Problema("A", 100, 0.2);
            B = Problema("B", 200, 0.3);
            // Ureia would be the cheapest protein, but its offer is disabled.
            A.Ofertas.Add(new Oferta { MateriaPrima = Ureia, Enable = false });
            A.Restricoes.Add(new Restricao { Nutriente = Fibra });
        }

        private MateriaPrima MateriaPrima(string id, string nome, double proteina, double preco)
        {
            Multi.Precos.Precos[id] = preco;
            return new MateriaPrima { Id = id, Nome = nome, Family = new Familia { Id = "1", Nome = "Cereais" }, Teores = { { "PB", proteina } } };
        }

        private Problema Problema(string nome, double lote, double proteinaMin)
        {
            var problema = new Problema { Id = nome, Nome = nome, Especie = Aves, Lote = lote };
            foreach (var mp in new[] { Milho, Soja, Peixe })
            {
                problema.Ofertas.Add(new Oferta { MateriaPrima = mp });
            }
            problema.Restricoes.Add(new Restricao { Nutriente = Proteina, Min = proteinaMin });
            Multi.Problemas.Add(problema);
            return problema;
        }
    }
}
