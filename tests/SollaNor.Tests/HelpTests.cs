using System.IO;
using System.Text;
using Xunit;

namespace SollaNor.Tests
{
    // F1: справка SollaNor.chm лежит рядом с SollaNor.exe (программа запускается из своей папки)
    public class HelpTests
    {
        [Fact]
        public void HelpFileStandsBesideTheProgram()
        {
            string exe = new System.Uri(typeof(Garvevia).Assembly.CodeBase).LocalPath;      // не теневая копия
            string chm = Path.Combine(Path.GetDirectoryName(exe), "SollaNor.chm");
            Assert.True(File.Exists(chm));
            Assert.Equal("ITSF", Encoding.ASCII.GetString(File.ReadAllBytes(chm), 0, 4));
        }
    }
}
