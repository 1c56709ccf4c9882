/*
 * Sets the order in which the properties of the CRM Person, Client and Address types are shown in
 * the model, one SetOrder chain per type.
 */
namespace CALRIBEX.TELRARA.Model.CRM
{
    public class Sorter : ModelSorter
    {
        /// <summary>
        /// Names first, then the address and the contact details.
        /// </summary>
        protected override void Sort()
        {
            SetOrder<Person>().ThenBy(i => i.Gender).ThenBy(i => i.FirstName).ThenBy(i => i.LastName).ThenBy(i => i.Address).ThenBy(i => i.Communication);
            SetOrder<Client>().ThenBy(i => i.Naam).ThenBy(i => i.Address).ThenBy(i => i.DebitorNumber).ThenBy(i => i.CreditorNumber).ThenBy(i => i.Administration);
            // Same order as Client.SetLetterInfo writes them: street, number and addition on one
            // line, then zip code and city.
            SetOrder<Address>().ThenBy(i => i.Street).ThenBy(i => i.Number).ThenBy(i => i.NumberAddition).ThenBy(i => i.ZipCode).ThenBy(i => i.City).ThenBy(i => i.Country);
        }
    }
}
