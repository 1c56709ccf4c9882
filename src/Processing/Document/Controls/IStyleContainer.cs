/*
 * Exposes the ElementStyle of a document element.
 */
namespace CALRIBEX.TELRARA.Processing.Document.Controls
{
    public interface IStyleContainer
    {
        ElementStyle Style { get; }
    }

}
