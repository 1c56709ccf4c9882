using System;
using CALRIBEX.TELRARA.Model.Attribute;
using CALRIBEX.TELRARA.Model.GIS;

namespace CALRIBEX.TELRARA.Model.Sales
{
    [ModuleItem("CRM")]
    [PersistedEntity]
    [Artwork("library:Resources/CALRIBEX.TELRARA.Model/Resources/Icons/icons24x24.png[24,24](6,15)")]
    public class Customer : CALRIBEX.TELRARA.Model.CRM.Person, ICustomer, IEntity, INavigatable, CALRIBEX.TELRARA.Model.CMS.ISiteVisitor, CALRIBEX.TELRARA.Model.Communication.Email.IMailable, IReadonlyGISCoordinateProvider, IGISObject
    {
        [Required]
        [PersistedState]
        [DynamicEnumerator]
        public virtual CustomerType Type{
            get;
            set;
        }

        [PersistedState]
        [PropertyContext("MiniViewContent")]
        public virtual LoyaltyPoints LoyaltyPoints
        {
            get;
            set;
        }

        /// <summary>
        /// Needs a non-null Address, whereas Communication is optional and phone and email are only
        /// set when it is present.
        /// </summary>
        public virtual void SetPaymentDetails(Model.Sales.Payment.IPayment payment){
            payment.SetFirstName(this.FirstName);
            payment.SetLastName(this.LastName);
            payment.SetStreet(this.Address.Street);
            payment.SetHouseNumber(this.Address.Number);
            payment.SetZipCode(this.Address.ZipCode);
            payment.SetCity(this.Address.City);
            payment.SetCountry(this.Address.Country);
            if (this.Communication != null)
            {
                payment.SetPhoneNumber(this.Communication.PhoneNumber);
                payment.SetEmailAddress(this.Communication.EmailAddress);
            }
        }

        /// <summary>
        /// Returns null when there is no type, even though Type is marked as required.
        /// </summary>
        public virtual CALRIBEX.TELRARA.Model.ProductManagement.Discount GetDiscount()
        {
            if (this.Type != null){
                return this.Type.Discount;
            }
            return null;
        }

        /// <summary>
        /// Returns null when there is no address; the Location itself may also be null.
        /// </summary>
        public virtual Coordinate GetLocation()
        {
            if (this.Address != null) {
                return this.Address.Location;
            }
            return null;
        }
    }
}
