/*
 * Runs the whole flow from the command line: loads the catalogue JSON files into Storage, reads
 * the multi problem and its price list, solves it, prints each problem's mix and cost, and writes
 * five PDF reports into the output folder. Storage is filled before the reports are built, since
 * the currency and scale tables read it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using com.torroria;
using com.torroria.domain;
using com.torroria.optimization;
using Newtonsoft.Json;

namespace example
{
    /// <summary>
    /// Does the host program's part: fills Storage from a data folder, solves its multi problem and
    /// writes the reports into an output folder.
    /// </summary>
    class Program
    {
        /// <summary>
        /// Each data file is a JSON array of T; a missing file or malformed JSON throws and ends
        /// the run.
        /// </summary>
        static List<T> Read<T>(string folder, string file)
        {
            return JsonConvert.DeserializeObject<List<T>>(File.ReadAllText(Path.Combine(folder, file)));
        }

        static int Main(string[] args)
        {
            // Exit code 2 marks wrong usage; 0 marks a completed run.
            if (args.Length != 2)
            {
                Console.Error.WriteLine("usage: example.exe DATA_FOLDER OUTPUT_FOLDER");
                return 2;
            }
            string data = args[0], output = args[1];

            // ToDictionary throws on a duplicate key, so ids, currency codes and scale names must
            // be unique within their files.
            Storage.MateriasPrimas = Read<MateriaPrima>(data, "materias-primas.json").ToDictionary(mp => mp.Id);
            Storage.Moedas = Read<Moeda>(data, "moedas.json").ToDictionary(m => m.Codigo);
            Storage.Balancas = Read<Balanca>(data, "balancas.json").ToDictionary(b => b.Nome);
            var multi = JsonConvert.DeserializeObject<ProblemaMulti>(File.ReadAllText(Path.Combine(data, "multi.json")));
            // The offers name their raw material by Id: all of them share the stored one.
            foreach (var oferta in multi.Problemas.SelectMany(p => p.Ofertas).Concat(multi.Ofertas))
            {
                // An Id absent from materias-primas.json throws KeyNotFoundException here.
                oferta.MateriaPrima = Storage.MateriasPrimas[oferta.MateriaPrima.Id];
            }
            Storage.Problemas = multi.Problemas.ToDictionary(p => p.Id);
            // The same price list is stored on the problem and handed to the solver, so the
            // printed currency matches the prices used.
            multi.Precos = PrecosLista.Load(Path.Combine(data, "precos.prc"));

            var solucao = Solver.Solve(multi, multi.Precos);
            foreach (var s in solucao.Solucoes)
            {
                Console.WriteLine("{0}: {1}, {2:N2} {3}", s.Problema.Nome, s.Status, s.CustoTotal, multi.Precos.Moeda);
                foreach (var v in s.Variables)
                {
                    Console.WriteLine("  {0}: {1:N2} kg", v.MateriaPrima.Nome, v.Value);
                }
            }
            Console.WriteLine("Total: {0:N2} {1}", solucao.CustoTotal, multi.Precos.Moeda);

            Directory.CreateDirectory(output);
            // Only the first problem gets solution and problem reports; a multi.json with no
            // problems throws on the index.
            var solucaoPdf = new TemplateSolucao { Solucao = solucao.Solucoes[0] };
            solucaoPdf.SetHeader("Fábrica Exemplo", "Rua Principal 1", "Porto", "4000-001", "Produtor Exemplo");
            solucaoPdf.SetFooter("Exemplo");
            var listagem = new ListagemPrecos();
            listagem.addPrecos(multi.Precos);
            var reports = new Dictionary<string, TemplatePrinter>
            {
                { "solucao.pdf", solucaoPdf },
                { "problema.pdf", new TemplateProblema { Problema = multi.Problemas[0] } },
                { "moedas.pdf", new TabelaMoedas() },
                { "balancas.pdf", new TabelaBalancas() },
                { "precos.pdf", listagem }
            };
            foreach (var report in reports)
            {
                // Full paths are printed so the reports can be found whatever the working folder.
                string path = Path.GetFullPath(Path.Combine(output, report.Key));
                report.Value.ToPDF(path);
                Console.WriteLine(path);
            }
            return 0;
        }
    }
}
