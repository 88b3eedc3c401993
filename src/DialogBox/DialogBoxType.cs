/*
 * Kinds of dialog box, numbered from one, so zero names no kind.
 */
using UnityEngine;

namespace DialogBox {
    public enum DialogBoxType {
        INFO = 1,
        YES_NO = 2,
        PURCHASE = 3,
        QUIT = 4
    }
}
