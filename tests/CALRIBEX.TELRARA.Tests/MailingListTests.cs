using System;
using CALRIBEX.TELRARA.API.Rest;
using CALRIBEX.TELRARA.Example;
using CALRIBEX.TELRARA.Model;
using Xunit;

namespace CALRIBEX.TELRARA.Tests
{
    /// <summary>
    /// Mailing lists in the application as the site starts it.
    /// </summary>
    [Collection("EntityStore")]
    public class MailingListTests : IClassFixture<SiteStoreFixture>, IDisposable
    {
        /// <summary>
        /// A new list as the platform creates one (a "new" pointer).
        /// </summary>
        private static Newsletter NewList(string name)
        {
            var list = (Newsletter)EntityApiHelper.GetRootEntity(ContentPointer.Parse(typeof(Newsletter).FullName + "/new"));
            list.Name = name;
            list.Save();
            return list;
        }

        [Fact]
        public void ANewItemThePlatformCreatesHasItsDefaultValues()
        {
            var list = NewList("defaults");
            Assert.True(list.IsEnabled);
            Assert.True(list.Permissions.RequireAuthorizedSenders);
            Assert.NotNull(list.NextRunDate);
        }

        public void Dispose()
        {
            EntityStore.Rollback();
        }
    }
}
