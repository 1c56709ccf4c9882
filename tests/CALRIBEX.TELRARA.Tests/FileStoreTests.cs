using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using CALRIBEX.TELRARA.Model.FileStore;
using Xunit;

namespace CALRIBEX.TELRARA.Tests
{
    [Collection("Application")]
    public class FileStoreTests
    {
        /// <summary>
        /// One working directory for the run: the file store takes its root once.
        /// </summary>
        private static readonly string WorkingDirectory = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "telrara-files-" + Guid.NewGuid());

        public FileStoreTests()
        {
            TestApplication.EnsureStarted();
            // Set for every test, always to the same path, because the store keeps the first root
            // it takes.
            Application.Configuration.Environment.WorkingDirectoryPath = WorkingDirectory;
        }

        [Fact]
        public void AFileIsWrittenReadAndDeletedWithItsFolder()
        {
            string folder = "tests/" + Guid.NewGuid();
            string file = folder + "/note.txt";

            // The nested folder in the path does not need to be created first.
            FileStore.Write(file, new byte[] { 1, 2, 3 });

            Assert.True(FileStore.Exists(file));
            Assert.Equal(new byte[] { 1, 2, 3 }, FileStore.Read(file));
            Assert.Equal(3, FileStore.GetFileSize(file));
            Assert.NotNull(FileStore.GetLastModifiedDate(file));

            FileStore.Delete(file);

            Assert.False(FileStore.Exists(file));
            // After a delete, GetLastModifiedDate returns null rather than throwing.
            Assert.Null(FileStore.GetLastModifiedDate(file));
            // Deleting the folder's only file removes the folder as well.
            Assert.False(Directory.Exists(System.IO.Path.Combine(WorkingDirectory, "filestore", folder)));
        }

        [Fact]
        public void ADroppedFileLandsInTheDropBoxWithItsMimeType()
        {
            // The drop box names the file by the drop's ID, and the MIME type follows the ".pdf"
            // extension.
            var drop = FileStore.Drop(new byte[] { 7 }, "report.pdf");

            Assert.Equal("dropbox/" + drop.ID, drop.RelativePath);
            Assert.Equal("application/pdf", drop.MimeType);
            Assert.Equal(new byte[] { 7 }, FileStore.Read(drop.RelativePath));
        }

        [Fact]
        public void AnAlternateSizeKeepsTheRatioOrCropsToTheSizeAndIsCached()
        {
            string location = "media/" + Guid.NewGuid() + "/photo.png";
            FileStore.Write(location, Picture(400, 200));

            using (var fit = Image.FromStream(new MemoryStream(FileStore.ArtworkStore.GetAlternateSize(location, 100, 100, ScaleMode.Fit))))
            {
                // Fit keeps the 2:1 ratio: 400×200 into 100×100 gives 100×50.
                Assert.Equal(new Size(100, 50), fit.Size);
            }
            using (var crop = (Bitmap)Image.FromStream(new MemoryStream(FileStore.ArtworkStore.GetAlternateSize(location, 100, 100, ScaleMode.Crop))))
            {
                // Crop fills the box: 400×200 scales to 200×100, and the middle 100 columns are
                // kept (original x 100 to 299).
                Assert.Equal(new Size(100, 100), crop.Size);
                // The 400x200 picture is red on its outer quarters and blue in the middle half:
                // the crop keeps the middle.
                Assert.Equal(Color.Blue.ToArgb(), crop.GetPixel(2, 50).ToArgb());
            }
            // The crop is cached as a file under crops/ beside the original, named with its size
            // and mode.
            Assert.True(FileStore.Exists(location.Replace("photo.png", "crops/photo_100x100_crop.png")));
        }

        [Fact]
        public void AMediaUrlCarriesTheListenPathOnce()
        {
            // The media is unsaved, so the URL carries ID 0.
            var media = new MediaInformation { FileName = "photo.png" };
            FileStore.Write(media.FileLocation, Picture(40, 20));

            // v= carries the file's modification ticks, so a rewritten file gets a new URL.
            Assert.Equal("/api/mediastore/media/0?v=" + FileStore.GetLastModifiedDate(media.FileLocation).Value.Ticks + "&size=20x10", media.GetAlternateSize(20, 10));
        }

        internal static byte[] Picture(int width, int height)
        {
            using (var bitmap = new Bitmap(width, height))
            using (var graphics = Graphics.FromImage(bitmap))
            using (var ms = new MemoryStream())
            {
                graphics.Clear(Color.Red);
                // Blue from x = width/4 for width/2 pixels: for 400 wide that is x 100 to 299,
                // with red on both sides.
                graphics.FillRectangle(Brushes.Blue, width / 4, 0, width / 2, height);
                bitmap.Save(ms, ImageFormat.Png);
                return ms.ToArray();
            }
        }
    }
}
