/*
 * Builds one GLOP linear program for all problems of a ProblemaMulti, solves it and turns the
 * result back into a SolucaoMulti. Each problem gets one kg variable per enabled offer whose raw
 * material has a non-NaN price, bounded by the offer's Min and Max and priced in the objective; an
 * equality constraint fixes its batch and one ranged constraint per Restricao bounds each
 * nutrient. The multi problem's offers add constraints summing a raw material's variables across
 * problems. After an optimal solve, costs, nutrient analysis and sensitivities are copied out, and
 * Limite tells which bound each level sits on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using com.torroria.domain;
using LpConstraint = Google.OrTools.LinearSolver.Constraint;
using LpSolver = Google.OrTools.LinearSolver.Solver;
using LpVariable = Google.OrTools.LinearSolver.Variable;

namespace com.torroria.optimization
{
    /// <summary>
    /// Formulates all the problems of a <see cref="ProblemaMulti"/> as one linear program (GLOP)
    /// at the least total cost, the problems sharing the stock that the multi problem offers.
    /// </summary>
    public static class Solver
    {
        /// <summary>
        /// Relative tolerance for Holds: a level is at a bound when within 1e-6 times the bound's
        /// magnitude, or 1e-6 absolute for bounds below 1 in size.
        /// </summary>
        private const double Tolerance = 1e-6;

        /// <summary>
        /// Keeps the solver objects made for one problem so their values can be read back after the
        /// solve, in the same order as multi.Problemas.
        /// </summary>
        private class Formula
        {
            public Problema Problema;
            public List<Tuple<MateriaPrima, LpVariable>> Variaveis;
            public LpConstraint Lote;
            public List<Tuple<Restricao, LpConstraint>> Nutrientes = new List<Tuple<Restricao, LpConstraint>>();
        }

        public static SolucaoMulti Solve(ProblemaMulti multi, PrecosLista precos)
        {
            // The using disposes the solver at its end, so every value is copied into plain domain
            // objects before returning.
            using (var lp = LpSolver.CreateSolver("GLOP"))
            {
                var objective = lp.Objective();
                objective.SetMinimization();

                var formulas = new List<Formula>();
                foreach (var problema in multi.Problemas)
                {
                    // Only raw materials with a price can enter the mix, each within its offer.
                    var formula = new Formula
                    {
                        Problema = problema,
                        Variaveis = problema.Ofertas
                            .Where(o => Usada(o) && precos.containsKey(o.MateriaPrima.Id) && !double.IsNaN(precos[o.MateriaPrima.Id]))
                            .Select(o => Tuple.Create(o.MateriaPrima, lp.MakeNumVar(o.Min, o.Max, problema.Nome + ":" + o.MateriaPrima.Id)))
                            .ToList()
                    };
                    foreach (var variavel in formula.Variaveis)
                    {
                        // The objective sums cost over every problem, so the problems compete for
                        // shared stock at the lowest combined cost.
                        objective.SetCoefficient(variavel.Item2, precos[variavel.Item1.Id]);
                    }

                    // Equality constraint: the chosen kg must add up to exactly Lote, e.g. 100 for
                    // a 100 kg batch.
                    formula.Lote = lp.MakeConstraint(problema.Lote, problema.Lote);
                    formula.Variaveis.ForEach(v => formula.Lote.SetCoefficient(v.Item2, 1));

                    foreach (var restricao in problema.Restricoes)
                    {
                        // Restricao bounds are per kg of mix, so they are scaled by Lote: Min 0.2
                        // on a 100 kg batch asks for at least 20 units of the nutrient; an
                        // infinite Max stays infinite.
                        var nutriente = lp.MakeConstraint(restricao.Min * problema.Lote, restricao.Max * problema.Lote);
                        // A raw material with no content listed for the nutrient contributes 0,
                        // through Teor.
                        formula.Variaveis.ForEach(v => nutriente.SetCoefficient(v.Item2, Teor(v.Item1, restricao.Nutriente)));
                        formula.Nutrientes.Add(Tuple.Create(restricao, nutriente));
                    }
                    formulas.Add(formula);
                }

                // The shared stock bounds the use of a raw material over all the problems.
                var stock = new List<Tuple<Oferta, LpConstraint>>();
                // Variables are matched by MateriaPrima.Id, so one raw material used in several
                // problems counts toward one stock constraint; an offer whose material no problem
                // uses gives a constraint with no terms.
                foreach (var oferta in multi.Ofertas.Where(Usada))
                {
                    var constraint = lp.MakeConstraint(oferta.Min, oferta.Max);
                    formulas.SelectMany(f => f.Variaveis).Where(v => v.Item1.Id == oferta.MateriaPrima.Id).ToList()
                        .ForEach(v => constraint.SetCoefficient(v.Item2, 1));
                    stock.Add(Tuple.Create(oferta, constraint));
                }

                // Every Solucao gets the same status, since all problems are solved as one
                // program.
                var status = ToStatus(lp.Solve());
                var solucaoMulti = new SolucaoMulti { Problema = multi, CustoTotal = double.NaN };
                solucaoMulti.Solucoes = formulas.Select(f => new Solucao { Problema = f.Problema, Status = status, CustoTotal = double.NaN }).ToList();
                // Without an optimum, each solution keeps NaN costs and empty lists.
                if (status != Status.OPTIMAL)
                {
                    return solucaoMulti;
                }

                // Activities are the constraints' left-hand sides at the optimum, indexed by
                // constraint.Index(), and serve as the levels in the sensitivities.
                var activities = lp.ComputeConstraintActivities();
                for (int i = 0; i < formulas.Count; i++)
                {
                    var formula = formulas[i];
                    var solucao = solucaoMulti.Solucoes[i];
                    solucao.Variables = formula.Variaveis.Select(v => new Variable { MateriaPrima = v.Item1, Value = v.Item2.SolutionValue() }).ToList();
                    // Per-problem cost from prices times kg; summed over the problems it matches
                    // the objective value read below, up to rounding.
                    solucao.CustoTotal = solucao.Variables.Sum(v => precos[v.MateriaPrima.Id] * v.Value);
                    // Content per kg of mix: in the sample, 75 kg Milho at 0.1 plus 25 kg Soja at
                    // 0.5 give 20 units over 100 kg, so 0.2.
                    solucao.AnaliseNutricional = formula.Problema.Restricoes.Select(r => new Analise
                    {
                        Nutriente = r.Nutriente,
                        Valor = solucao.Variables.Sum(v => Teor(v.MateriaPrima, r.Nutriente) * v.Value) / formula.Problema.Lote
                    }).ToList();

                    // Sensitivities come in a fixed order: batch, then nutrients, then raw
                    // materials; for a raw material the level is its kg, the dual is its reduced
                    // cost, and the bounds are the variable's own.
                    solucao.Sensibilidades.Add(Sensibilidade(ConstraintType.LOTE, formula.Problema.Nome, formula.Lote, activities));
                    solucao.Sensibilidades.AddRange(formula.Nutrientes.Select(n => Sensibilidade(ConstraintType.NUTRIENTE, n.Item1.Nutriente.Nome, n.Item2, activities)));
                    solucao.Sensibilidades.AddRange(formula.Variaveis.Select(v =>
                        Sensibilidade(ConstraintType.MATERIA_PRIMA, v.Item1.Nome, v.Item2.SolutionValue(), v.Item2.ReducedCost(), v.Item2.Lb(), v.Item2.Ub())));
                }
                solucaoMulti.CustoTotal = objective.Value();
                // Stock constraints are reported at the multi level, not in any single problem's
                // solution.
                solucaoMulti.Sensibilidade = stock.Select(s => Sensibilidade(ConstraintType.MATERIA_PRIMA, s.Item1.MateriaPrima.Nome, s.Item2, activities)).ToList();
                return solucaoMulti;
            }
        }

        private static bool Usada(Oferta oferta)
        {
            return oferta.Enable && oferta.MateriaPrima != null;
        }

        private static double Teor(MateriaPrima materiaPrima, Nutriente nutriente)
        {
            double teor;
            return materiaPrima.Teores.TryGetValue(nutriente.Id, out teor) ? teor : 0;
        }

        /// <summary>
        /// Any solver outcome other than optimal, infeasible or not solved, such as feasible or
        /// unbounded, maps to ACCURACYERROR.
        /// </summary>
        private static Status ToStatus(LpSolver.ResultStatus status)
        {
            switch (status)
            {
                case LpSolver.ResultStatus.OPTIMAL:
                    return Status.OPTIMAL;
                case LpSolver.ResultStatus.INFEASIBLE:
                    return Status.INFEASIBLE;
                case LpSolver.ResultStatus.NOT_SOLVED:
                    return Status.UNDEFINED;
                default:
                    return Status.ACCURACYERROR;
            }
        }

        /// <summary>
        /// Takes the level from the activities array by the constraint's index, and the dual and
        /// bounds from the constraint itself.
        /// </summary>
        private static Sensibilidade Sensibilidade(ConstraintType tipo, string nome, LpConstraint constraint, double[] activities)
        {
            return Sensibilidade(tipo, nome, activities[constraint.Index()], constraint.DualValue(), constraint.Lb(), constraint.Ub());
        }

        private static Sensibilidade Sensibilidade(ConstraintType tipo, string nome, double valor, double dual, double min, double max)
        {
            return new Sensibilidade { Tipo = tipo, Nome = nome, Valor = valor, Dual = dual, Limite = Limite(valor, dual, min, max) };
        }

        /// <summary>
        /// The bound that holds the level; where both bounds are one, the dual's sign tells which.
        /// </summary>
        private static LpSensitivityType Limite(double valor, double dual, double min, double max)
        {
            // Equality constraints such as the batch: a non-negative dual gives Fixed_Min and a
            // negative one Fixed_Max.
            if (min == max)
            {
                return dual >= 0 ? LpSensitivityType.Fixed_Min : LpSensitivityType.Fixed_Max;
            }
            // Min is tested first, so when both bounds lie within tolerance of the level, Min is
            // reported.
            if (Holds(valor, min))
            {
                return LpSensitivityType.Min;
            }
            if (Holds(valor, max))
            {
                return LpSensitivityType.Max;
            }
            // A level strictly between its bounds, or beside only infinite ones, gives UNDEFINED.
            return LpSensitivityType.UNDEFINED;
        }

        private static bool Holds(double valor, double bound)
        {
            // Infinite bounds never hold; a bound of 200 allows a gap of 2e-4, while a bound of
            // 0.5 uses the floor of 1 and allows 1e-6.
            return !double.IsInfinity(bound) && Math.Abs(valor - bound) <= Tolerance * Math.Max(1, Math.Abs(bound));
        }
    }
}
