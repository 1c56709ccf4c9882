/*
 * Parses listen path templates such as "api/{id}" and matches request paths against them.
 * ListenPath splits a template into ListenPathItem segments, each literal or variable, and joins
 * the literal ones into Path, the prefix EndpointListener compares against. GetPath pairs request
 * segments with template items by position, binds variables to the segments at their positions,
 * and returns a PathConfiguration. In it, ListenPath holds the consumed segments and RelativePath
 * holds the rest. PathConfiguration.GetValue reads the bound variables back by name.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;

#endregion

namespace CALRIBEX.TELRARA.Module.Endpoint
{
	public class ListenPathItem
	{
        /// <summary>
        /// A segment wrapped in braces is a variable named by its inner text: "{id}" gives Value
        /// "id" with IsVariable true, "{}" gives an empty name, and "id" stays literal.
        /// </summary>
        public ListenPathItem(String value)
        {
            if (value.StartsWith("{") && value.EndsWith("}"))
            {
                Value = value.Substring(1, value.Length - 2);
                IsVariable = true;
            }
            else
            {
                Value = value;
            }
        }

        public String Value { get; private set; }
        public Boolean IsVariable { get; private set; }
    }

    public class PathVariable
    {
        public String Name { get; set; }
        public String Value { get; set; }
    }

    /// <summary>
    /// Represents a path depending on a listen path
    /// </summary>
	public class PathConfiguration
	{
        /// <summary>
        /// The path that is relative to the list path
        /// </summary>
		public String RelativePath { get; set; }

        /// <summary>
        /// The listen path
        /// </summary>
		public String ListenPath { get; set; }

        /// <summary>
        /// List of variables specified in the path
        /// </summary>
		public List<PathVariable> Variables { get; set; }

        /// <summary>
        /// Gets a specific variable
        /// </summary>
        /// <param name="name">The variable name</param>
        /// <returns>the value bound to the variable</returns>
        public String GetValue(String name)
        {
            // Lookup ignores case and returns the first match, so with duplicate names the
            // earliest wins. An unknown name gives null.
            if (Variables != null)
            {
                return Variables
                    .Where(i => String.Equals(name, i.Name, StringComparison.InvariantCultureIgnoreCase))
                    .Select(i => i.Value)
                    .FirstOrDefault();
            }

            return null;
        }
	}
	
	public class ListenPath
	{		
		public ListenPath(String value)
		{
		    // Empty segments are dropped, so "/api//{id}/" yields just the items api and {id}.
		    String[] paths = value.Split('/');
		    foreach(String path in paths)
		    {
				if(!String.IsNullOrEmpty(path))
					_items.Add(new ListenPathItem(path));
		    }

		    // Only literal items form Path: "api/{id}/edit" gives "api/edit", and "api/{id}" gives
		    // "api".
		    foreach (ListenPathItem item in _items.Where(i => !i.IsVariable))
		    {
                if (String.IsNullOrEmpty(_path))
		        {
		            _path = item.Value;
		        }
                else
		        {
		            _path += ("/" + item.Value);
		        }
		    }

		    // A trailing slash in the template is kept on Path, so "api/" gives "api/".
		    if (value.EndsWith("/"))
		        _path = _path + "/";
		}

        public PathConfiguration GetPath(String relativePath)
        {
            PathConfiguration result = new PathConfiguration();
            result.RelativePath = String.Empty;
            result.ListenPath = String.Empty;
            result.Variables = new List<PathVariable>();

            // Empty elements are not removed here, so a leading slash shifts every element one
            // position against the items.
            String[] elements = relativePath.Split('/');

            List<String> elementList = new List<String>();

            for(int i = 0; i < _items.Count; i++)
            {
                ListenPathItem item = _items[i];

                String element = null;
                // Each item takes the element at its index, without comparing literals. A request
                // shorter than the template leaves the remaining items with null, so "api" against
                // "api/{id}" binds id to null.
                if(elements.Length - 1 >= i)
                {
                    element = elements[i];
                }

                if(item.IsVariable)
                {
                    PathVariable variable = new PathVariable();
                    variable.Name = item.Value;
                    variable.Value = element;
                    result.Variables.Add(variable);
                }

                // The element joins ListenPath whether its item is literal or variable; empty or
                // missing elements are skipped.
                if (!String.IsNullOrEmpty(element))
                {
                    if (String.IsNullOrEmpty(result.ListenPath))
                    {
                        result.ListenPath = element;
                    }
                    else
                    {
                        result.ListenPath = result.ListenPath + "/" + element;
                    }
                }
            }

            if (!String.IsNullOrEmpty(result.ListenPath) && result.ListenPath.EndsWith("/"))
            {
                result.ListenPath = result.ListenPath + "/";
            }


            // Elements past the template's length form RelativePath. Tracing "api/5/edit/" against
            // "api/{id}": id=5, ListenPath "api/5", remaining "edit" and "", so RelativePath is
            // "edit".
            IEnumerable<String> skippedElements = elements.Skip(_items.Count);
            elementList.AddRange(skippedElements);

            foreach(String element in elementList)
            {
                if(!String.IsNullOrEmpty(element))
                {
                    if(String.IsNullOrEmpty(result.RelativePath))
                    {
                        result.RelativePath = element;
                    }
                    else
                    {
                        result.RelativePath = result.RelativePath + "/" + element;
                    }
                }
            }

            // A trailing slash on the request carries over only when RelativePath is non-empty,
            // turning "edit" into "edit/".
            if (relativePath.EndsWith("/") && !String.IsNullOrEmpty(result.RelativePath) && !result.RelativePath.EndsWith("/"))
            {
                result.RelativePath = result.RelativePath + "/";
            }

            return result;
        }

		private String _path;
		public String Path
		{
		    get { return _path; }
		}

        /// <summary>
        /// Items keep template order, since GetPath matches them by index.
        /// </summary>
        private List<ListenPathItem> _items = new List<ListenPathItem>();
	}
}
