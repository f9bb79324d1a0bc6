// Stand-in for TMPro.TMP_InputField (TextMeshPro package): editable text holder; the host types by setting text.
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_InputField : Selectable
    {
        public string text { get; set; } = string.Empty;

        public void ActivateInputField()
        {
        }
    }
}
