using CALRIBEX.TELRARA.Model;
using Xunit;

namespace CALRIBEX.TELRARA.Tests
{
    public class CoreTypesTests
    {
        [Fact]
        public void PathFromPartsEqualsPathParsedFromItsText()
        {
            // MemberInfoExtensionHelper.GetPath builds type paths from parts; AccessPolicy matches
            // them against "quickName.name" text.
            Path built = new Path("Core", "Reports");
            Path parsed = "Core.Reports";

            Assert.Equal("Core.Reports", built.ToString());
            // Equality and hash go by the text, so a path built from parts and one converted from
            // the same string work as the same dictionary key.
            Assert.True(built == parsed);
            Assert.Equal(built.GetHashCode(), parsed.GetHashCode());
            // One character less is a different path.
            Assert.False(built == (Path)"Core.Report");
            Assert.Equal(string.Empty, Path.Empty.ToString());
        }

        [Fact]
        public void ValidationContextGroupsMessagesByPath()
        {
            var context = new ValidationContext();
            Assert.False(context.HasErrors);

            context.Add("AnswerPath", "first");
            context.Add("To", "To is required");
            context.Add("AnswerPath", "second");

            Assert.True(context.HasErrors);
            // Messages under one path keep the order in which they were added.
            Assert.Equal(new[] { "first", "second" }, context.Errors["AnswerPath"]);
            // Count is the number of paths, not of messages: three adds under two paths give 2.
            Assert.Equal(2, context.Errors.Count);
        }
    }
}
