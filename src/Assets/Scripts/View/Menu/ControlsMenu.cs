/*
 * Lists the keyboard bindings as menu buttons. InitButtons copies the view's template row once per
 * KeyboardInputMapper mapping and stacks the copies downward. It keeps _rows and _mappings in
 * step, so index i of one belongs to index i of the other. OnShow relabels every row from its
 * mapping each time the menu appears. Choosing a row hands that mapping to GameControlsOptions,
 * and both that and Back switch through OptionsMenu.
 */
using System.Collections.Generic;
using App.Core.ButtonsManager;
using App.View;
using Assets.Scripts.Controllers.Engine;
using Assets.Scripts.Core.GameObjectManager;
using Assets.Scripts.Core.Localization;
using UnityEngine;

namespace Assets.Scripts.View.Menu
{
    /// <summary>
    /// One entry for each key binding of KeyboardInputMapper, showing its main and alternative
    /// key. Choosing one opens GameControlsOptions for that binding.
    /// </summary>
    public class ControlsMenu : MenuContext
    {
        private const float RowHeight = 20f;

        private List<GestureButton> _rows = new List<GestureButton>();
        private List<KeyActionMapping> _mappings = new List<KeyActionMapping>();
        private GestureButton _back;

        protected override string ViewPath()
        {
            return "menu/ControlsMenu";
        }

        /// <summary>
        /// The view holds one hidden Row; it is copied for each binding.
        /// </summary>
        protected override void InitButtons()
        {
            // Both lists are emptied together so they stay index-aligned with the rows built
            // below.
            _rows.Clear();
            _mappings.Clear();

            GameObject list = Clip.GetChildByName("List");
            GameObject template = list.GetChildByName("Row");
            for (int i = 0; i < KeyboardInputMapper.Mappings.Count; i++)
            {
                KeyActionMapping mapping = KeyboardInputMapper.Mappings[i];
                // The copy comes out active even though the template is hidden.
                GameObject row = GOManager.Instantiate(template);
                // Each copy gets a unique name, and that name is what AddButton is given.
                row.name = "Binding" + i;
                list.SetParent(row);
                // Row i sits at local y = -i × 20, so the third binding (i = 2) is at -40.
                row.SetPosition(new Vector3(0f, -i * RowHeight, 0f), true);

                _mappings.Add(mapping);
                // mapping is declared inside the loop, so each lambda captures its own binding
                // rather than the last one.
                _rows.Add(AddButton(row.name, BindingLabel(mapping), () => OnBinding(mapping)));
            }

            _back = AddButton("Back", Lang.Transl("Back"), Back);
        }

        protected override void OnShow()
        {
            for (int i = 0; i < _rows.Count; i++)
            {
                // The labels are rebuilt so that the keys and the language in force at show time
                // appear.
                _rows[i].SetLabel(BindingLabel(_mappings[i]));
            }

            _back.SetLabel(Lang.Transl("Back"));
        }

        public override void Back()
        {
            OptionsMenu.Switch(this, Gui.TitleScrn.optionsMenu);
        }

        private void OnBinding(KeyActionMapping mapping)
        {
            // The cast throws if gameControlsOptions is not a GameControlsOptions.
            GameControlsOptions options = (GameControlsOptions)Gui.TitleScrn.gameControlsOptions;
            options.SetMapping(mapping);
            OptionsMenu.Switch(this, options);
        }

        private static string BindingLabel(KeyActionMapping mapping)
        {
            // The label reads "translated event: main key / alternative key".
            return Lang.Transl(mapping.GetGameEvent().ToString()) + ": " + mapping.GetMainKey() + " / " + mapping.GetAltKey();
        }
    }
}
