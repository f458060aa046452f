/*
 * A popup whose approve button hides it and then raises OnApproved, so listeners run after the
 * popup is already inactive.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace ColorGarden
{
    public class TermsPopup : MonoBehaviour
    {
        [SerializeField] private Button _approveButton;

        public event Action OnApproved;

        private void Awake()
        {
            _approveButton.onClick.AddListener(Approve);
        }

        private void Approve()
        {
            gameObject.SetActive(false);
            OnApproved?.Invoke();
        }
    }
}
