/*
 * Open and close animations of UI views. Opening shows the view and grows it from nothing, moving
 * it from the button that opened it (when there is one) to its own place. Closing shrinks it back
 * towards that button, then hides it and restores its place and scale.
 */
using DG.Tweening;
using UnityEngine;

namespace GallaVan
{
    public static class UI_Main_Extend
    {
        public static void S_AnimtionOpenView(Transform view, Transform startupButton, float time)
        {
            view.DOKill();
            view.gameObject.SetActive(true);
            Vector3 position = view.position;
            if (startupButton != null)
            {
                view.position = startupButton.position;
                view.DOMove(position, time);
            }
            view.localScale = Vector3.zero;
            view.DOScale(Vector3.one, time);
        }

        public static void S_AnimtionCloseView(Transform view, Transform startupButton, float time)
        {
            view.DOKill();
            Vector3 position = view.position;
            if (startupButton != null)
            {
                view.DOMove(startupButton.position, time);
            }
            view.DOScale(Vector3.zero, time).OnComplete(() =>
            {
                view.gameObject.SetActive(false);
                view.position = position;
                view.localScale = Vector3.one;
            });
        }
    }
}
