/*
 * Yes/no dialog that, on confirmation, deletes the player's SQLite database, rebuilds its tables
 * and resets all screens, and otherwise resumes the UI. OnEnable wires pointer-up handlers onto
 * the child buttons named "Definite" and "Negative" and switches PlayControl into 2D. OnDisable
 * removes the handlers and switches it back.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using VrPlayer.UGUI;
using VrPlayer.Library;
using VrPlayer.Front;
using VrPlayer.Drag;
using VrPlayer.Views;
using VrPlayer.DatabaseHelper;
using VrPlayer.PlayController;

namespace VrPlayer.UGUI
{
    public class UGUI_Confirmation : MonoBehaviour
    {
        private const string definite = "Definite";
        private const string negative = "Negative";

        public GameObject screenController;

        private TextColoredButton definiteBtn;
        private TextColoredButton negativeBtn;

        /// <summary>
        /// The delegates are kept in fields so that OnDisable removes the very instances that
        /// OnEnable added.
        /// </summary>
        private UnityEngine.Events.UnityAction<PointerEventData> definiteEvent;
        private UnityEngine.Events.UnityAction<PointerEventData> negativeEvent;

        private void OnEnable() {
            //yes
            definiteBtn = transform.Find(definite).GetComponent<TextColoredButton>();
            definiteEvent = new UnityEngine.Events.UnityAction<PointerEventData>(definiteCallback);
            definiteBtn.SetTriggerAction(EventTriggerType.PointerUp, definiteEvent);

            //no
            negativeBtn = transform.Find(negative).GetComponent<TextColoredButton>();
            negativeEvent = new UnityEngine.Events.UnityAction<PointerEventData>(negativeCallback);
            negativeBtn.SetTriggerAction(EventTriggerType.PointerUp, negativeEvent);
            // The dialog opens with the negative button highlighted.
            Display(false);
            PlayControl.instance.Transform2D(true);
        }

        private void OnDisable() {
            definiteBtn.DeleteTriggerAction(EventTriggerType.PointerUp, definiteEvent);
            negativeBtn.DeleteTriggerAction(EventTriggerType.PointerUp, negativeEvent);
            PlayControl.instance.Transform2D(false);
        }

        /// <summary>
        /// Highlights exactly one of the two buttons: the definite one when delete is true, the
        /// negative one otherwise.
        /// </summary>
        private void Display(bool delete) {
            definiteBtn.Selected(delete);
            negativeBtn.Selected(!delete);
        }

        private void Delete(bool delete) {
            Display(delete);
            if (delete) {
                DatabaseHelper.DatabaseHelper.DeleteDatabase("PlayerSqlite.db");
                // The tables are recreated right after the file is deleted, so the database has
                // them again before the header and screens are refreshed.
                DBTableCreate tables = new DBTableCreate();
                tables.TableInstance();
                ViewRoot.instance.Header();

                // reset data & screen distance
                DragableReset.instance.ResetAllScreens();
            } else {
                ViewRoot.instance.UIResume();
            }
        }

        private void definiteCallback(PointerEventData data) {
            Delete(true);
        }

        private void negativeCallback(PointerEventData data) {
            Delete(false);
        }
    }
}
