using CALRIBEX.TELRARA.API;
using CALRIBEX.TELRARA.API.Rest;
using CALRIBEX.TELRARA.Model;
using CALRIBEX.TELRARA.Model.CMS;

namespace CALRIBEX.TELRARA.Example
{
    /// <summary>
    /// A FAQ item as the APIs read and write it.
    /// </summary>
    public class FaqItemData
    {
        public System.Guid Id { get; set; }
        public string Title { get; set; }
        public string Question { get; set; }
        public string Answer { get; set; }

        public static FaqItemData From(FAQItem item)
        {
            return new FaqItemData { Id = item.ID, Title = item.Title, Question = item.Question, Answer = item.Answer };
        }
    }

    /// <summary>
    /// The FAQ items (of the FAQ module) through the entity REST API, at {listen path}rest/FAQItem:
    /// GET queries (paged with start and amount) or loads, POST to FAQItem/new creates, PATCH
    /// changes the fields that the body gives, PUT replaces them all, DELETE deletes.
    /// </summary>
    public class FaqRestApi : EntityRestApi<FAQItem, FaqItemData>
    {
        protected override FaqItemData Load(IAPIContext context, ContentPointer pointer, FAQItem instance)
        {
            return FaqItemData.From(instance);
        }

        protected override void Create(IAPIContext context, ContentPointer pointer, FAQItem instance)
        {
            Replace(context, pointer, instance);
        }

        protected override void Update(IAPIContext context, ContentPointer pointer, FAQItem instance)
        {
            var data = (FaqItemData)context.Request.Read(typeof(FaqItemData));
            instance.Title = data.Title ?? instance.Title;
            instance.Question = data.Question ?? instance.Question;
            instance.Answer = data.Answer ?? instance.Answer;
        }

        protected override void Replace(IAPIContext context, ContentPointer pointer, FAQItem instance)
        {
            var data = (FaqItemData)context.Request.Read(typeof(FaqItemData));
            instance.Title = data.Title;
            instance.Question = data.Question;
            instance.Answer = data.Answer;
        }

        protected override void Delete(IAPIContext context, ContentPointer pointer, FAQItem instance)
        {
            EntityHelper.Delete(instance);
        }
    }

    /// <summary>
    /// The FAQ items as an entity store format, read only, at {listen path}faq/FAQItem; the
    /// format's name is its endpoint path, "faq".
    /// </summary>
    public class FaqFormat : ReadOnlyEntityAPIHandler<FAQItem, FaqItemData>
    {
        protected override FaqItemData GetItem(IAPIContext context, FAQItem item)
        {
            return FaqItemData.From(item);
        }
    }
}
