using CALRIBEX.TELRARA.Model;
using CALRIBEX.TELRARA.Processing.Document;
using System;
using System.Collections.Generic;
using System.IO;
using Ionic.Zip;
using CALRIBEX.TELRARA.Model.FileStore;

namespace CALRIBEX.TELRARA.Model.Document
{
    public abstract class EntityDocument<T> :
        IEntityDocumentRenderer
    {
        protected EntityDocument()
        {
        }

        /// <summary>
        /// An entity of the wrong type throws InvalidCastException.
        /// </summary>
        void IEntityDocumentRenderer.Render(IEntity entity, Stream stream)
        {
            this.Render((T)entity, stream);
        }

        protected abstract void Render(T entity, Stream stream);

    }

    public abstract class MultipleEntityDocument<T>:
        IMultipleEntityDocumentRenderer
    {
        protected MultipleEntityDocument(){
        
        }

        /// <summary>
        /// The sequence itself is cast, so it must already be an IEnumerable&lt;T&gt;; the items
        /// are not converted one by one.
        /// </summary>
        void IMultipleEntityDocumentRenderer.Render(IEnumerable<IEntity> entities, Stream stream)
        {
            this.Render((IEnumerable<T>)entities, stream);        
        }

        protected abstract void Render(IEnumerable<T> entities, Stream stream);
        
    }
}
