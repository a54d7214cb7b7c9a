/*
 * Turns a view object into a button whose action runs on a tap of the object or any of its
 * descendants, or on Press(). Each instance subscribes to the static EasyTouch.On_SimpleTap event
 * when built. It stays subscribed until Destruct runs, or until a tap arrives after its object is
 * gone. Label colors, once set, are applied to the label's text mesh whenever the selection
 * changes.
 */
using System;
using Assets.Scripts.Core.GameObjectManager;
using HedgehogTeam.EasyTouch;
using UnityEngine;

namespace App.Core.ButtonsManager
{
    /// <summary>
    /// A button on an object of a view. A tap on the object (or on one of its children) runs
    /// its action while the object is shown; menus press it through Press().
    /// </summary>
    public class GestureButton
    {
        /// <summary>
        /// The button's object; a child named "Label", when present, carries the text and color.
        /// </summary>
        public GameObject Clip;

        private Action _onPress;
        private bool _selected;
        private bool _hasColors;
        private Color _normalColor;
        private Color _selectedColor;

        public GestureButton(GameObject go, Action onPress)
        {
            Clip = go;
            _onPress = onPress;
            // The static event keeps this instance reachable until Destruct unsubscribes it.
            EasyTouch.On_SimpleTap += OnSimpleTap;
        }

        /// <summary>
        /// Writes the text of the child "Label" (and "LabelShadow"), or of the object itself.
        /// </summary>
        public void SetLabel(string text)
        {
            GameObject label = Clip.GetChildByName("Label");
            // Without a "Label" child, the object itself must carry the tk2dTextMesh that SetText
            // writes.
            if (label == null)
            {
                SetText(Clip, text);
                return;
            }

            SetText(label, text);
            GameObject shadow = Clip.GetChildByName("LabelShadow");
            if (shadow != null)
            {
                SetText(shadow, text);
            }
        }

        public void SetLabelColors(Color normal, Color selected)
        {
            _normalColor = normal;
            _selectedColor = selected;
            _hasColors = true;
            ApplyColor();
        }

        public void SetVisible(bool visible)
        {
            Clip.SetActive(visible);
        }

        public bool IsVisible()
        {
            // Checks activeSelf only, so a button under a hidden parent still counts as visible
            // here, while taps need activeInHierarchy.
            return Clip != null && Clip.activeSelf;
        }

        public void Select(bool selected)
        {
            _selected = selected;
            ApplyColor();
        }

        public void Press()
        {
            if (_onPress != null)
            {
                _onPress();
            }
        }

        public void Destruct()
        {
            EasyTouch.On_SimpleTap -= OnSimpleTap;
            _onPress = null;
        }

        private void OnSimpleTap(Gesture gesture)
        {
            // A destroyed Unity object compares equal to null, so this also catches a view torn
            // down with its scene.
            if (Clip == null)
            {
                // The view is gone: this button takes no more taps.
                Destruct();
                return;
            }

            if (gesture.pickedObject == null || !Clip.activeInHierarchy)
            {
                return;
            }

            // Walks up the parents from the tapped object; a tap on a grandchild label reaches
            // Clip two steps up and presses.
            Transform picked = gesture.pickedObject.transform;
            while (picked != null)
            {
                if (picked == Clip.transform)
                {
                    Press();
                    return;
                }

                picked = picked.parent;
            }
        }

        private void ApplyColor()
        {
            // Before SetLabelColors is called, Select only records the state and changes no color.
            if (!_hasColors)
            {
                return;
            }

            GameObject label = Clip.GetChildByName("Label");
            tk2dTextMesh text = (label != null ? label : Clip).GetComponent<tk2dTextMesh>();
            if (text != null)
            {
                text.color = _selected ? _selectedColor : _normalColor;
                text.Commit();
            }
        }

        private static void SetText(GameObject go, string text)
        {
            tk2dTextMesh mesh = go.GetComponent<tk2dTextMesh>();
            mesh.text = text;
            mesh.Commit();
        }
    }
}
