// Stand-in for I2 Localization's Localize component (I2.Loc): shows its term, translated, in the text
// (tk2dTextMesh or TextMesh) of its object.
using UnityEngine;

namespace I2.Loc
{
    public class Localize : MonoBehaviour
    {
        public string mTerm = "";

        /// <summary>Shows the term's translation; false when it has none (the term itself is shown).</summary>
        public bool SetTerm(string primary)
        {
            mTerm = primary;
            return OnLocalize();
        }

        public bool SetTerm(string primary, string secondary) { return SetTerm(primary); }

        void OnEnable() { if (!string.IsNullOrEmpty(mTerm)) OnLocalize(); }

        internal bool OnLocalize()
        {
            bool found = LocalizationManager.TryTranslate(mTerm, out var translation);
            string shown = found ? translation : mTerm;
            var tk = GetComponent<tk2dTextMesh>();
            if (tk != null) tk.text = shown;
            var tm = GetComponent<TextMesh>();
            if (tm != null) tm.text = shown;
            return found;
        }
    }
}
