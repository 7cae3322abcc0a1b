/*
 * Lets the user add photos from the camera or the gallery, either as one image or as a list. Both
 * pick commands run TakePhotoAsync with a different MediaPicker call. It marks the control busy,
 * copies the chosen file into memory, and then sets ImageSource or appends to ImageSources
 * depending on IsMultiPhoto. Failures are reported in ErrorMessage.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Quararel.Xamarin.Controls
{
    public partial class PhotoPicker
    {
        private bool isMultiPhoto, isBusy;
        private ImageSource imageSource;
        private ICommand photoSelectedCommand;

        public PhotoPicker()
        {
            // The commands are get-only and raise no change notification, so they must exist
            // before InitializeComponent binds to them.
            UseCameraCommand = new AsyncCommand(() => TakePhotoAsync(() => MediaPicker.CapturePhotoAsync()));
            UseGalleryCommand = new AsyncCommand(() => TakePhotoAsync(() => MediaPicker.PickPhotoAsync()));
            // The parameter must be an ImageSource or null; a photo not in the list is ignored
            // because Remove just returns false.
            DeletePhotoCommand = new Command(photo => ImageSources.Remove((ImageSource)photo));
            InitializeComponent();
        }

        /// <summary>
        /// Raises the two derived flags but not IsMultiPhoto itself, and switching mode keeps the
        /// photos already held.
        /// </summary>
        public bool IsMultiPhoto { get => isMultiPhoto; set { isMultiPhoto = value; OnPropertyChanged(nameof(ShowSingleImage)); OnPropertyChanged(nameof(ShowMultipleImages)); } }

        public ImageSource ImageSource { get => imageSource; set { imageSource = value; OnPropertyChanged(nameof(ImageSource)); } }

        public bool IsBusy { get => isBusy; set { isBusy = value; OnPropertyChanged(nameof(IsBusy)); } }

        public ICommand PhotoSelectedCommand { get => photoSelectedCommand; set { photoSelectedCommand = value; OnPropertyChanged(nameof(PhotoSelectedCommand)); } }

        public bool ShowSingleImage => !IsMultiPhoto;
        public bool ShowMultipleImages => IsMultiPhoto;

        public ObservableCollection<ImageSource> ImageSources { get; } = new ObservableCollection<ImageSource>();

        public ICommand UseCameraCommand { get; }
        public ICommand UseGalleryCommand { get; }
        public ICommand DeletePhotoCommand { get; }

        private async Task TakePhotoAsync(Func<Task<FileResult>> takePhoto)
        {
            ErrorMessage = null;
            IsBusy = true;
            try
            {
                var photo = await takePhoto();
                // A null result is a cancelled pick: nothing changes and no error shows.
                if (photo != null)
                {
                    var stream = new MemoryStream();
                    using (var file = await photo.OpenReadAsync())
                        await file.CopyToAsync(stream);
                    // The file is read once and closed, and each stream request gets a fresh
                    // MemoryStream over the same bytes, so the image can be read again; a 3-byte
                    // photo read twice gives 6.
                    var bytes = stream.ToArray();
                    var source = ImageSource.FromStream(() => new MemoryStream(bytes));
                    if (IsMultiPhoto)
                        ImageSources.Add(source);
                    else
                        ImageSource = source;
                }
            }
            catch (Exception exception)
            {
                ErrorMessage = exception.Message;
            }
            finally
            {
                IsBusy = false;
            }
        }

        private sealed class ImageItemTemplate
        {
            internal object[] parentValues;
            internal PhotoPicker root;

            internal object LoadDataTemplate() => root.LoadDataTemplate();
        }
    }
}
