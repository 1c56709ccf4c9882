/*
 * Renders a sequence of entities into a single stream that the caller supplies.
 */
using System.Collections.Generic;
using System.IO;

namespace CALRIBEX.TELRARA.Model.Document
{
    public interface IMultipleEntityDocumentRenderer
    {
        void Render(IEnumerable<IEntity> entities, Stream stream);
    }
}
