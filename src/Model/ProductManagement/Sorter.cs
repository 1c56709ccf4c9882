namespace CALRIBEX.TELRARA.Model.ProductManagement
{
    public class Sorter : ModelSorter
    {
        /// <summary>
        /// Name and category first, the texts after, the price and publishing last.
        /// </summary>
        protected override void Sort()
        {
            SetOrder<Product>().ThenBy(i => i.Name).ThenBy(i => i.Category).ThenBy(i => i.LongTitle).ThenBy(i => i.Description).ThenBy(i => i.HowItWorks).ThenBy(i => i.AreasApplied).ThenBy(i => i.PriceSettings).ThenBy(i => i.Sale).ThenBy(i => i.PublishSettings);
            SetOrder<ProductCategory>().ThenBy(i => i.Parent).ThenBy(i => i.Code).ThenBy(i => i.Name).ThenBy(i => i.Description).ThenBy(i => i.Pros).ThenBy(i => i.Products);
            SetOrder<Sale>().ThenBy(i => i.Name).ThenBy(i => i.LongTitle).ThenBy(i => i.Description).ThenBy(i => i.SaleDate).ThenBy(i => i.Discount).ThenBy(i => i.Products);
        }
    }
}
