using CALRIBEX.TELRARA.Security.Claim;
using CALRIBEX.TELRARA.Security;

namespace CALRIBEX.TELRARA.Model.Sales.Shop
{
    public class OrderClaim : Claim<Order>
    {
        /// <summary>
        /// Only stored orders get this claim, because Set loads the order by identifier.
        /// </summary>
        public override bool Validate(IContentPointer pointer)
        {
            return pointer.IsStored;
        }

        /// <summary>
        /// SetAsProcessed is offered only for orders in the Payed state and denied in every other
        /// state.
        /// </summary>
        protected override void Set(IContentPointer pointer, EnvironmentPermissionConfigurator<Order> profile)
        {
            var order = EntityStore.Load<Order>(pointer.Identifier);
            if (order.State == OrderState.Payed)
                profile.AllowMethod(i => i.SetAsProcessed());
            else
                profile.DenyMethod(i => i.SetAsProcessed());
        }
	}
}
