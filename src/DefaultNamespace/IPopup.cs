/*
 * A popup exposes its view object, raises close and submit events carrying itself, and is told
 * when opened.
 */
using System;
using UnityEngine;

namespace DefaultNamespace
{
    public interface IPopup
    {
        GameObject GetPopupView { get; }
    
        event Action<IPopup> CloseHandler;
        event Action<IPopup> SubmitHandler;

        void OnPopupOpened();
    }
}
