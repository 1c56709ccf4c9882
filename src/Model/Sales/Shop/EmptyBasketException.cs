namespace CALRIBEX.TELRARA.Model.Sales.Shop
{
    /// <summary>
    /// Thrown when an order is requested from a basket with no items.
    /// </summary>
    public class EmptyBasketException : ModelException
    {
        public override string Message
        {
            get { return "Shopping basket is empty. Cannot create an order."; }
        }
    }
}
