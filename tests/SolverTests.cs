/*
 * Each test builds a fresh Amostra, solves its Multi problem with the problem's own prices through
 * Solver.Solve and checks both the combined result and the per-problem entries in Solucoes. The
 * first test pins the baseline optimum. The second adds a shared Soja offer and expects the extra
 * protein to come from Peixe. The third makes one restriction unreachable and expects every
 * problem to be reported infeasible.
 */
using System.Linq;
using com.torroria.domain;
using com.torroria.optimization;
using Xunit;

namespace tests
{
    public class SolverTests
    {
        /// <summary>
        /// Totals the quantity that one solution assigns to a single raw material, so that tests
        /// can add it up across problems.
        /// </summary>
        private static double Kg(Solucao solucao, MateriaPrima mp)
        {
            return solucao.Variables.Where(v => v.MateriaPrima == mp).Sum(v => v.Value);
        }

        [Fact]
        public void SolvesEachProblemAtItsLeastCost()
        {
            var amostra = new Amostra();

            var solucao = Solver.Solve(amostra.Multi, amostra.Multi.Precos);

            Assert.Same(amostra.Multi, solucao.Problema);
            // The combined cost is the sum of the two per-problem costs asserted below: 25 + 60 =
            // 85.
            Assert.Equal(85, solucao.CustoTotal, 6);
            var a = solucao.Solucoes[0];
            var b = solucao.Solucoes[1];
            Assert.Equal(Status.OPTIMAL, a.Status);
            Assert.Equal(new[] { "Milho", "Soja", "Peixe" }, a.Variables.Select(v => v.MateriaPrima.Nome));
            // Values are rounded to six places so that floating-point residue does not break the
            // exact sequence comparison.
            Assert.Equal(new[] { 75, 25, 0.0 }, a.Variables.Select(v => System.Math.Round(v.Value, 6)));
            Assert.Equal(new[] { 100, 100, 0.0 }, b.Variables.Select(v => System.Math.Round(v.Value, 6)));
            Assert.Equal(25, a.CustoTotal, 6);
            Assert.Equal(60, b.CustoTotal, 6);
            Assert.Equal(0.2, a.AnaliseNutricional[0].Valor, 6);
            Assert.Equal(0.3, b.AnaliseNutricional[0].Valor, 6);
            // Single throws unless exactly one nutrient sensitivity named Proteina exists.
            var proteina = a.Sensibilidades.Single(s => s.Tipo == ConstraintType.NUTRIENTE && s.Nome == "Proteina");
            Assert.Equal(LpSensitivityType.Min, proteina.Limite);
            Assert.Equal(0.5, proteina.Dual, 6);
            Assert.Equal(LpSensitivityType.Fixed_Min, a.Sensibilidades.Single(s => s.Tipo == ConstraintType.LOTE).Limite);
        }

        [Fact]
        public void SharedStockThatBindsMovesUseToAnotherRawMaterial()
        {
            var amostra = new Amostra();
            // The offer caps Soja at 100, and the assertions below sum usage over both problems.
            amostra.Multi.Ofertas.Add(new Oferta { MateriaPrima = amostra.Soja, Max = 100 });

            var solucao = Solver.Solve(amostra.Multi, amostra.Multi.Precos);

            // 100 Soja give 40 of the 50 protein units over Milho; 20 Peixe give the other 10.
            Assert.Equal(100, solucao.Solucoes.Sum(s => Kg(s, amostra.Soja)), 6);
            Assert.Equal(20, solucao.Solucoes.Sum(s => Kg(s, amostra.Peixe)), 6);
            // This is 3 above the 85 of the unconstrained case.
            Assert.Equal(88, solucao.CustoTotal, 6);
            // Assert.Single requires the capped Soja offer to be the only sensitivity entry.
            var soja = Assert.Single(solucao.Sensibilidade);
            Assert.Equal("Soja", soja.Nome);
            Assert.Equal(100, soja.Valor, 6);
            Assert.Equal(LpSensitivityType.Max, soja.Limite);
        }

        [Fact]
        public void ARestrictionNoMixMeetsIsInfeasible()
        {
            var amostra = new Amostra();
            amostra.B.Restricoes[0].Min = 0.7;

            var solucao = Solver.Solve(amostra.Multi, amostra.Multi.Precos);

            // Every problem, not only B, is expected to report INFEASIBLE.
            Assert.All(solucao.Solucoes, s => Assert.Equal(Status.INFEASIBLE, s.Status));
            Assert.Empty(solucao.Solucoes[0].Variables);
            // The combined cost becomes NaN rather than zero.
            Assert.True(double.IsNaN(solucao.CustoTotal));
        }
    }
}
