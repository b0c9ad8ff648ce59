/*
 * Checks the registry service, which creates its key when writing and returns null or the given
 * default when a value or key is absent. Also checks the hex helpers for colours and integers.
 */
using GarriVel.Tools;
using GarriVel.Tools.Classes;
using Microsoft.Win32;
using Xunit;

public class ToolsTests {
    [Fact]
    public void RegistryServiceWritesAndReadsBackCreatingTheKey() {
        // A fresh GUID-named key under the current user keeps separate runs apart.
        string path = @"Cyberel\Tests\" + System.Guid.NewGuid().ToString("N");
        new RegistryServiceClass(true, Registry.CurrentUser, "Software", path).SetRegistryValue("Choice", "True");
        RegistryService reader = ObjectFactory.NewRegistryService(false, Registry.CurrentUser, "Software", path);
        Assert.Equal("True", reader.GetRegistryValue("Choice"));
        Assert.Null(reader.GetRegistryValue("Absent"));
        Assert.Equal(7, ObjectFactory.NewRegistryService(false, Registry.CurrentUser, "Software", path + @"\none").GetRegistryValue("x", 7));
    }

    [Fact]
    public void ColoursAndFlagsAreParsedFromHex() {
        Utils.GetColorComponents("#80FF4010", out byte a, out byte r, out byte g, out byte b);
        Assert.Equal(new byte[] { 0x80, 0xFF, 0x40, 0x10 }, new[] { a, r, g, b });
        // Without the '#' and without an alpha byte, the colour comes back opaque, with alpha
        // 0xFF.
        Utils.GetColorComponents("FF4010", out a, out r, out g, out b);
        Assert.Equal(new byte[] { 0xFF, 0xFF, 0x40, 0x10 }, new[] { a, r, g, b });
        Assert.Equal(0x8000, Utils.ConvertHexToInt("8000"));
    }
}
