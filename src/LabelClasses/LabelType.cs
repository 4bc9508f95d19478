namespace TormeVo.WpfApp.LabelClasses
{
    /// <summary>
    /// The two kinds of label sheet, each with its own page layouts.
    /// </summary>
    public enum LabelType
    {
        Numeric,
        Alphabetical
    }
}
