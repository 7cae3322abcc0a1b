/*
 * Takes one camera and one gallery photo into the multi-photo list, then prints each photo's byte
 * length and the error message.
 */
#:project ../src/Quararel.Xamarin.csproj
using System;
using Quararel.Xamarin.Controls;
using Xamarin.Forms;

var picker = new PhotoPicker { IsMultiPhoto = true };
picker.UseCameraCommand.Execute(null);
picker.UseGalleryCommand.Execute(null);
foreach (StreamImageSource photo in picker.ImageSources)
    Console.WriteLine(photo.Stream(default).Result.Length);
Console.WriteLine(picker.ErrorMessage);
