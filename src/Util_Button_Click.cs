/*
 * Extends GUIButton so callers can attach press and release callbacks, each run after the base
 * handler.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using GallaVan;


    public class Util_Button_Click : GUIButton
    {
        private System.Action _dowmEvent;
        private System.Action _upEvent;
        /// <summary>
        /// Replaces both callbacks at once. A null callback is skipped when its event fires.
        /// </summary>
        public void SetDeliageEvent(System.Action down, System.Action up)
        {
            _dowmEvent = down;
            _upEvent = up;
        }

        public override void OnPointerDown(PointerEventData eventData)
        {
            base.OnPointerDown(eventData);
            if (_dowmEvent != null)
            {
                _dowmEvent();
            }
        }

        public override void OnPointerUp(PointerEventData eventData)
        {
            base.OnPointerUp(eventData);
            if (_upEvent != null)
            {
                _upEvent();
            }
        }
    }
