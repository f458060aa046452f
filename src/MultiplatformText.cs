/*
 * Sets the sibling TextAdapter once in Start to the Android text on Android and to the iOS text on
 * every other platform, the editor included.
 */
using Assets.Scripts.UI;
using UnityEngine;

[RequireComponent(typeof(TextAdapter))]
public class MultiplatformText : MonoBehaviour
{
    [TextArea(15, 20)]
    [SerializeField] private string _iosText;
    [TextArea(15, 20)]
    [SerializeField] private string _androidText;

    private TextAdapter _adapter;

    private void Start()
    {
        _adapter = GetComponent<TextAdapter>();
        _adapter.text = Application.platform == RuntimePlatform.Android ? _androidText : _iosText;
    }
}
