using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Dynamic.Core;
using CALRIBEX.TELRARA.Model.Attribute;

namespace CALRIBEX.TELRARA.Model.Tagging
{
	[Artwork("library:Resources/CALRIBEX.TELRARA.Model/Resources/Icons/icons24x24.png[24,24](9,5)")]
	[PersistedEntity]
	[ModuleItem("Module_Administration", SubModuleName = "Module_General")]
	[PropertyContext("Tree")]
    public class Tag : StorableObject, ICategorizedTreeItem
	{
		[Required]
		[PersistedState]
		[DefaultOutput]
		[Searchable]
		[DefaultSortValue]
		public virtual string Name { get; set; }
        
		[Required]
		[PersistedState]
		[DeniedPermissions(CALRIBEX.TELRARA.Security.AuthorizationLevel.FullControl)]
		public virtual int CategoryID { get; set; }

		/// <summary>
		/// Walks up to the root pushing each CategoryID; the stack then yields the root first, so a
		/// tag 3 under parent 1 gives "1.3".
		/// </summary>
		public virtual string Category
		{
			get
			{
				var parentIDStack = new Stack<int>();
				Tag tag = this;
				while (tag != null)
				{
					parentIDStack.Push(tag.CategoryID);
					tag = tag.GetParent() as Tag;
				}

				string category = null;

				foreach (int val in parentIDStack)
				{
					if (category == null)
					{
						category = val.ToString();
					}
					else
					{
						category = string.Format("{0}.{1}", category, val);
					}
				}

				return category;
			}
		}

		[PersistedState]
		public virtual string ExternalCategoryID { get; set; }

        [DynamicEnumerator]
		[PersistedState]
		public virtual Tag Parent { get; set; }

		public virtual ITreeItem GetParent()
		{
			return Parent;
		}

		/// <summary>
		/// Throws on a non-numeric segment. The last segment is pushed last, so it is popped first
		/// and matched against the tag itself, while each earlier segment is matched one Parent
		/// level further up.
		/// </summary>
		public static Tag GetByCategoryID(string categoryID)
		{
			var categoryIDs = categoryID.Split('.');
			var indexStack = new Stack<int> { };
			foreach (var str in categoryIDs)
			{
				indexStack.Push(int.Parse(str));
			}

			var query = EntityStore.Query<Tag>().Select(i => i);

			string propName = "CategoryID";
			foreach (var index in indexStack)
			{
				query = query.Where(string.Format("{0} == {1}", propName, index));
				propName = string.Format("Parent.{0}", propName);

			}

			return query.FirstOrDefault();
		}

        /// <summary>
        /// Same matching as GetByCategoryID but on Name, passed as a parameter rather than placed
        /// in the query text. Only the given depth is checked, so a shorter path can also match a
        /// deeper tag.
        /// </summary>
        public static Tag GetByPath(params string[] pathItems)
        {
            var nameStack = new Stack<string> { };
            foreach (var pathItem in pathItems)
            {
                nameStack.Push(pathItem);
            }

            var query = EntityStore.Query<Tag>().Select(i => i);

            string propName = "Name";
            foreach (var item in nameStack)
            {
                query = query.Where(string.Format("{0} == @0", propName), item);
                propName = string.Format("Parent.{0}", propName);

            }

            return query.FirstOrDefault();
        }

		public override string ToString()
		{
			return string.Format("{0} ({1})", Name, Category);
		}

		/// <summary>
		/// Only sets an ID when none is given: one past the highest sibling, or 1 for the first
		/// child, so siblings numbered 1 and 4 give the next one 5.
		/// </summary>
		private void UpdateCategoryID()
		{
			if (CategoryID == default(int))
			{
				var ownSiblingsQuery = EntityStore.Query<Tag>().Where(i =>  i != this && i.Parent == Parent);

				if(ownSiblingsQuery.Count() > 0)
				{

					int lastCategoryID = ownSiblingsQuery.Max(i => i.CategoryID);
					CategoryID = lastCategoryID + 1;
				}
				else
				{
					CategoryID = 1;
				}
			}
		}

		public override void OnCreating()
		{
			UpdateCategoryID();
			base.OnCreating();
		}

		/// <summary>
		/// After a move to a new parent the ID is recomputed, unless a new one was set with the move.
		/// </summary>
		protected override void OnSaving(UpdateChangeContext context)
		{
			if(context.IsChanged<Tag>(i => i.Parent))
			{
				if (!context.IsChanged<Tag>(i => i.CategoryID))
				{
					CategoryID = default(int);
				}
				UpdateCategoryID();
			}
		}
	}
}
