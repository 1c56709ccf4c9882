using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Resources;
using CALRIBEX.TELRARA.Config;
using CALRIBEX.TELRARA.Mapping;
using CALRIBEX.TELRARA.Model;
using CALRIBEX.TELRARA.Model.Validator;
using Xunit;

// Application and the mapping store are process-wide: test classes that start the application
// must not run at the same time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CALRIBEX.TELRARA.Tests
{
    /// <summary>
    /// Every key but the two below yields null, so those labels fall back to the member name
    /// ("City").
    /// </summary>
    public class TestTranslation
    {
        private class Strings : ResourceManager
        {
            public override string GetString(string name)
            {
                switch (name)
                {
                    case "TestOrder": return "Bestelling";
                    case "TestOrder_Number": return "Bestelnummer";
                    default: return null;
                }
            }
        }

        internal static ResourceManager ResourceManager { get; } = new Strings();
    }

    public class TestSorter : ModelSorter
    {
        protected override void Sort()
        {
            // Number and Lines come first among TestOrder's properties, in this order.
            SetOrder<TestOrder>().ThenBy(i => i.Number).ThenBy(i => i.Lines);
        }
    }

    public class TestShopModule : Model.Module
    {
        protected override void Initialize()
        {
            RegisterType<TestOrder>();
            RegisterType<TestOrderLine>();
            RegisterType<TestSpecialOrder>();
            RegisterTitleTranslation<TestTranslation>();
            RegisterModelSorter<TestSorter>();
        }
    }

    /// <summary>
    /// Like the MailingList module: the application must derive from one of its types.
    /// </summary>
    public class NeedsDerivedLineModule : Model.Module
    {
        /// <summary>
        /// Registers TestOrderLine but no subclass of it, so Validate below always throws here.
        /// </summary>
        protected override void Initialize()
        {
            RegisterType<TestOrderLine>();
        }

        public override void Validate(ModelValidationResult result)
        {
            // This check runs in Validate, after every module's Initialize has registered its
            // types.
            if (!ModelStore.HasDerivedTypes<TestOrderLine>())
            {
                throw new ModuleValidationException("Please create a class that inherits from TestOrderLine");
            }
            base.Validate(result);
        }
    }

    [Collection("Application")]
    public class ModuleRegistrationTests
    {
        /// <summary>
        /// The collection's started application, restarted on its own configuration (now naming
        /// the model store's adapter) so the test gets an empty mapping.
        /// </summary>
        private static ApplicationMappingConfiguration Start()
        {
            // Runs TestApplication's static constructor once for the whole collection.
            TestApplication.EnsureStarted();
            Application.Configuration.MappingStore = new MappingStoreConfiguration()
            {
                Adapter = new MappingStoreAdapterConfiguration() { ValueRetrieverType = typeof(MappingStoreValueRetriever) }
            };
            // Initializing again on the same configuration gives this test a fresh mapping without
            // the previous test's registrations.
            Application.Initialize(Application.Configuration, Application.ListenPath);
            return Application.Current.Mapping;
        }

        [Fact]
        public void ModuleRegistrationIsSeenThroughModelStore()
        {
            var mapping = Start();
            mapping.Modules.RegisterModule<TestShopModule>();
            // An empty assembly list, so only modules registered explicitly are loaded.
            mapping.RegisterModules(new Assembly[0]);

            Assert.True(ModelStore.IsModuleLoaded<TestShopModule>());
            Assert.True(ModelStore.IsTypeLoaded<TestOrder>());
            // TestAddress is never registered, so it is not loaded.
            Assert.False(ModelStore.IsTypeLoaded<TestAddress>());
            Assert.Equal(new[] { typeof(TestSpecialOrder) }, ModelStore.GetDerivedTypes(typeof(TestOrder)));
            // The sorter's order first, then the other members.
            Assert.Equal(new[] { "Number", "Lines" }, ModelStore.GetProperties(typeof(TestOrder)).Take(2));
            Assert.Equal("Bestelling", ModelStore.GetLabel(typeof(TestOrder), Path.Empty));
            // A subclass finds the label under its base type's key; an untranslated member keeps its name.
            Assert.Equal("Bestelnummer", ModelStore.GetLabel(typeof(TestSpecialOrder), "Number"));
            Assert.Equal("City", ModelStore.GetLabel(typeof(TestOrder), "Delivery.City"));
            Assert.Equal(MappingType.RelatedCollection, ModelStore.GetMappingType(typeof(TestOrder), "Lines"));
            Assert.Equal(typeof(string), ModelStore.GetPropertyType(typeof(TestOrder), "Delivery.City"));
        }

        [Fact]
        public void ModuleWhoseValidateFailsStopsTheStartWithItsMessage()
        {
            var mapping = Start();
            mapping.Modules.RegisterModule<NeedsDerivedLineModule>();

            var ex = Assert.Throws<ModuleValidationException>(() => mapping.RegisterModules(new Assembly[0]));
            Assert.Equal("Please create a class that inherits from TestOrderLine", ex.Message);
        }

        [Fact]
        public void ContentPointerParsesItemCollectionAndNavigationPaths()
        {
            // Registers the type directly, with no module.
            Start().RegisterType(typeof(TestOrder));
            Guid id = Guid.NewGuid();
            Guid lineId = Guid.NewGuid();

            // A bare type name has no identifier and points to the whole collection.
            var all = ContentPointer.Parse(typeof(TestOrder).FullName);
            Assert.True(all.IsCollectionPointer && !all.HasIdentifier);

            // The short type name works as well, followed by the item's Guid.
            var item = ContentPointer.Parse("TestOrder/" + id);
            Assert.True(item.IsStored && !item.IsCollectionPointer);
            Assert.Equal(id, item.Identifier);
            Assert.Equal(typeof(TestOrder), item.Mapping.ContentType);

            // A collection property after an item points to that collection of TestOrderLine.
            var lines = ContentPointer.Parse("TestOrder/" + id + "/Lines");
            Assert.True(lines.IsCollectionPointer);
            Assert.Equal("Lines", lines.NavigationPath);
            Assert.Equal(typeof(TestOrderLine), lines.ContentType);

            // A member of one line in the collection points to a single int value.
            var amount = ContentPointer.Parse("TestOrder/" + id + "/Lines/" + lineId + "/Amount");
            Assert.False(amount.IsCollectionPointer);
            Assert.Equal(typeof(int), amount.ContentType);

            // "new" stands for an unstored item and gives a fresh working object.
            var created = ContentPointer.Parse("TestOrder/new");
            Assert.False(created.IsStored);
            Assert.IsType<TestOrder>(created.GetWorkingObject());

            Assert.Throws<PathNotFoundException>(() => ContentPointer.Parse("TestOrder/" + id + "/Nope"));
            // TestAddress is not registered in this mapping, so it cannot be parsed.
            Assert.Throws<PathNotFoundException>(() => ContentPointer.Parse("TestAddress"));
        }
    }
}
