/*
 * Letter header contract: a name and two address lines, each set separately.
 */
namespace CALRIBEX.TELRARA.Model.Document
{
    public interface ILetter
    {
        void SetName(string name);
        void SetAddressLine1(string value);
        void SetAddressLine2(string value);
    }
}
