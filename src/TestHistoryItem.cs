/*
 * Empty component with no fields or behavior.
 */
using UnityEngine;
using VrPlayer.Library;
using VrPlayer.PlayController;

public class TestHistoryItem : MonoBehaviour
{
}
