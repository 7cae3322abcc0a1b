/*
 * Base grid for controls with an optional header and error text. Each setter also raises the
 * matching visibility flag, so a null or empty string hides that part.
 */
using Xamarin.Forms;

namespace Quararel.Xamarin.Controls
{
    public abstract class PrimaryControlBase : Grid
    {
        private string headerText, errorMessage;

        public string HeaderText { get => headerText; set { headerText = value; OnPropertyChanged(nameof(HeaderText)); OnPropertyChanged(nameof(IsHeaderVisible)); } }

        public string ErrorMessage { get => errorMessage; set { errorMessage = value; OnPropertyChanged(nameof(ErrorMessage)); OnPropertyChanged(nameof(HasError)); } }

        public bool IsHeaderVisible => !string.IsNullOrEmpty(HeaderText);

        public bool HasError => !string.IsNullOrEmpty(ErrorMessage);
    }
}
