/*
 * Holds a font choice for binding. Assigning SelectedFont copies its name and size into
 * SelectedFontName and SelectedFontSize, each of which raises its own change notification, and
 * FontDescription formats those two values. SelectedFontDescription is a separate value that this
 * class never sets. Refresh does nothing.
 */
using System.Drawing;

namespace TormeVo.WpfApp.ViewModels
{
    public class NumericRangeViewModel : _ViewModelBase
    {
        #region Properties
        #region SelectedFont
        private Font _selectedFont;
        public Font SelectedFont
        {
            get { return _selectedFont; }
            set
            {
                // Compares the Font instances by reference.
                if (_selectedFont != value)
                {
                    _selectedFont = value;
                    this.SendPropertyChanged("SelectedFont");
                    if (value != null)
                    {
                        SelectedFontName = value.Name;
                        SelectedFontSize = value.Size;
                        
                    }
                    else
                    {
                        // A null font shows as "None" with size 0.
                        SelectedFontName = "None";
                        SelectedFontSize = 0;
                    }
                }

            }
        }

        public string FontDescription
        {
            get
            {
                // For example, "Arial" at 12 gives "Arial 12pt". Nothing raises a change
                // notification for FontDescription, so bindings to it are not updated when the
                // font changes.
                return string.Format("{0} {1}pt", SelectedFontName, SelectedFontSize);
            }
        }
        #endregion SelectedFont
        #region SelectedFontDescription
        private string _selectedFontDescription;
        public string SelectedFontDescription
        {
            get { return _selectedFontDescription; }
            set
            {
                if (_selectedFontDescription != value)
                {
                    _selectedFontDescription = value;
                    this.SendPropertyChanged("SelectedFontDescription");
                }
            }
        }
        #endregion SelectedFontDescription
        #region SelectedFontName
        private string _selectedFontName;
        public string SelectedFontName
        {
            get { return _selectedFontName; }
            set
            {
                if (_selectedFontName != value)
                {
                    _selectedFontName = value;
                    this.SendPropertyChanged("SelectedFontName");
                }
            }
        }
        #endregion SelectedFontName
        #region SelectedFontSize
        private float _selectedFontSize;
        public float SelectedFontSize
        {
            get { return _selectedFontSize; }
            set
            {
                // The sizes are compared exactly as floats.
                if (_selectedFontSize != value)
                {
                    _selectedFontSize = value;
                    this.SendPropertyChanged("SelectedFontSize");
                }
            }
        }
        #endregion SelectedFontSize
        #endregion Properties

        #region Methods
        #region Refresh
        public override void Refresh()
        {
        }
        #endregion Refresh
        #endregion Methods
    }
}
