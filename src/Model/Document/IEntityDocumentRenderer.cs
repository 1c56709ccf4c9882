/*
 * Renders one entity as a document into a stream that the caller supplies.
 */
using System.IO;

namespace CALRIBEX.TELRARA.Model.Document
{
    public interface IEntityDocumentRenderer
    {
        void Render(IEntity entity, Stream stream);
    }
}
