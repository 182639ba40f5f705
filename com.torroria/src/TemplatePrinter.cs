    /*
     * Builds PDF reports by turning report data into a JavaScript file and running the bundled
     * wkhtmltopdf converter on a local HTML template. Each concrete printer supplies its data
     * through GetData. ToPDF adds the shared header to that data, writes it as DATA.js beside
     * print.html, then starts the converter with footer and header options. The header and footer
     * are static, so every printer instance shares them; the caller sets them, fills the printer's
     * public fields, and then calls ToPDF. Utils flattens an object's public fields and properties
     * into the dictionary that gets serialized.
     */
    using Newtonsoft.Json;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using System.Text;
    using System.Threading;
    using com.torroria.domain;

    namespace com.torroria
    {
        /// <summary>
        /// AutoDual exposes the class's members to COM callers, who can then call SetHeader,
        /// SetFooter and ToPDF directly.
        /// </summary>
        [ComVisible(true), ClassInterface(ClassInterfaceType.AutoDual)]
        public abstract class TemplatePrinter
        {
            /// <summary>
            /// Set only by SetHeader and shared by all printers; if SetHeader was never called,
            /// ToPDF serializes the "header" entry as null.
            /// </summary>
            protected static object header;
            protected static string footer;

    
            /// <summary>
            /// Each call must return a new dictionary without a "header" key, because ToPDF adds
            /// that key with Dictionary.Add, which throws on a duplicate.
            /// </summary>
            protected abstract Dictionary<string, object> GetData();

            /// <summary>
            /// Stores an anonymous object whose property names match the parameter names, so the
            /// JSON header carries keys such as Nome and CodigoPostal.
            /// </summary>
            public void SetHeader(string Nome, string Morada, string Localidade, string CodigoPostal, string Produtor)
            {
                header = new
                {
                    Nome,
                    Morada,
                    Localidade,
                    CodigoPostal,
                    Produtor
                };
            }
            public void SetFooter(string footer)
            {
                TemplatePrinter.footer = footer;
            }
            public void ToPDF(string outputPDF)
            {
                var assembly = Assembly.GetExecutingAssembly();
                string path = Path.GetDirectoryName(assembly.Location) + @"\templates";
                // The two-letter UI language, for example "pt", goes into the lang query
                // parameter, and the concrete class name, for example "TemplateSolucao", goes into
                // content.
                var culture = System.Globalization.CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
                string urls = string.Format("{0}?content={1}&lang={2}", new Uri(path + @"\print.html").AbsoluteUri, GetType().Name, culture);
                // DATA.js is written into the same templates folder as print.html, and that folder
                // is also the converter's working directory.
                string outputFilename = path + @"\DATA.js";

                try
                {
                    var copyrightAttribute = assembly.GetCustomAttribute<AssemblyCopyrightAttribute>();
                    var copyright = copyrightAttribute.Copyright;
                    // PreserveReferencesHandling.Objects writes each object reached more than once
                    // in full only the first time, using $id and $ref markers, so shared domain
                    // objects are not repeated.
                    var settings = new JsonSerializerSettings
                    {
                        Formatting = Formatting.None,
                        PreserveReferencesHandling = PreserveReferencesHandling.Objects
                    };

                    var dictionary = GetData();
                    // This runs after GetData, so the shared header is added to the dictionary the
                    // subclass returned.
                    dictionary.Add("header", header);

                    // Converter e gravar DATA
                    File.WriteAllText(outputFilename, "var DATA=" + JsonConvert.SerializeObject(dictionary, settings) + ";");

                    // These strings are joined with spaces into one command line; the quoted
                    // values go through EscapeArgument, while urls is passed unquoted.
                    var data = new[]
                    {
                        "--footer-left \"" + EscapeArgument(footer) + "\"",
                        "--footer-right \"" + EscapeArgument(copyright) + "\"",
                        "--header-center \"[date] [time]\"",
                        "--header-right \"[page] / [toPage]\"",
                        "--footer-font-size 8",
                        "--header-font-size 8",
                        urls,
                        "\"" + EscapeArgument(outputPDF) + "\""
                    };
                    // Runs in the templates folder; it throws on a non-success exit code or a
                    // timeout, and either error is wrapped below.
                    Wkhtmltopdf(path, data);
                }
                catch (Exception e)
                {
                    // Any failure, including the converter's errors, is rethrown with the URL and
                    // the target PDF path, and the original exception is kept as the inner
                    // exception.
                    throw new Exception(String.Format("Problem generating PDF from HTML, URLs: {0} outputFilename: {1}", urls, outputPDF), e);
                }

                // This is reached only when conversion succeeded, because the catch block always
                // throws.
                File.Delete(outputFilename);
            }
            /// <summary>
            /// Turns null into an empty string and puts a backslash before each double quote, so
            /// a"b becomes a\"b inside the quoted argument.
            /// </summary>
            private static string EscapeArgument(string value)
            {
                return (value ?? string.Empty).Replace("\"", "\\\"");
            }
            public static void Wkhtmltopdf(string workingDirectory, string[] args)
            {
                var baseDirectory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                using (var process = new Process())
                {
                    // The converter is expected under a wkhtmltopdf folder next to this assembly,
                    // not in the working directory.
                    process.StartInfo.FileName = baseDirectory + @"\wkhtmltopdf\wkhtmltopdf.exe";
                    process.StartInfo.Arguments = string.Join(" ", args);
                    process.StartInfo.UseShellExecute = false;
                    process.StartInfo.RedirectStandardOutput = true;
                    process.StartInfo.RedirectStandardError = true;
                    process.StartInfo.RedirectStandardInput = true;
                    process.StartInfo.WorkingDirectory = workingDirectory;
                    process.StartInfo.CreateNoWindow = true;
                    // set up output and error asynchronous data handlers
                    StringBuilder output = new StringBuilder();
                    StringBuilder error = new StringBuilder();
                    // The same timeout, in milliseconds, is used for the process exit and for each
                    // of the two end-of-stream waits.
                    int timeout = 60000;

                    // Each handle is set once its stream reports end of data, so the code can wait
                    // until all output has been collected and not only until the process exits.
                    using (AutoResetEvent outputWaitHandle = new AutoResetEvent(false))
                    using (AutoResetEvent errorWaitHandle = new AutoResetEvent(false))
                    {
                        process.OutputDataReceived += (sender, e) =>
                        {
                            // A null Data value marks the end of the stream.
                            if (e.Data == null)
                            {
                                outputWaitHandle.Set();
                            }
                            else
                            {
                                output.AppendLine(e.Data);
                            }
                        };

                        process.ErrorDataReceived += (sender, e) =>
                        {
                            if (e.Data == null)
                            {
                                errorWaitHandle.Set();
                            }
                            else
                            {
                                error.AppendLine(e.Data);
                            }
                        };

                        process.Start();
                        // Reading both streams asynchronously keeps the converter from blocking on
                        // a full pipe while this thread waits for it to exit.
                        process.BeginOutputReadLine();
                        process.BeginErrorReadLine();

                        // Every wait uses the full 60000 ms, so a slow run can block up to three
                        // minutes. If any wait times out, the converter is stopped, its output is no
                        // longer read, and the collected standard error text is thrown.
                        if (process.WaitForExit(timeout) && outputWaitHandle.WaitOne(timeout) && errorWaitHandle.WaitOne(timeout))
                        {
                            // Process completed. Check process.ExitCode here.
                            switch (process.ExitCode)
                            {
                                case 0:
                                // Exit codes 0 and 2 are both accepted as success; any other code
                                // throws with the collected standard error text.
                                case 2:
                                    break;
                                default:
                                    throw new Exception(error.ToString());
                            }
                        }
                        else
                        {
                            if (!process.HasExited) process.Kill();
                            process.CancelOutputRead();
                            process.CancelErrorRead();
                            throw new TimeoutException(error.ToString());
                        }
                    }
                }
            }
        }

        [ComVisible(true), ClassInterface(ClassInterfaceType.AutoDual)]
        public class TemplateProblema : TemplatePrinter
        {
            /// <summary>
            /// Set by the caller before ToPDF; GetData flattens it with Utils.ObjectToDictionary.
            /// </summary>
            public Problema Problema;

            protected override Dictionary<string, object> GetData()
            {
                return Utils.ObjectToDictionary(Problema);
            }
        }
        [ComVisible(true), ClassInterface(ClassInterfaceType.AutoDual)]
        public class TemplateSolucao : TemplatePrinter
        {
            public Solucao Solucao;
            /// <summary>
            /// These three flags default to true and are read by GetData when it calls Clean.
            /// </summary>
            public bool Sensibilidade = true;
            public bool AnaliseNutricional = true;
            public bool MPsRejeitadas = true;

            protected override Dictionary<string, object> GetData()
            {
                return Clean(Solucao, Sensibilidade, MPsRejeitadas, AnaliseNutricional);
            }

            /// <summary>
            /// Changes the Variables list of the solucao it receives, so the caller's object stays
            /// filtered and re-sorted after the call.
            /// </summary>
            public static Dictionary<string, object> Clean(Solucao solucao, bool addSensibilidades, bool addRejeitadas, bool addAnaliseNutricional)
            {
                if (!addRejeitadas)
                {
                    // When rejected materials are left out, only variables with a nonzero Value
                    // are kept.
                    solucao.Variables = solucao.Variables.Where(v => v.Value != 0).ToList();
                }
                // Ordenar as variáveis
                solucao.Variables = solucao.Variables
                    .OrderByDescending(v => v.Value != 0)
                    .ThenBy(v => string.Format("{0:00000}", int.Parse(v.MateriaPrima.Family.Id)))
                    .ThenBy(v => string.Format("{0:00000}", int.Parse(v.MateriaPrima.Id)))
                    .ToList();

                // Converter para dictionary
                var dictionary = Utils.ObjectToDictionary(solucao);
                // Tirar sensibilidades
                if (!addSensibilidades)
                {
                    // The key name must match the member name on Solucao, because
                    // ObjectToDictionary uses member names as keys.
                    dictionary.Remove("Sensibilidades");
                }
                // Só manter nutrientes que interesssem
                if (addAnaliseNutricional)
                {
                    // Replaces the flattened list with a lazy filter that keeps only nutrients
                    // marked "S" for the problem's species; the filter runs when the JSON is
                    // written.
                    dictionary["AnaliseNutricional"] = solucao.AnaliseNutricional.Where(item => item.Nutriente.Especies[solucao.Problema.Especie.Id] == "S");
                }
                else
                {
                    dictionary.Remove("AnaliseNutricional");
                }
                return dictionary;
            }
        }

        [ComVisible(true), ClassInterface(ClassInterfaceType.AutoDual)]
        public class TabelaBalancas : TemplatePrinter
        {
            protected override Dictionary<string, object> GetData()
            {
                // Puts a list copy of the stored values under the single key "Balancas".
                return new Dictionary<string, object> { { "Balancas", Storage.Balancas.Values.ToList() } };
            }
        }
        [ComVisible(true), ClassInterface(ClassInterfaceType.AutoDual)]
        public class TabelaMoedas : TemplatePrinter
        {
            protected override Dictionary<string, object> GetData()
            {
                return new Dictionary<string, object> { { "Moedas", Storage.Moedas.Values.ToList() } };
            }
        }
        [ComVisible(true), ClassInterface(ClassInterfaceType.AutoDual)]
        public class ListagemPrecos : TemplatePrinter
        {
            /// <summary>
            /// Filled through addPrecos before ToPDF; each list added becomes one table, in the
            /// order it was added.
            /// </summary>
            private List<PrecosLista> listas = new List<PrecosLista>();

            public void addPrecos(PrecosLista precos)
            {
                listas.Add(precos);
            }

            protected override Dictionary<string, object> GetData()
            {
                // One table a list: a row for each raw material that the list prices.
                var dictionary = new Dictionary<string, object>();
                for (int i = 0; i < listas.Count; i++)
                {
                    var lista = listas[i];
                    // Keys are numbered from 1 and include the list's Moeda, so the second list
                    // gives "Precos 2 (" + its Moeda + ")". Each row holds Id, Nome and the price
                    // from the list.
                    dictionary.Add(string.Format("Precos {0} ({1})", i + 1, lista.Moeda), Storage.MateriasPrimas.Values
                        .Where(mp => lista.containsKey(mp.Id))
                        .Select(mp => new { mp.Id, mp.Nome, Preco = lista[mp.Id] })
                        .ToList());
                }
                return dictionary;
            }
        }

        internal class Utils
        {
            /// <summary>
            /// Collects every public field and public property, static ones included, with member
            /// names as keys and current values as values; obj must not be null.
            /// </summary>
            public static Dictionary<string, object> ObjectToDictionary(object obj)
            {
                var dictionaryFields = obj.GetType().GetFields().ToDictionary(field => field.Name, field => field.GetValue(obj));
                var dictionaryProperties = obj.GetType().GetProperties().ToDictionary(prop => prop.Name, prop => prop.GetValue(obj));
                // Fields come first and properties follow, and the final ToDictionary throws if
                // two members share a name.
                return dictionaryFields.Concat(dictionaryProperties).ToDictionary(o => o.Key, o => o.Value);
            }
        }
    }
