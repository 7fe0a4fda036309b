/*
 * Customer record contract adding an AccountId, a name, VAT and company flags, contact details, a
 * postal address split across separate fields, and free-text notes.
 */
namespace Dalberen.Core.Interfaces
{
    public interface ICustomer : IBaseInterface
    {
        int AccountId { get; set; }
        string Name { get; set; }
        bool IsVat { get; set; }
        bool IsCompany { get; set; }
        /// <summary>
        /// A plain string set apart from IsVat; nothing in the contract ties the two together.
        /// </summary>
        string VATNumber { get; set; }
        string ContactName { get; set; }
        string JobTitle { get; set; }
        string Email { get; set; }
        string Tel1 { get; set; }
        string Tel2 { get; set; }
        string AddressLine1 { get; set; }
        string AddressLine2 { get; set; }
        string AddressLine3 { get; set; }
        string AddressCity { get; set; }
        string AddressCountyOrProvince { get; set; }
        string AddressZipOrPostcode { get; set; }
        string AddressCountry { get; set; }
        string Notes { get; set; }
    }
}
