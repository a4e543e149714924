// Stand-in for Unity's UnityEngine.UI.InputField (not Unity): an editable text box; while focused it takes the typed keys.
namespace UnityEngine.UI
{
    public class InputField : InputEditing { }
}
