using System;
using System.Collections.Generic;
using App.Core.ButtonsManager;
using App.View;
using Assets.Scripts.Core.GameObjectManager;
using UnityEngine;

namespace Assets.Scripts.View.Menu
{
    /// <summary>
    /// A menu: a view whose children are its entries, each a GestureButton. MenuInputManager
    /// moves the selection over the visible entries, presses the selected one and calls Back().
    /// </summary>
    public abstract class MenuContext
    {
        protected GameObject Clip;
        protected List<GestureButton> Buttons = new List<GestureButton>();

        private int _selected = -1;
        private bool _isShow;

        /// <summary>
        /// The Resources prefab of the view; its children are the entries.
        /// </summary>
        protected abstract string ViewPath();

        /// <summary>
        /// Adds the entries with AddButton.
        /// </summary>
        protected abstract void InitButtons();

        /// <summary>
        /// Builds a fresh view, hidden until Show().
        /// </summary>
        public virtual void Init(int depth)
        {
            DestructButtons();
            if (Clip != null)
            {
                GOManager.Destroy(Clip);
            }

            Clip = GOManager.LoadFromResources(ViewPath());
            Clip.SetActive(false);
            _isShow = false;
            InitButtons();
        }

        public virtual void Show()
        {
            Clip.SetActive(true);
            _isShow = true;
            OnShow();
        }

        public virtual void Hide()
        {
            Clip.SetActive(false);
            _isShow = false;
        }

        public bool IsShow()
        {
            return _isShow && Clip != null;
        }

        /// <summary>
        /// Escape on this menu.
        /// </summary>
        public virtual void Back()
        {
        }

        protected virtual void OnShow()
        {
        }

        /// <summary>
        /// Makes the child childName of the view an entry labelled label that runs action.
        /// </summary>
        protected GestureButton AddButton(string childName, string label, Action action)
        {
            GestureButton button = new GestureButton(Clip.GetChildByName(childName), action);
            button.SetLabel(label);
            button.SetLabelColors(Gui.GuiTextGreen, Gui.GuiTextBlue);
            Buttons.Add(button);
            return button;
        }

        public void SelectFirstActive()
        {
            for (int i = 0; i < Buttons.Count; i++)
            {
                if (Buttons[i].IsVisible())
                {
                    Select(i);
                    return;
                }
            }

            Select(-1);
        }

        public void DeselectButtons()
        {
            Select(-1);
        }

        /// <summary>
        /// Moves the selection to the next visible entry down (dir 1) or up (dir -1), wrapping
        /// round. With nothing selected the first visible entry is selected.
        /// </summary>
        public void MoveSelection(int dir)
        {
            if (_selected < 0 || _selected >= Buttons.Count)
            {
                SelectFirstActive();
                return;
            }

            int index = _selected;
            for (int step = 0; step < Buttons.Count; step++)
            {
                index = (index + dir + Buttons.Count) % Buttons.Count;
                if (Buttons[index].IsVisible())
                {
                    Select(index);
                    return;
                }
            }
        }

        /// <summary>
        /// Presses the selected entry if it is visible.
        /// </summary>
        public void PressSelected()
        {
            if (_selected >= 0 && _selected < Buttons.Count && Buttons[_selected].IsVisible())
            {
                Buttons[_selected].Press();
            }
        }

        private void Select(int index)
        {
            _selected = index;
            for (int i = 0; i < Buttons.Count; i++)
            {
                Buttons[i].Select(i == index);
            }
        }

        private void DestructButtons()
        {
            for (int i = 0; i < Buttons.Count; i++)
            {
                Buttons[i].Destruct();
            }

            Buttons.Clear();
            _selected = -1;
        }
    }
}
