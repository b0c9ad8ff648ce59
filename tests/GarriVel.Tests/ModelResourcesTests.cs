/*
 * Checks model lookups against the data built into the reader. A known name yields its ModelData
 * and its system-LED XML, and an unknown name yields null for both. The validator accepts M11x but
 * rejects both UNSUPPORTED and Ufo1.
 */
using System.Data;
using GarriVel.AlienFX.ModelResources;
using GarriVel.AlienFX.Tools;
using Xunit;

/// <summary>022's readers, over the model data compiled into it.</summary>
public class ModelResourcesTests {
    [Fact]
    public void ModelDataAndSystemLedsAreReadByModelWithTheirZoneCount() {
        ModelData tanaris = ModelDataReader.Instance.ReadModelData("Tanaris");
        Assert.Equal(("Tanaris", 200), (tanaris.Model, tanaris.DefaultTempo));
        Assert.Null(ModelDataReader.Instance.ReadModelData("Unsupported"));

        var theme = new ThemeDataset();
        // ReadSchema takes the tables from the schema inside the returned content, so Zones exists
        // before its rows are counted.
        theme.ReadXml(ModelDataReader.Instance.ReadSystemLedsContent("AuroraALX"), XmlReadMode.ReadSchema);
        Assert.Equal(8, theme.Zones.Count);
        Assert.Null(ModelDataReader.Instance.ReadSystemLedsContent("Unsupported"));
    }

    [Fact]
    public void OnlyDefinedModelsButUnsupportedAreSupported() {
        Assert.True(ModelValidator.IsSupported("M11x"));
        Assert.False(ModelValidator.IsSupported("UNSUPPORTED"));
        Assert.False(ModelValidator.IsSupported("Ufo1"));
    }
}
