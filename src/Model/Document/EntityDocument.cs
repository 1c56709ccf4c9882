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
        /// Casts through Object, so an entity of the wrong type throws InvalidCastException.
        /// </summary>
        void IEntityDocumentRenderer.Render(IEntity entity, Stream stream)
        {
            this.Render((T)(Object)entity, stream);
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
        void IMultipleEntityDocumentRenderer.Render(IEnumerable<IEntity> entity, Stream stream)
        {
            this.Render((IEnumerable<T>)(Object)entity, stream);        
        }

        protected abstract void Render(IEnumerable<T> entity, Stream stream);
        
    }
}
