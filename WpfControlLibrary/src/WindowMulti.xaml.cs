/*
 * Re-solves a ProblemaMulti whenever it, its subproblems or its offers change, and shows each
 * result with a cost history. All their property and collection events lead to Solve, which calls
 * Solver.Solve and hands the result to Render. Render records a new solution with a cloned
 * problem, or, for a recorded one, makes a hooked clone of its problem live.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Input;
using com.torroria;
using com.torroria.domain;
using com.torroria.optimization;
using com.torroria.UIHelper;
using UnitsNet.Units;
using Button = System.Windows.Controls.Button;
using CheckBox = System.Windows.Controls.CheckBox;
using DataGrid = System.Windows.Controls.DataGrid;
using MenuItem = System.Windows.Controls.MenuItem;
using TextBox = System.Windows.Controls.TextBox;

namespace WpfControlLibrary {
	public partial class WindowMulti : WindowBase {

		ProblemaMulti multi;
		MassUnit massUnit;
		ObservableCollection<SolucaoMulti> solucoes = new ObservableCollection<SolucaoMulti>();

		public WindowMulti(ProblemaMulti multi, MassUnit unit) {

			this.multi = multi;
			massUnit = unit;

			InitializeComponent();
			multi.PropertyChanged += Solve;

			multi.Problemas.CollectionChanged += OnCollectionChanged;
			multi.Ofertas.CollectionChanged += OnCollectionChanged;

			HookUpdatesOnItems(multi.Problemas);
			HookUpdatesOnItems(multi.Ofertas);

			// The first solve guarantees the history is never empty, which Render's solucoes[0]
			// and the unit menu's Last() rely on.
			Solve();
		}

		private void HookUpdatesOnItems(IEnumerable oc) {

			foreach (INotifyPropertyChanged o in oc)
				o.PropertyChanged += Solve;
		}

		private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) {

			if (e.NewItems != null)
				foreach (INotifyPropertyChanged newItem in e.NewItems)
					newItem.PropertyChanged += Solve;

			// Added items are hooked without re-solving; removals unhook the old items and trigger
			// a re-solve.
			if (e.OldItems != null) {

				foreach (INotifyPropertyChanged oldItem in e.OldItems)
					oldItem.PropertyChanged -= Solve;

				Solve();
			}
		}

		private void Solve(object sender = null, object e = null) {

			// Edits to a disabled offer are ignored unless they toggle Enable on an offer that has
			// a raw material.
			if (sender is Oferta o) {
				var arg = e as PropertyChangedEventArgs;
				if(arg != null)
					if (o.Enable == false && (o.MateriaPrima == null || arg.PropertyName != nameof(o.Enable))) return;
			}

			SolucaoMulti solution = Solver.Solve(multi, multi.Precos);

			Render(solution);
		}

		private void Render(SolucaoMulti solucao) {

			// Reselecting a known solution restores the problem it was solved from instead of
			// adding a history entry: a hooked copy, so edits re-solve and the stored entry stays.
			if (solucoes.Contains(solucao)) {
				multi = solucao.Problema.Clone();
				multi.PropertyChanged += Solve;
				multi.Problemas.CollectionChanged += OnCollectionChanged;
				multi.Ofertas.CollectionChanged += OnCollectionChanged;
				HookUpdatesOnItems(multi.Problemas);
				HookUpdatesOnItems(multi.Ofertas);
			} else {
				// The stored problem is a clone, so later edits to the live problem leave this
				// history entry unchanged.
				solucao.Problema = solucao.Problema.Clone();
				solucoes.Add(solucao);
			}

			var historico = new List<ViewHistory>();
			// Each Diff is taken against the previous entry: costs 100, 90, 95 give diffs 0, -10,
			// 5.
			double custo = solucoes[0].CustoTotal;

			for (int i = 0; i < solucoes.Count; i++) {

				SolucaoMulti s = solucoes[i];
				historico.Add(new ViewHistory {
					Diff = s.CustoTotal - custo,
					Solucao = s,
					Id = i + 1
				});

				custo = s.CustoTotal;
			}

			DataContext = new {
				Problema = multi,
				Solucao = solucao,
				Historico = historico,
				Moedas = Storage.Problemas.Values,
				MassUnit = massUnit,
				Materias = multi.Problemas.SelectMany(p => p.Ofertas.Select(o => o.MateriaPrima)).Except(multi.Ofertas.Select(o => o.MateriaPrima)).OrderBy(p => int.Parse(p.Id)).Distinct()
			};
		}

		private void dataGridHistory_MouseDoubleClick(object sender, RoutedEventArgs e) {
			var row = sender as DataGridRow;
			var history = row.DataContext as ViewHistory;
			Render(history.Solucao);
		}

		private void dataGridSolucoes_MouseDoubleClick(object sender, RoutedEventArgs e) {
			var row = sender as DataGridRow;
			var solution = row.DataContext as Solucao;
			new WindowSolucao(solution) { Owner = this }.ShowDialog();
		}

		private void DataGrid_MouseDoubleClick(object sender, RoutedEventArgs e) {
			var row = sender as DataGridRow;
			var problem = row.DataContext as Problema;
			new WindowProblema(problem) { Owner = this }.ShowDialog();
		}

		private void DataGrid_BeginningEdit(object sender, DataGridBeginningEditEventArgs e) {

			if (!(sender is DataGrid dg)) return;

			// The first column's material can only be chosen while the offer has none, that is, on
			// new rows.
			if(e.Column.DisplayIndex == 0) {
				var current = dg.CurrentItem as Oferta;
				e.Cancel = current != null && current.MateriaPrima != null;
			}
		}

		private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e) {

			if (e.AddedItems.Count > 0)
				SendKeys.Send("{TAB}");
		}

		private void DataGrid_LoadingRow(object sender, DataGridRowEventArgs e) {

			// Rows without a raw material start disabled, so Solve ignores their edits until they
			// are enabled.
			if (e.Row.Item is Oferta oferta && oferta.MateriaPrima == null)
				oferta.Enable = false;
		}

		private void CheckBox_Checked(object sender, RoutedEventArgs e) {
			// Commits the cell edit so the toggled value reaches the offer at once, letting Solve
			// react.
			datagrid.CommitEdit();
		}

		private void CheckBox_Unchecked(object sender, RoutedEventArgs e) {
			datagrid.CommitEdit();
		}

		private void CommandBinding_Close_Executed(object sender, ExecutedRoutedEventArgs e) {
			Close();
		}

		private void MenuItem_Change_Unit_Click(object sender, RoutedEventArgs e) {

			var menu = sender as MenuItem;
			// The menu header text must name a MassUnit, matched ignoring case.
			massUnit = (MassUnit) System.Enum.Parse(typeof(MassUnit), menu.Header.ToString(), true);
			// Re-rendering the latest solution also makes a clone of its problem the live one.
			Render(solucoes.Last());
		}
	}
}
