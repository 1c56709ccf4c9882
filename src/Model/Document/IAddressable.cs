/*
 * An addressable object receives an ILetter and sets that letter's name and address lines.
 */
namespace CALRIBEX.TELRARA.Model.Document
{
    public interface IAddressable
    {
        void SetLetterInfo(ILetter letter);
    }
}
