/*
 * Writes a temporary update INI and checks that CPribeLia, given a file URI to it, finds both the
 * current version and the newest one for its product; a second test expects UpdateCheck to return
 * false when the INI cannot be read.
 */
using System;
using System.IO;
using LanvoLia;
using Xunit;

namespace PhotoBooster.Tests
{
    public class UpdateCheckTests
    {
        [Fact]
        public void UpdateCheckFindsTheNewestVersionOfItsProduct()
        {
            string sIniFile = Path.GetTempFileName();
            // The [00081] line has the highest version but a different tag, and the older line
            // comes after the newer one, so expecting newer.exe needs both a tag match and a
            // version comparison: 1.1.2027.301 beats 1.0.2027.105 on its second part.
            File.WriteAllLines(sIniFile, new[]
            {
                "[00081];9.0.2030.101;http://updates.example/other.exe;",
                "[0008];1.0.2026.1213;http://updates.example/same.exe;",
                "[0008];1.1.2027.301;http://updates.example/newer.exe;",
                "[0008];1.0.2027.105;http://updates.example/older.exe;"
            });
            try
            {
                CPribeLia updateCheck = new CPribeLia();
                // The current version matches the same.exe line, which is what bCurVersionFound
                // checks.
                updateCheck.Init("PhotoBooster.Tests", "Photo Booster", new Uri(sIniFile).AbsoluteUri, ProductParams.ProductID, "1.0.2026.1213");

                Assert.True(updateCheck.UpdateCheck());
                Assert.True(updateCheck.bCurVersionFound);
                Assert.True(updateCheck.bNewVersionFound);
                Assert.Equal("http://updates.example/newer.exe", updateCheck.sUpdateUrl);
            }
            finally
            {
                File.Delete(sIniFile);
            }
        }

        [Fact]
        public void UpdateCheckFailsWhenTheIniCannotBeRead()
        {
            // This file is never created, so reading it fails.
            string sIniFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".ini");

            CPribeLia updateCheck = new CPribeLia();
            updateCheck.Init("PhotoBooster.Tests", "Photo Booster", new Uri(sIniFile).AbsoluteUri, ProductParams.ProductID, "1.0.2026.1213");

            Assert.False(updateCheck.UpdateCheck());
            Assert.False(updateCheck.bNewVersionFound);
        }
    }
}
