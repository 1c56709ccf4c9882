using System.Reflection;
using CALRIBEX.TELRARA.Resources;
using Xunit;

namespace CALRIBEX.TELRARA.Tests
{
    public class ResourcesTests
    {
        // The internal Designer classes are read through their own static property, so their ResourceManager base name is used.
        static string Read(string designer, string key)
        {
            // Passing true makes a wrong type name throw here rather than return null.
            var type = typeof(ExceptionMessage).Assembly.GetType(designer, true);
            // NonPublic is included so the internal properties of a designer class are found.
            return (string)type.GetProperty(key, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).GetValue(null);
        }

        [Fact]
        public void ExceptionMessageReadsItsText()
        {
            Assert.Equal("You do not have to required permissions to perform this request.", ExceptionMessage.NotAuthorizedException);
        }

        [Fact]
        public void ModelTranslationReadsItsText()
        {
            Assert.Equal("Persoon", Read("CALRIBEX.TELRARA.Model.CRM.ModelTranslation", "Person"));
        }

        [Fact]
        public void ClieOpReadsUnderItsOldResourceName()
        {
            // The type name must match the embedded resource name exactly, spelling included.
            Assert.Equal("ABCDEFGHIJKLMNOPQRSTUVWXYZ <>0123456789 ,.-/&'", Read("CALRIBEX.TELRARA.Model.Accounting.Utillity.ClieOp.Resource.ClieOp", "AllowedCharacters"));
        }
    }
}
