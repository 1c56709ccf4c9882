using System;

namespace CALRIBEX.TELRARA.Security.AccessPolicy
{
    /// <summary>
    /// Contains the configuration of a specific acces policy in the system
    /// </summary>
    public class AccessPolicyConfiguration
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AccessPolicyConfiguration"/> class.
        /// </summary>
        public AccessPolicyConfiguration()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AccessPolicyConfiguration"/> class.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="title">The title.</param>
        /// <param name="description">The description.</param>
        /// <param name="type">The type.</param>
        public AccessPolicyConfiguration(string name, string title, string description, Type type)
        {
            // The properties have private setters, so this constructor is the only way to set them
            // from outside.
            this.Name = name;
            this.Description = description;
            this.Title = title;
            this.Type = type;
        }

        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <value>The name.</value>
        public string Name { get; private set; }

        /// <summary>
        /// Gets the description.
        /// </summary>
        /// <value>The description.</value>
        public string Description { get; private set; }

        /// <summary>
        /// Gets the title.
        /// </summary>
        /// <value>The title.</value>
        public string Title { get; private set; }

        /// <summary>
        /// The type that implements the policy. It is set only through the four-argument
        /// constructor.
        /// </summary>
        public Type Type { get; private set; }

        /// <summary>
        /// The policy instance created for this configuration.
        /// </summary>
        public IAccessPolicy Policy { get; set; }
    }
}
