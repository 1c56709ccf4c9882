using System;
using CALRIBEX.TELRARA.Module;

namespace CALRIBEX.TELRARA.Model
{
    /// <summary>
    /// Represents a title/description enabled hierarchy node that is persisted.
    /// </summary>
    public abstract class HierarchyTitleDescriptionItem<T> : TitleDescriptionItem, 
        ITreeItem
        where T : HierarchyTitleDescriptionItem<T>
    {
        #region Properties

        /// <summary>
        /// Typed parent link through the self-referencing type parameter. A null value marks a root
        /// node.
        /// </summary>
        [Model.Attribute.PersistedState]
        [Model.Attribute.DynamicEnumerator]
        public virtual T Parent { get; set; }

        #endregion
        #region Methods

        /// <summary>
        /// The node is displayed by its Name, as in the title/description base.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }

        #endregion

        #region ITreeItem Members

        /// <summary>
        /// Gives the typed Parent to code that works only with ITreeItem.
        /// </summary>
        public virtual ITreeItem GetParent()
        {
            return Parent;
        }

        #endregion
    }
}
