/*
 * Provides WPF value converters and two windows for editing raw-material price lists.
 * WindowPrecosManagement finds production units on disk and shows the price files of two chosen
 * units side by side. It copies or deletes the selected files between them and opens a price file
 * in WindowPrecos. WindowPrecos loads a PrecosLista and shows one GridLine per raw material, next
 * to last-purchase and average price lists. It converts all three lists between currencies using
 * stored exchange rates and tracks unsaved edits through the list's PropertyChanged event. The
 * converters map empty text to NaN, zero or infinity, and show masses in a chosen unit while
 * storing kilograms.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media.Animation;
using com.torroria.domain;
using com.torroria.domain.Abstract;
using System.CodeDom.Compiler;
using System.Collections;
using System.ComponentModel;
using System.Net;
using System.Windows.Input;
using System.IO;
using Microsoft.Win32;
using Microsoft.VisualBasic;
using com.torroria.optimization;
using UnitsNet;
using Newtonsoft.Json.Linq;
using static System.Windows.Clipboard;
using UnitsNet.Units;

namespace WpfControlLibrary
{
    /// <summary>
    /// Classe para armazenar histórico de uma formulação com sua diferença em relação a formulação alvo
    /// </summary>
    public class ViewHistory
    {
        /// <summary>
        /// Pairs a solution with its difference from the target formulation and an identifier.
        /// </summary>
        public SolucaoMulti Solucao { get; set; }
        public double Diff { get; set; }
        public int Id { get; set; }
    }
    /// <summary>
    /// Converte um infinito do xaml para ser aceito na variável
    /// </summary>
    public class MaxInfinityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Empty text becomes positive infinity, so clearing a maximum field means no upper
            // limit. Any other value passes through unchanged for the binding's own conversion.
            if (value as string == string.Empty)
            {
                return Double.PositiveInfinity;
            }
            else
            {
                return value;
            }
        }
    }
    /// <summary>
    /// Converte um valor nulo do xaml para ser aceito na variável
    /// </summary>
    public class MinZeroConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Empty text becomes the boxed integer 0, so clearing a minimum field means a lower
            // limit of zero. Other values pass through unchanged.
            if (value as string == string.Empty)
            {
                return 0;
            }
            else
            {
                return value;
            }
        }
    }
    public class MassConverter : IMultiValueConverter
    {
        /// <summary>
        /// Holds the unit from the last Convert call; ConvertBack uses it to read numbers typed
        /// without a unit.
        /// </summary>
        private MassUnit unit;
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Returning UnsetValue while the mass binding has no value yet makes the binding show
            // its fallback instead of parsing nothing.
            if (values[0] == DependencyProperty.UnsetValue)
            {
                return values[0];
            }
            // values[0] is a mass in kilograms and values[1] the display unit. For example, 1500
            // with MassUnit.Tonne formats as 1.50 followed by the tonne abbreviation, since N
            // defaults to two decimals.
            double newMass = Double.Parse(values[0].ToString());
            unit = (MassUnit)values[1];

            return string.Format(culture, "{0:N} {1}", Mass.FromKilograms(newMass).As(unit), Mass.GetAbbreviation(unit, culture));

        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            Mass m;
            // Empty text is handed back as it is, with no conversion.
            if (value is string s && s == string.Empty)
            {
                return new object[] { value };
            }
            // Text that already carries a unit, such as "2 kg", is parsed directly. A bare number
            // fails here and is retried with the last display unit appended: "2" shown in grams
            // becomes "2 g", which is 0.002 kg.
            if (Mass.TryParse(value.ToString(), out m))
            {
                value = m.Kilograms;
            }
            else if (Mass.TryParse(string.Format("{0} {1}", value, Mass.GetAbbreviation(unit)), out m))
            {
                value = m.Kilograms;
            }
            else
            {
                // Unparsable text is returned as a string, so the binding's conversion to a number
                // fails and the source is not updated with a wrong mass.
                value = "invalid format";
            }
            return new object[] { value };
        }
    }
    public class MassPriceConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (values[0] == DependencyProperty.UnsetValue)
            {
                return values[0];
            }
            // Reads values[0] as an amount in the unit given by values[1] and returns it in
            // kilograms. For example, 1000 with MassUnit.Gram gives 1.
            Double number = Double.Parse(values[0].ToString());
            MassUnit unit = (MassUnit)values[1];
            return Mass.From(number, unit).Kilograms;

        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            // The converter only works toward the target, so bindings using it must be one-way.
            throw new NotSupportedException();
        }
    }
}
namespace WpfControlLibrary {
    public partial class WindowPrecos : WindowBase {
        
        /// <summary>
        /// Path of the loaded or last saved .prc file. It is null for a new list, which makes Save
        /// fall back to Save As.
        /// </summary>
        private string filePath;
        
        private string initialDirectory;
        
        /// <summary>
        /// The editable price list. Only this list is saved, exported or changed by the Edit menu;
        /// the other two lists only supply comparison columns.
        /// </summary>
        private PrecosLista lista;
        
        
        private PrecosLista listaUltimaCompra;
        
        
        private PrecosLista listaPrecoMedio;

        /// <summary>
        ///     Propriedade para calcular quando a janela já foi modificada 
        ///     apartir do ultima vez que foi salvo
        /// </summary>
        private bool isModified;
        
        private IEnumerable<MenuItem> MenusCurrencies;
        
        /// <summary>
        /// Currency code to value of 1 / Cambio, as built by getStorageRates. SetCurrency divides
        /// two of these values to get a conversion factor.
        /// </summary>
        private Dictionary<string, double> rates;
        
        public string FilePath {
            get {
                return this.filePath;
            }
        }
        
        /// <summary>
        /// Every list starts in EUR. The rates and currency menu items must exist before
        /// InitializeComponent, because the DataContext built later binds to them. A null or
        /// missing filePath fails File.Exists, so the window opens with an empty list.
        /// </summary>
        public WindowPrecos(string initialDirectory, string filePath = null, PrecosLista ultimaCompra = null, PrecosLista medio = null) {
            this.initialDirectory = initialDirectory;
            this.lista = new PrecosLista { Moeda = "EUR" };
            this.listaUltimaCompra = (ultimaCompra ?? new PrecosLista { Moeda = "EUR" });
            this.listaPrecoMedio = (medio ?? new PrecosLista { Moeda = "EUR" });
            this.rates = this.getStorageRates();
            this.MenusCurrencies = this.rates.Keys.Select(name => new MenuItem {
                Header = name
            });
            this.InitializeComponent();
            if (File.Exists(filePath)) {
                this.LoadLista(filePath);
            }
            else {
                this.updateContext();
            }
        }
        
        /// <summary>
        /// Sets the title from path, modification date and currency, then clears isModified,
        /// because the freshly loaded list matches the file.
        /// </summary>
        private void LoadLista(string filePath) {
            this.filePath = filePath;
            this.lista = PrecosLista.Load(filePath);
            // LoadLista passes the list's own currency, so the factor is 1 and SetCurrency only
            // refreshes the grid; if that currency is not among the stored rates, the message
            // shows and the grid is refreshed unconverted.
            this.Title = string.Format("{0} ({1}) [{2}]", filePath, this.lista.ModifiedOn, this.lista.Moeda);
            this.SetCurrency(this.lista.Moeda);
            this.isModified = false;
        }
        
        private void SetCurrency(string currency) {
            // An unknown currency shows a message and only refreshes the grid, so all three lists
            // keep their amounts and currency.
            if (!this.rates.ContainsKey(currency)) {
                System.Windows.Forms.MessageBox.Show(string.Format(Strings.moeda_nao_existente, currency));
                this.updateContext();
                return;
            }
            // The factor is rates[target] / rates[current]. With current rate 1 and target rate
            // 1.1, a price of 10 becomes 11. All three lists are scaled by the same factor so the
            // comparison columns stay in the chosen currency.
            double factor = 1 / this.rates[this.lista.Moeda] * this.rates[currency];
            this.lista.multiply(factor);
            this.lista.Moeda = currency;
            this.listaUltimaCompra.multiply(factor);
            this.listaUltimaCompra.Moeda = currency;
            this.listaPrecoMedio.multiply(factor);
            this.listaPrecoMedio.Moeda = currency;
            this.updateContext();
        }
        
        private void updateContext() {
            // Builds one line per stored raw material, including materials without a price.
            // OrderByDescending on a bool puts priced lines (true) before unpriced ones, and each
            // group is ordered by the numeric Id.
            List<GridLine> gridLinesMPs = com.torroria.Storage.MateriasPrimas.Values.Select(mp =>
                new GridLine(lista) {
                    MateriaPrima = mp, 
                    Preco = this.GetPrice(lista, mp.Id), 
                    UltimaCompra = this.GetPrice(listaUltimaCompra, mp.Id), 
                    Medio = this.GetPrice(listaPrecoMedio, mp.Id)
                })
                .OrderByDescending(line => !double.IsNaN(line.Preco))
                .ThenBy(line => line.Id)
                .ToList();
            // A new anonymous object is assigned each time so every binding re-reads the list, the
            // grid and the currency menu.
            this.DataContext = new
            {
                rates = MenusCurrencies,
                Lista = lista,
                Grid = gridLinesMPs
            };
            // Removing before adding keeps exactly one handler on the list, however often
            // updateContext runs for the same list.
            this.lista.PropertyChanged -= this.Lista_PropertyChanged;
            this.lista.PropertyChanged += this.Lista_PropertyChanged;
        }
        
        private void Lista_PropertyChanged(object sender, PropertyChangedEventArgs e) {
            this.isModified = true;
        }
        
        /// <summary>
        /// A raw material missing from a list yields NaN, which HideNaNConverter shows as an empty
        /// cell.
        /// </summary>
        private double GetPrice(PrecosLista precos, string mpId) {
            if (!precos.containsKey(mpId)) {
                return Double.NaN;
            }
            return precos[mpId];
        }
        
        private void CommandBinding_Open_Executed(object sender, ExecutedRoutedEventArgs e) {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Filter = "Prices (*.prc)|*.prc";
            ofd.InitialDirectory = this.initialDirectory;
            if (ofd.ShowDialog() == true) {
                this.LoadLista(ofd.FileName);
            }
        }
        
        private void CommandBinding_SaveAs_Executed(object sender, ExecutedRoutedEventArgs e) {
            SaveFileDialog sfd = new SaveFileDialog();
            sfd.Filter = "Prices (*.prc)|*.prc";
            sfd.InitialDirectory = this.initialDirectory;
            if (sfd.ShowDialog() == true) {
                // Setting filePath before calling Save lets Save write to the chosen file. A
                // cancelled dialog leaves filePath unchanged and ends the Save / Save As round
                // trip.
                this.filePath = sfd.FileName;
                this.CommandBinding_Save_Executed(sender, e);
            }
        }
        
        private void CommandBinding_Save_Executed(object sender, ExecutedRoutedEventArgs e) {
            if (filePath != null) {
                this.lista.save(filePath);
                this.isModified = false;
                // Reloading from the file refreshes the title with the new modification date and
                // re-subscribes to the reloaded list.
                this.LoadLista(this.filePath);
            }
            else {
                this.CommandBinding_SaveAs_Executed(sender, e);
            }
        }
        
        private void CommandBinding_New_Executed(object sender, ExecutedRoutedEventArgs e) {
            this.filePath = null;
            // Only the edited list is replaced; the last-purchase and average lists stay as they
            // were.
            this.lista = new PrecosLista { Moeda = "EUR" };
            this.Title = "New";
            // A new list counts as modified, so closing asks whether to save it even if it is
            // empty.
            this.isModified = true;
            this.updateContext();
        }
        
        private void CommandBinding_Close_Executed(object sender, ExecutedRoutedEventArgs e) {
            this.Close();
        }
        
        private void MenuItem_Currency_Click(object sender, RoutedEventArgs e) {
            MenuItem eventSender = e.OriginalSource as MenuItem;
            // Unchecks every currency entry of the parent menu and checks only the clicked one, so
            // at most one currency shows as selected.
            foreach (MenuItem mI in (sender as MenuItem).Items) {
                mI.IsChecked = false;
            }
            eventSender.IsChecked = true;
        }
        
        private void MenuItem_Currency_Checked(object sender, RoutedEventArgs e) {
            MenuItem eventSender = e.OriginalSource as MenuItem;
            // The menu item header is the currency code, since each item was created from a key of
            // rates.
            this.SetCurrency(eventSender.Header.ToString());
        }
        
        private Dictionary<string, double> getStorageRates() {
            // Stores the inverse of each stored Cambio, so a currency with Cambio 0.5 gets the
            // value 2.
            return com.torroria.Storage.Moedas.Values.ToDictionary(m => m.Codigo, m => 1 / m.Cambio);
        }
        
        private Dictionary<string, double> getWebRates() {
            Dictionary<string, double> rates = new Dictionary<string, double>();
            using (WebClient wc = new WebClient()) {
                try {
                    // The response is expected to hold a base currency code and a rates object of
                    // code/value pairs. The base currency gets the value 1.
                    JToken jtoken = JObject.Parse(wc.DownloadString("http://api.fixer.io/latest"));
                    rates[(string)jtoken.SelectToken("base")] = 1;
                    jtoken.SelectToken("rates").Select(e => e as JProperty).ToList().ForEach(e => {
                        rates[e.Name] = (double)e.Value;
                    });
                }
                catch (Exception e) {
                    // On any download or parse failure, the message goes to the console and
                    // whatever rates were read so far are returned, possibly none.
                    Console.WriteLine(e.Message);
                }
            }
            return rates;
        }
        
        private void MenuItem_Edit_Add(object sender, RoutedEventArgs e) {
            // InputBox returns an empty string when cancelled. double.Parse then throws, the catch
            // ignores it, and the list stays unchanged.
            string value = Interaction.InputBox("Value", "", "", -1, -1);
            try {
                this.lista.add(double.Parse(value));
                this.updateContext();
            }
            catch (Exception) {
            }
        }
        
        private void MenuItem_Edit_Multiply(object sender, RoutedEventArgs e) {
            string value = Interaction.InputBox("Value", "", "", -1, -1);
            try {
                // Scales every price in the edited list only. The comparison lists are not
                // multiplied.
                this.lista.multiply(double.Parse(value));
                this.updateContext();
            }
            catch (Exception) {
            }
        }
        
        private void MenuItem_Export_PDF(object sender, RoutedEventArgs e) {
            SaveFileDialog sfd = new SaveFileDialog();
            sfd.Filter = "PDF (*.pdf)|*.pdf";
            sfd.InitialDirectory = com.torroria.UIHelper.Settings.Default.caminhoExport;
            sfd.FileName = Path.GetFileNameWithoutExtension(this.filePath);
            if (sfd.ShowDialog() == false) {
                return;
            }
            com.torroria.ListagemPrecos listagem = new com.torroria.ListagemPrecos();
            // Drops unpriced entries from the edited list itself, not from a copy, before it is
            // handed to the PDF listing.
            this.lista.Precos = this.lista.Precos.Where(p => !double.IsNaN(p.Value)).ToDictionary(p => p.Key, p => p.Value);
            listagem.addPrecos(lista);
            listagem.ToPDF(sfd.FileName);
            com.torroria.UIHelper.Utils.NewPDFGenerated(sfd.FileName);
        }
        
        private void MenuItem_Export_CSV(object sender, RoutedEventArgs e) {
            SaveFileDialog sfd = new SaveFileDialog();
            sfd.Filter = "CSV (*.csv)|*.csv";
            sfd.InitialDirectory = com.torroria.UIHelper.Settings.Default.caminhoExport;
            string resultadoCSV;
            if (sfd.ShowDialog() == false) {
                return;
            }
            // The CSV text is produced by copying the whole grid with headers to the clipboard and
            // reading it back in comma-separated format. This replaces the current clipboard
            // contents.
            this.dataGrid.SelectAll();
            this.dataGrid.ClipboardCopyMode = DataGridClipboardCopyMode.IncludeHeader;
            ApplicationCommands.Copy.Execute(null, dataGrid);
            resultadoCSV = GetData(DataFormats.CommaSeparatedValue) as string;
            this.dataGrid.UnselectAllCells();
            using (StreamWriter w = new StreamWriter(sfd.FileName, false, System.Text.Encoding.GetEncoding("windows-1252"))) {
                // Every comma becomes a semicolon, including commas inside cell text. The file is
                // written in Windows-1252 encoding.
                w.WriteLine(resultadoCSV.Replace(",", ";"));
                w.Close();
            }
        }
        
        private void dataGrid_PreviewKeyDown(object sender, KeyEventArgs e) {
            DataGrid eventSender = sender as DataGrid;
            // Delete clears only cells of the price column by setting them to NaN through
            // GridLine, which writes into the list and raises PropertyChanged. The key is not
            // marked handled.
            if (Key.Delete == e.Key) {
                foreach (DataGridCellInfo info in eventSender.SelectedCells) {
                    if (info.Column.SortMemberPath == "Preco") {
                        ((GridLine)info.Item).Preco = Double.NaN;
                    }
                }
            }
        }
        
        private void Window_Closing(object sender, CancelEventArgs e) {
            if (isModified) {
                // Yes saves, or opens Save As for a new list. No closes without saving. Cancel
                // keeps the window open.
                MsgBoxResult dialogResult = Interaction.MsgBox(Strings.saveChangesQuestion, MsgBoxStyle.YesNoCancel, "TorroRia");
                if (dialogResult == MsgBoxResult.Yes) {
                    this.CommandBinding_Save_Executed(sender, null);
                    // A cancelled Save As leaves the list unsaved, so the window stays open.
                    e.Cancel = isModified;
                }
                else if (dialogResult == MsgBoxResult.Cancel) {
                    e.Cancel = true;
                }
            }
        }
    }
    
    /// <summary>
    /// Classe para usar nos Bindings da Janela de <see cref="WindowPrecos"/>
    /// </summary>
    class GridLine : ObservableObject
    {
        /// <summary>
        /// The shared edited list. Reading and writing Preco go straight to it, so grid edits
        /// change the list without a copy.
        /// </summary>
        private PrecosLista lista;
    
        public double Preco { 
            get { 
                // Returns NaN when the list has no entry for this raw material's Id, instead of
                // indexing a missing key.
                if(!lista.containsKey(MateriaPrima.Id))
                {
                    return double.NaN;
                }
                return lista[MateriaPrima];
            } 
            set {
                lista[MateriaPrima] = value;
                NotifyPropertyChanged("Preco");
            }
        }
        public MateriaPrima MateriaPrima { get; set; }
        /// <summary>
        /// UltimaCompra and Medio are fixed when the line is built, so they change only when
        /// updateContext rebuilds the grid.
        /// </summary>
        public double UltimaCompra { get; set; }
        public double Medio { get; set; }
        /// <summary>
        /// Parses the raw material's Id as an integer for sorting, so a non-numeric Id throws here.
        /// </summary>
        public int Id { get { return int.Parse(MateriaPrima.Id); } }
        /// <summary>
        /// Contrato da linha com a Lista de <see cref="PrecosLista"/>
        /// </summary>
        /// <param name="lista"><see cref="PrecosLista"/> que guarda os Preços das Matérias-Primas</param>
        public GridLine(PrecosLista lista)
        {
            this.lista = lista;
        }
    }
    /// <summary>
    /// Interface IConverter utilizada xaml. 
    /// Esta classe impede que o valor <see cref="Double.NaN"/> apareça 
    /// como valor quando o IsReadOnly do grid default é false
    /// </summary>
    class HideNaNConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Casts value to double, so the binding must supply a double. NaN is shown as an empty
            // cell.
            if (Double.IsNaN((double)value))
            {
                return string.Empty;
            }
            else
            {
                return value;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Clearing a cell's text converts back to NaN, which removes the visible price.
            if (value as string == string.Empty)
            {
                return double.NaN;
            }
            else
            {
                return value;
            }
        }
    }
}



namespace WpfControlLibrary {
    
    
    public partial class WindowPrecosManagement : WindowBase {
        
        private IList<UnProd> unProds;
        
        private IList<Price> prices1;
        
        private IList<Price> prices2;
        
        public WindowPrecosManagement(string locPath) {
            this.InitializeComponent();
            // A unit is any subfolder of data containing user.dat. Folders are ordered by their
            // name as an integer, and names that are not integers sort last under int.MaxValue.
            // For example, folders 2, 10 and abc are ordered 2, 10, abc.
            this.unProds = Directory.EnumerateDirectories(locPath + "\\data").Where(path => File.Exists(path + "\\user.dat")).OrderBy(p => {
                int idx = 0;
                if (int.TryParse(Path.GetFileName(p), out idx)) {
                    return idx;
                }
                return int.MaxValue;
            }).Select(path => {
                // The display name is the folder name plus bytes 4 to 43 of user.dat, decoded with
                // the system default encoding.
                byte[] name = File.ReadAllBytes(path + "\\user.dat").Skip(4).Take(40).ToArray();
                return new UnProd { Name = Path.GetFileName(path) + " - " + System.Text.Encoding.Default.GetString(name), Path = path, Id = Path.GetFileName(path) };
            }).ToList();
            this.update();
        }
        
        private void ComboBox_SelectionChanged_1(object sender, SelectionChangedEventArgs e) {
            // Reloads the price files of the unit just selected in the first combo box.
            UnProd selected = e.AddedItems[0] as UnProd;
            this.prices1 = selected.getPrices();
            this.update();
        }
        
        private void ComboBox_SelectionChanged_2(object sender, SelectionChangedEventArgs e) {
            UnProd selected = e.AddedItems[0] as UnProd;
            this.prices2 = selected.getPrices();
            this.update();
        }
        
        private void Button_Click_Copy_1(object sender, RoutedEventArgs e) {
            UnProd destination = this.combo2.SelectedItem as UnProd;
            if (destination == null || this.prices1 == null) {
                return;
            }
            // After copying, the destination side is reloaded so the newly copied files appear.
            this.copy(this.prices1, destination);
            this.prices2 = destination.getPrices();
            this.update();
        }
        
        private void Button_Click_Copy_2(object sender, RoutedEventArgs e) {
            UnProd destination = this.combo1.SelectedItem as UnProd;
            if (destination == null || this.prices2 == null) {
                return;
            }
            this.copy(this.prices2, destination);
            this.prices1 = destination.getPrices();
            this.update();
        }
        
        private void Button_Click_Delete_2(object sender, RoutedEventArgs e) {
            if (this.combo2.SelectedIndex == -1) {
                return;
            }
            UnProd selected = this.combo2.SelectedItem as UnProd;
            this.delete(this.prices2);
            this.prices2 = selected.getPrices();
            this.update();
        }
        
        private void Button_Click_Delete_1(object sender, RoutedEventArgs e) {
            if (this.combo1.SelectedIndex == -1) {
                return;
            }
            UnProd selected = this.combo1.SelectedItem as UnProd;
            this.delete(this.prices1);
            this.prices1 = selected.getPrices();
            this.update();
        }
        
        private void copy(IList<Price> prices, UnProd unProdDest) {
            try {
                prices.Where(p => p.IsSelected).ToList().ForEach(p => {
                    // File.Copy does not overwrite. A file that already exists throws, the message
                    // is shown, and later selected files are not copied, while earlier ones stay
                    // copied.
                    File.Copy(p.Path, unProdDest.Path + "\\prices\\" + Path.GetFileName(p.Path));
                });
            }
            catch (Exception ex) {
                System.Windows.MessageBox.Show(ex.Message);
            }
        }
        
        private void delete(IList<Price> prices) {
            try {
                prices.Where(p => p.IsSelected).ToList().ForEach(p => {
                    // Deletes the selected files from disk. The first failure shows its message
                    // and stops the rest.
                    File.Delete(p.Path);
                });
            }
            catch (Exception ex) {
                System.Windows.MessageBox.Show(ex.Message);
            }
        }
        
        private void update() {
            this.DataContext = new
            {
                UnProds = unProds,
                Prices1 = prices1,
                Prices2 = prices2
            };
        }
        
        public void setUnProd1(string unProdId1) {
            this.setUnProd(unProdId1, this.combo1);
        }
        
        public void setUnProd2(string unProdId2) {
            this.setUnProd(unProdId2, this.combo2);
        }
        
        private void setUnProd(string unProdId, ComboBox cb) {
            // An unknown id leaves the combo box selection unchanged.
            UnProd unProd = this.unProds.FirstOrDefault(u => u.Id == unProdId);
            if (unProd != null) {
                cb.SelectedItem = unProd;
            }
        }
        
        private void Button_Click(object sender, RoutedEventArgs e) {
            Price price = (sender as Button).DataContext as Price;
            PrecosLista ultimaCompra = null;
            PrecosLista medio = null;
            // The last-purchase and average-price lists are looked up in a stocks folder beside
            // the price file's folder. A missing file leaves that list null, and WindowPrecos then
            // starts an empty EUR list for it.
            string ultimaCompraPath = Path.Combine(Path.GetDirectoryName(price.Path), "..", "stocks", "_u_compra.prc");
            string medioPath = Path.Combine(Path.GetDirectoryName(price.Path), "..", "stocks", "_p_m_c.prc");
            if (File.Exists(ultimaCompraPath)) {
                ultimaCompra = PrecosLista.Load(ultimaCompraPath);
            }
            if (File.Exists(medioPath)) {
                medio = PrecosLista.Load(medioPath);
            }
            // The editor opens modally, so the reload below runs only after it closes.
            new WindowPrecos(Path.GetDirectoryName(price.Path), price.Path, ultimaCompra, medio).ShowDialog();
            // Both sides are reloaded because the editor may have saved new or changed files in
            // either unit.
            if (this.combo1.SelectedItem != null) {
                this.prices1 = (this.combo1.SelectedItem as UnProd).getPrices();
            }
            if (this.combo2.SelectedItem != null) {
                this.prices2 = (this.combo2.SelectedItem as UnProd).getPrices();
            }
            this.update();
        }
    }
}
