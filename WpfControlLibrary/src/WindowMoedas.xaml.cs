/*
 * Edits a list of Moeda records stored as JSON at the given path. The constructor loads the list,
 * or starts empty when the file is missing, and binds it as DataContext; the file is overwritten
 * with indented JSON when the window closes.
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
	public partial class WindowMoedas : WindowBase {

		private List<Moeda> moedas;

		string filePath;

		public WindowMoedas(string filePath) {

			InitializeComponent();
			this.filePath = filePath;

			if (File.Exists(filePath))
				moedas = JsonConvert.DeserializeObject<List<Moeda>>(File.ReadAllText(filePath));
			else moedas = new List<Moeda>();

			// Closing serializes this same list instance, so edits made through the bindings are
			// what reach the file.
			DataContext = moedas;
		}

		private void MenuItem_Export_PDF(object sender, RoutedEventArgs e) {

			SaveFileDialog dlg = new SaveFileDialog {
				Filter = "PDF (*.pdf)|*.pdf",
				InitialDirectory = Settings.Default.caminhoExport,
				FileName = Path.GetFileNameWithoutExtension(filePath),
			};

			// ShowDialog returns false on cancel, so no PDF is written.
			if (dlg.ShowDialog() == false)
				return;

			new TabelaMoedas().ToPDF(dlg.FileName);
			Utils.NewPDFGenerated(dlg.FileName);
		}

		private void WindowBase_Closing(object sender, CancelEventArgs e) {
			File.WriteAllText(filePath, JsonConvert.SerializeObject(moedas, Formatting.Indented));
		}
	}
}
