using System;
using System.Collections.Generic;
using CALRIBEX.TELRARA.Model.Attribute;
using CALRIBEX.TELRARA.Model.Sales.Payment.Provider;
using CALRIBEX.TELRARA.Model.Sales.Payment.Carrier;
using CALRIBEX.TELRARA.Security;
namespace CALRIBEX.TELRARA.Model.Sales.Shop
{
    [Artwork("library:Resources/CALRIBEX.TELRARA.Model/Resources/Icons/icons24x24.png[24,24](6,20)")]
    [DeniedPermissions(AuthorizationLevel.Mutate)]
    [PersistedEntity]
    public class Order : StorableObject
    {
        [DynamicEnumerator]
        [PersistedState(), Searchable]
        public virtual ICustomer Customer { get; set; }

        [PersistedState()]
        [AvailablePermission(AuthorizationLevel.None)]
        public virtual string TransactionID { get; set; }

        [PersistedState()]
        public virtual DateTime OrderDate { get; set; }

        [PersistedState()]
        public virtual OrderState State { get; set; }
        
        /// <summary>
        /// Sets StartPayment before calling the provider, so the order keeps that state if the call
        /// throws. A null transaction info leaves TransactionID unchanged and returns null.
        /// </summary>
        public virtual Uri DoPayment(string notificationurl, string redirectUrl, string cancelUrl)
        {
            State = OrderState.StartPayment;
            // PaymentMethod must be set; it is not checked here.
            var ti = PaymentMethod.GetProvider().StartPayment(this, notificationurl, redirectUrl, cancelUrl);
            if (ti != null) TransactionID = ti.ID;
            return ti?.Uri;
        }

        [DynamicEnumerator]
        [PersistedState()]
        public virtual PaymentProvider PaymentMethod { get; set; }

        [DeniedPermissions(AuthorizationLevel.Insert)]
        [RemoveFromListMethod(RemoveFromListMethod.Delete)]
        [RelatedProperty("Order")]
        [PersistedState()]
        public virtual IList<OrderItem> Items { get; set; }

        /// <summary>
        /// Only moves the state to Closed and saves; OrderClaim allows it only while the order is
        /// Payed.
        /// </summary>
        [ModelMethod]
        public virtual void SetAsProcessed()
        {
            this.State = OrderState.Closed;
            EntityHelper.Save(this);
        }

        /// <summary>
        /// The totals below each sum the same-named item values and give 0 when Items is null or
        /// empty. Example: items of 10 and 5 give Price 15.
        /// </summary>
        [FormatString("{0:C}")]
        public virtual decimal Vat
        {
            get
            {
                decimal vat = 0;
                if (Items != null)
                {
                    foreach (OrderItem item in Items)
                    {
                        vat += item.Vat;
                    }
                }
                return vat;
            }
        }
        [FormatString("{0:C}")]
        public virtual decimal Price
        {
            get
            {
                decimal price = 0;
                if (Items != null)
                {
                    foreach (OrderItem item in Items)
                    {
                        price += item.Price;
                    }
                }
                return price;
            }
        }
        [FormatString("{0:C}")]
        public virtual decimal Discount
        {
            get
            {
                decimal discount = 0;
                if (Items != null)
                {
                    foreach (OrderItem item in Items)
                    {
                        discount += item.Discount;
                    }
                }
                return discount;
            }
        }
        [FormatString("{0:C}")]
        public virtual decimal FinalPrice
        {
            get
            {
                decimal finalPrice = 0;
                if (Items != null)
                {
                    foreach (OrderItem item in Items)
                    {
                        finalPrice += item.FinalPrice;
                    }
                }
                return finalPrice;
            }
        }
        /// <summary>
        /// Equals FinalPrice plus Vat summed per item, since each item adds its own VAT.
        /// </summary>
        [FormatString("{0:C}")]
        public virtual decimal FinalPriceIncludingVat
        {
            get
            {
                decimal finalPriceIncVat = 0;
                if (Items != null)
                {
                    foreach (OrderItem item in Items)
                    {
                        finalPriceIncVat += item.FinalPriceIncludingVat;
                    }
                }
                return finalPriceIncVat;
            }
        }

        public override string ToString()
        {
            var price = FinalPrice;
            // Uses the current culture's currency format for the amount.
            return $"Bestelling voor {this.Customer} met een waarde van {price:C}";
        }

    }

    public class BillingDetails
    {
        public BillingDetails(Order order)
        {
            Order = order;
        }

        public virtual Order Order { get; set; }
    }
}
