/*
 * Base for the yes/no dialogs: it holds the two buttons in a button group and sets up the label
 * and buttons through Init.
 */
using UnityEngine;

namespace DialogBox
{
    public class YesNoDialogBoxBehaviour : DialogBoxBehaviour
    {
        private ButtonGroupBehaviour _buttons;

        private void OnEnable()
        {
            _HideDialog += HideDialog;
        }

        private void OnDisable()
        {
            _HideDialog -= HideDialog;
        }

        /// <summary>
        /// Index 0 of the group is No and index 1 is Yes. Both properties need Init to have run
        /// first, or _buttons is still null.
        /// </summary>
        public ButtonBehaviour NoButton
        {
            get { return _buttons.GetButton(0); }
        }

        public ButtonBehaviour YesButton
        {
            get { return _buttons.GetButton(1); }
        }

        public void Init(UILabel text, ButtonGroupBehaviour buttons)
        {
            Initialize(text);
            _buttons = buttons;
        }
    }
}
