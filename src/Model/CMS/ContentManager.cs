using System.Linq;
using System.Collections.Generic;

namespace CALRIBEX.TELRARA.Model.CMS
{
	/// <summary>Utility class for content management purposes</summary>
	public class ContentManager
	{
		/// <summary>Gets the publish settings for the specified publish id</summary>
		/// <param name="publishID">The specified publish id</param>
		public static PublishSettings GetPublishSettings(int publishID)
		{
			return EntityStore.Query<PublishSettings>().
				Where(i => i.PublishID == publishID).FirstOrDefault();
		}

		/// <summary>Gets the publish settings for the specified entity type</summary>
		/// <param name="type">The specified type</param>
		public static EnvironmentPublishSettings GetEnvironmentPublishSettings(System.Type type)
		{
			return EntityStore.Query<EnvironmentPublishSettings>().Where(i => i.Type == type).FirstOrDefault();
		}

		/// <summary>Gets the themes that are in use throughout the website</summary>
		/// <value>The themes that are in use throughout the website</value>
		public static IEnumerable<Style> GetThemes()
		{
			var themes = new List<Style>();
			var settings = GetActiveEnvironments();
			foreach (var setting in settings)
			{
				// Environments without a Style produce no theme, so the result may hold fewer
				// entries than there are environments.
				if (setting.Style != null)
				{
					var theme = new Style(setting.Type, setting.Style.BackgroundColor, setting.Style.FontColor);
					themes.Add(theme);
				}
			}
			return themes;
		}

		/// <summary>Gets a IQueryable object containing all active entities</summary>
		private static IQueryable<T> GetActiveItemsByType<T>() where T : IWebsiteContent
		{
			// Content counts as active when its period is disabled, or when the period has started
			// and has either no end date or an end date still ahead. StartDate must be strictly
			// before now, so an item whose start equals the current moment is not yet shown.
			return EntityStore.Query<T>().
				Where((i) => i.PublishSettings.Period.Enabled == false ||
					i.PublishSettings.Period.Enabled == true && i.PublishSettings.Period.StartDate < System.DateTime.Now &&
					(i.PublishSettings.Period.EndDate == null || i.PublishSettings.Period.EndDate > System.DateTime.Now));
		}

		/// <summary>Gets a IQueryable object containing all active entities</summary>
		private static IQueryable<IWebsiteContent> GetActiveItems(System.Type type)
		{
			// The generic method is looked up by name through reflection, so renaming
			// GetActiveItemsByType makes this lookup return null and the next line throw.
			var method = typeof(ContentManager).GetMethods(System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).
				Where(i => i.Name == "GetActiveItemsByType").FirstOrDefault();
			var generic = method.MakeGenericMethod(type);
			// The type argument must implement IWebsiteContent, since MakeGenericMethod enforces
			// the constraint; otherwise it throws.
			return generic.Invoke(null, null) as IQueryable<IWebsiteContent>;
		}

		/// <summary>Gets a IQueryable object containing all active entities</summary>
		private static IQueryable<IWebsiteContent> GetActiveItems()
		{
			return GetActiveItemsByType<IWebsiteContent>();
		}

		/// <summary>Gets a IQueryable object containing all environments publish settings</summary>
		private static IQueryable<EnvironmentPublishSettings> GetActiveEnvironments()
		{
			return EntityStore.Query<EnvironmentPublishSettings>().
				Select(i => i);
		}

		/// <summary>Gets the content related to the specified content type</summary>
		/// <param name="content">The content to find related content for</param>
		/// <returns>The content related to the specified content type</returns>
		public static IQueryable<T> GetRelatedContent<T>(IWebsiteContent content) where T : IWebsiteContent
		{
			var publishSettings = content.PublishSettings;
			// Content without themes returns null rather than an empty query, so callers must
			// check for null before enumerating.
			if (publishSettings.Themes == null || publishSettings.Themes.Count == 0) return null;
			return GetActiveItemsByType<T>().
				Where(i => i.ID != content.ID && i.PublishSettings.Themes.Any(j => publishSettings.Themes.Contains(j)));
		}

		/// <summary>Gets the content object indentified by the specified publish id</summary>
		/// <param name="publishID">The specified publish id</param>
		/// <returns>The content located by the specified publish id</returns>
		public static T GetContentByID<T>(int publishID) where T : IWebsiteContent
		{
			return GetActiveItemsByType<T>().
				Where(i => i.PublishSettings.PublishID == publishID).FirstOrDefault();
		}

		/// <summary>Gets the content object indentified by the specified publish id</summary>
		/// <param name="publishID">The specified publish id</param>
		/// <returns>The content located by the specified publish id</returns>
		public static IWebsiteContent GetContentByID(int publishID)
		{
			return GetActiveItems().
				Where(i => i.PublishSettings.PublishID == publishID).FirstOrDefault();
		}

		/// <summary>Gets the content for the website menu</summary>
		/// <returns>The content for the website menu</returns>
		public static IEnumerable<MenuItemContent> GetMenuContent()
		{
			var menuContent = new List<MenuItemContent>();

			// Structural menu items come first, ordered by Code, so their entries precede the
			// published content in the result.
			var menuItems = EntityStore.Query<MenuItem>().OrderBy(i => i.Code);
			var addedIds = new List<System.Guid>();
			foreach (var i in menuItems)
			{
				// A linear list of IDs serves as the seen-set; each ID is added at most once, so
				// duplicates from either source are skipped.
				if (addedIds.Contains(i.ID) == false)
				{
					if (i.Parent != null)
					{
						menuContent.Add(new MenuItemContent(i.ID, i.Parent.ID, i.Name, i.Url, i.GetType()));
					}
					else
					{
						menuContent.Add(new MenuItemContent(i.ID, i.Name, i.Url, i.GetType()));
					}
					addedIds.Add(i.ID);
				}
			}

			var menuItemContent = GetActiveItems().Where(i => i.PublishSettings.Menu.PublishToMenu);
			foreach (var i in menuItemContent)
			{
				// Published content whose ID is already present as a structural menu item is
				// dropped, so structural items win on an ID clash.
				if (addedIds.Contains(i.ID) == false)
				{
					if (i.PublishSettings.Menu.MenuItem != null)
					{
						// Content with a MenuItem is attached under that item's ID as its parent;
						// content without one becomes a top-level entry.
						menuContent.Add(new MenuItemContent(i.ID, i.PublishSettings.Menu.MenuItem.ID, i.ToString(), i.PublishSettings.GetUrl(), i.GetType()));
					}
					else
					{
						menuContent.Add(new MenuItemContent(i.ID, i.ToString(), i.PublishSettings.GetUrl(), i.GetType()));
					}
					addedIds.Add(i.ID);
				}
			}
			return menuContent;
		}

		/// <summary>Gets the banner associated with specified content type</summary>
		/// <returns>The specified content banner</returns>
		public static IQueryable<IWebsiteContent> GetBannerContent()
		{
			return GetActiveItems().
				Where(i => i.PublishSettings.Banner.PublishToBanner && i.PublishSettings.Banner.Banner == null);
		}

		/// <summary>Gets the banner associated with specified content type</summary>
		/// <returns>The specified content banner</returns>
		public static IQueryable<IWebsiteContent> GetBannerContent(System.Type type)
		{
			return GetActiveItems().
				Where(i => i.PublishSettings.Banner.PublishToBanner && i.PublishSettings.Banner.Banner.Type == type);
		}

		/// <summary>Gets the banner associated with specified content type</summary>
		/// <returns>The specified content banner</returns>
		public static IQueryable<IWebsiteContent> GetBannerContent<T>() where T : IWebsiteContent
		{
			return GetBannerContent(typeof(T));
		}

		/// <summary>Gets the content for the website homepage</summary>
		/// <returns>The content for the homepage</returns>
		public static IQueryable<T> GetHomepageContent<T>() where T : IWebsiteContent
		{
			return GetActiveItemsByType<T>().
				Where(i => i.PublishSettings.HomePage.PublishToHomePage == true);
		}

		/// <summary>Gets the content for the website homepage</summary>
		/// <returns>The content for the homepage</returns>
		public static IQueryable GetHomepageContent(System.Type type)
		{
			return GetActiveItems(type).
				Where(i => i.PublishSettings.HomePage.PublishToHomePage == true);
		}

		/// <summary>Gets the homepage content</summary>
		/// <returns>The homepage content</returns>
		public static IQueryable<EnvironmentPublishSettings> GetHomepageEnvironmentContent()
		{
			return EntityStore.Query<EnvironmentPublishSettings>().
				Where(i => i.Homepage.PublishToHomePage == true);
		}

		/// <summary>Gets the overview content for the homepage</summary>
		/// <returns>The overview content for the homepage</returns>
		public static IQueryable<T> GetOverviewContent<T>() where T : IWebsiteContent
		{
			return GetActiveItemsByType<T>().
				Where(i => i.PublishSettings.OverviewPublishSettings.PublishToOverview == true);
		}

		/// <summary>Gets all active content</summary>
		public static IQueryable<T> GetContent<T>() where T : IWebsiteContent
		{
			return GetActiveItemsByType<T>();
		}

		/// <summary>Gets the content for the specified publish id associated with the specified environment</summary>
		/// <param name="id">The specified publish id</param>
		/// <returns>The content for the specified publish id associated with the specified environment</returns>
		public static EnvironmentPublishSettings GetEnvironmentContentByID(int id)
		{
			// Environments have no publish period, so every environment setting counts as active
			// here.
			return GetActiveEnvironments().
				Where(i => i.PublishID == id).FirstOrDefault();
		}
	}
}
