#:project ../src/Quararel.Xamarin.csproj
using System;
using Quararel.Xamarin.Controls;
using Xamarin.Forms;

var picker = new PhotoPicker { HeaderText = "Photos", IsMultiPhoto = true };
picker.UseCameraCommand.Execute(null);
picker.UseGalleryCommand.Execute(null);
Console.WriteLine(((Label)((Layout)((Layout)((Layout)picker.Children[0]).Children[0]).Children[0]).Children[0]).Text);
foreach (StreamImageSource photo in picker.ImageSources)
    Console.WriteLine(photo.Stream(default).Result.Length + " bytes");
Console.WriteLine(picker.ErrorMessage);
