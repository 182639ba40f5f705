/*
 * Renders each kind of report to a PDF in a per-test temp folder and checks its text with the
 * external pdftotext tool: the solution with its header, the currency table from Storage, the
 * problem report, the price listing limited to priced raw materials, the error on an unwritable
 * path, and what TemplateSolucao.Clean keeps. All tests share the ToPDF collection, so they run
 * one after another.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using com.torroria;
using com.torroria.domain;
using com.torroria.optimization;
using Xunit;

namespace tests
{
    /// <summary>
    /// ToPDF writes one DATA.js beside its template and the printers read the static Storage, so
    /// these tests run one at a time.
    /// </summary>
    [CollectionDefinition("ToPDF")]
    public class ToPDFCollection
    {
    }

    [Collection("ToPDF")]
    public class ReportTests : IDisposable
    {
        /// <summary>
        /// Each test instance gets its own folder, created in the constructor and removed with its
        /// contents in Dispose.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

        public ReportTests()
        {
            Directory.CreateDirectory(folder);
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        private static string PdfText(string pdf)
        {
            // The trailing - sends pdftotext's output to standard output, which is read whole
            // before waiting for exit so a full pipe cannot stall the child process.
            using (var process = Process.Start(new ProcessStartInfo("pdftotext", "\"" + pdf + "\" -") { UseShellExecute = false, RedirectStandardOutput = true }))
            {
                string text = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return text;
            }
        }

        [Fact]
        public void SolutionReportHoldsTheMixAndTheHeader()
        {
            var amostra = new Amostra();
            // Problem A of the sample solves to 75 kg Milho and 25 kg Soja, so Soja must appear in
            // the report.
            var template = new TemplateSolucao { Solucao = Solver.Solve(amostra.Multi, amostra.Multi.Precos).Solucoes[0] };
            template.SetHeader("Fabrica Norte", "Rua 1", "Porto", "4000", "Produtor");
            var pdf = Path.Combine(folder, "solucao.pdf");

            template.ToPDF(pdf);

            var text = PdfText(pdf);
            Assert.Contains("Soja", text);
            Assert.Contains("Fabrica Norte", text);
            var templates = Path.Combine(Path.GetDirectoryName(typeof(TemplatePrinter).Assembly.Location), "templates");
            // The DATA.js written beside the templates must be gone once rendering ends.
            Assert.False(File.Exists(Path.Combine(templates, "DATA.js")));
        }

        [Fact]
        public void CurrencyTableHoldsTheStoredCodes()
        {
            // Storage is static and shared between tests, so the currencies are cleared and set
            // here rather than assumed.
            Storage.Moedas.Clear();
            Storage.Moedas["USD"] = new Moeda { Codigo = "USD", Cambio = 0.9 };
            Storage.Moedas["GBP"] = new Moeda { Codigo = "GBP", Cambio = 1.2 };
            var pdf = Path.Combine(folder, "moedas.pdf");

            new TabelaMoedas().ToPDF(pdf);

            var text = PdfText(pdf);
            Assert.Contains("USD", text);
            Assert.Contains("GBP", text);
        }

        [Fact]
        public void ProblemReportShowsObjectsInCellsByName()
        {
            var pdf = Path.Combine(folder, "problema.pdf");

            // Raw materials and nutrients in the problem's cells are expected to show by name.
            new TemplateProblema { Problema = new Amostra().A }.ToPDF(pdf);

            var text = PdfText(pdf);
            Assert.Contains("Peixe", text);
            Assert.Contains("Proteina", text);
        }

        [Fact]
        public void PriceListingHoldsThePricedRawMaterialsOnly()
        {
            var amostra = new Amostra();
            // Only Milho gets a price, so Soja, though present in Storage, must not appear in the
            // listing.
            Storage.MateriasPrimas = new[] { amostra.Milho, amostra.Soja }.ToDictionary(mp => mp.Id);
            var lista = new PrecosLista { Moeda = "GBP" };
            lista.Precos[amostra.Milho.Id] = 0.25;
            var listagem = new ListagemPrecos();
            listagem.addPrecos(lista);
            var pdf = Path.Combine(folder, "precos.pdf");

            listagem.ToPDF(pdf);

            var text = PdfText(pdf);
            Assert.Contains("GBP", text);
            Assert.Contains("Milho", text);
            Assert.Contains("0.25", text);
            Assert.DoesNotContain("Soja", text);
        }

        [Fact]
        public void AFailedRenderThrows()
        {
            // The output path's missing subfolder makes rendering fail, and ToPDF reports it as a
            // plain Exception with the checked message prefix.
            var exception = Assert.Throws<Exception>(() => new TabelaMoedas().ToPDF(Path.Combine(folder, "missing", "moedas.pdf")));
            Assert.StartsWith("Problem generating PDF", exception.Message);
        }

        [Fact]
        public void CleanKeepsWhatTheSwitchesAskFor()
        {
            var amostra = new Amostra();
            var solucao = Solver.Solve(amostra.Multi, amostra.Multi.Precos).Solucoes[0];

            // With these three switches the returned data has no Sensibilidades entry but keeps
            // AnaliseNutricional.
            var data = TemplateSolucao.Clean(solucao, false, false, true);

            // The solver gives A variables for Milho, Soja and Peixe, the last at 0 kg; only the
            // first two remain, so Clean edits the Solucao it is passed.
            Assert.Equal(new[] { "Milho", "Soja" }, solucao.Variables.Select(v => v.MateriaPrima.Nome));
            Assert.False(data.ContainsKey("Sensibilidades"));
            var analise = ((System.Collections.Generic.IEnumerable<Analise>)data["AnaliseNutricional"]).ToList();
            // A restricts both Proteina and Fibra, yet only Proteina is left in the analysis.
            Assert.Equal("Proteina", Assert.Single(analise).Nutriente.Nome);
        }
    }
}
