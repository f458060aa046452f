using Assets.Scripts.UI;
using UnityEngine;

namespace Assets.Core.HyperEngine.Scripts.Engine.Localization
{
    // Usage : 
    // In a component screen add LocalizedText to the editor, add the text key
    // The language can be globally loaded into LocalizationManager by a call somewhere in the game code : 
    // (The default language is Chinese for a Chinese system language, English otherwise)
    // ex:
    //  LocalizationManager.instance.LoadLocalizedText("EN");
    //  LocalizationManager.instance.LoadLocalizedText("CN");
    [RequireComponent(typeof(TextAdapter))]
    public class LocalizedText : MonoBehaviour
    {
        public string key;

        /// <summary>
        /// The text is set once here, so a later LoadLocalizedText call does not update it. Without
        /// a LocalizationManager, the authored text stays. An unknown key shows the placeholder.
        /// </summary>
        void Start()
        {
            if (LocalizationManager.instance == null)
            {
                return;
            }

            TextAdapter text = GetComponent<TextAdapter>();

            text.text = LocalizationManager.instance.GetLocalizedValue(key);
        }
    }
}
