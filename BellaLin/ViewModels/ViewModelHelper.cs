/*
 * Declares plain enums with no behavior of their own. Each numbers its values from 0 in
 * declaration order, which is what their integer values and defaults depend on.
 */
namespace BellaLin.ViewModels
{
    public enum OpenWindowType
    {
        General,
        Separation,
        FileChange,
        FileMove
    }

    public enum IconImage
    {
        Warning,
        Error,
        Information,
        Question
    }

    public enum MessageButton
    {
        DeleteCancel,
        SaveNotSaveCancel,
        Close,
        Yes
    }

    public enum MessageResult
    {
        Save,
        NotSave,
        Delete,
        Cancel,
        Close,
        Yes
    }

    public enum BarcodeIdType
    {
        Contains,
        Equals
    }
}
