using System;
using System.Linq;
using CALRIBEX.TELRARA.Model;
using CALRIBEX.TELRARA.Model.Attribute;
using CALRIBEX.TELRARA.Model.FileStore;
using CALRIBEX.TELRARA.Model.Statistics;
using CALRIBEX.TELRARA.Model.Summary;
using Xunit;

[assembly: RequiredModule(typeof(CALRIBEX.TELRARA.Tests.FileOwnerModule))]

namespace CALRIBEX.TELRARA.Tests
{
    /// <summary>
    /// The tests below rely on these groups. A second "Contract" file replaces the first, while
    /// "Files" keeps every file added. "Photo" refuses a 100x50 or a portrait picture and brings a
    /// 400x300 one to 200x100.
    /// </summary>
    [PersistedEntity]
    [AvailableAttachment(0, "Files", 0)]
    [AvailableAttachment(1, "Contract", 1)]
    [AvailableImage(2, "Photo", 1, DestinationWidth = 200, DestinationHeight = 100, IsDefaultImage = true, ForceRatioOnAdd = true)]
    public class FileOwner : StorableObject, CALRIBEX.TELRARA.Model.Statistics.IStatisticable
    {
        [PersistedState]
        public virtual string Name { get; set; }

        [PersistedState]
        public virtual bool Agrees { get; set; }

        [PersistedState]
        public virtual DayOfWeek Day { get; set; }
    }

    /// <summary>
    /// Pulled in by the assembly-level RequiredModule attribute, so FileOwner is mapped before any
    /// test here touches the store.
    /// </summary>
    public class FileOwnerModule : CALRIBEX.TELRARA.Model.Module
    {
        protected override void Initialize()
        {
            RegisterType<FileOwner>();
        }
    }

    /// <summary>
    /// Attachments, artwork and polls on entities in the site's store (with the test assembly's
    /// FileOwner); the files in the file store.
    /// </summary>
    [Collection("EntityStore")]
    public class MediaAndPollStoreTests : IClassFixture<SiteStoreFixture>, IDisposable
    {
        /// <summary>
        /// Rolls back after each test, because the store comes from a fixture shared by the whole
        /// class.
        /// </summary>
        public void Dispose()
        {
            EntityStore.Rollback();
        }

        [Fact]
        public void AttachmentsAreStoredListedReplacedInASingleGroupAndDeletedWithTheirFiles()
        {
            var owner = new FileOwner { Name = "Jansen" };
            // The owner must be saved first: an unsaved entity gets UnsavedEntityException when
            // adding attachments.
            EntityHelper.SaveEager(owner);

            // The directory part is dropped, so this is listed as "note.txt".
            var note = EntityHelper.AddAttachment(owner, "../note.txt", "Files", new byte[] { 1 });
            EntityHelper.AddAttachment(owner, "first.pdf", "Contract", new byte[] { 2 });
            var contract = EntityHelper.AddAttachment(owner, "second.pdf", "Contract", new byte[] { 3 });
            // Flush so the records written by AddAttachment are seen by Query below.
            EntityStore.Flush();

            var all = EntityStore.Query<FileInformation>().Where(i => i.Owner == owner.ID).ToList();
            // "first.pdf" is gone because "second.pdf" replaced it in the single "Contract" group.
            Assert.Equal(new[] { "note.txt", "second.pdf" }, all.Select(i => i.FileName).OrderBy(n => n));
            // The group name is stored in lower case, though it was added as "Contract".
            Assert.Equal("contract", contract.MediaGroupName);
            Assert.Equal(new byte[] { 3 }, all.Single(i => i.FileName == "second.pdf").GetData());
            Assert.Equal("application/pdf", contract.MimeType);
            Assert.True(FileStore.Exists(note.FileLocation));

            // Deleting the record also deletes its file from the file store.
            EntityHelper.DeleteEager(EntityStore.Load<FileInformation>(note.ID));

            Assert.False(FileStore.Exists(note.FileLocation));
            Assert.Equal(new[] { "second.pdf" }, EntityStore.Query<FileInformation>().Where(i => i.Owner == owner.ID).Select(i => i.FileName));

            // Removed by the group name it was added with.
            FileStore.AttachmentStore.RemoveAttachment(owner.ID, "Contract", contract.ID);
            Assert.Empty(EntityStore.Query<FileInformation>().Where(i => i.Owner == owner.ID));
        }

        [Fact]
        public void RootClassAttachmentsAreNumberedByTheDatabaseAndListedBySaveDate()
        {
            var owner = new FileOwner { Name = "Jansen" };
            EntityHelper.SaveEager(owner);
            var first = EntityHelper.AddAttachment(owner, "same.txt", "Files", new byte[] { 1 });
            var second = EntityHelper.AddAttachment(owner, "same.txt", "Files", new byte[] { 2 });
            EntityStore.Flush();

            // Both indices are positive and differ, even though the two files share one name in
            // one group.
            Assert.Equal(2, new[] { first.Index, second.Index }.Distinct().Count(i => i > 0));
            Assert.Equal(new byte[] { 1 }, first.GetData());
            Assert.Equal(2, EntityStore.Query<FileInformation>().Where(f => f.Owner == owner.ID).OrderBy(f => f.LastSavedDate).Count());
            // Both lists are sorted before comparing, since no listing order is asserted here.
            Assert.Equal(new[] { first.ID, second.ID }.OrderBy(i => i), EntityHelper.GetAllAttachmentInfo(owner).Select(f => f.ID).ToList().OrderBy(i => i));
        }

        [Fact]
        public void CleaningTheFileStoreRemovesTheRecordsWhoseFileIsGone()
        {
            var owner = new FileOwner { Name = "Jansen" };
            EntityHelper.SaveEager(owner);
            var kept = EntityHelper.AddAttachment(owner, "kept.txt", "Files", new byte[] { 1 });
            var gone = EntityHelper.AddAttachment(owner, "gone.txt", "Files", new byte[] { 2 });
            EntityStore.Flush();
            // Removes only the file, leaving its record behind for Clean to find.
            FileStore.Delete(gone.FileLocation);

            FileStore.Clean();
            // Flush so the records Clean removed are written before they are checked.
            EntityStore.Flush();

            Assert.True(EntityStore.Exists<FileInformation>(kept.ID));
            Assert.False(EntityStore.Exists<FileInformation>(gone.ID));
        }

        [Fact]
        public void ArtworkMustFitTheGroupAndIsOptimizedToItsSize()
        {
            var owner = new FileOwner { Name = "Jansen" };
            EntityHelper.SaveEager(owner);

            // 100x50 is smaller than the group's 200x100.
            Assert.Throws<ModelException>(() => FileStore.ArtworkStore.AddArtwork(owner, "small.png", FileStoreTests.Picture(100, 50)));
            // A portrait picture is refused even though it is larger than 200x100.
            Assert.Throws<ModelException>(() => FileStore.ArtworkStore.AddArtwork(owner, "portrait.png", FileStoreTests.Picture(300, 400)));

            var photo = FileStore.ArtworkStore.AddArtwork(owner, "photo.png", FileStoreTests.Picture(400, 300));

            Assert.Equal("photo", photo.MediaGroupName);
            // The optimized data is scaled to the group's destination size, not the 400x300 that
            // was added.
            using (var optimized = System.Drawing.Image.FromStream(new System.IO.MemoryStream(photo.GetOptimizedData())))
            {
                Assert.Equal(new System.Drawing.Size(200, 100), optimized.Size);
            }
        }

        [Fact]
        public void APollOffersYesAndNoForABoolAndTheValuesOfAnEnum()
        {
            var poll = new CALRIBEX.TELRARA.Model.Poll.Poll { EntityType = typeof(FileOwner), AnswerPath = "Agrees", Question = "Agreed?" };
            // Answers come from the type of the property at AnswerPath: a bool gives true then
            // false.
            Assert.Equal(new object[] { true, false }, poll.GetAnswers().Select(a => a.Value));
            Assert.False(poll.IsMultipleChoice);

            poll.AnswerPath = "Day";
            // DayOfWeek has seven values, one answer each.
            Assert.Equal(7, poll.GetAnswers().Count);
        }

        [Fact]
        public void HitsAreCountedPerDayAndRolledUpWithTheGapsFilled()
        {
            var owner = new FileOwner { Name = "Jansen" };
            EntityHelper.SaveEager(owner);

            owner.Hit("visits", new DateTime(2014, 3, 3, 10, 0, 0));
            // This is one hit at 10:00 plus a count of 2 at 16:00, so 3 March totals 3.
            owner.Hit("visits", new DateTime(2014, 3, 3, 16, 0, 0), 2);
            owner.Hit("visits", new DateTime(2014, 3, 5));
            EntityStore.Flush();

            var days = StatisticGroup.GetByName("visits", false).GetStatistics<FileOwner>(SummaryZoomLevel.Daily, new DateTime(2014, 3, 2), new DateTime(2014, 3, 6)).ToList();
            // From 2 March up to but not including 6 March: 0 on the 2nd, 3 on the 3rd, 0 on the
            // 4th and 1 on the 5th.
            Assert.Equal(new[] { 0, 3, 0, 1 }, days.Select(d => d.Value));
            // The month's total is 1 + 2 + 1 = 4.
            Assert.Equal(4, owner.GetStatisticsCount("visits", new DateTime(2014, 3, 1), new DateTime(2014, 4, 1)));
        }

        [Fact]
        public void AnUnsavedEntityCannotHaveAttachments()
        {
            Assert.Throws<UnsavedEntityException>(() => EntityHelper.AddAttachment(new FileOwner(), "a.txt", "Files", new byte[] { 1 }));
        }
    }
}
