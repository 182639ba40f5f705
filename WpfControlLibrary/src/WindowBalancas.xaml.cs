/*
 * Edits a list of Balanca records kept as JSON at the given path. The constructor loads the list,
 * or starts with an empty one when no file exists, and binds it as the window's DataContext;
 * closing writes the same list back over the file as indented JSON.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;
using com.torroria;
using com.torroria.domain;
using com.torroria.UIHelper;
using Newtonsoft.Json;
using Application = System.Windows.Application;
using ListViewItem = System.Windows.Controls.ListViewItem;
using MenuItem = System.Windows.Controls.MenuItem;
using Path = System.IO.Path;
using Utils = com.torroria.UIHelper.Utils;

namespace WpfControlLibrary {
	public partial class WindowBalancas : WindowBase {

		private List<Balanca> balancas;

		string filePath;

		public WindowBalancas(string filePath) {

			InitializeComponent();
			this.filePath = filePath;

			if (File.Exists(filePath))
				balancas = JsonConvert.DeserializeObject<List<Balanca>>(File.ReadAllText(filePath));
			else balancas = new List<Balanca>();

			// The Closing handler serializes this very instance, so changes made through the
			// bindings are what get saved.
			DataContext = balancas;
		}

		private void MenuItem_Export_PDF(object sender, RoutedEventArgs e) {

			SaveFileDialog dlg = new SaveFileDialog {
				Filter = @"PDF (*.pdf)|*.pdf",
				InitialDirectory = Settings.Default.caminhoExport,
				FileName = Path.GetFileNameWithoutExtension(filePath),
			};

			// Cancelling the dialog returns false and skips the export.
			if (dlg.ShowDialog() == false)
				return;

			new TabelaBalancas().ToPDF(dlg.FileName);
			Utils.NewPDFGenerated(dlg.FileName);
		}

		private void WindowBase_Closing(object sender, CancelEventArgs e) {
			File.WriteAllText(filePath, JsonConvert.SerializeObject(balancas, Formatting.Indented));
		}
	}
}
