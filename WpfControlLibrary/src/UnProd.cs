using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace WpfControlLibrary
{
    /// <summary>
    /// A production unit: a folder under the data folder, with its price files in "prices".
    /// </summary>
    public class UnProd
    {
        public string Name { get; set; }
        public string Path { get; set; }
        public string Id { get; set; }

        /// <summary>
        /// The unit's .prc files, by name; none where the unit has no prices folder.
        /// </summary>
        public IList<Price> getPrices()
        {
            string folder = Path + "\\prices";
            if (!Directory.Exists(folder))
            {
                return new List<Price>();
            }
            return Directory.EnumerateFiles(folder, "*.prc")
                .OrderBy(file => System.IO.Path.GetFileName(file))
                .Select(file => new Price { Path = file })
                .ToList();
        }
    }

    /// <summary>
    /// A price file of a unit, selected for a copy or delete.
    /// </summary>
    public class Price
    {
        public bool IsSelected { get; set; }
        public string Path { get; set; }
    }
}
