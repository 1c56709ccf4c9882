using System;
using System.Collections.Generic;
using System.Linq;
using CALRIBEX.TELRARA.Adapter;
using CALRIBEX.TELRARA.Adapter.Hibernate;
using CALRIBEX.TELRARA.Config;
using CALRIBEX.TELRARA.Mapping;
using CALRIBEX.TELRARA.Model;
using CALRIBEX.TELRARA.Model.Accounting;
using CALRIBEX.TELRARA.Model.ProductManagement;
using CALRIBEX.TELRARA.Model.Sales;
using CALRIBEX.TELRARA.Model.Sales.Shop;
using MySqlConnector;
using Xunit;

namespace CALRIBEX.TELRARA.Tests
{
    public class OrderTotalsTests
    {
        [Fact]
        public void AnOrderSumsItsLinesWithTheDiscountTakenBeforeVat()
        {
            var vat = new Vat { Percentage = 21 };
            var order = new Order
            {
                Items = new List<OrderItem>
                {
                    new OrderItem { Amount = 2, Settings = new OrderItemSettings { ItemPrice = 50, Vat = vat, Discount = new Discount { Percentage = 10 } } },
                    new OrderItem { Amount = 1, Settings = new OrderItemSettings { ItemPrice = 20, Vat = vat } },
                }
            };

            // 2 x 50 + 20 = 120. The 10% discount applies to the first line only: 10% of 100 = 10.
            Assert.Equal(120m, order.Price);
            Assert.Equal(10m, order.Discount);
            Assert.Equal(110m, order.FinalPrice);
            // VAT is taken after the discount: 21% of 110 = 23.10.
            Assert.Equal(23.10m, order.Vat);
            Assert.Equal(133.10m, order.FinalPriceIncludingVat);
        }
    }

    /// <summary>
    /// The webshop on MariaDB.
    /// </summary>
    [Collection("EntityStore")]
    public class WebshopTests : IDisposable
    {
        /// <summary>
        /// The process ID in the name gives concurrent test processes separate databases.
        /// </summary>
        private static readonly string Database = "telrara_sales_" + System.Diagnostics.Process.GetCurrentProcess().Id;

        public WebshopTests()
        {
            SiteStore.Start(Database);
        }

        public void Dispose()
        {
            SiteStore.Drop(Database);
        }

        /// <summary>
        /// Shared with the project and warehouse tests. Referenced entities are saved before the
        /// entities that refer to them: the discount before the sale, and all of them before the
        /// product.
        /// </summary>
        internal static Product NewProduct(decimal price, decimal salePercentage)
        {
            const string text = "-";
            var product = new Product
            {
                Name = "Lamp", LongTitle = text, Description = text, HowItWorks = text, AreasApplied = text,
                Category = new ProductCategory { Name = "Lighting", Code = "L" },
                PriceSettings = new ProductPriceSettings { Price = price, VatTarrif = new Vat { Name = "High", Code = "H", Percentage = 21 } },
                Sale = new Sale { Name = "Spring", LongTitle = text, Description = text, Discount = new Discount { Name = "Spring", Code = "S", Percentage = salePercentage } }
            };
            EntityHelper.Save(product.Category);
            EntityHelper.Save(product.PriceSettings.VatTarrif);
            EntityHelper.Save(product.Sale.Discount);
            EntityHelper.Save(product.Sale);
            EntityHelper.Save(product);
            return product;
        }

        [Fact]
        public void ABasketBecomesAnOrderAtItsPricesAndIsEmptied()
        {
            var customer = new Customer { FirstName = "Ada", LastName = "Lovelace" };
            EntityHelper.Save(customer);
            var basket = customer.GetShoppingBasket();
            // Price 50 with a 10% sale, 2 units: 2 x 45 = 90, and VAT at 21% = 18.90.
            basket.AddProductToBasket(NewProduct(50, 10), 2);
            EntityStore.Flush();

            var order = basket.CreateOrderFromOrderQueue();
            EntityStore.Flush();
            // Rolled back so the order is reloaded from what was flushed.
            EntityStore.Rollback();

            var stored = EntityStore.Load<Order>(order.ID);
            Assert.Equal(OrderState.New, stored.State);
            Assert.Equal(customer.ID, stored.Customer.ID);
            Assert.Equal(90m, stored.FinalPrice);
            Assert.Equal(18.90m, stored.Vat);
            // Making the order empties the basket, so a second order from it throws
            // EmptyBasketException.
            Assert.Empty(EntityStore.Query<ShoppingBasketItem>().ToList());
            Assert.Throws<EmptyBasketException>(() => EntityStore.Load<ShoppingBasket>(basket.ID).CreateOrderFromOrderQueue());
        }

        [Fact]
        public void ABasketLineShowsTheVatOfTheOrderLineMadeFromIt()
        {
            var member = new Customer { FirstName = "Ada", LastName = "Lovelace", Type = new CustomerType { Code = "M", Name = "Member", Discount = new Discount { Code = "M10", Name = "Member", Percentage = 10 } } };
            EntityHelper.Save(member.Type.Discount);
            EntityHelper.Save(member.Type);
            EntityHelper.Save(member);
            var basket = member.GetShoppingBasket();
            // The sale and member discounts stack: 2 x 100 x 0.8 x 0.9 = 144, and VAT 21% of 144 =
            // 30.24.
            basket.AddProductToBasket(NewProduct(100, 20), 2);
            EntityStore.Flush();
            var line = basket.Items.Single();

            Assert.Equal(144m, line.Price);
            Assert.Equal(30.24m, line.Vat);
            // The basket line and the order line made from it must agree on VAT.
            Assert.Equal(line.Vat, basket.CreateOrderFromOrderQueue().Items.Single().Vat);
        }

        [Fact]
        public void ThePaymentStartsThroughTheProviderTheSiteLoadsAndTheOrderKeepsItsMethod()
        {
            // A store implemented before the provider was loaded gets its record at the next start.
            EntityHelper.Delete(EntityStore.Query<PaymentProvider>().Single(p => p.Provider == typeof(Stubs.PaymentProvider)));
            EntityStore.Flush();
            // Restarting recreates the deleted provider record, and the Single below needs exactly
            // one.
            Boot.TELRARAHandler.Start(Application.Configuration);
            var order = new Order { State = OrderState.New, Items = new List<OrderItem>(), PaymentMethod = EntityStore.Query<PaymentProvider>().Single(p => p.Provider == typeof(Stubs.PaymentProvider)) };

            // The stub answers with the cancel URL carrying the transaction and status "unpaid".
            var uri = order.DoPayment("http://127.0.0.1/notify", "http://127.0.0.1/paid", "http://127.0.0.1/cancelled");
            // The order is saved only after DoPayment, and the stored state must still be
            // StartPayment.
            EntityHelper.Save(order);
            EntityStore.Flush();
            EntityStore.Rollback();

            var stored = EntityStore.Load<Order>(order.ID);
            Assert.Equal(OrderState.StartPayment, stored.State);
            Assert.Equal(typeof(Stubs.PaymentProvider), stored.PaymentMethod.Provider);
            Assert.Equal("unpaid", Stubs.PaymentProvider.GetStatus(stored.TransactionID));
            Assert.Equal("http://127.0.0.1/cancelled?transaction=" + order.TransactionID + "&status=unpaid", uri.ToString());
        }
    }
}

namespace CALRIBEX.TELRARA.Tests
{
    [Collection("EntityStore")]
    public class WarehouseTests : IDisposable
    {
        private static readonly string Database = "telrara_sales_stock_" + System.Diagnostics.Process.GetCurrentProcess().Id;

        public WarehouseTests()
        {
            SiteStore.Start(Database);
        }

        public void Dispose()
        {
            SiteStore.Drop(Database);
        }

        [Fact]
        public void ANewProductGetsStockAndAnOrderBooksItsLinesOut()
        {
            var product = WebshopTests.NewProduct(50, 0);
            // Flushed first, so the stock is booked against a stored product.
            EntityStore.Flush();
            Model.WarehouseManagement.IWarehouseItemExtensions.AddStock(product, 10);
            var customer = new Customer { FirstName = "Ada", LastName = "Lovelace" };
            EntityHelper.Save(customer);
            var basket = customer.GetShoppingBasket();
            basket.AddProductToBasket(product, 3);
            // Making the order books out 3 of the 10 in stock, leaving 7.
            basket.CreateOrderFromOrderQueue();
            EntityStore.Flush();
            EntityStore.Rollback();

            var stock = EntityStore.Query<Model.WarehouseManagement.StockItem>().Single();
            Assert.Equal(7m, stock.AvailableAmount);
            // Sorted so the check does not depend on stored order. "0" drops the decimals from the
            // amounts.
            Assert.Equal(new[] { "In 10", "Out 3" }, stock.Items.Select(i => i.Direction + " " + i.Amount.ToString("0")).OrderBy(s => s));
        }
    }
}
