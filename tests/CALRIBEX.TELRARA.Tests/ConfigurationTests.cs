using System.IO;
using CALRIBEX.TELRARA.Config;
using CALRIBEX.TELRARA.Model;
using CALRIBEX.TELRARA.Config.Attribute;
using Xunit;

namespace CALRIBEX.TELRARA.Tests
{
    [ConfigurationRoot("testsection")]
    public class TestSection
    {
        public string Value { get; set; }
    }

    /// <summary>
    /// Being in the Application collection keeps these tests from running in parallel with others
    /// using the global application.
    /// </summary>
    [Collection("Application")]
    public class ConfigurationTests
    {
        [Fact]
        public void ASectionIsSavedUnderItsRootNameInTheWorkingDirectoryAndLoadedBack()
        {
            // The working directory comes from the started application, so start it before
            // building the file path.
            TestApplication.EnsureStarted();
            string file = System.IO.Path.Combine(Application.Configuration.Environment.WorkingDirectory.FullName, "testsection.xml");
            // Delete a file left by an earlier run so the first asserts see no saved section.
            if (File.Exists(file)) File.Delete(file);

            Assert.False(CALRIBEX.TELRARA.Config.Configuration.Exists<TestSection>());
            // Loading a missing section gives an instance with default values, not null.
            Assert.Null(CALRIBEX.TELRARA.Config.Configuration.Load<TestSection>().Value);

            CALRIBEX.TELRARA.Config.Configuration.Save(new TestSection { Value = "saved" });

            Assert.True(File.Exists(file));
            Assert.Equal("saved", CALRIBEX.TELRARA.Config.Configuration.Load<TestSection>().Value);
        }

        [Fact]
        public void TheApplicationConfigurationIsReadWithItsTypesAndSections()
        {
            // The configuration is read from its own temp file, apart from the running
            // application's.
            string file = System.IO.Path.GetTempFileName();
            File.WriteAllText(file, @"<application name='Shop' listenPath='api/'>
  <api sendErrorDetailsInMessageBody='true'>
    <serializers><serializer name='application/json' type='CALRIBEX.TELRARA.API.Serializer.JsonSerializer, CALRIBEX.TELRARA' /></serializers>
  </api>
  <mappingStore><adapter valueRetriever='System.Object' /></mappingStore>
  <entityStore readonly='true' defaultSearchMode='StartsWith'><adapter debug='true' cacheTimeout='60' /></entityStore>
</application>");

            var configuration = ApplicationConfiguration.Load(file);
            // The file is deleted right after Load, so every value asserted below must already be
            // held by the loaded object.
            File.Delete(file);

            Assert.Equal("Shop", configuration.ApplicationName);
            Assert.True(configuration.API.SendErrorDetailsInMessageBody);
            Assert.Equal(typeof(API.Serializer.JsonSerializer), Assert.Single(configuration.API.Serializers).Type);
            // valueRetriever names a type, read back as a Type.
            Assert.Equal(typeof(object), configuration.MappingStore.Adapter.ValueRetrieverType);
            Assert.Equal(QuickSearchMode.StartsWith, configuration.EntityStore.DefaultSearchMode);
            Assert.Equal(60, configuration.EntityStore.Adapter.CacheTimeout);
            // With no fileStore element, FileStore stays null.
            Assert.Null(configuration.FileStore);
        }
    }
}
