/*
 * Fills the name and code text fields in two stages. First it uses the static rnName and rnCode,
 * which any code can set before this Start runs. Each static value is cleared once applied, so it
 * affects only one Start. Then the account query runs, and if it returns both identify_name and
 * identify_code, those overwrite the fields. A null entry becomes empty text.
 */
using DORLABEX.OhayooAdapter;
using UnityEngine;
using UnityEngine.UI;

namespace DORLABEX.OhyPrivacy
{
    public class RealNameInfo : MonoBehaviour
    {
        public static string rnName;
        public static string rnCode;
        public Text nameInput;
        public Text codeInput;

        private void Start()
        {
            if (!string.IsNullOrEmpty(rnName))
            {
                nameInput.text = rnName;
                rnName = null;
            }
            if (!string.IsNullOrEmpty(rnCode))
            {
                codeInput.text = rnCode;
                rnCode = null;
            }
            OhayooSdkAdapter.QueryAccountInfo((data) =>
            {
                if (data.TryGetValue("identify_name", out var name) && data.TryGetValue("identify_code", out var code))
                {
                    nameInput.text = name?.ToString() ?? string.Empty;
                    codeInput.text = code?.ToString() ?? string.Empty;
                }
            }, (errCode, errMsg) =>
            {
            });
        }
    }
}
