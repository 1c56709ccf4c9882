using System;
using CALRIBEX.TELRARA.Module;

namespace CALRIBEX.TELRARA.Model
{
    /// <summary>
    /// Represents a title/description enabled hierarchy node that is persisted.
    /// </summary>
    public abstract class BasicHierarchyTitleDescriptionItem<T> : BasicTitleDescriptionItem, 
        ITreeItem
        where T : BasicHierarchyTitleDescriptionItem<T>
    {
        #region Properties

        /// <summary>
        /// Self-referencing type parameter, so Parent is typed as the concrete node class. The tree
        /// root has a null Parent.
        /// </summary>
        [Model.Attribute.PersistedState]
        [Model.Attribute.DynamicEnumerator]
        public virtual T Parent { get; set; }

        #endregion
        #region Methods

        /// <summary>
        /// The tree node is displayed by its Name.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }

        #endregion


        #region ITreeItem Members

        /// <summary>
        /// Exposes the typed Parent to callers that only know ITreeItem.
        /// </summary>
        public virtual ITreeItem GetParent()
        {
            return Parent;
        }


        #endregion
    }
}
