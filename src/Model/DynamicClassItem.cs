using System;
using System.Collections.Generic;

namespace CALRIBEX.TELRARA.Model
{
    /// <summary>
    /// Base for one field definition of a dynamic class. The item type is fixed by each subclass
    /// constructor and cannot change afterwards.
    /// </summary>
    public abstract class DynamicClassItem
    {
        public DynamicClassItem(DynamicClassItemType type)
        {
            Type = type;
        }

        public DynamicClassItemType Type { get; private set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public bool Required { get; set; }
        public string Label { get; set; }
        public string Value { get; set; }
    }

    /// <summary>
    /// Describes a file field.
    /// </summary>
    public class DynamicClassFileItem : DynamicClassItem
    {
        public DynamicClassFileItem()
            : base(DynamicClassItemType.File)
        { }
    }

    /// <summary>
    /// Describes an image field with a width range.
    /// </summary>
    public class DynamicClassImageItem : DynamicClassItem
    {
        public DynamicClassImageItem()
            : base(DynamicClassItemType.Image)
        { }

        public int MinWidth { get; set; }
        public int MaxWidth { get; set; }
    }

    public class DynamicClassBooleanItem : DynamicClassItem
    {
        public DynamicClassBooleanItem()
            : base(DynamicClassItemType.Boolean)
        { }
    }

    /// <summary>
    /// Describes a field where several options may be ticked, bounded by MinOptions and MaxOptions.
    /// </summary>
    public class DynamicClassBooleanListItem : DynamicClassItem
    {
        public DynamicClassBooleanListItem()
            : base(DynamicClassItemType.BooleanList)
        {
            // Starts empty so callers can add options without a null check.
            Options = new List<string>();
        }

        public List<string> Options { get; set; }
        public int MinOptions { get; set; }
        public int MaxOptions { get; set; }
    }

    /// <summary>
    /// Single-line text field with a length range; TextBlock below carries the same limits for
    /// multi-line text.
    /// </summary>
    public class DynamicClassTextItem : DynamicClassItem
    {
        public DynamicClassTextItem()
            : base(DynamicClassItemType.Text)
        { }

        public int MinLength { get; set; }
        public int MaxLength { get; set; }
    }

    public class DynamicClassTextBlockItem : DynamicClassItem
    {
        public DynamicClassTextBlockItem()
            : base(DynamicClassItemType.TextBlock)
        { }

        public int MinLength { get; set; }
        public int MaxLength { get; set; }
    }
}
