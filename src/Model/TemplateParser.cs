using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.IO;
using CALRIBEX.TELRARA.Template;

namespace CALRIBEX.TELRARA.Model
{
    /// <summary>
    /// Replaces placeholders written as &lt;var&gt;name&lt;/var&gt; (or custom delimiters) with
    /// property values of an object or with extra tags.
    /// </summary>
    public class TemplateParser
    {
        private string _closingPattern = "</var>";
        private string _openingPattern = "<var>";
        private static string _defaultClosingPattern = "</var>";
        private static string _defaultOpeningPattern = "<var>";
        private Dictionary<string, TemplateTag> _templateTags = new Dictionary<string, TemplateTag>();
        private Dictionary<string, TemplateTag> _additionalTags = new Dictionary<string, TemplateTag>();
        
        private TemplateParser(string openPattern, string closingPattern)
        {
            _openingPattern = openPattern;
            _closingPattern = closingPattern;
        }

        /// <summary>
        /// Duplicate placeholders in a template are collected once.
        /// </summary>
        private void AddTemplateTag(string tag)
        {
            if (!_templateTags.ContainsKey(tag))
            {
                _templateTags.Add(tag, new TemplateTag(tag, string.Empty));
            }
        }
        /// <summary>
        /// Extra tags are unique by name; adding the same name twice throws.
        /// </summary>
        public void AddTag(string name, string value)
        {
            if (!_additionalTags.ContainsKey(name))
            {
                _additionalTags.Add(name, new TemplateTag(name, value));
            }
            else
            {
                throw new Exception("Tag already added.");
            }
        }
        
        /// <summary>
        /// Clears only tags found in the template; extra tags are kept.
        /// </summary>
        public void ClearTags()
        {
            _templateTags.Clear();
        }
        private void FindTagsInTemplateString(string template)
        {
            foreach (Match match in Regex.Matches(template, MatchPattern))
            {
                string value = match.ToString();
                value = GetTagName(value);
                AddTemplateTag(value);
            }
        }

        /// <summary>
        /// Strips the delimiters and surrounding whitespace, e.g. "&lt;var&gt; Name &lt;/var&gt;"
        /// gives "Name".
        /// </summary>
        private string GetTagName(string text)
        {
            return text.Substring(_openingPattern.Length,
                text.Length - (_openingPattern.Length + _closingPattern.Length)).Trim();
        }

        public static string Parse(string text, object instance, params TemplateTag[] extraTags)
        {
            return Parse(text, instance, _defaultOpeningPattern, _defaultClosingPattern, extraTags);
        }

        /// <summary>
        /// Returns template tag names followed by extra tag names that are not already present,
        /// without duplicates.
        /// </summary>
        private static IEnumerable<string> GetTemplateTags(string text, string openingPattern, string closingPattern, params TemplateTag[] extraTags)
        {
            TemplateParser t = new TemplateParser(openingPattern, closingPattern);
            t.FindTagsInTemplateString(text);




            foreach (TemplateTag tag in extraTags)
            {
                t.AddTag(tag.Tag, tag.Value);
            }

            List<string> retVal = new List<string>();
            retVal.AddRange(t._templateTags.Keys);
            foreach (string key in t._additionalTags.Keys)
            {
                if (!retVal.Contains(key))
                {
                    retVal.Add(key);
                }
            }
            return retVal;
        }
        
        public static bool ValidateTemplateText(string text, object instance, params TemplateTag[] extraTags)
		{
            return ValidateTemplateText(text, instance, _defaultOpeningPattern, _defaultClosingPattern, extraTags);
		}

        /// <summary>
        /// False when any tag is empty or, given an instance, when its type lacks a property of
        /// that name.
        /// </summary>
        public static bool ValidateTemplateText(string text, object instance, string openingPattern, string closingPattern, params TemplateTag[] extraTags)
		{
            // The extra tags are not passed on, so only tag names found in the text are checked.
            var tags = GetTemplateTags(text, openingPattern, closingPattern);
            if (tags != null)
            {
                foreach (string tag in tags)
                {
                    if (string.IsNullOrEmpty(tag))
                    {
                        return false;
                    }
                    if (instance != null && !ModelStore.HasProperty(instance.GetType(), tag))
                    {
                        return false;
                    }
                }
            }
		    return true;
		}

        public static string Parse(string text, object instance, string openingPattern, string closingPattern, params TemplateTag[] extraTags)
        {
            // Null, empty or whitespace text is returned unchanged without looking at the
            // instance.
            if (string.IsNullOrWhiteSpace(text))
            {  
                return text;
            }
            TemplateParser t = new TemplateParser(openingPattern, closingPattern);
            t.FindTagsInTemplateString(text);
            // Extra tags are added before values are resolved so that their names skip the
            // property lookup below.
            foreach (TemplateTag tag in extraTags)
            {
                t.AddTag(tag.Tag, tag.Value);
            }
            foreach (KeyValuePair<string,TemplateTag> kvp in t.TemplateTags)
            {
                TemplateTag tag = kvp.Value;
                // Extra tags take precedence over instance properties of the same name.
                if (!t._additionalTags.ContainsKey(tag.Tag))
                {
                    // Resolved through the GetValue extension on object; a null result becomes an
                    // empty string.
                    object val = instance.GetValue(tag.Tag);
                    if (val != null)
                    {
                        tag.Value = val.ToString();
                    }
                    else
                    {
                        tag.Value = string.Empty;
                    }
                }
            }
            return t.ParseTemplateString(text);
        }

        private string ParseTemplateFile(string templateFilename)
        {
            string buffer = FileToBuffer(templateFilename);
            return ParseTemplateString(buffer);
        }

        /// <summary>
        /// Runs the same pattern used to find tags, so every match is replaced, and unknown names
        /// become empty.
        /// </summary>
        private string ParseTemplateString(string template)
        {
            MatchEvaluator evaluator = new MatchEvaluator(ReplaceTagHandler);
            return Regex.Replace(template, MatchPattern, evaluator);
        }

        public void RemoveTag(string tag)
        {
            _templateTags.Remove(tag);
        }

        /// <summary>
        /// Lazy ".*?" stops at the first closing delimiter; since "." excludes newlines, a tag
        /// split over lines is never matched.
        /// </summary>
        public string MatchPattern
        {
            get
            {
                // Delimiters are escaped so characters such as "<" or "[" are taken literally.
                string a = Regex.Escape(_openingPattern);
                string b = Regex.Escape(_closingPattern);
                return
                    String.Format(@"{0}.*?{1}", a, b);
            }
        }

        protected Dictionary<string, TemplateTag> TemplateTags
        {
            get
            {
                return _templateTags;
            }
        }

        private static string FileToBuffer(string filename)
        {
            if (!File.Exists(filename))
            {
                // Throws ArgumentNullException even though the argument is not null; the file name
                // is passed as the parameter name.
                throw new ArgumentNullException(filename, "Template file does not exist");
            }
            StreamReader sr = new StreamReader(filename);
            string buffer = sr.ReadToEnd();
            sr.Close();
            return buffer;
        }

        /// <summary>
        /// Extra tags are checked before template tags, matching the precedence used when values
        /// are resolved.
        /// </summary>
        private string ReplaceTagHandler(Match token)
        {
            string tag = GetTagName(token.Value);
            if (_additionalTags.ContainsKey(tag))
            {
                return _additionalTags[tag].Value;
            }
            if (_templateTags.ContainsKey(tag))
            {
                return _templateTags[tag].Value;
            }
            return string.Empty;
        }
    }
}
