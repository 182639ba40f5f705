/*
 * Checks that UnProd.getPrices returns only the .prc files in a unit's prices subfolder, sorted by
 * file name with usable full paths, and returns an empty list when the unit has no such subfolder.
 */
using System;
using System.IO;
using System.Linq;
using WpfControlLibrary;
using Xunit;

namespace tests
{
    public class UnProdTests
    {
        [Fact]
        public void GetPricesListsTheUnitsPriceFilesByName()
        {
            // A unique temporary root keeps runs apart.
            var data = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            var prices = Directory.CreateDirectory(Path.Combine(data, "1", "prices")).FullName;
            Directory.CreateDirectory(Path.Combine(data, "2"));
            // Files are written out of order and with a .txt file included, so that both sorting
            // and filtering are exercised.
            foreach (var name in new[] { "b.prc", "a.prc", "notes.txt" })
            {
                File.WriteAllText(Path.Combine(prices, name), "{}");
            }
            try
            {
                var listed = new UnProd { Path = Path.Combine(data, "1") }.getPrices();

                Assert.Equal(new[] { "a.prc", "b.prc" }, listed.Select(p => Path.GetFileName(p.Path)));
                Assert.True(File.Exists(listed[0].Path));
                Assert.Empty(new UnProd { Path = Path.Combine(data, "2") }.getPrices());
            }
            finally
            {
                // Runs even when an assertion fails.
                Directory.Delete(data, true);
            }
        }
    }
}
