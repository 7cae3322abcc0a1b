/*
 * Builds the per-photo thumbnail view: a grid whose image covers all four cells, with a delete
 * button in the small top-right cell. Tapping the image and pressing the button run commands bound
 * to this control, and each passes the photo item from the binding context. FindStyle looks up
 * each style key in this control's resources, then its first child's, then the application's.
 */
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Quararel.Xamarin.Controls
{
  public partial class PhotoPicker : PrimaryControlBase
  {
    protected View LoadDataTemplate()
    {
      // The 8:2 columns and 2:8 rows make the top-right cell a fifth of the width and height.
      var grid = new Grid
      {
        Style = FindStyle("MultiPhotoGridStyle"),
        ColumnDefinitions = { new ColumnDefinition { Width = new GridLength(8, GridUnitType.Star) }, new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) } },
        RowDefinitions = { new RowDefinition { Height = new GridLength(2, GridUnitType.Star) }, new RowDefinition { Height = new GridLength(8, GridUnitType.Star) } }
      };

      var image = new Image();
      Grid.SetColumnSpan(image, 2);
      Grid.SetRowSpan(image, 2);
      image.Style = FindStyle("MultiPhotoImageStyle");
      image.SetBinding(Image.SourceProperty, new Binding("."));
      var tapGesture = new TapGestureRecognizer();
      // With source: this, the command is looked up on the control rather than on the photo, while
      // the "." parameter still passes the photo.
      tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(nameof(PhotoSelectedCommand), source: this));
      tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
      image.GestureRecognizers.Add(tapGesture);
      grid.Children.Add(image);

      var deleteButton = new Button();
      // The row is left at its default, 0, so the button sits in the top-right cell over the
      // image.
      Grid.SetColumn(deleteButton, 1);
      deleteButton.SetBinding(Button.CommandProperty, new Binding(nameof(DeletePhotoCommand), source: this));
      deleteButton.SetBinding(Button.CommandParameterProperty, new Binding("."));
      deleteButton.Text = "X";
      deleteButton.Style = FindStyle("MultiPhotoDeleteButtonStyle");
      grid.Children.Add(deleteButton);

      return grid;
    }

    private Style FindStyle(string key)
    {
      if (this.Resources != null && this.Resources.TryGetValue(key, out var localValue))
        return (Style)localValue;
      if (Children.Count > 0 && Children[0].Resources.TryGetValue(key, out var gridValue))
        return (Style)gridValue;
      if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out var appValue))
        return (Style)appValue;
      // When no scope has the key, null is returned and becomes the element's Style.
      return null;
    }
  }
}
