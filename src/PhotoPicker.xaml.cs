/*
 * Builds the picker's grid in code (buttons row, single-or-multiple image area with busy
 * indicator, error row), bound to the control's own properties.
 */
using System;
using System.Reflection;
using Quararel.Xamarin.Converters;
using Quararel.Xamarin.Extensions;
using Quararel.Xamarin.Helpers;
using Xamarin.Forms;

namespace Quararel.Xamarin.Controls
{
    public partial class PhotoPicker : PrimaryControlBase
    {
        /// <summary>
        /// Resources load first because the header and picker-button styles are fetched from them
        /// by key.
        /// </summary>
        private void InitializeComponent()
        {
            OnIdiom<T> ForIdiom<T>(T phone, T tablet) => new OnIdiom<T> { Phone = phone, Tablet = tablet };

            Resources = new ResourceDictionary();
            Resources.SetAndLoadSource(
                new Uri("/Resources/DefaultStyles.xaml;assembly=Quararel.Xamarin", UriKind.RelativeOrAbsolute),
                "Resources/DefaultStyles.xaml",
                typeof(PhotoPicker).GetTypeInfo().Assembly,
                null);

            var gridResources = new ResourceDictionary();
            gridResources.Add("InvertBool", new InverseBoolConverter());
            gridResources.Add("MultiPhotoImageStyle", new Style(typeof(Image))
            {
                Setters =
                {
                    new Setter { Property = HeightRequestProperty, Value = ForIdiom(100d, 150d) },
                    new Setter { Property = WidthRequestProperty, Value = ForIdiom(100d, 150d) }
                }
            });
            gridResources.Add("MultiPhotoGridStyle", new Style(typeof(Grid))
            {
                Setters =
                {
                    new Setter { Property = HeightRequestProperty, Value = ForIdiom(100d, 150d) },
                    new Setter { Property = WidthRequestProperty, Value = ForIdiom(100d, 150d) },
                    new Setter { Property = Layout.PaddingProperty, Value = ForIdiom(new Thickness(0, 10, 10, 0), new Thickness(0, 10, 10, 0)) }
                }
            });
            gridResources.Add("MultiPhotoDeleteButtonStyle", new Style(typeof(Button))
            {
                Setters =
                {
                    new Setter { Property = HeightRequestProperty, Value = ForIdiom(30d, 30d) },
                    new Setter { Property = WidthRequestProperty, Value = ForIdiom(30d, 30d) },
                    new Setter { Property = Button.CornerRadiusProperty, Value = ForIdiom(15, 15) },
                    new Setter { Property = MarginProperty, Value = ForIdiom(new Thickness(0, -10, -10, 0), new Thickness(0, -10, -10, 0)) },
                    new Setter { Property = Button.TextColorProperty, Value = Color.Red },
                    new Setter { Property = BackgroundColorProperty, Value = Color.LightGray },
                    new Setter { Property = Button.PaddingProperty, Value = new Thickness(0) },
                    new Setter { Property = HorizontalOptionsProperty, Value = LayoutOptions.FillAndExpand },
                    new Setter { Property = VerticalOptionsProperty, Value = LayoutOptions.FillAndExpand },
                    new Setter { Property = Button.FontSizeProperty, Value = ForIdiom(16d, 20d) },
                    new Setter { Property = Button.FontAttributesProperty, Value = FontAttributes.Bold },
                    new Setter { Property = Button.BorderColorProperty, Value = Color.Gray },
                    new Setter { Property = Button.BorderWidthProperty, Value = 1d }
                }
            });

            var layoutGrid = new Grid
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                ColumnSpacing = 3,
                RowSpacing = 10,
                Resources = gridResources
            };
            layoutGrid.ColumnDefinitions.Add(new ColumnDefinition());
            layoutGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            layoutGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            layoutGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            Frame CreatePickerButton(string isShownPath, string commandPath, string textKey, string imageResource)
            {
                var frame = new Frame
                {
                    Style = (Style)Resources["PhotoPickerButtonFrameStyle"],
                    Margin = new Thickness(5)
                };
                frame.SetBinding(IsVisibleProperty, new Binding(isShownPath, source: this));
                frame.HasShadow = false;

                var tap = new TapGestureRecognizer();
                tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(commandPath, source: this));
                frame.GestureRecognizers.Add(tap);

                var content = new Grid();
                content.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                content.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

                var label = new Label();
                label.SetBinding(Label.TextProperty, new TranslateExtension { Text = textKey }.ProvideValue(null));
                label.Style = (Style)Resources["PhotoPickerButtonLabelStyle"];
                content.Children.Add(label);

                var image = new Image();
                Grid.SetColumn(image, 1);
                image.Source = (ImageSource)new ImageResourceExtension { Source = imageResource }.ProvideValue(null);
                image.Style = (Style)Resources["PhotoPickerButtonImageStyle"];
                content.Children.Add(image);

                frame.Content = content;
                return frame;
            }

            var buttonsLayout = new FlexLayout();
            buttonsLayout.SetBinding(FlexLayout.DirectionProperty, new Binding("ButtonLayoutDirection", source: this));
            buttonsLayout.SetBinding(FlexLayout.JustifyContentProperty, new Binding("JustifyButtons", source: this));

            var headerLabel = new Label();
            headerLabel.SetBinding(Label.TextProperty, new Binding("HeaderText", stringFormat: "{0}:", source: this));
            headerLabel.Style = (Style)Resources["ControlHeaderLabelStyle"];
            headerLabel.SetBinding(IsVisibleProperty, new Binding("IsHeaderVisible", source: this));
            headerLabel.Margin = new Thickness(5);
            buttonsLayout.Children.Add(headerLabel);

            var cameraButton = CreatePickerButton("IsCameraButtonShown", "UseCameraCommand", "LabelTextCamera", "Quararel.Xamarin.Images.Camera.png");
            buttonsLayout.Children.Add(cameraButton);

            var galleryButton = CreatePickerButton("IsGalleryButtonShown", "UseGalleryCommand", "LabelTextGallery", "Quararel.Xamarin.Images.Gallery.png");
            galleryButton.MinimumWidthRequest = 250;
            buttonsLayout.Children.Add(galleryButton);

            var buttonsStack = new StackLayout();
            Grid.SetRow(buttonsStack, 0);
            buttonsStack.Children.Add(buttonsLayout);
            layoutGrid.Children.Add(buttonsStack);

            var singleImage = new Image();
            Grid.SetRow(singleImage, 1);
            singleImage.SetBinding(Image.SourceProperty, new Binding("ImageSource", source: this));
            singleImage.SetBinding(IsVisibleProperty, new Binding("ShowSingleImage", source: this));
            layoutGrid.Children.Add(singleImage);

            var imagesLayout = new FlexLayout
            {
                Wrap = FlexWrap.Wrap,
                JustifyContent = FlexJustify.SpaceAround
            };
            Grid.SetRow(imagesLayout, 1);
            imagesLayout.SetBinding(BindableLayout.ItemsSourceProperty, new Binding("ImageSources", source: this));
            imagesLayout.SetBinding(IsVisibleProperty, new Binding("ShowMultipleImages", source: this));

            var imagesTemplateLoader = new ImageItemTemplate { root = this };
            var imagesTemplate = new DataTemplate(imagesTemplateLoader.LoadDataTemplate);
            imagesTemplateLoader.parentValues = new object[] { imagesTemplate, imagesLayout, layoutGrid, this };
            BindableLayout.SetItemTemplate(imagesLayout, imagesTemplate);
            layoutGrid.Children.Add(imagesLayout);

            var busyIndicator = new ActivityIndicator();
            busyIndicator.SetBinding(IsVisibleProperty, new Binding("IsBusy", source: this));
            busyIndicator.SetBinding(ActivityIndicator.IsRunningProperty, new Binding("IsBusy", source: this));
            Grid.SetRow(busyIndicator, 1);
            busyIndicator.Color = Color.Green;
            layoutGrid.Children.Add(busyIndicator);

            var errorLabel = new Label();
            Grid.SetRow(errorLabel, 2);
            errorLabel.SetBinding(Label.TextProperty, new Binding("ErrorMessage", source: this));
            errorLabel.TextColor = Color.Red;
            errorLabel.SetBinding(IsVisibleProperty, new Binding("HasError", source: this));
            layoutGrid.Children.Add(errorLabel);

            Children.Add(layoutGrid);
        }
    }
}
