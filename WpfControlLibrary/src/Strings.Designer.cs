namespace WpfControlLibrary {
    
    
    /// <summary>
    /// ResourceManager class for accessing strongly typed resources.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public class Strings {
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;
        internal Strings() {
        }
        /// <summary>
        /// Retrieves the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("WpfControlLibrary.Strings", typeof(Strings).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        /// <summary>
        /// Overrides the current thread's CurrentUICulture property for all
        /// resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        public static string add {
            get {
                return ResourceManager.GetString("add", resourceCulture);
            }
        }
        public static string averageCost {
            get {
                return ResourceManager.GetString("averageCost", resourceCulture);
            }
        }
        public static string balancas {
            get {
                return ResourceManager.GetString("balancas", resourceCulture);
            }
        }
        public static string code {
            get {
                return ResourceManager.GetString("code", resourceCulture);
            }
        }
        public static string consumptionsRM {
            get {
                return ResourceManager.GetString("consumptionsRM", resourceCulture);
            }
        }
        public static string copyToLeft {
            get {
                return ResourceManager.GetString("copyToLeft", resourceCulture);
            }
        }
        public static string copyToRight {
            get {
                return ResourceManager.GetString("copyToRight", resourceCulture);
            }
        }
        public static string cost {
            get {
                return ResourceManager.GetString("cost", resourceCulture);
            }
        }
        public static string currencies {
            get {
                return ResourceManager.GetString("currencies", resourceCulture);
            }
        }
        public static string currency {
            get {
                return ResourceManager.GetString("currency", resourceCulture);
            }
        }
        public static string delete {
            get {
                return ResourceManager.GetString("delete", resourceCulture);
            }
        }
        public static string details {
            get {
                return ResourceManager.GetString("details", resourceCulture);
            }
        }
        public static string dualValue {
            get {
                return ResourceManager.GetString("dualValue", resourceCulture);
            }
        }
        public static string edit {
            get {
                return ResourceManager.GetString("edit", resourceCulture);
            }
        }
        public static string exchange {
            get {
                return ResourceManager.GetString("exchange", resourceCulture);
            }
        }
        public static string export {
            get {
                return ResourceManager.GetString("export", resourceCulture);
            }
        }
        public static string file {
            get {
                return ResourceManager.GetString("file", resourceCulture);
            }
        }
        public static string fileClose {
            get {
                return ResourceManager.GetString("fileClose", resourceCulture);
            }
        }
        public static string fileNew {
            get {
                return ResourceManager.GetString("fileNew", resourceCulture);
            }
        }
        public static string fileOpen {
            get {
                return ResourceManager.GetString("fileOpen", resourceCulture);
            }
        }
        public static string fileSave {
            get {
                return ResourceManager.GetString("fileSave", resourceCulture);
            }
        }
        public static string fileSaveAs {
            get {
                return ResourceManager.GetString("fileSaveAs", resourceCulture);
            }
        }
        public static string from {
            get {
                return ResourceManager.GetString("from", resourceCulture);
            }
        }
        public static string fromResult {
            get {
                return ResourceManager.GetString("fromResult", resourceCulture);
            }
        }
        public static string globalConstraints {
            get {
                return ResourceManager.GetString("globalConstraints", resourceCulture);
            }
        }
        public static string globalSensivity {
            get {
                return ResourceManager.GetString("globalSensivity", resourceCulture);
            }
        }
        public static string group {
            get {
                return ResourceManager.GetString("group", resourceCulture);
            }
        }
        public static string groups {
            get {
                return ResourceManager.GetString("groups", resourceCulture);
            }
        }
        public static string history {
            get {
                return ResourceManager.GetString("history", resourceCulture);
            }
        }
        public static string id {
            get {
                return ResourceManager.GetString("id", resourceCulture);
            }
        }
        public static string lastBuy {
            get {
                return ResourceManager.GetString("lastBuy", resourceCulture);
            }
        }
        public static string localSensitivity {
            get {
                return ResourceManager.GetString("localSensitivity", resourceCulture);
            }
        }
        public static string max {
            get {
                return ResourceManager.GetString("max", resourceCulture);
            }
        }
        public static string min {
            get {
                return ResourceManager.GetString("min", resourceCulture);
            }
        }
        public static string moeda_nao_existente {
            get {
                return ResourceManager.GetString("moeda_nao_existente", resourceCulture);
            }
        }
        public static string mpsIncluidas {
            get {
                return ResourceManager.GetString("mpsIncluidas", resourceCulture);
            }
        }
        public static string multiBlend {
            get {
                return ResourceManager.GetString("multiBlend", resourceCulture);
            }
        }
        public static string multiply {
            get {
                return ResourceManager.GetString("multiply", resourceCulture);
            }
        }
        public static string name {
            get {
                return ResourceManager.GetString("name", resourceCulture);
            }
        }
        public static string nutrient {
            get {
                return ResourceManager.GetString("nutrient", resourceCulture);
            }
        }
        public static string offers {
            get {
                return ResourceManager.GetString("offers", resourceCulture);
            }
        }
        public static string partialconsumptions {
            get {
                return ResourceManager.GetString("partialconsumptions", resourceCulture);
            }
        }
        public static string precisao {
            get {
                return ResourceManager.GetString("precisao", resourceCulture);
            }
        }
        public static string prices {
            get {
                return ResourceManager.GetString("prices", resourceCulture);
            }
        }
        public static string pricesManagement {
            get {
                return ResourceManager.GetString("pricesManagement", resourceCulture);
            }
        }
        public static string problem {
            get {
                return ResourceManager.GetString("problem", resourceCulture);
            }
        }
        public static string problems {
            get {
                return ResourceManager.GetString("problems", resourceCulture);
            }
        }
        public static string qtpercent {
            get {
                return ResourceManager.GetString("qtpercent", resourceCulture);
            }
        }
        public static string qttotal {
            get {
                return ResourceManager.GetString("qttotal", resourceCulture);
            }
        }
        public static string quantity {
            get {
                return ResourceManager.GetString("quantity", resourceCulture);
            }
        }
        public static string rawMaterial {
            get {
                return ResourceManager.GetString("rawMaterial", resourceCulture);
            }
        }
        public static string relacoes {
            get {
                return ResourceManager.GetString("relacoes", resourceCulture);
            }
        }
        public static string restricoes {
            get {
                return ResourceManager.GetString("restricoes", resourceCulture);
            }
        }
        public static string result {
            get {
                return ResourceManager.GetString("result", resourceCulture);
            }
        }
        public static string saveChangesQuestion {
            get {
                return ResourceManager.GetString("saveChangesQuestion", resourceCulture);
            }
        }
        public static string solution {
            get {
                return ResourceManager.GetString("solution", resourceCulture);
            }
        }
        public static string solutions {
            get {
                return ResourceManager.GetString("solutions", resourceCulture);
            }
        }
        public static string status {
            get {
                return ResourceManager.GetString("status", resourceCulture);
            }
        }
        public static string teores {
            get {
                return ResourceManager.GetString("teores", resourceCulture);
            }
        }
        public static string till {
            get {
                return ResourceManager.GetString("till", resourceCulture);
            }
        }
        public static string tillResult {
            get {
                return ResourceManager.GetString("tillResult", resourceCulture);
            }
        }
        public static string total {
            get {
                return ResourceManager.GetString("total", resourceCulture);
            }
        }
        public static string type {
            get {
                return ResourceManager.GetString("type", resourceCulture);
            }
        }
        public static string value {
            get {
                return ResourceManager.GetString("value", resourceCulture);
            }
        }
    }
}
