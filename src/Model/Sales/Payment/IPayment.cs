/*
 * Payment details written through setters: first and last name, street and house number, zip code
 * and city, country, phone and email address; ICustomer.SetPaymentDetails receives one of these.
 */
using CALRIBEX.TELRARA.Model.CRM;
using CALRIBEX.TELRARA.Model.Tagging;

namespace CALRIBEX.TELRARA.Model.Sales.Payment
{     
    public interface IPayment
    {
        void SetFirstName(string value);
        void SetLastName(string value);

        void SetStreet(string value);
        void SetHouseNumber(string value);

        void SetZipCode(string value);
        void SetCity(string value);

        void SetCountry(Country value);

        void SetPhoneNumber(string value);
        void SetEmailAddress(string value);
    }
}
