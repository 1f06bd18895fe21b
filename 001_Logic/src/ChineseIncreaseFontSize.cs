/*
 * Empty component whose only effect is requiring a UILabel alongside it.
 */
using UnityEngine;

[RequireComponent(typeof(UILabel))]
class ChineseIncreaseFontSize : MonoBehaviour {
}
