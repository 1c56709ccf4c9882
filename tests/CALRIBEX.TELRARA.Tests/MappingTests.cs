using System;
using System.Collections.Generic;
using System.Linq;
using CALRIBEX.TELRARA.Mapping;
using CALRIBEX.TELRARA.Model;
using CALRIBEX.TELRARA.Model.Attribute;
using Xunit;

namespace CALRIBEX.TELRARA.Tests
{
    /// <summary>
    /// Base for the test entities; it holds the IEntity members every entity has.
    /// </summary>
    public abstract class TestEntity : IEntity
    {
        public virtual Guid ID { get; set; }

        public virtual DateTime CreatedDate { get; set; }

        public virtual DateTime? LastSavedDate { get; set; }

        public virtual long Index { get; set; }
    }

    [PersistedEntity]
    public class TestOrder : TestEntity
    {
        [PersistedState]
        public virtual string Number { get; set; }

        // Component: not an entity, stored in the order's own table.
        [PersistedState]
        public virtual TestAddress Delivery { get; set; }

        [PersistedState]
        [RelatedProperty("Order")]
        public virtual IList<TestOrderLine> Lines { get; set; }

        [PersistedState]
        public virtual IList<string> Tags { get; set; }

        /// <summary>
        /// Without PersistedState this property is not in the mapping's stored items.
        /// </summary>
        public virtual string NotStored { get; set; }
    }

    [PersistedEntity]
    public class TestSpecialOrder : TestOrder
    {
        [PersistedState]
        public virtual bool Urgent { get; set; }
    }

    /// <summary>
    /// Has no PersistedEntity, so it maps as a component (IsEntityType false) stored with its
    /// owner.
    /// </summary>
    public class TestAddress
    {
        [PersistedState]
        public virtual string City { get; set; }
    }

    [PersistedEntity]
    public class TestOrderLine : TestEntity
    {
        [PersistedState]
        [InverseRelatedProperty("Lines")]
        public virtual TestOrder Order { get; set; }

        [PersistedState]
        public virtual int Amount { get; set; }
    }

    public class MappingTests
    {
        [Fact]
        public void MappingListsPersistedPropertiesComponentsAndBothSidesOfARelation()
        {
            Class order = typeof(TestOrder).GetMapping();
            var stored = new PersistStateAttributePattern().GetItems(order).ToDictionary(i => i.Name);

            Assert.Equal(new[] { "Delivery", "Lines", "Number", "Tags" }, stored.Keys.OrderBy(k => k));
            Assert.True(order.IsPersistent);
            Assert.Equal("ID", order.Identifier.Name);
            // GetMapping returns the same instance each time.
            Assert.Same(order, typeof(TestOrder).GetMapping());

            Assert.IsType<Property>(stored["Number"]);
            Assert.IsType<PrimaryRelatedCollection>(stored["Tags"]);
            var delivery = Assert.IsType<Relation>(stored["Delivery"]);
            Assert.False(delivery.Mapping.IsEntityType);
            Assert.True(delivery.IsPersistent);
            Assert.Equal("City", Assert.IsType<Property>(order.NavigateTo("Delivery.City")).Name);

            var lines = Assert.IsType<RelatedCollection>(stored["Lines"]);
            Assert.Equal(typeof(TestOrderLine), lines.ContentType);
            Assert.True(lines.IsRelated && lines.IsSortable && !lines.IsInverse);
            var back = Assert.IsType<Relation>(lines.RelatedProperty);
            Assert.Equal("Order", back.Name);
            Assert.True(back.IsInverse);
            Assert.Same(lines, back.RelatedProperty);

            // Only the subclass's own members are declared on it; the base mapping is the parent.
            Class special = typeof(TestSpecialOrder).GetMapping();
            Assert.Same(order, special.BaseMapping);
            Assert.True(special.Inherits(order));
            Assert.Equal(new[] { "Urgent" }, new PersistStateAttributePattern().GetItems(special).Where(i => i.IsDeclared).Select(i => i.Name));
        }

        [Fact]
        public void ValueRetrieverReadsAndWritesNestedPathsAndCollections()
        {
            var order = new TestOrder() { ID = Guid.NewGuid(), Delivery = new TestAddress() };
            var line = new TestOrderLine() { ID = Guid.NewGuid() };

            ValueRetriever.SetValue(order, "Delivery.City", "Utrecht");
            // The string "3" is converted to the int property, so the value reads back as 3.
            ValueRetriever.SetValue(line, "Amount", "3");
            ValueRetriever.AddValue(order, "Lines", line);

            Assert.Equal("Utrecht", order.GetValue("Delivery.City"));
            // In a collection path, the segment after Lines picks the item with that ID.
            Assert.Equal(3, ValueRetriever.GetValue(order, "Lines/" + line.ID + "/Amount"));
            Assert.True(ValueRetriever.ContainsValue(order, "Lines", line));
            Assert.False(ValueRetriever.ContainsValue(order, "Lines", new TestOrderLine() { ID = Guid.NewGuid() }));
            // A null string property reads as an empty string.
            Assert.Equal("", ValueRetriever.GetStringValue(order, "Number"));
            // Setting an unknown member throws PathNotFoundException.
            Assert.Throws<PathNotFoundException>(() => ValueRetriever.SetValue(order, "Delivery.Street", "x"));
        }

        [Fact]
        public void MappingStoreAdapterIsReadFromTheConfigurationAndTheNextSectionStillLoads()
        {
            string file = System.IO.Path.GetTempFileName();
            // The adapter element has no children. The mailServer after it must still be read.
            System.IO.File.WriteAllText(file,
                "<application name=\"x\"><mappingStore><adapter valueRetriever=\"System.Text.StringBuilder\" /></mappingStore>" +
                "<mailServer host=\"mail.example\" port=\"2525\" /></application>");
            var configuration = CALRIBEX.TELRARA.Config.ApplicationConfiguration.Load(file);
            System.IO.File.Delete(file);

            Assert.Equal(typeof(System.Text.StringBuilder), configuration.MappingStore.Adapter.ValueRetrieverType);
            Assert.Equal("mail.example", configuration.MailServer.Host);
        }
    }
}
