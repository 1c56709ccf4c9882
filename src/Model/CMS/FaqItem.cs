using System.Linq;
using CALRIBEX.TELRARA.Model.Attribute;

namespace CALRIBEX.TELRARA.Model.CMS
{
	/// <summary>Represents a Frequently Asked Question</summary>
	[ModuleItem("Module_CMS"), PersistedEntity, Artwork("library:Resources/CALRIBEX.TELRARA.Model/Resources/Icons/icons24x24.png[24,24](7,3)")]
	public class FAQItem : DefaultStorableObject
	{
		/// <summary>Gets the string representation of the specified entity</summary>
		/// <returns>The string representation of the specified entity</returns>
		public override string ToString() { return this.Title; }

		/// <summary>Gets or sets the title</summary>
		[PersistedProperty(Length = 8000), Searchable, Required]
		public virtual string Title { get; set; }

		/// <summary>Gets or sets the question</summary>
		[PersistedProperty(Length = 8000), PropertyContext("HtmlAdvanced"), Required]
		public virtual string Question { get; set; }

		/// <summary>Gets or sets the answer</summary>
		[PersistedProperty(Length = 8000), PropertyContext("HtmlAdvanced"), Required]
		public virtual string Answer { get; set; }

		/// <summary>Gets the url string from the source</summary>
		public virtual string GetUrlString() { return this.Title; }
	}
}
