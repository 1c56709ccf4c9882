using System;
using System.Linq;
using System.Linq.Expressions;
using System.Drawing;

namespace CALRIBEX.TELRARA.Processing.Document
{
    /// <summary>
    /// AppliedStyle descibes the style which is applied to the control with the help
    /// of the inherit instances.
    /// </summary>
    public class AppliedStyle
    {
        private ElementStyle _owner;

        /// <summary>
        /// Initialize an instance of the AppliedStyle class.
        /// </summary>
        /// <param name="owner"></param>
        public AppliedStyle(ElementStyle owner)
        {
            _owner = owner;
        }

        /// <summary>
        /// Gets the resulting border style.
        /// </summary>
        public BorderStyle Border
        {
            get
            {
                // Template styles are walked until one has a border that counts as set; the walk
                // stops at the last template in the chain, so a result always comes back even if
                // nothing is set.
                var neighbour = _owner;
                while (neighbour.TemplateStyle != null && !neighbour.Border.IsSet)
                {
                    neighbour = neighbour.TemplateStyle;
                }
                // The loop never makes neighbour null, so this branch always runs and the last
                // line here is never reached.
                if (neighbour != null)
                    return neighbour.Border;
                return _owner.Border;
            }
        }

        /// <summary>
        /// Gets the resulting padding style.
        /// </summary>
        public MarginStyle Padding
        {
            get
            {
                // Padding counts as unset while all four sides equal Size.Empty, so an explicit
                // zero padding may still let a template win, depending on how Size compares.
                var neighbour = _owner;
                while (neighbour.TemplateStyle != null && neighbour.Padding.IsEmpty)
                {
                    neighbour = neighbour.TemplateStyle;
                }
                // If no template carries padding, the owner's own empty padding is returned rather
                // than null.
                if (neighbour != null && !neighbour.Padding.IsEmpty)
                    return neighbour.Padding;
                return _owner.Padding;
            }
        }

        /// <summary>
        /// Gets the resulting margin style.
        /// </summary>
        public MarginStyle Margin
        {
            get
            {
                // Same resolution as Padding: the first non-empty margin along the template chain
                // wins, otherwise the owner's empty margin.
                var neighbour = _owner;
                while (neighbour.TemplateStyle != null && neighbour.Margin.IsEmpty)
                {
                    neighbour = neighbour.TemplateStyle;
                }
                if (neighbour != null && !neighbour.Margin.IsEmpty)
                    return neighbour.Margin;
                return _owner.Margin;
            }
        }

        /// <summary>
        /// Gets the resulting page break inside.
        /// </summary>
        public PageBreakInside PageBreakInside
        {
            // Page breaking is taken from the owner and its templates only, never from parent
            // elements.
            get { return GetValueOrTemplated(i=> i.PageBreakInside, PageBreakInside.Auto); }
        }

        /// <summary>
        /// Gets the resulting font color.
        /// </summary>
        public Color FontColor
        {
            get
            {
                // Null marks "not set", so an explicit colour anywhere in the chain wins, and
                // black is only the last resort.
                var color = GetValueOrInherited(i => i.Font.Color, (Color?)null);
                if (!color.HasValue)
                    return Color.Black;
                return color.Value;
            }
        }

        /// <summary>
        /// Gets the reesulting font size.
        /// </summary>
        public float FontSize
        {
            // Minus one marks "not set"; it comes back unchanged when neither the element, its
            // templates nor its parents set a size.
            get { return GetValueOrInherited(i=> i.Font.Size, -1f); }
        }

        /// <summary>
        /// Gets the resulting font style.
        /// </summary>
        public FontStyle FontStyle
        {
            get { return GetValueOrInherited(i => i.Font.Style, FontStyle.Undefined); }
        }

        /// <summary>
        /// Gets the resulting line height.
        /// </summary>
        public float LineHeight
        {
            get { return GetValueOrInherited(i => i.Font.LineHeight, -1f); }
        }

        /// <summary>
        /// Gets the resulting font family
        /// </summary>
        public FontFamily FontFamily
        {
            // Null means no family was set at any level; callers must handle that case.
            get { return GetValueOrInherited(i => i.Font.Family, null);}
        }

        /// <summary>
        /// Gets the resulting foreign font family
        /// </summary>
        public string CustomTTFFontFamily
        {
            get { return GetValueOrInherited(i => i.Font.CustomTTFFontFamily, null); }
        }

        /// <summary>
        /// Gets the resulting horizontal align.
        /// </summary>
        public HorizontalAlign HorizontalAlign
        {
            get { return GetValueOrInherited(i => i.HorizontalAlign, HorizontalAlign.Unspecified); }
        }

        /// <summary>
        /// Gets the resulting vertical align.
        /// </summary>
        public VerticalAlign VerticalAlign
        {
            get { return GetValueOrInherited(i => i.VerticalAlign, VerticalAlign.Unspecified); }
        }

        /// <summary>
        /// Gets the resulting background color.
        /// </summary>
        public Color? BackgroundColor
        {
            get
            {
                // Background colour does not pass down from parent elements, only from templates.
                return GetValueOrTemplated(i => i.BackgroundColor, (Color?)null);
            }
        }

        /// <summary>
        /// Gets the applied height
        /// </summary>
        public Size Height
        {
            get
            {
                return GetValueOrTemplated(i => i.Height, Size.Empty);
            }
        }

        /// <summary>
        /// Gets the applied width
        /// </summary>
        public Size Width
        {
            get
            {
                return GetValueOrTemplated(i => i.Width, Size.Empty);
            }
        }

        /// <summary>
        /// Lookup order is the owner, then its template chain, then each parent element by itself.
        /// Parents' own templates are not consulted. A value equal to the default counts as unset,
        /// so a value set explicitly to the default is overridden by the chain.
        /// </summary>
        private TResponse GetValueOrInherited<TResponse>(Expression<Func<ElementStyle, TResponse>> expression, TResponse defaultValue)
        {
            // the applied value if it has its own style
            var value = GetValue(_owner, expression);
            // if the value of the style is different from default, then we can use it
            if (!Object.Equals(value, defaultValue))
                return value;
            // check the template style of the current item
            var templateValue = GetValueOrTemplated(expression, defaultValue);
            if (!Object.Equals(templateValue, defaultValue))
                return templateValue;
            // if it is not, then we are going to inherit it
            for (var parent = _owner.ParentStyle; parent != null; parent = parent.ParentStyle)
            {
                var parentValue = GetValue(parent, expression);
                if (!Object.Equals(parentValue, defaultValue))
                    return parentValue;
            }
            // none of the values has style applied, so we need to fall back to default
            return defaultValue;
        }

        /// <summary>
        /// Looks only at the owner and its template chain. The first value that differs from the
        /// default wins; for example, owner size -1 and template size 12 give 12.
        /// </summary>
        private TResponse GetValueOrTemplated<TResponse>(Expression<Func<ElementStyle, TResponse>> expression, TResponse defaultValue)
        {
            // the applied value if it has its own style
            var value = GetValue(_owner, expression);
            // if the value of the style is different from default, then we can use it
            if (!Object.Equals(value, defaultValue))
                return value;
            // if it is not, then we are going to take it from the template
            for (var parent = _owner.TemplateStyle; parent != null; parent = parent.TemplateStyle)
            {
                var parentValue = GetValue(parent, expression);
                if (!Object.Equals(parentValue, defaultValue))
                    return parentValue;
            }
            // none of the values has style applied, so we need to fall back to default
            return defaultValue;
        }

        private TResponse GetValue<TResponse>(Expression<Func<ElementStyle, TResponse>> expression)
        {
            return GetValue(_owner, expression);
        }

        /// <summary>
        /// The lambda is turned into a property path such as "Font.Size" and each segment is read
        /// by reflection. A null along the way ends the walk and yields default(TResponse).
        /// </summary>
        private static TResponse GetValue<TResponse>(ElementStyle item, Expression<Func<ElementStyle, TResponse>> expression)
        {
            var path = GetPath(expression);
            var elements = path.Split('.');
            object value = item;
            foreach (var element in elements)
            {
                // GetProperty needs a public property with exactly the segment's name; otherwise
                // the call on its result throws.
                value = value.GetType().GetProperty(element).GetValue(value, null);
                if (value == null)
                    break;
            }
            if (value == null)
                return default(TResponse);
            // The cast unboxes to TResponse, so the property's runtime type must match the
            // lambda's result type.
            return (TResponse)value;
        }

        /// <summary>
        /// The expression text looks like "i.Font.Size", and everything after the first dot becomes
        /// the path. Only plain member access chains, possibly behind a conversion, are supported.
        /// </summary>
        private static string GetPath(Expression expr)
        {
            if (expr is UnaryExpression)
                expr = (expr as UnaryExpression).Operand;
            if (expr is MemberExpression || expr is ParameterExpression)
            {
                string exprStr = expr.ToString();
                int pos = exprStr.IndexOf('.');
                return exprStr.Substring(pos + 1);
            }
            else if (expr is LambdaExpression)
            {
                return GetPath((expr as LambdaExpression).Body);
            }
            throw new Exception("This expression cannot be evaluated. Cannot determine property location.");
        }

        private string AddFontStyleString(string current, string newValue)
        {
            if (String.IsNullOrEmpty(current))
                return newValue;
            return current + " " + newValue;
        }

        /// <summary>
        /// Returns null for Undefined, otherwise the set flags joined by spaces in a fixed order;
        /// for example, Bold|Italic gives "bold italic".
        /// </summary>
        internal string GetFontStyleString()
        {
            var style = FontStyle;
            if (style == FontStyle.Undefined)
                return null;
            string fontStyle = null;
            if ((style & FontStyle.Bold) == FontStyle.Bold)
                fontStyle = AddFontStyleString(fontStyle, "bold");
            if ((style & FontStyle.Italic) == FontStyle.Italic)
                fontStyle = AddFontStyleString(fontStyle, "italic");
            if ((style & FontStyle.Underline) == FontStyle.Underline)
                fontStyle = AddFontStyleString(fontStyle, "underline");
            if ((style & FontStyle.Strike) == FontStyle.Strike)
                fontStyle = AddFontStyleString(fontStyle, "strike");
            return fontStyle;
        }
    }
}
