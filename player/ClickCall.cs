using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace ColorGarden.Play
{
    // A persistent onClick call as the Unity editor stores it (target and method by name), kept in
    // serialized fields so that prefab clones carry it, pointed at the clone's own target.
    public class ClickCall : MonoBehaviour
    {
        [SerializeField] private Component _target;
        [SerializeField] private string _method;

        public static void Wire(Button button, Component target, string method)
        {
            var call = button.gameObject.AddComponent<ClickCall>();
            call._target = target;
            call._method = method;
        }

        private void Awake()
        {
            MethodInfo method = _target.GetType().GetMethod(_method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            GetComponent<Button>().onClick.AddListener(() => method.Invoke(_target, null));
        }
    }
}
