namespace CALRIBEX.TELRARA.Template
{
    /// <summary>
    /// A named value that fills the placeholders of that name in a template.
    /// </summary>
    public class TemplateTag
    {
        public TemplateTag(string tag, string value)
        {
            Tag = tag;
            Value = value;
        }

        public string Tag { get; private set; }

        public string Value { get; set; }
    }
}
