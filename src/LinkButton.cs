/*
 * Opens the serialized _link through Application.OpenURL when the Button on the same object is
 * clicked; RequireComponent makes sure that Button exists.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class LinkButton : MonoBehaviour
{
    [SerializeField] private string _link;

    private void Start() 
    {
        GetComponent<Button>().onClick.AddListener(OnClick);
    }

    private void OnClick() 
    {
        Application.OpenURL(_link);
    }
}
