/*
 * These xUnit tests drive a PhotoPicker through its built view tree rather than its properties
 * alone. Find walks child indexes from the picker's first child, stepping into a Frame's Content.
 * Tap fires a view's first gesture recognizer, and Size reads the length of an image's stream.
 * Photos writes zero-filled temp files of the given sizes into MEDIAPICKER_PHOTOS, which each pick
 * consumes in order.
 */
using System;
using System.IO;
using System.Linq;
using Quararel.Xamarin.Controls;
using Xamarin.Forms;
using Xunit;

namespace Quararel.Xamarin.Tests
{
    public class PhotoPickerTests
    {
        private readonly PhotoPicker picker = new PhotoPicker { HeaderText = "Photos" };

        // By InitializeComponent: 0.0.i header and buttons (0 label, 1 icon), 1 image, 2.i thumbnails (0 image, 1 delete), 3 busy, 4 error.
        private View Find(params int[] path) => path.Aggregate(picker.Children[0], (view, index) => ((Layout)((view as Frame)?.Content ?? view)).Children[index]);

        private void Tap(params int[] path) => Find(path).GestureRecognizers[0].SendTapped(null);

        private int Size(params int[] path) => new StreamReader(((StreamImageSource)((Image)Find(path)).Source).Stream(default).Result).ReadToEnd().Length;

        private static void Photos(params int[] sizes) =>
            Environment.SetEnvironmentVariable("MEDIAPICKER_PHOTOS", string.Join(Path.PathSeparator, sizes.Select(size => { var path = Path.GetTempFileName(); File.WriteAllBytes(path, new byte[size]); return path; })));

        [Fact]
        public void ShowsHeaderAndTranslatedButtonsWithIcons()
        {
            Assert.Equal("Photos: Camera Gallery", string.Join(" ", ((Label)Find(0, 0, 0)).Text, ((Label)Find(0, 0, 1, 0)).Text, ((Label)Find(0, 0, 2, 0)).Text));
            // The icon image must have content from its embedded resource, and the header label
            // starts visible.
            Assert.True(Size(0, 0, 2, 1) > 0 && Find(0, 0, 0).IsVisible);
            picker.HeaderText = null;
            Assert.False(Find(0, 0, 0).IsVisible);
        }

        [Fact]
        public void CameraPhotoFillsTheSingleImage()
        {
            Photos(3);
            Tap(0, 0, 1);
            // Reading the same source twice must give the 3 bytes each time, 3 + 3 = 6.
            Assert.Equal(6, Size(1) + Size(1));
        }

        // The third pick is cancelled.
        [Fact]
        public void GalleryThumbnailsCanBeTappedAndDeleted()
        {
            object selected = null;
            picker.IsMultiPhoto = true;
            // Two files of 4 and 5 bytes make the first two taps add thumbnails, so the third
            // finds the list empty.
            Photos(4, 5);
            Tap(0, 0, 2);
            Tap(0, 0, 2);
            Tap(0, 0, 2);
            // The command is set after the thumbnails exist, so the tap must reach it through the
            // binding.
            picker.PhotoSelectedCommand = new Command(photo => selected = photo);
            // The second thumbnail holds the 5-byte photo.
            Assert.Equal(5, Size(2, 1, 0));
            Assert.True(Find(2).IsVisible);
            Assert.NotNull(Find(2, 1, 1).Style);
            Tap(2, 1, 0);
            Assert.Same(picker.ImageSources[1], selected);
            ((Button)Find(2, 0, 1)).SendClicked();
            Assert.Equal(5, Size(2, 0, 0));
            Assert.Single(picker.ImageSources);
        }

        [Fact]
        public void PhotoThatCannotBeOpenedShowsItsErrorAndBusyEnds()
        {
            var busy = "";
            // Records IsVisible at each change of the busy indicator, so "True False " means it
            // showed and then hid.
            Find(3).PropertyChanged += (sender, e) => busy += e.PropertyName == "IsVisible" ? Find(3).IsVisible + " " : "";
            Environment.SetEnvironmentVariable("MEDIAPICKER_PHOTOS", "missing.jpg");
            Tap(0, 0, 1);
            Assert.Equal("True False ", busy);
            // The missing file makes File.ReadAllBytes throw FileNotFoundException, whose message
            // becomes the error text.
            Assert.StartsWith("Could not find file", ((Label)Find(4)).Text);
            Assert.True(Find(4).IsVisible);
        }
    }
}
